/*
 * Models a client-side inventory item. ItemSlot holds the item's table row (ItemInfo), server id,
 * count, grade, enchant state, socket slots and an option list, and it can be built from a table
 * row, a GameItemData or a server Item. The table's option1 and option2 become main options, and
 * server stat entries are appended as sub-options. The total for each option type adds the slot's
 * own options, scaled by enchant level through ItemSlotUtil, to the socket options; GetAllOptions
 * and the SOptionValue stat properties are built from these totals. CloneServerData turns a slot
 * back into a server Item, and the cost and exp helpers delegate to the GameInfo grade table.
 */
using System.Collections.Generic;

/// <summary>
/// Holds a flat value and a percent value for one stat. Add changes the struct it is called on, so
/// calling it on a value returned by a property changes only a temporary copy.
/// </summary>
public struct SOptionValue
{
	public int Value;
	public int PercentValue;

	public void Add(SOptionValue other)
	{
		Value += other.Value;
		PercentValue += other.PercentValue;
	}
}

public struct SOptionValuePair
{
	public eItemOption optionType;
	public int optionValue;

	public SOptionValuePair(eItemOption opt, int v)
	{
		this.optionType = opt;
		this.optionValue = v;
	}
}

/// <summary>
/// Keeps pairs in the order they were added. AddValue appends without merging, so adding the same
/// type twice keeps two entries, and GetValue returns the first.
/// </summary>
public class ItemOptionList
{
	private List<SOptionValuePair> _options = new List<SOptionValuePair>();

	public ItemOptionList()
	{
		Clear();
	}

	public List<SOptionValuePair> Options
	{
		get { return _options; }
	}

	public void Clear()
	{
		_options.Clear();
	}

	/// <summary>
	/// None never counts as present.
	/// </summary>
	public bool HasOption(eItemOption opt)
	{
		if (opt != eItemOption.None)
		{
			for (int i = 0; i < _options.Count; ++i)
			{
				if (_options[i].optionType == opt)
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns 0 when the type is absent. Because AddValue never stores None, asking for None also
	/// gives 0.
	/// </summary>
	public int GetValue(eItemOption opt)
	{
		for (int i = 0; i < _options.Count; ++i)
		{
			var pair = _options[i];
			if (pair.optionType == opt)
				return pair.optionValue;
		}

		return 0;
	}

	public void AddValue(eItemOption opt, int v)
	{
		if (opt == eItemOption.None)
			return;

		_options.Add(new SOptionValuePair(opt, v));
	}
}


/// <summary>
/// A single option with a base value and a per-enchant value. IsMainOption defaults to true and is
/// set to false for server stat sub-options.
/// </summary>
public class ItemOptionData
{
	private eItemOption _optionType;
	private int _optionValue;
	private int _enchantValue;
	private bool _isMainOption = true;

	public ItemOptionData()
	{
		Clear();
	}

	public ItemOptionData(eNetData.Common.ItemStatData data)
	{
		Set(data);
	}

	public ItemOptionData(ItemOptionData data)
	{
		Set(data);
	}

	/// <summary>
	/// IsMainOption ends up true here because Set starts with Clear.
	/// </summary>
	public ItemOptionData(eItemOption optType, int optValue, int encValue)
	{
		Set(optType, optValue, encValue);
	}

	public eItemOption OptionType
	{
		get { return _optionType; }
	}

	public int OptionValue
	{
		get { return _optionValue; }
		set { _optionValue = value; }
	}

	public int EnchantValue
	{
		get { return _enchantValue; }
		set { _enchantValue = value; }
	}

	public bool IsMainOption
	{
		get { return _isMainOption; }
		set { _isMainOption = value; }
	}

	/// <summary>
	/// An option is empty if its type is None or its value is zero or negative. ItemSlot's name and
	/// value getters skip empty options.
	/// </summary>
	public bool IsEmpty()
	{
		return _optionType == eItemOption.None || _optionValue <= 0;
	}

	public void Clear()
	{
		_optionType = eItemOption.None;
		_optionValue = 0;
		_enchantValue = 0;
		_isMainOption = true;
	}

	public void Set(eItemOption optType, int optValue, int encValue)
	{
		Clear();

		_optionType = optType;
		_optionValue = optValue;
		_enchantValue = encValue;
	}

	/// <summary>
	/// StatType is cast from int to the enum. A null argument leaves the option cleared, and
	/// IsMainOption is reset to true, so callers mark sub-options afterwards.
	/// </summary>
	public void Set(eNetData.Common.ItemStatData data)
	{
		Clear();

		if (data != null)
		{
			_optionType = (eItemOption)data.StatType;
			_optionValue = data.StatValue;
			_enchantValue = data.EnchantValue;
		}
	}

	/// <summary>
	/// Unlike the other Set overloads, this one also copies IsMainOption, so a copy keeps its main
	/// or sub role.
	/// </summary>
	public void Set(ItemOptionData data)
	{
		Clear();

		if (data != null)
		{
			_optionType = data.OptionType;
			_optionValue = data.OptionValue;
			_enchantValue = data.EnchantValue;
			_isMainOption = data.IsMainOption;
		}
	}
}

public class ItemSlot
{
	private ItemInfo _info = null; // null이면 empty 슬롯
	private long _id = 0;
	private int _amount = 0;
	private int _grade = 0;
	private int _enchantLevel = 0;
	private float _enchantExp = 0;
	private string _name = string.Empty;
	private string _desc = string.Empty;
	private List<SocketItemSlot> _socketItems = new List<SocketItemSlot>();
	private List<ItemOptionData> _options = new List<ItemOptionData>();

	public ItemSlot() { Clear(); }
	public ItemSlot(eNetData.Common.Item data) { Set(data); }
	public ItemSlot(eNetData.Common.GameItemData data) { Set(data); }

	/// <summary>
	/// A slot needs both a positive id and an info row to count as non-empty. That is why the
	/// table-based Set overloads assign id 1. All guarded getters return 0 or an empty string for
	/// an empty slot.
	/// </summary>
	public bool IsEmpty() { return _id <= 0 || _info == null; }
	public long ItemID { get { return IsEmpty() ? 0 : _id; } }
	public int ItemIndex { get { return IsEmpty() ? 0 : _info.index; } }
	public string ItemName { get { return IsEmpty() ? string.Empty : _name; } }
	public string ItemDesc { get { return IsEmpty() ? string.Empty : _desc; } }
	public string ItemIcon { get { return IsEmpty() ? string.Empty : _info.icon_resouce; } }
	public List<SocketItemSlot> SocketItems { get { return _socketItems; } }
	public List<ItemOptionData> Options { get { return _options; } }

	public void Clear()
	{
		_info = null;
		_id = 0;
		_amount = 0;
		_grade = 0;
		_enchantLevel = 0;
		_enchantExp = 0f;
		_name = string.Empty;
		_desc = string.Empty;
		_socketItems.Clear();
		_options.Clear();
	}

	public int Level
	{
		get { return IsEmpty() ? 0 : _info.level; }
	}

	public int Grade
	{
		get { return IsEmpty() ? 0 : _grade; }
		set { _grade = value; }
	}

	public int Amount
	{
		get { return IsEmpty() ? 0 : _amount; }
		set { _amount = value; }
	}

	/// <summary>
	/// Reads the raw fields rather than the IsEmpty-guarded getters.
	/// </summary>
	public string AmountText
	{
		get { return GetAmountText(_info, _amount); }
	}

	/// <summary>
	/// Text appears only for stackable items with a positive amount. For example, limit_stack 99
	/// with amount 5 gives NumberText(5), while limit_stack 1 gives an empty string.
	/// </summary>
	public static string GetAmountText(ItemInfo info, int amount)
	{
		if (info != null && info.limit_stack > 1 && amount > 0)
			return StringUtil.NumberText(amount);

		return string.Empty;
	}

	public int EnchantLevel
	{
		get { return IsEmpty() ? 0 : _enchantLevel; }
		set { _enchantLevel = value; }
	}

	// enchant가 0이면 표시하지 안는다.
	public static string GetEnchantLevelText(ItemInfo info, int enchant)
	{
		// This is the opposite stack rule to GetAmountText: only non-stackable items with enchant
		// above 0 get text. For example, enchant 3 gives "3".
		if (info != null && info.limit_stack <= 1 && enchant > 0)
			return enchant.ToString();
		return string.Empty;
	}

	// enchant가 0이면 표시하지 안는다.
	public string EnchantLevelText
	{
		get
		{
			return GetEnchantLevelText(_info, _enchantLevel);
		}
	}


	public float EnchantExp
	{
		get { return IsEmpty() ? 0f : _enchantExp; }
		set { _enchantExp = value; }
	}

	/// <summary>
	/// The result follows the order of this fixed list, and types whose total is 0 or less are
	/// dropped. Option types missing from the list never appear, even if the slot has them.
	/// </summary>
	public ItemOptionList GetAllOptions()
	{
		eItemOption[] options = new eItemOption[] {
				eItemOption.PhysicalDamage, eItemOption.SkillDamage, eItemOption.PhysicalDefense, eItemOption.SkillDefense, eItemOption.HP, eItemOption.Critical,
				eItemOption.Evade, eItemOption.Damage, eItemOption.Defense,
				eItemOption.P_PhysicalDamage, eItemOption.P_SkillDamage, eItemOption.P_PhysicalDefense, eItemOption.P_SkillDefense, eItemOption.P_HP, eItemOption.P_Critical,
				eItemOption.P_Evade, eItemOption.P_CriticalDamage,
				eItemOption.Skill1_LevelUp, eItemOption.Skill2_LevelUp, eItemOption.Skill3_LevelUp, eItemOption.Skill4_LevelUp, eItemOption.PassiveSkill
			};

		ItemOptionList result = new ItemOptionList();
		if (IsEmpty() == false)
		{
			for (int i = 0; i < options.Length; ++i)
			{
				int total = GetTotalOptionValue(options[i]);
				if (total > 0)
					result.AddValue(options[i], total);
			}
		}

		return result;
	}

	/// <summary>
	/// The generic Damage total adds into both PhysicalDamage and SkillDamage, and Defense does the
	/// same for both defense properties.
	/// </summary>
	public SOptionValue PhysicalDamage
	{
		get
		{
			return new SOptionValue()
			{
				Value = GetTotalOptionValue(eItemOption.PhysicalDamage) +
						GetTotalOptionValue(eItemOption.Damage),
				PercentValue = GetTotalOptionValue(eItemOption.P_PhysicalDamage),
			};
		}
	}
	public SOptionValue PhysicalDefense
	{
		get
		{
			return new SOptionValue()
			{
				Value = GetTotalOptionValue(eItemOption.PhysicalDefense) +
						GetTotalOptionValue(eItemOption.Defense),
				PercentValue = GetTotalOptionValue(eItemOption.P_PhysicalDefense),
			};
		}
	}
	public SOptionValue SkillDamage
	{
		get
		{
			return new SOptionValue()
			{
				Value = GetTotalOptionValue(eItemOption.SkillDamage) +
						GetTotalOptionValue(eItemOption.Damage),
				PercentValue = GetTotalOptionValue(eItemOption.P_SkillDamage),
			};
		}
	}
	public SOptionValue SkillDefense
	{
		get
		{
			return new SOptionValue()
			{
				Value = GetTotalOptionValue(eItemOption.SkillDefense) +
						GetTotalOptionValue(eItemOption.Defense),
				PercentValue = GetTotalOptionValue(eItemOption.P_SkillDefense),
			};
		}
	}
	public SOptionValue HP
	{
		get
		{
			return new SOptionValue()
			{
				Value = GetTotalOptionValue(eItemOption.HP),
				PercentValue = GetTotalOptionValue(eItemOption.P_HP),
			};
		}
	}
	public SOptionValue Critical
	{
		get
		{
			return new SOptionValue()
			{
				Value = GetTotalOptionValue(eItemOption.Critical),
				PercentValue = GetTotalOptionValue(eItemOption.P_Critical),
			};
		}
	}
	/// <summary>
	/// Puts the P_CriticalDamage total into Value and leaves PercentValue at 0.
	/// </summary>
	public SOptionValue CriticalDamage
	{
		get
		{
			return new SOptionValue()
			{
				Value = GetTotalOptionValue(eItemOption.P_CriticalDamage),
			};
		}
	}
	public SOptionValue Evade
	{
		get
		{
			return new SOptionValue()
			{
				Value = GetTotalOptionValue(eItemOption.Evade),
				PercentValue = GetTotalOptionValue(eItemOption.P_Evade),
			};
		}
	}

	public int Skill1_LevelUp
	{
		get { return GetTotalOptionValue(eItemOption.Skill1_LevelUp); }
	}
	public int Skill2_LevelUp
	{
		get { return GetTotalOptionValue(eItemOption.Skill2_LevelUp); }
	}
	public int Skill3_LevelUp
	{
		get { return GetTotalOptionValue(eItemOption.Skill3_LevelUp); }
	}
	public int Skill4_LevelUp
	{
		get { return GetTotalOptionValue(eItemOption.Skill4_LevelUp); }
	}

	public UnityEngine.Color GetSlotColor()
	{
		return ItemSlotUtil.GetSlotColor(_info);
	}

	public static string GetSlotImage()
	{
		return "ww_035";
	}

	public static string GetLockedSlotImage()
	{
		return "ww_036";
	}

	public bool SameType(eDetailItemType itemType)
	{
		if (IsEmpty())
			return false;

		return (_info.type == itemType);
	}

	/// <summary>
	/// 판매 가능여부 반환
	/// </summary>
	public bool CanSell()
	{
		if (IsEmpty())
			return false;

		// An item can be sold only if its table sell_type is positive.
		return (_info.sell_type > 0);
	}

	/// <summary>
	/// This is the table limit. GetSocketCount instead counts the socket slots actually created
	/// from the server's SocketNum.
	/// </summary>
	public int GetMaxSocketCount()
	{
		if (!IsEmpty())
			return GetItemInfo().limit_socket;

		return 0;
	}

	public int GetSocketCount()
	{
		if (IsEmpty())
			return 0;

		return _socketItems.Count;
	}

	/// <summary>
	/// Out-of-range indices return null, which the SetSocketAt overloads rely on to ignore bad
	/// slots.
	/// </summary>
	public SocketItemSlot GetSocketAt(int index)
	{
		if (0 <= index && index < _socketItems.Count)
			return _socketItems[index];

		return null;
	}

	/// <summary>
	/// Only fills a socket that already exists. A null or empty source is ignored, so this never
	/// clears a socket.
	/// </summary>
	public void SetSocketAt(SocketItemSlot socket, int index)
	{
		if (socket == null || socket.IsEmpty())
			return;

		SocketItemSlot slot = GetSocketAt(index);
		if (slot == null)
			return;

		slot.Copy(socket);
	}

	public void SetSocketAt(ItemSlot socket, int index)
	{
		if (socket == null || socket.IsEmpty())
			return;

		SocketItemSlot slot = GetSocketAt(index);
		if (slot == null)
			return;

		slot.Set(socket);
	}

	public int GetOptionCount()
	{
		return _options.Count;
	}

	public ItemOptionData GetOptionAt(int index)
	{
		if (0 <= index && index < _options.Count)
			return _options[index];

		return null;
	}

	/// <summary>
	/// A slot built from the table alone has id 1, amount 1, grade 0, no sockets and only main
	/// options.
	/// </summary>
	public void Set(ItemInfo info)
	{
		Clear();

		if (info == null)
			return;

		_info = info;
		_id = 1;
		_amount = 1;
		_name = StringUtil.GetString(info.name);
		_desc = StringUtil.GetString(info.description);
		if (info.option1_type != eItemOption.None)
			_options.Add(new ItemOptionData(info.option1_type, info.option1_value, info.option1_enchantValue));
		if (info.option2_type != eItemOption.None)
			_options.Add(new ItemOptionData(info.option2_type, info.option2_value, info.option2_enchantValue));
	}

	public void Set(eNetData.Common.GameItemData data)
	{
		Clear();

		if (data == null)
			return;

		// ItemCode is parsed into a table index. If no row matches, the slot stays cleared and
		// empty.
		int index = StringUtil.ConvertToInt32(data.ItemCode);
		ItemInfo info = DbManager.Instance._data_Item_List.GetData(index);
		if (info == null)
			return;

		_info = info;
		_id = 1;
		// The id is again fixed at 1. Grade, enchant state and sockets stay at their cleared
		// values.
		_amount = data.ItemCount;
		_name = StringUtil.GetString(info.name);
		_desc = StringUtil.GetString(info.description);
		if (info.option1_type != eItemOption.None)
			_options.Add(new ItemOptionData(info.option1_type, info.option1_value, info.option1_enchantValue));
		if (info.option2_type != eItemOption.None)
			_options.Add(new ItemOptionData(info.option2_type, info.option2_value, info.option2_enchantValue));
	}

	public void Set(eNetData.Common.Item data)
	{
		Clear();

		if (data == null)
			return;

		ItemInfo info = DbManager.Instance._data_Item_List.GetData(data.ItemIDX);
		if (info == null)
			return;

		_info = info;
		_id = data.ID;
		_grade = data.Grade;
		_amount = data.Count;
		_enchantLevel = data.EnchantLevel;
		_enchantExp = data.EnchantExp;
		_name = StringUtil.GetString(info.name);
		_desc = StringUtil.GetString(info.description);

		// Create Sockets.
		if (data.SocketNum > 0)
		{
			// Empty socket slots must exist before SocketItemList is applied, because GetSocketAt
			// only finds created slots. Entries whose SlotNum is outside 0 to SocketNum-1 are
			// dropped.
			for (int i = 0; i < data.SocketNum; ++i)
				_socketItems.Add(new SocketItemSlot());
		}

		if (data.SocketItemList != null)
		{
			for (int i = 0; i < data.SocketItemList.Count; ++i)
			{
				eNetData.Common.ItemSocket socket = data.SocketItemList[i];
				if (socket == null)
					continue;

				SocketItemSlot slot = GetSocketAt(socket.SlotNum);
				if (slot == null)
					continue;

				slot.Set(socket);
			}
		}


		// Set Options.
		if (info.option1_type != eItemOption.None)
			_options.Add(new ItemOptionData(info.option1_type, info.option1_value, info.option1_enchantValue));
		if (info.option2_type != eItemOption.None)
			_options.Add(new ItemOptionData(info.option2_type, info.option2_value, info.option2_enchantValue));


		// Give Random Stat Options
		if (data.StatList != null)
		{
			for (int i = 0; i < data.StatList.Count; ++i)
			{
				eNetData.Common.ItemStatData stat = data.StatList[i];
				if (stat == null)
					continue;

				// Server stats follow the main options and are marked as sub-options, which the
				// main/sub display can rely on.
				ItemOptionData newStat = new ItemOptionData(stat);
				newStat.IsMainOption = false;
				_options.Add(newStat);
			}
		}
	}

	/// <summary>
	/// Appends without clearing, so calling it twice duplicates sub-options. It does not check
	/// whether the slot is empty.
	/// </summary>
	public void setSubOption(List<eNetData.Common.ItemStatData> StatList )
	{
		if(StatList != null)
		{
			for (int i = 0; i < StatList.Count; ++i)
			{
				eNetData.Common.ItemStatData stat = StatList[i];
				if (stat == null)
					continue;
				
				ItemOptionData newStat = new ItemOptionData(stat);
				newStat.IsMainOption = false;
				_options.Add(newStat);
			}

		}
	}


	public void Set(ItemSlot other)
	{
		Copy(other);
	}

	public eNetData.Common.Item CloneServerData()
	{
		if (IsEmpty())
			return null;

		eNetData.Common.Item item = new eNetData.Common.Item();
		item.ID = ItemID;
		item.ItemIDX = ItemIndex;
		item.Count = Amount;
		item.Grade = Grade;
		item.EnchantLevel = EnchantLevel;
		// The float exp is truncated toward zero, so 12.9 becomes 12.
		item.EnchantExp = (int)EnchantExp;


		// Options (except main option1,2 and socket item option)..
		item.StatList = new List<eNetData.Common.ItemStatData>();
		for (int i = 0; i < _options.Count; ++i)
		{
			ItemOptionData option = _options[i];
			if (option == null)
				continue;

			// Main option은 제외한다.
			bool f1 = _info.option1_type == option.OptionType && _info.option1_value == option.OptionValue && _info.option1_enchantValue == option.EnchantValue;
			bool f2 = _info.option2_type == option.OptionType && _info.option2_value == option.OptionValue && _info.option2_enchantValue == option.EnchantValue;
			if (f1 == true || f2 == true)
				continue;

			eNetData.Common.ItemStatData stat = new eNetData.Common.ItemStatData();
			stat.StatType = (int)option.OptionType;
			stat.StatValue = option.OptionValue;
			stat.EnchantValue = option.EnchantValue;
			item.StatList.Add(stat);
		}


		// Sockets..
		item.SocketItemList = new List<eNetData.Common.ItemSocket>();
		List<SocketItemSlot> sockels = SocketItems;
		if (sockels != null && sockels.Count > 0)
		{
			for (int i = 0; i < sockels.Count; ++i)
			{
				SocketItemSlot socket = sockels[i];
				if(socket == null || socket.IsEmpty())
					continue;

				eNetData.Common.ItemSocket data = new eNetData.Common.ItemSocket();
				data.ItemIDX = socket.Info.index;
				data.Enchant = socket.EnchantLevel;
				// SlotNum is the list index, so Set(Item) restores each socket to the same
				// position. Empty sockets are skipped, but SocketNum below still carries the full
				// count.
				data.SlotNum = i;
				item.SocketItemList.Add(data);
			}
		}
		item.SocketNum = sockels.Count;

		return item;
	}

	public ItemInfo GetItemInfo()
	{
		return IsEmpty() ? null : _info;
	}

	public int GetEquipIndex()
	{
		if (IsEmpty())
			return -1;

		return GetEquipIndex(_info.type);
	}

	/// <summary>
	/// Weapon maps to 0, Armor to 1, Ring to 2 and Necklace to 3; any other type gives -1.
	/// GetEquipType is the inverse and returns None outside 0 to 3.
	/// </summary>
	public static int GetEquipIndex(eDetailItemType itemType)
	{
		switch (itemType)
		{
			case eDetailItemType.Weapon:
				return 0;

			case eDetailItemType.Armor:
				return 1;

			case eDetailItemType.Ring:
				return 2;

			case eDetailItemType.Necklace:
				return 3;
		}

		return -1;
	}

	public static eDetailItemType GetEquipType(int index)
	{
		switch (index)
		{
			case 0:
				return eDetailItemType.Weapon;
			case 1:
				return eDetailItemType.Armor;
			case 2:
				return eDetailItemType.Ring;
			case 3:
				return eDetailItemType.Necklace;
			default:
				return eDetailItemType.None;
		}
	}

	public string GetOptionNameAt(int index)
	{
		ItemOptionData data = GetOptionAt(index);
		if (data != null && data.IsEmpty() == false)
			return ItemSlotUtil.GetOptionName(data.OptionType);

		return string.Empty;
	}

	public eItemOption GetOptionTypeAt(int index)
	{
		ItemOptionData data = GetOptionAt(index);
		return data != null ? data.OptionType : eItemOption.None;
	}

	/// <summary>
	/// ItemSlotUtil combines the base value, the per-enchant value and the slot's raw enchant
	/// level.
	/// </summary>
	public int GetOptionValueAt(int index)
	{
		ItemOptionData data = GetOptionAt(index);
		if (data != null && data.IsEmpty() == false)
			return ItemSlotUtil.GetOptionValue(data.OptionValue, data.EnchantValue, _enchantLevel);

		return 0;
	}

	public int GetOptionValue(eItemOption optType)
	{
		return ItemSlotUtil.GetOptionValue(_options, optType, _enchantLevel);
	}

	public int GetSocketOptionValue(eItemOption optType)
	{
		return ItemSlotUtil.GetOptionValue(_socketItems, optType);
	}

	/// <summary>
	/// The total is the slot's own enchant-scaled options plus whatever the sockets contribute.
	/// </summary>
	public int GetTotalOptionValue(eItemOption opt)
	{
		return GetOptionValue(opt) + GetSocketOptionValue(opt);
	}



	/// <summary>
	/// Builds new socket and option objects, so later edits to either slot do not reach the other.
	/// Most values come through the guarded getters, so copying an empty slot gives zeros and null
	/// info.
	/// </summary>
	public void Copy(ItemSlot from)
	{
		Clear();

		if (from == null)
			return;

		_info = from.GetItemInfo();
		_id = from.ItemID;
		_amount = from.Amount;
		_grade = from.Grade;
		_enchantLevel = from.EnchantLevel;
		_enchantExp = from._enchantExp;
		_name = from.ItemName;
		_desc = from.ItemDesc;

		List<SocketItemSlot> sockets = from.SocketItems;
		if (sockets != null)
		{
			for (int i = 0; i < sockets.Count; ++i)
				_socketItems.Add(new SocketItemSlot(sockets[i]));
		}

		List<ItemOptionData> options = from.Options;
		if (options != null)
		{
			for (int i = 0; i < options.Count; ++i)
				_options.Add(new ItemOptionData(options[i]));
		}

	}

	/// <summary>
	/// The slot must be non-empty, because GetItemInfo returns null for an empty slot. The result
	/// is true only when the enchant level has reached limit_enchant and exp has reached
	/// GetMaxExpForInfuse.
	/// </summary>
	public bool GetIsMAXExp()
	{
		if (EnchantLevel >= this.GetItemInfo().limit_enchant && EnchantExp >= this.GetMaxExpForInfuse())
			return true;
		else
			return false;
	}

	/// <summary>
	/// With oneExp 100, limit 5 and level 3, the result is 300. At level 5 the limit applies and
	/// gives 100 × 4 = 400. Negative results are clamped to 0.
	/// </summary>
	public int GetMaxExpForInfuse()
	{
		int oneExp = ns.Single<GameInfo>.Instance.IGrade.GetExpByGrade(this);
		int maxExp = oneExp * this.EnchantLevel;
		if (this.EnchantLevel >= this.GetItemInfo().limit_enchant)
			maxExp = (oneExp * (this.EnchantLevel - 1));
		if (maxExp < 0)
			maxExp = 0;

		return maxExp;
	}

	public int BeforeGetMaxExpForInfuse()
	{
		int oneExp = ns.Single<GameInfo>.Instance.IGrade.GetExpByGrade(this);
		// One step below the level: with oneExp 100, level 3 gives 200, and level 0 gives -100,
		// which is clamped to 0.
		int maxExp = (oneExp * this.EnchantLevel) - oneExp;
		if (maxExp < 0)
			maxExp = 0;

		return maxExp;
	}
	public int GetExpForMaterial()
	{
		int oneExp = ns.Single<GameInfo>.Instance.IGrade.GetExpByMaterial(this);
		// Material exp scales with enchant level, so an item at enchant level 0 yields 0.
		int exp = oneExp * this.EnchantLevel;

		return exp;
	}

	/// <summary>
	/// These cost helpers return 0 for an empty slot or when the grade table has no matching grade
	/// or type.
	/// </summary>
	public int GetCostForMaterial()
	{
		return ns.Single<GameInfo>.Instance.IGrade.GetCostByMaterial(this);
	}

	public int GetCostComposite()
	{
		return ns.Single<GameInfo>.Instance.IGrade.GetCostByComposite(this);
	}

	public int GetCostPromotion()
	{
		return ns.Single<GameInfo>.Instance.IGrade.GetCostByPromotion(this);
	}
}

/// <summary>
/// A plain pair of an int code and a long amount, defaulting to 0 and 0.
/// </summary>
public class ItemSlot_Code
{
	public ItemSlot_Code()
	{
		this.Code = 0;
		this.Amount = 0;
	}
	public ItemSlot_Code(int code, long amount)
	{
		this.Code = code;
		this.Amount = amount;
	}

	public int Code
	{
		get;
		set;
	}

	public long Amount
	{
		get;
		set;
	}
}

public class ItemSlot_Info
{
	public ItemSlot_Info()
	{
		this.Info = null;
		this.Amount = 0;
	}
	public ItemSlot_Info(ItemInfo info, long amount)
	{
		this.Info = info;
		this.Amount = amount;
	}

	/// <summary>
	/// Shares the source's Info reference. A null source gives null info and amount 0.
	/// </summary>
	public ItemSlot_Info(ItemSlot_Info from)
	{
		if (from != null)
		{
			this.Info = from.Info;
			this.Amount = from.Amount;
		}
		else
		{
			this.Info = null;
			this.Amount = 0;
		}
	}
	public ItemInfo Info
	{
		get;
		set;
	}

	public long Amount
	{
		get;
		set;
	}
}
