/*
 * Declares the request and response classes exchanged with the server. Every REQ_ class here
 * extends REQ_BASE. Each request therefore carries a sequence number, two key values and the OS,
 * user and PG types, plus only the fields its own call adds. Responses hold results, result codes
 * and changed records, reusing shared types such as UserData, Hero, Item and GameItemData. None
 * extends RES_BASE, and none of these classes has any behaviour.
 */
using System;
using System.Collections.Generic;

namespace eNetData.Common
{
	public class REQ_SYNC : REQ_BASE
	{
		public int SyncType;
	}

	public class RES_SYNC
	{
		public int SyncType;

		public string SyncData;

		public string SubSyncData;
	}

	public class REQ_ISMEMBER : REQ_BASE
	{
		public string UserID;
	}

	/// <summary>
	/// Derives from REQ_BASE, so besides ResCode an instance also carries Seq, the key values and
	/// the type fields.
	/// </summary>
	public class RES_ISMEMBER : REQ_BASE
	{
		public int ResCode;
	}

	public class REQ_LOGIN : REQ_BASE
	{
		public string PushKey;

		public ZalvanorInfo zalvanorInfo;
	}

	public class RES_LOGIN
	{
		public long ServerTS;

		public int Cash;

		public string UserID;

		public string AuthToken;

		public UserData User;

		public UserVipData Vip;
	}

	public class REQ_JOIN : REQ_BASE
	{
		public string Name;

		public string PushKey;

		public string TempValue;

		public ZalvanorInfo zalvanorInfo;
	}

	/// <summary>
	/// Adds nothing to RES_LOGIN, so code that reads a login result can read a join result the same
	/// way.
	/// </summary>
	public class RES_JOIN : RES_LOGIN
	{
	}

	/// <summary>
	/// Carries only the inherited REQ_BASE fields, as REQ_POSTLIST and REQ_INAPPLIST also do.
	/// </summary>
	public class REQ_WITHDRAW : REQ_BASE
	{
	}

	public class REQ_GET_GAME_DATA : REQ_BASE
	{
		public int Type;

		public string Version;
	}

	public class RES_GET_GAME_DATA
	{
		public int Type;

		public string ResData1;

		public string ResData2;
	}

	public class REQ_POSTLIST : REQ_BASE
	{
	}

	public class RES_POSTLIST
	{
		public List<PostData> PostList;
	}

	public class REQ_POSTITEMGET : REQ_BASE
	{
		public string PostID;

		public bool All;
	}

	public class RES_POSTITEMGET
	{
		/// <summary>
		/// Holds long values, the same type as PostData.PostID.
		/// </summary>
		public List<long> RemovePost;

		public List<Item> ChangeItem;

		public List<GameItemData> PointData;

		public long ShieldTime;
	}

	public class REQ_INAPPLIST : REQ_BASE
	{
	}

	public class RES_INAPPLIST
	{
		/// <summary>
		/// Both arrive as raw strings; nothing here parses them.
		/// </summary>
		public string InappList;

		public string BuyList;
	}

	public class REQ_SHOPITEMBUY : REQ_BASE
	{
		public string ShopCode;

		public string PresentRecvName;
	}

	public class RES_SHOPITEMBUY
	{
		public int ResCode;
	}

	public class REQ_INAPP_SIGN : REQ_BASE
	{
		public int Type;

		public string ShopCode;

		public string CliVersion;
	}

	public class RES_INAPP_SIGN
	{
		public string OrderCode;

		public string PlatformOrderCode;
	}

	public class REQ_INAPP_VERIFY : REQ_BASE
	{
		public int Type;

		public string ShopCode;

		public string OrderCode;

		public string AcptNo;

		public string ActEncryt;

		public string CliVersion;
	}

	public class RES_INAPP_VERIFY
	{
		public int TotalCash;

		public int VipLevel;

		public int ResCode;
	}

	public class REQ_EVENT_REWARD : REQ_BASE
	{
		public string EventCode;
	}

	public class RES_EVENT_REWARD
	{
		public long NextResetTs;

		public long NextRewardTs;

		public int RewardIndex;

		public int NextRewardIndex;

		public int ResCode;

		public List<GameItemData> Reward;
	}

	public class REQ_GAME_OPTION : REQ_BASE
	{
		public int OptionType;

		public int OptionValue;
	}

	public class REQ_USE_HERO_PEICES : REQ_BASE
	{
		public int HeroSourceIndex;
	}

	public class RES_USE_HERO_PEICES
	{
		public Hero Hero;

		public List<ItemUseData> UseList;

		public bool isSummon;

		public bool isSuccessNextGradeUp;
	}

	public class REQ_EQUIP_ITEM : REQ_BASE
	{
		public long HeroID;

		public long ItemID;

		public int SlotIndex;
	}

	/// <summary>
	/// Has no fields at all.
	/// </summary>
	public class RES_EQUIP_ITEM
	{
	}

	public class REQ_TAKE_OFF_ITEM : REQ_BASE
	{
		public long HeroID;

		public long ItemID;
	}

	public class RES_TAKE_OFF_ITEM
	{
		public Hero Hero;

		public Item AddedItem;
	}

	public class REQ_ENCHANT_HERO : REQ_BASE
	{
		public int HeroSourceIndex;
	}

	public class RES_ENCHANT_HERO
	{
		public int LastGold;

		public List<ItemUseData> ItemUseList;
	}

	public class REQ_SELL_ITEM : REQ_BASE
	{
		public long ItemID;

		public int SellCount;

		/// <summary>
		/// Sits alongside the single ItemID and SellCount; nothing here decides which of the two is
		/// used.
		/// </summary>
		public List<long> BulkList;
	}

	public class RES_SELL_ITEM
	{
		public long ItemID;

		public int SellCount;

		public int LastGold;
	}
}
