using System.Collections.Generic;

/// <summary>
/// Popup telling what items were acquired: one item with the amount got and the amount now held,
/// or several items with their amounts.
/// </summary>
public class AcquiredItemNotification : wUIPopup
{
	public UISprite[] _itemIcons;
	public UILabel[] _itemAmounts;
	public UILabel _itemName;
	public UILabel _holdAmount;

	public AcquiredItemNotification() : base(eUI.AcquiredItemNotification) {}

	public void OpenSetSingleItem(ItemInfo info, int currItemAmount, long acquireAmount, bool trade = false)
	{
		List<ItemSlot_Info> list = new List<ItemSlot_Info>();
		list.Add(new ItemSlot_Info(info, acquireAmount));
		SetItems(list);

		_itemName.text = StringUtil.GetString(info.name);
		_holdAmount.text = StringUtil.NumberText(currItemAmount);
		Open();
	}

	public void OpenSetMultipleItem(List<ItemSlot_Info> itemList)
	{
		SetItems(itemList);

		_itemName.text = string.Empty;
		_holdAmount.text = string.Empty;
		Open();
	}

	/// <summary>
	/// Fills one icon per item; icons past the list are hidden.
	/// </summary>
	private void SetItems(List<ItemSlot_Info> itemList)
	{
		for (int i = 0; i < _itemIcons.Length; ++i)
		{
			bool used = i < itemList.Count && itemList[i].Info != null;
			_itemIcons[i].gameObject.SetActive(used);
			_itemAmounts[i].text = used ? StringUtil.NumberText(itemList[i].Amount) : string.Empty;
			if (used)
				UIUtils.SetSprite(_itemIcons[i], itemList[i].Info.atlas, itemList[i].Info.icon_resouce);
		}
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
