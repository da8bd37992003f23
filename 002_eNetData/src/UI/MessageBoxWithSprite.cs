using System.Collections.Generic;
using eNetData.Common;

/// <summary>
/// OK message box that also shows the icons and counts of up to as many items as it has slots.
/// Slots past the item count are hidden.
/// </summary>
public class MessageBoxWithSprite : wUISystemPopup
{
	public UISprite[] _itemIcons;
	public UILabel[] _itemCounts;

	public MessageBoxWithSprite() : base(eUI.MessageBoxWithSprite) {}

	public void AddItem(List<Item> itemList)
	{
		if (_itemIcons == null)
			return;

		for (int i = 0; i < _itemIcons.Length; ++i)
		{
			Item item = (itemList != null && i < itemList.Count) ? itemList[i] : null;
			ItemInfo info = item != null ? DbManager.Instance._data_Item_List.GetData(item.ItemIDX) : null;

			if (_itemIcons[i] != null)
			{
				_itemIcons[i].gameObject.SetActive(info != null);
				if (info != null)
					UIUtils.SetSprite(_itemIcons[i], info.atlas, info.icon_resouce);
			}

			if (_itemCounts != null && i < _itemCounts.Length && _itemCounts[i] != null)
				_itemCounts[i].text = info != null ? StringUtil.NumberText(item.Count) : string.Empty;
		}
	}
}
