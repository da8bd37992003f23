using eNetData.Common;

/// <summary>
/// Infuse screen for the item given as the first open parameter. The sort dialog reorders the
/// list by the chosen order.
/// </summary>
public class ItemInfuseUI : wUIPopup
{
	public ItemInfuseUI_ItemInfo _itemInfo;
	public ItemInfuseUI_Sort _sort;

	private ItemSlot _item;
	private eItemSortType _sortType;

	public ItemInfuseUI() : base(eUI.ItemInfuse) {}

	public eItemSortType SortType { get { return _sortType; } }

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
		_sortType = sort;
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
