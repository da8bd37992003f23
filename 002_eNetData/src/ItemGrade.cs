/*
 * Builds a per-grade lookup from the Item_Grade table held by DbManager and answers cost and
 * experience questions for an item slot. Initialize copies every table row once into a list,
 * wrapping each in ItemGradeData, and later lookups scan that list by grade. Each cost or exp
 * getter finds the row for the slot's grade and then picks a column by the item's detail type:
 * weapon, armor, necklace or ring. An empty slot, an unmatched grade or any other type gives 0.
 * Lookups made before Initialize has loaded data return null or 0.
 */
using System.Collections.Generic;

public class ItemGrade : GameInfoEntity
{
	private bool _loaded = false;
	private List<ItemGradeData> _data = new List<ItemGradeData>();

	public ItemGrade()
	{
	}

	public void Initialize()
	{
		// The _loaded flag stops repeated calls from adding rows twice. If the table is not loaded
		// yet, nothing is marked, so a later call can still fill the list.
		if (_loaded || DbManager.Instance._data_Item_Grade == null)
			return;

		Item_GradeInfo[] items = DbManager.Instance._data_Item_Grade._dataList;
		for (int i = 0; i < items.Length; ++i)
		{
			ItemGradeData gradedata = new ItemGradeData(items[i]);
			_data.Add(gradedata);
		}

		_loaded = true;
	}

	public ItemGradeData GetDataByGrade(int grade)
	{
		for (int i = 0; i < _data.Count; ++i)
		{
			// The first matching row wins, and rows whose info is null are skipped. If two rows
			// share a grade, the earlier one is used.
			if (_data[i].GetInfo() != null && _data[i].GetInfo().grade == grade)
				return _data[i];
		}

		return null;
	}

	public int GetCostByMaterial(ItemSlot item)
	{
		if (item != null && item.IsEmpty() == false)
		{
			ItemGradeData data = GetDataByGrade(item.Grade);
			if (data != null)
			{
				// GetDataByGrade only returned this row because its GetInfo() was non-null during
				// the search.
				Item_GradeInfo info = data.GetInfo();
				// GetItemInfo is non-null here because the slot was checked as non-empty above.
				switch (item.GetItemInfo().type)
				{
					case eDetailItemType.Weapon:
						return info.weapon_enchant_cost;
					case eDetailItemType.Armor:
						return info.armor_enchant_cost;
					case eDetailItemType.Necklace:
						return info.necklace_enchant_cost;
					case eDetailItemType.Ring:
						return info.ring_enchant_cost;
					default: break;
				}
			}
		}

		return 0;
	}

	public int GetCostByComposite(ItemSlot item)
	{
		if (item != null && item.IsEmpty() == false)
		{
			ItemGradeData data = GetDataByGrade(item.Grade);
			if (data != null)
			{
				Item_GradeInfo info = data.GetInfo();
				switch (item.GetItemInfo().type)
				{
					case eDetailItemType.Weapon:
						return info.weapon_combine_cost;
					case eDetailItemType.Armor:
						return info.armor_combine_cost;
					case eDetailItemType.Necklace:
						return info.necklace_combine_cost;
					case eDetailItemType.Ring:
						return info.ring_combine_cost;
					default: break;
				}
			}
		}

		return 0;
	}

	public int GetCostByPromotion(ItemSlot item)
	{
		if (item != null && item.IsEmpty() == false)
		{
			ItemGradeData data = GetDataByGrade(item.Grade);
			if (data != null)
			{
				Item_GradeInfo info = data.GetInfo();
				switch (item.GetItemInfo().type)
				{
					case eDetailItemType.Weapon:
						return info.weapon_promotion_cost;
					case eDetailItemType.Armor:
						return info.armor_promotion_cost;
					case eDetailItemType.Necklace:
						return info.necklace_promotion_cost;
					case eDetailItemType.Ring:
						return info.ring_promotion_cost;
					default: break;
				}
			}
		}

		return 0;
	}

	public int GetExpByMaterial(ItemSlot item)
	{
		if (item != null && item.IsEmpty() == false)
		{
			ItemGradeData data = GetDataByGrade(item.Grade);
			if (data != null)
			{
				Item_GradeInfo info = data.GetInfo();
				switch (item.GetItemInfo().type)
				{
					case eDetailItemType.Weapon:
						return info.weapon_enchant_exp;
					case eDetailItemType.Armor:
						return info.armor_enchant_exp;
					case eDetailItemType.Necklace:
						return info.necklace_enchant_exp;
					case eDetailItemType.Ring:
						return info.ring_enchant_exp;
					default: break;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Reads the enchantmax_exp columns, the per-level unit that ItemSlot.GetMaxExpForInfuse
	/// multiplies by enchant level.
	/// </summary>
	public int GetExpByGrade(ItemSlot item)
	{
		if (item != null && item.IsEmpty() == false)
		{
			ItemGradeData data = GetDataByGrade(item.Grade);
			if (data != null)
			{
				Item_GradeInfo info = data.GetInfo();
				switch (item.GetItemInfo().type)
				{
					case eDetailItemType.Weapon:
						return info.weapon_enchantmax_exp;
					case eDetailItemType.Armor:
						return info.armor_enchantmax_exp;
					case eDetailItemType.Necklace:
						return info.necklace_enchantmax_exp;
					case eDetailItemType.Ring:
						return info.ring_enchantmax_exp;
					default: break;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Uses the same grade lookup, but reads a single column whatever the item type.
	/// </summary>
	public int GetRemoveEquipCost(ItemSlot item)
	{
		if (item != null && item.IsEmpty() == false)
		{
			ItemGradeData data = GetDataByGrade(item.Grade);
			if (data != null)
			{
				Item_GradeInfo info = data.GetInfo();
				if (info != null) 
					return info.remove_equip_cost;
			}
		}

		return 0;
	}

	public void Reset()
	{
	}

	/// <summary>
	/// Returns the live list, so changes made by a caller affect every later lookup.
	/// </summary>
	public List<ItemGradeData> GetList()
	{
		return _data;
	}
}
