using System.Collections.Generic;
using eNetData.Common;
using ns;

/// <summary>
/// Infuse screen for the item given as the first open parameter (worn by the hero given as the
/// second, or in the bag). The other equipment in the bag is listed as material, in the order
/// chosen in the sort dialog, which the item inventory keeps. Infusing spends the chosen
/// materials and their price in gold; their experience raises the item's enchant level up to its
/// limit, and the result screen shows the item after against before.
/// </summary>
public class ItemInfuseUI : wUIPopup
{
	public ItemInfuseUI_ItemInfo _itemInfo;
	public ItemInfuseUI_Sort _sort;
	public UIInfiniteScrollView _scrollView;
	public UILabel _cost;

	private ItemSlot _item;
	private HeroSlot _hero;
	private List<ItemSlot> _materials = new List<ItemSlot>();
	private List<ItemSlot> _selected = new List<ItemSlot>();

	public ItemInfuseUI() : base(eUI.ItemInfuse) {}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		Single<GameInfo>.Instance.IGrade.Initialize();
		_item = parameters.Length > 0 ? parameters[0] as ItemSlot : null;
		_hero = parameters.Length > 1 ? parameters[1] as HeroSlot : null;
		_sort.SetVisible(false);
		_selected.Clear();
		_itemInfo.ShowItemInfo(_item, _item, false);
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		// Material: the bag's equipment other than the item, by grade then enchant level.
		int order = (Single<GameInfo>.Instance.ItemInven.SortType == eItemSortType.Ascending) ? 1 : -1;
		_materials = Single<GameInfo>.Instance.ItemInven.ItemList.FindAll(item => !item.IsEmpty() && item.GetItemInfo().sortType == eItemCategory.Equipment && item.ItemID != ItemID);
		_materials.Sort((a, b) => order * (a.Grade != b.Grade ? a.Grade.CompareTo(b.Grade) : a.EnchantLevel.CompareTo(b.EnchantLevel)));
		_selected.RemoveAll(item => !_materials.Contains(item));
		_scrollView.SetItemCount(_materials.Count);
		_cost.text = StringUtil.NumberText(Cost);
	}

	public override void OnClose()
	{
		base.OnClose();

		ItemInventoryUI.ShowAfterItemScreen(_item);
	}

	private long ItemID { get { return _item != null ? _item.ItemID : 0; } }

	private int Cost
	{
		get
		{
			int cost = 0;
			_selected.ForEach(item => cost += item.GetCostForMaterial());
			return cost;
		}
	}

	public ItemSlot GetMaterialAt(int index)
	{
		return (0 <= index && index < _materials.Count) ? _materials[index] : null;
	}

	public bool IsSelected(ItemSlot item)
	{
		return _selected.Contains(item);
	}

	public void SelectMaterial(ItemSlot item)
	{
		if (item == null || item.IsEmpty())
			return;

		if (!_selected.Remove(item))
			_selected.Add(item);
		_cost.text = StringUtil.NumberText(Cost);
	}

	/// <summary>
	/// The item as the user holds it: worn by the hero, or in the bag.
	/// </summary>
	public static ItemSlot HeldItem(HeroSlot hero, long itemID)
	{
		HeroSlot held = (hero != null) ? Single<GameInfo>.Instance.HeroInven.GetHero_ByKey(hero.HeroKey) : null;
		return (held != null) ? held.GetEquipItem_ByID(itemID) : Single<GameInfo>.Instance.ItemInven.GetItem_byItemID(itemID);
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

	public void OnClick_Infuse()
	{
		if (_item == null || _item.IsEmpty())
			return;

		string err = null;
		if (_selected.Count <= 0)
			err = "ItemInfuse_NoMaterial";
		else if (_item.GetIsMAXExp())
			err = "ItemInfuse_MaxExp";
		else if (!Single<GameInfo>.Instance.User.HasGold(Cost))
			err = "NoGold";
		if (err != null)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString(err));
			return;
		}

		List<ItemSlot> materials = new List<ItemSlot>(_selected);
		long heroKey = (_hero != null) ? _hero.HeroKey : 0;
		GameServer.Instance.Request.request_ItemInfuse(_item.ItemID, heroKey, materials, delegate(object data, eResType state)
		{
			ItemSlot held = HeldItem(_hero, _item.ItemID);
			if (state != eResType.ERROR_SUCCESS || held == null)
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("ItemInfuse_Fail"));
				return;
			}

			ItemSlot before = new ItemSlot();
			before.Copy(held);

			// The materials' experience raises the enchant level step by step, and stops at the
			// item's limit.
			materials.ForEach(material => held.EnchantExp += material.GetExpForMaterial());
			while (held.EnchantLevel < held.GetItemInfo().limit_enchant && held.EnchantExp >= held.GetMaxExpForInfuse())
				held.EnchantLevel += 1;
			if (held.GetIsMAXExp())
				held.EnchantExp = held.GetMaxExpForInfuse();
			materials.ForEach(material => Single<GameInfo>.Instance.ItemInven.RemoveItem_byItemID(material.ItemID));

			// From the bag the screen holds the item itself; from the equipment screen, a copy.
			if (_item != held)
				_item.Copy(held);
			_selected.Clear();
			_itemInfo.ShowItemInfo(_item, _item, false);
			RefreshUI();

			ItemSlot after = new ItemSlot();
			after.Copy(held);
			UIManager.Instance.OpenInfuseItemResult(new object[] { after, before });
		});
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
