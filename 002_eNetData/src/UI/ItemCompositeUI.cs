/// <summary>
/// Composite screen for the item given as the first open parameter.
/// </summary>
public class ItemCompositeUI : wUIPopup
{
	public ItemCompositeUI_ItemInfo _itemInfo;

	private ItemSlot _item;

	public ItemCompositeUI() : base(eUI.CompositeItem) {}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		_item = parameters.Length > 0 ? parameters[0] as ItemSlot : null;
		_itemInfo.ShowItemInfo(_item, _item);
	}

	public override void OnClose()
	{
		base.OnClose();

		ItemInventoryUI.ShowAfterItemScreen(_item);
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
