/// <summary>
/// Infuse result: the item after (first open parameter) against the item before (second).
/// </summary>
public class ItemInfoResultUI : wUIPopup
{
	public ItemInfuseUI_ItemInfo _itemInfo;

	public ItemInfoResultUI() : base(eUI.ItemInfuseResult) {}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		ItemSlot newSlot = parameters.Length > 0 ? parameters[0] as ItemSlot : null;
		ItemSlot oldSlot = parameters.Length > 1 ? parameters[1] as ItemSlot : null;
		_itemInfo.ShowItemInfo(newSlot, oldSlot, true);
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
