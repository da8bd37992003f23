using ns;
using eNetData.Common;

/// <summary>
/// Item inventory popup: the inventory as a scroll list of ItemInventoryItemUI slots, and the
/// details of the chosen item. Selling goes through a confirmation box.
/// </summary>
public class ItemInventoryUI : wUIPopup
{
	public UIInfiniteScrollView _scrollView;
	public ItemInventoryUI_ItemInfo _itemInfo;
	public ItemInventoryUI_SelectHero_Equip _selectHero;

	private int _itemCount = 0;
	private int _selectedIndex = -1;

	public ItemInventoryUI() : base(eUI.ItemInventory) {}

	public int SelectedIndex { get { return _selectedIndex; } }

	public override void OnInitialize()
	{
		base.OnInitialize();

		_itemInfo.Initialize();
		_itemInfo.SetSelectHeroUI(_selectHero);
		_selectHero.Initialize();
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		_selectHero.SetVisible(false);
		BuildItemData();
		RebuildItems();
		ShowFirstItemInfo();
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		_scrollView.SendCustomEvent("refresh");
	}

	/// <summary>
	/// Takes the item count the list shows from the inventory.
	/// </summary>
	public void BuildItemData()
	{
		_itemCount = Single<GameInfo>.Instance.ItemInven.ItemCount;
	}

	public void RebuildItems()
	{
		_scrollView.SetItemCount(_itemCount, false);
	}

	public void ShowItemInfo(ItemSlot slot)
	{
		_selectedIndex = slot != null ? Single<GameInfo>.Instance.ItemInven.GetSlot_byItemID(slot.ItemID) : -1;
		_itemInfo.ShowItemInfo(slot);
	}

	public void ShowFirstItemInfo()
	{
		ItemSlot first = _itemCount > 0 ? Single<GameInfo>.Instance.ItemInven.GetItemAt(0) : null;
		if (first != null)
			ShowItemInfo(first);
		else
			_itemInfo.SetVisible(false);
	}

	public void OpenSellItem(ItemSlot slot)
	{
		UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Sell"), slot.ItemName,
			delegate()
			{
				GameServer.Instance.Request.request_SellItem(slot.ItemID, slot.Amount, (data, state) =>
				{
					if (state != eResType.ERROR_SUCCESS)
						return;

					BuildItemData();
					RebuildItems();
					ShowFirstItemInfo();
				});
			},
			null);
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}

	/// <summary>
	/// Shows again the inventory or equipment screen that an item screen (infuse, composite,
	/// promotion) hid when it opened, with the item as it is now.
	/// </summary>
	public static void ShowAfterItemScreen(ItemSlot item)
	{
		ItemInventoryUI inventory = UIManager.Instance.FindPopup<ItemInventoryUI>(eUI.ItemInventory);
		if (inventory != null)
		{
			inventory.SetVisible(true);
			inventory.BuildItemData();
			inventory.RebuildItems();
			inventory.ShowItemInfo(item);
		}

		ItemEquipmentUI equipment = UIManager.Instance.FindPopup<ItemEquipmentUI>(eUI.ItemEquipment);
		if (equipment != null)
		{
			equipment.SetVisible(true);
			equipment.OnEnchantItemRefreshUI(item);
		}
	}
}
