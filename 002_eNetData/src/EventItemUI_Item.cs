/*
 * One row of the event item dialog. It finds the parent dialog in its hierarchy and uses the
 * parent's event kind with its own row index to look up an event entry. It then shows that entry's
 * item icon and slot color, and opens a tooltip on press.
 */
using UnityEngine;

using eNetData;

public class EventItemUI_Item : ItemInventoryItemUI
{
	protected EventItemUI _itemParent;

	/// <summary>
	/// Overridden empty, so whatever the base Update does is skipped for these rows.
	/// </summary>
	protected override void Update()
	{
		
	}

	private EventItemUI GetParent()
	{
		if ( null == _itemParent )
			_itemParent = GetComponentInParent<EventItemUI>();

		return _itemParent;
	}

	public override void RefreshUI()
	{
		if ( null == GetParent() )
		{
			NSDebug.DebugLog( "GetParent() == null" );
			return;
		}

		Event_Item_ListInfo data = DbManager.Instance._data_EventItemListTable.getItem( GetParent().GetEventItemType(), _itemIndex );
		if ( null == data )
			return ;

		ItemInfo itemData = DbManager.Instance._data_Item_List.GetData( data.item_index );
		if ( null == itemData )
			return;

		_itemImage.spriteName = itemData.icon_resouce;

        if (null != _slotImage)
        {
            _slotImage.color = ItemSlotUtil.GetSlotColor(itemData);
        }
	}
					
	public void OnPress_Item()
	{
		Event_Item_ListInfo data = DbManager.Instance._data_EventItemListTable.getItem( GetParent().GetEventItemType(), _itemIndex );
		if ( null == data )
			return ;

		ItemInfo itemData = DbManager.Instance._data_Item_List.GetData( data.item_index );
		if ( null == itemData )
			return;

		UIManager.Instance.ShowItemTooltip( itemData, _itemImage.transform.position, _itemImage.localSize );
	}
}
