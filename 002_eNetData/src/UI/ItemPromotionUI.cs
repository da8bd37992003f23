/// <summary>
/// Promotion screen for the item given as the first open parameter.
/// </summary>
public class ItemPromotionUI : wUIPopup
{
	private ItemSlot _item;

	public ItemPromotionUI() : base(eUI.PromotionItem) {}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		_item = parameters.Length > 0 ? parameters[0] as ItemSlot : null;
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
