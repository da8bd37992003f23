using eNetData.Common;
using ns;

/// <summary>
/// Infuse screen for the item given as the first open parameter. The order chosen in the sort
/// dialog is kept by the item inventory.
/// </summary>
public class ItemInfuseUI : wUIPopup
{
	public ItemInfuseUI_ItemInfo _itemInfo;
	public ItemInfuseUI_Sort _sort;

	private ItemSlot _item;

	public ItemInfuseUI() : base(eUI.ItemInfuse) {}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		_item = parameters.Length > 0 ? parameters[0] as ItemSlot : null;
		_sort.SetVisible(false);
		_itemInfo.ShowItemInfo(_item, _item, false);
	}

	public override void OnClose()
	{
		base.OnClose();

		ItemInventoryUI.ShowAfterItemScreen(_item);
	}

	public void OnSort(eItemSortType sort)
	{
		Single<GameInfo>.Instance.ItemInven.SortType = sort;
		RefreshUI();
	}

	public void OnClick_Sort()
	{
		_sort.OpenSort();
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
