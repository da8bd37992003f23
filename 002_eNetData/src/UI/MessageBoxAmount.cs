/// <summary>
/// OK/Cancel message box that shows an amount of one kind of item with its icon.
/// </summary>
public class MessageBoxAmount : wUISystemPopup
{
	public UILabel _amount;
	public UISprite _itemImage;

	public MessageBoxAmount() : base(eUI.MessageBoxAmount) {}

	public void SetAmount(int amount)
	{
		if (_amount != null)
			_amount.text = StringUtil.NumberText(amount);
	}

	public void SetItemImage(eDetailItemType itemType)
	{
		ItemInfo info = DbManager.Instance._data_Item_List.GetData_byType(itemType);
		if (info != null)
			UIUtils.SetSprite(_itemImage, info.atlas, info.icon_resouce);
	}
}
