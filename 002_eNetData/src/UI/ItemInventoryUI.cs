using System.Collections.Generic;
using ns;
using eNetData.Common;

/// <summary>
/// Item inventory popup: the items of the chosen tab (ItemInventory.TabType) as a scroll list of
/// ItemInventoryItemUI slots, and the details of the chosen item. Selling goes through a
/// confirmation box; an equip, take-off or socket result from another screen rebuilds the list.
/// </summary>
public class ItemInventoryUI : wUIPopup
{
	public UIInfiniteScrollView _scrollView;
	public ItemInventoryUI_ItemInfo _itemInfo;
	public ItemInventoryUI_SelectHero_Equip _selectHero;
	public UIButton[] _tabButtons;

	private List<ItemSlot> _items = new List<ItemSlot>();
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

		// The grade table gives the items' experience and prices, as on the equipment screen.
		Single<GameInfo>.Instance.IGrade.Initialize();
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
	/// Takes the items the list shows from the inventory: all of them, or those of the tab's
	/// category.
	/// </summary>
	public void BuildItemData()
	{
		ItemInventory inven = Single<GameInfo>.Instance.ItemInven;
		_items = inven.ItemList.FindAll(item => item != null && !item.IsEmpty() && (inven.TabType == eItemInventoryTab.All || item.GetItemInfo().sortType == TabCategory(inven.TabType)));

		for (int i = 0; _tabButtons != null && i < _tabButtons.Length; ++i)
		{
			if (_tabButtons[i] != null)
				_tabButtons[i].normalSprite = (i == (int)inven.TabType) ? "btn_015" : "btn_017";
		}
	}

	private static eItemCategory TabCategory(eItemInventoryTab tab)
	{
		switch (tab)
		{
			case eItemInventoryTab.Equipment: return eItemCategory.Equipment;
			case eItemInventoryTab.Socket: return eItemCategory.Socket;
			case eItemInventoryTab.Material: return eItemCategory.Material;
			case eItemInventoryTab.Usable: return eItemCategory.Usable;
			default: return eItemCategory.None;
		}
	}

	/// <summary>
	/// The item the list shows at the index, or null.
	/// </summary>
	public ItemSlot GetItemAt(int index)
	{
		return (0 <= index && index < _items.Count) ? _items[index] : null;
	}

	public void RebuildItems()
	{
		_scrollView.SetItemCount(_items.Count, false);
	}

	public void ShowItemInfo(ItemSlot slot)
	{
		_selectedIndex = slot != null ? _items.FindIndex(item => item.ItemID == slot.ItemID) : -1;
		_itemInfo.ShowItemInfo(slot);
	}

	public void ShowFirstItemInfo()
	{
		ItemSlot first = GetItemAt(0);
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

	/// <summary>
	/// An equip, take-off or socket from another screen changed the bag: the list is rebuilt and
	/// the hero pick closed.
	/// </summary>
	public override void OnCommand(string cmd, string param)
	{
		base.OnCommand(cmd, param);

		if (cmd != "EquipItemResult" && cmd != "TakeOffItemResult" && cmd != "AttachSocketResult")
			return;

		_selectHero.SetVisible(false);
		BuildItemData();
		RebuildItems();
		ShowFirstItemInfo();
	}

	private void SetTab(eItemInventoryTab tab)
	{
		Single<GameInfo>.Instance.ItemInven.TabType = tab;
		BuildItemData();
		RebuildItems();
		ShowFirstItemInfo();
	}

	public void OnClick_AllTab() { SetTab(eItemInventoryTab.All); }

	public void OnClick_EquipmentTab() { SetTab(eItemInventoryTab.Equipment); }

	public void OnClick_SocketTab() { SetTab(eItemInventoryTab.Socket); }

	public void OnClick_MaterialTab() { SetTab(eItemInventoryTab.Material); }

	public void OnClick_UsableTab() { SetTab(eItemInventoryTab.Usable); }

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
