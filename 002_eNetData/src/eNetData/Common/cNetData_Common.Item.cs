/*
 * Request and response shapes for equipment sockets, socket gathering, enchanting, upgrading,
 * combining, item use, skills, the content shop and summoning. REQ_ classes extend REQ_BASE, and
 * every class holds only public fields. Item and hero IDs are mostly long, while indexes, slots
 * and counts are int. Several responses return only changed values such as RemainGold, LastGold or
 * SkillPoint, not a whole record.
 */
using System;
using System.Collections.Generic;

namespace eNetData.Common
{
	public class REQ_ATTACH_SOCKET : REQ_BASE
	{
		public long EquipmentItemID;

		public long HeroID;

		public int SlotNum;

		public long SocketItemID;
	}

	/// <summary>
	/// Declares no members; like the other empty responses in this file, an instance carries no
	/// data.
	/// </summary>
	public class RES_ATTACH_SOCKET
	{
	}

	public class REQ_CANCEL_SOCKET_GATHERING : REQ_BASE
	{
		public int SlotNum;
	}

	public class RES_CANCEL_SOCKET_GATHERING
	{
	}

	/// <summary>
	/// Has no RES_ class of the same name, and neither do REQ_HERO_PIECE_GOTCHA and
	/// REQ_HERO_WAKEUP_REWARD.
	/// </summary>
	public class REQ_CHANGE_MASTER_HERO : REQ_BASE
	{
		public int MasterHeroIDX;

		public long NextID;
	}

	public class REQ_COMBINE_SOCKET : REQ_BASE
	{
		public List<long> ItemIdList;

		public int TableIndex;

		public int TryCount;
	}

	public class RES_COMBINE_SOCKET
	{
		public List<Item> AddedItemList;

		public int RemainGold;

		/// <summary>
		/// ResultIndexList holds ints while AddedItemList holds Item records, and nothing in the
		/// class ties one list to the other.
		/// </summary>
		public List<int> ResultIndexList;

		public List<ItemUseData> UseList;
	}

	public class REQ_CONTENTSHOP_BUY : REQ_BASE
	{
		public int Index;

		public int ItemCode;

		public int Type;
	}

	public class RES_CONTENTSHOP_BUY
	{
		public ContentShop NewData;

		public int ResCode;

		public List<ItemUseData> UseList;
	}

	public class REQ_CONTENTSHOP_REFRESH : REQ_BASE
	{
		public bool Free;

		public int Type;
	}

	public class RES_CONTENTSHOP_REFRESH
	{
		public ContentShop NewData;
	}

	public class REQ_ENCHANT_EQUIPMENT : REQ_BASE
	{
		public long HeroID;

		public List<long> MaterialItemIDList;

		public long TargetItemID;
	}

	public class RES_ENCHANT_EQUIPMENT
	{
		public int RemainGold;
	}

	public class REQ_END_SOCKET_GATHERING : REQ_BASE
	{
		public int SlotNum;
	}

	public class RES_END_SOCKET_GATHERING
	{
		public List<Item> SocketItemList;
	}

	public class REQ_HERO_PIECE_GOTCHA : REQ_BASE
	{
		public int HeroIndex;
	}

	public class REQ_HERO_WAKEUP_REWARD : REQ_BASE
	{
		public int HeroID;

		public int WakeUpStepIndex;
	}

	public class REQ_ITEM_COMBINE : REQ_BASE
	{
		public long HeroID;

		public List<long> TargetList;
	}

	public class RES_ITEM_COMBINE
	{
	}

	public class REQ_ITEM_USE : REQ_BASE
	{
		public int HeroIDX;

		public List<ItemUseData> UseInfo;
	}

	public class RES_ITEM_USE
	{
		/// <summary>
		/// The Add fields carry amounts; AddExp is a long and the others are int, while ChangeLv is
		/// a bool flag.
		/// </summary>
		public int AddCash;

		public int AddConquestTicket;

		public long AddExp;

		public int AddGold;

		public int AddSkillPoint;

		public int AddStamina;

		public List<Item> ChangeInfo;

		public bool ChangeLv;

		public ItemSlot ReqSlot;

		public int ResCode;
	}

	public class REQ_SKILL_LEVEL_UP : REQ_BASE
	{
		public long HeroID;

		public int SkillIndex;
	}

	public class RES_SKILL_LEVEL_UP
	{
		public int LastGold;

		public int LastSkillPt;
	}

	public class REQ_SKILL_POINT_CHARGE : REQ_BASE
	{
	}

	public class RES_SKILL_POINT_CHARGE
	{
		public int SkillPoint;
	}

	public class REQ_START_SOCKET_GATHERING : REQ_BASE
	{
		public List<long> HeroIdList;

		public int Hour;

		public int SlotNum;
	}

	public class RES_START_SOCKET_GATHERING
	{
		public SocketGatheringSlot NewSlot;
	}

	/// <summary>
	/// All four flags default to false on a new instance.
	/// </summary>
	public class REQ_SUMMON_ITEM : REQ_BASE
	{
		public bool isDiscount;

		public bool IsFree;

		public bool IsOneTime;

		public bool isRetry;

		public int SummonIndex;
	}

	public class RES_SUMMON_ITEM
	{
		public List<Item> AddedItemList;

		public List<GameItemData> ItemDataList;

		public int ResCode;
	}

	/// <summary>
	/// Takes a single ItemID, where REQ_ENCHANT_EQUIPMENT takes a TargetItemID and a list of
	/// material IDs.
	/// </summary>
	public class REQ_UPGRADE_ITEM : REQ_BASE
	{
		public long HeroID;

		public long ItemID;
	}

	public class RES_UPGRADE_ITEM
	{
		public int RemainGold;

		public List<ItemUseData> UseList;
	}
}
