using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the equipment screen's item list: the item the list holds at the row's index. A
/// click picks it on the equipment screen, which shows it beside the worn item to equip or, for a
/// socket stone, to set in the chosen socket.
/// </summary>
public class ItemEquipmentUI_ItemListItem : MonoBehaviour
{
	public UISprite _slotImage;
	public UISprite _itemImage;
	public UILabel _itemName;
	public UILabel _amountLabel;

	private ItemSlot _item;

	void Start()
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		if (scrollItem != null)
		{
			scrollItem.AddEvent(ItemNotifyCallback);
			RefreshUI(scrollItem);
		}
	}

	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int itemDataIndex)
	{
		UIInfiniteScrollItem scrollItem = GetComponent<UIInfiniteScrollItem>();
		// Every row hears the event; only the row of that index redraws.
		if (scrollItem != null && scrollItem.itemDataIndex == itemDataIndex && eventType == UIInfiniteScrollItem.EventType.Start)
			RefreshUI(scrollItem);
	}

	private void RefreshUI(UIInfiniteScrollItem scrollItem)
	{
		List<ItemSlot> items = scrollItem.GetItemData() as List<ItemSlot>;
		int index = scrollItem.GetRealIndexForItem(0);
		_item = (items != null && 0 <= index && index < items.Count) ? items[index] : null;
		if (_item == null || _item.IsEmpty())
			return;

		ItemInfo info = _item.GetItemInfo();
		UIUtils.SetSprite(_itemImage, info.atlas, info.icon_resouce);
		_slotImage.color = _item.GetSlotColor();
		_itemName.text = _item.ItemName;
		_amountLabel.text = _item.AmountText;
	}

	public void OnClick_Item()
	{
		ItemEquipmentUI ui = GetComponentInParent<ItemEquipmentUI>();
		if (ui != null && _item != null)
			ui.OnSelect_Item(_item);
	}
}
