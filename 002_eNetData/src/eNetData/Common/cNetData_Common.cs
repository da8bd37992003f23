/*
 * Shared record shapes that requests and responses carry: users, heroes, items, decks, guilds,
 * rankings, events and missions. Almost all are plain public-field classes. The only behaviour is
 * CheckResetTimeBase's one-day reset step, Skill.AddLevel, and GuildBattleStrongHoldUnit picking
 * its first hero with a positive index. Reference fields start null unless initialized.
 * Collections are created only in TimeData, GameEventData (and so its derived invite event),
 * GuildMonthlyReward and GuildBattleStrongHoldUnit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace eNetData.Common
{
	/// <summary>
	/// UserData, ContentShop and SendDungeonInfo derive from this class, so each carries its own
	/// ResetTimeTs.
	/// </summary>
	public abstract class CheckResetTimeBase
	{
		public long ResetTimeTs;

		/// <summary>
		/// Returns true and moves ResetTimeTs forward one day once curts reaches it. For example,
		/// with ResetTimeTs 1000 and curts 90000, the first call returns true (next reset 87400),
		/// the second returns true (next 173800) and the third returns false. A caller must
		/// therefore loop to catch up after a long gap.
		/// </summary>
		public bool CheckDailyResetTime(long curts)
		{
			if (curts < ResetTimeTs)
			{
				return false;
			}
			// The fixed step of 86400 matches seconds. If both values were in milliseconds, each
			// call would move the reset forward by less than 90 seconds.
			ResetTimeTs += 24L * 3600L;
			return true;
		}

		/// <summary>
		/// The base body is empty and CheckDailyResetTime never calls it. Callers who want data
		/// cleared on a reset must call it themselves after a true result.
		/// </summary>
		public virtual void DataReset()
		{
		}
	}

	/// <summary>
	/// Only the inherited ResetTimeTs moves on a daily check; none of the counters below are
	/// cleared by that method or by the empty DataReset.
	/// </summary>
	public class UserData : CheckResetTimeBase
	{
		public long Exp;

		public long StaminaTs;

		public long SkillTs;

		public long LastLogin;

		public int Gold;

		public int SocialPoint;

		public int Level;

		public int Stamina;

		public int Tutorial;

		public int SkillPoint;

		public long ConquestTicketTs;

		public int ConquestTicket;

		public int StaminaBuyCount;

		public int GoldBuyCount;

		public int SkillPtBuyCount;

		public int BuildPtBuyCount;

		public string GameID;

		public string Name;

		public string AuthTokenG;

		public bool EnablePush;
	}

	public class UserAttenDanceData
	{
		public long NextDay;

		public int Keep_Count;

		public int Count;
	}

	public class UserVipData
	{
		public long TotalCash;

		public long DC_ExpireDay;

		public long DC_NextDay;

		public int DC_Value;

		public int VipLevel;

		public int DC_GiftCount;

		public string ProductCode;
	}

	public class PostData
	{
		public long PostID;

		public long ExpireTs;

		public string SendKey;

		public string RecvKey;

		public string SendName;

		public string Message;

		public int MessageParam;

		public string ItemData;
	}

	public class TimeData
	{
		/// <summary>
		/// Created with the instance, so it is never null on a new object. Add with an existing key
		/// throws, while the indexer overwrites the value.
		/// </summary>
		public Dictionary<string, long> TimeTable = new Dictionary<string, long>();
	}

	public class GameItemData
	{
		public int ItemCount;

		public int ItemSubType;

		public int ItemType;

		public int TempValue;

		public string ItemCode;
	}

	public class GameEventData
	{
		public long Start;

		public long End;

		public int EventID;

		public int PgType;

		public int UserType;

		public int OsType;

		public string Message;

		/// <summary>
		/// Created here, so a new instance, including the derived invite event class, starts with
		/// an empty list rather than null.
		/// </summary>
		public List<GameItemData> ItemList = new List<GameItemData>();
	}

	public class Skill
	{
		public int SkillIDX;

		public int Level;

		/// <summary>
		/// Adds one with no upper bound; any level cap has to be applied by the caller.
		/// </summary>
		public void AddLevel()
		{
			Level++;
		}
	}

	/// <summary>
	/// Nothing here keeps ItemSlot within MaxSlotCount or keeps SkillIDX values in Skills unique.
	/// All three lists stay null until assigned.
	/// </summary>
	public class Hero
	{
		public long ID;

		public int HeroIDX;

		public long EXP;

		public int Level;

		public int Grade;

		public int GradeUpFailCount;

		public int EnchantLevel;

		public int EnchantRewardStep;

		public int AI_Type;

		public int AI_Count;

		public List<int> CustomAI_Types;

		public List<Skill> Skills;

		public int MaxSlotCount;

		public List<Item> ItemSlot;
	}

	public class DeckHero
	{
		public int HeroIndex;

		public int HP;

		public int PositionX;

		public int PositionY;
	}

	/// <summary>
	/// ListHero holds DeckHero entries, which carry an int HeroIndex, HP and position rather than a
	/// Hero object.
	/// </summary>
	public class Deck
	{
		public int ContentsNo;

		public List<DeckHero> ListHero;
	}

	/// <summary>
	/// Groups the hero list and the deck list; both start null until assigned.
	/// </summary>
	public class HeroData
	{
		public long MasterId;

		public List<Hero> ListHero;

		public List<Deck> ListDeck;
	}

	public class HeroPieceGotcha
	{
		public int HeroIndex;

		public int Count;

		public long NextResetTime;
	}

	public class HeroGotcha
	{
		public List<HeroPieceGotcha> ListPieceGotcha;
	}

	/// <summary>
	/// SocketNum and the number of entries in SocketItemList are separate fields; nothing here
	/// keeps them in step.
	/// </summary>
	public class Item
	{
		public long ID;

		public int ItemIDX;

		public int Count;

		public int Grade;

		public int EnchantExp;

		public int EnchantLevel;

		public int OptionType;

		public int OptionValue;

		public int ItemType;

		public int SocketNum;

		public List<ItemSocket> SocketItemList;

		public List<ItemStatData> StatList;
	}

	public class ItemSocket
	{
		public int ItemIDX;

		public int Enchant;

		public int SlotNum;
	}

	public class SocketGatheringSlot
	{
		public int SlotNum;

		/// <summary>
		/// Stores long values, matching Hero.ID's type rather than the int HeroIDX.
		/// </summary>
		public List<long> HeroIdList;

		public long EndTime;

		public byte SocketType;

		public int ItemAmount;
	}

	/// <summary>
	/// Size is stored apart from ListItem, and SocketGatheringSlotSize apart from
	/// SocketGatheringSlotList; no code here compares the counts with the lists.
	/// </summary>
	public class Inventory
	{
		public int Size;

		public List<Item> ListItem;

		public int SocketGatheringSlotSize;

		public List<SocketGatheringSlot> SocketGatheringSlotList;
	}

	public class DungeonState
	{
		public int ParentField;

		public int DungeonID;

		public int Point;

		public int ClearCount;

		public int InitCount;

		public int SMissionState;
	}

	public class FieldState
	{
		public int FieldId;

		public int FieldType;

		public bool RewardState;
	}

	/// <summary>
	/// Base of ArenaData, ConquestData and CRankData, so all three share the rank, score, win, loss
	/// and rate fields and the two identity strings.
	/// </summary>
	public class RankData
	{
		public long Rank;

		public int Score;

		public int Win;

		public int Lose;

		public int Rate;

		public string GameID;

		public string Name;

		public string Temp;
	}

	public class ArenaData : RankData
	{
		public int TitleCode;

		public int SuccessiveWin;
	}

	public class ArenaBattleState
	{
		public int State;

		public int KillCount;

		public string Name;
	}

	public class ArenaMemberResult
	{
		public int GetScore;

		public int LastScore;

		public int State;

		public string Name;

		public List<GameItemData> RewardData;
	}

	public class ArenaInvite
	{
		public string GameName;

		public int PIN;

		public long InviteTs;

		public int Channel;
	}

	public class ItemUseData
	{
		public long ItemID;

		public int ItemIDX;

		public int Count;

		/// <summary>
		/// A byte, so it can only hold 0 to 255.
		/// </summary>
		public byte Type;
	}

	public class AttandanceItem
	{
		public int Day;

		public List<GameItemData> ItemList;
	}

	public class AttandanceEventData
	{
		public long Start;

		public long End;

		public int MaxDay;

		public int EventID;

		public int RefreshDay;

		public List<AttandanceItem> ItemList;
	}

	public class FriendInvite
	{
		public long InviteTs;

		public int Level;

		public int MasterIDX;

		public int CGrade;

		public string FriendName;

		public string FriendGameID;
	}

	public class FriendData
	{
		public long PresentTime;

		public long LastLoginTime;

		public long LastSummonTime;

		public int FriendType;

		public int Level;

		public int MasterIDX;

		public int CGrade;

		public string FriendName;

		public string FriendGameID;
	}

	/// <summary>
	/// Inherits the daily reset check; RefreshCount and SellingList are not changed by it.
	/// </summary>
	public class ContentShop : CheckResetTimeBase
	{
		public int ShopType;

		public int RefreshCount;

		public List<GameItemData> SellingList;
	}

	public class GameNotice
	{
		public int NoticeID;

		public string Title;

		public string Body;

		public string Url;
	}

	public class ConquestData : RankData
	{
		public long SRefresh;

		public long PtRst;

		public long ShieldTime;

		public int Grade;

		public int GradeRank;

		public int LastAttackMapID;

		public int HpResetCount;

		public int FreeHpRecover;

		public int MatchCount;

		public string LastAttackLog;

		public long LastAttackTimeTS;

		public int RecvFirstRewardAreaCount;

		/// <summary>
		/// Reuses DeckHero, so each entry carries an index, HP and position just like a deck entry.
		/// </summary>
		public List<DeckHero> UseHeroList;

		public List<int> BlockHeroList;
	}

	public class ConquestMapData
	{
		public int AreaGrade;

		public int MapID;
	}

	public class ConquestMapPlunderData
	{
		public int MapID;

		public long PlunderMissionResetTime;

		public int PlunderMissionRewardCount;

		public int ResetCount;
	}

	public class ConquestBattleLog
	{
		public long TimeTS;

		public int TLevel;

		public int TMasterId;

		public int TMasterLv;

		public int TScore;

		public int TGrade;

		public int BattleType;

		public int MapID;

		public int MapCount;

		public string TGameID;

		public string TName;

		public string MatchID;

		public string LogID;

		public bool Revenge;

		public bool Win;

		public bool IsRealBattle;
	}

	public class BuildLevelData
	{
		public int Type;

		public int Index;

		public int Level;
	}

	public class BuildData
	{
		public int Index;

		public int Position;
	}

	public class FortData
	{
		public int MapId;

		public List<BuildLevelData> BuildLevelList;

		public List<BuildData> BuildList;
	}

	public class MissionData
	{
		public int Index;

		public int Value;

		public bool IsCompleted;

		public bool IsReward;

		public bool IsComletedPopup;
	}

	/// <summary>
	/// Keeps a separate next-reset time and mission list for each period. Unlike
	/// CheckResetTimeBase, nothing here moves these times forward.
	/// </summary>
	public class cUserMissionTime
	{
		public string GameID;

		public long DailyNextResetTime;

		public List<MissionData> Daily;

		public long WeeklyNextResetTime;

		public List<MissionData> Weekly;

		public long MonthlyNextResetTime;

		public List<MissionData> Monthly;
	}

	/// <summary>
	/// Same shape as cUserMissionEvent: a GameID and one MissionData list.
	/// </summary>
	public class cUserMissionAchieve
	{
		public string GameID;

		public List<MissionData> mission;
	}

	public class cUserMissionEvent
	{
		public string GameID;

		public List<MissionData> mission;
	}

	public class HeroSimple
	{
		public int HeroIdx;

		public int HeroLevel;

		public int HeroGrade;

		public int HeroEnchant;

		public int PosX;

		public int PosY;
	}

	public class GuildBuff
	{
		public byte Type;

		public int Level;
	}

	public class Guild
	{
		public string Key;

		public string Name;

		public int Exp;

		public int Level;

		public int EmblemIndex;

		public string MasterGameID;

		public int MemberNum;

		public int MaxMemberNum;

		/// <summary>
		/// Stored rather than derived from MemberNum and MaxMemberNum, so it has to be updated
		/// together with them to stay consistent.
		/// </summary>
		public bool IsFull;

		public string Notice;

		public int JoinType;

		public List<GuildBuff> BuffList;

		public int UsagePoint;

		public long LastResetTime;
	}

	public class GuildMemberPoint
	{
		public byte Type;

		public short Count;

		public long LastResetTime;
	}

	public class GuildMember
	{
		public string GuildKey;

		public string GameID;

		public int MasterHeroIdx;

		public int Grade;

		public int TotalExp;

		public long JoinTime;

		public long RestrictTime;

		public List<GuildMemberPoint> PointList;
	}

	public class GuildRequest
	{
		public string GuildKey;

		public string GameID;

		public string GuildName;

		public int MasterHeroIDX;
	}

	public class GuildRank
	{
		public int Rank;

		public int Point;

		public string GuildKey;

		public string GuildName;

		public int Level;

		public int EmblemIndex;

		public long StartTime;
	}

	public class GuildMonthlyReward
	{
		public int Rank;

		public int Point;

		public string GuildKey;

		public long StartTime;

		public List<string> RewardUserGameIdList;

		public GuildMonthlyReward()
		{
			// Creating the list here means RewardUserGameIdList is never null right after
			// construction, unlike most lists in this file.
			RewardUserGameIdList = new List<string>();
		}
	}

	/// <summary>
	/// Generic wrapper holding one list of any record type as a single object; DataList starts
	/// null.
	/// </summary>
	public class GameDataArray<T>
	{
		public List<T> DataList;
	}

	public class SeasonData
	{
		public long SeasonStart;

		public long SeasonEnd;

		public long SeasonID;

		public long SeasonRecyleDay;

		public string ContentName;

		public bool RankState;

		public bool EnableSeason;
	}

	/// <summary>
	/// Inherits the daily reset check alongside the field and dungeon state lists and one
	/// DungeonRewardData.
	/// </summary>
	public class SendDungeonInfo : CheckResetTimeBase
	{
		public List<FieldState> Field_List;

		public List<DungeonState> Dungeon_List;

		public DungeonRewardData RewardState;
	}

	public class GameEventPlayTimeData
	{
		public int Index;

		public int RewardIndex;

		public int TimeSecond;
	}

	public class GameEventPlayTime
	{
		public long Start;

		public long End;

		public int EventID;

		public int DayRepeat;

		public int UserType;

		public int PgType;

		public int OsType;

		public List<GameEventPlayTimeData> RewardList;
	}

	public class PlayTimeData
	{
		public long NextRewardTs;

		public long ResetTs;

		public int EventID;

		public int RewardIndex;
	}

	public class SocialData
	{
		public long DailyTs;

		public int TotalInvite;

		public int DailyInvite;

		public int DeleteCount;

		public int DGroupInvite;
	}

	public class FreeSummonInfo
	{
		public int SummonIndex;

		public int SummonCount;

		public long LastSummonTime;

		public long NextResetTime;
	}

	public class DiscountSummonInfo
	{
		public int SummonIndex;

		public long NextResetTime;
	}

	public class ItemSummonData
	{
		public string GameID;

		public List<FreeSummonInfo> FreeSummonList;

		public List<DiscountSummonInfo> DiscountSummonList;

		public int halfBuyingCount;
	}

	public class GuildRaidResult
	{
		public long ID;

		public string GameID;

		public long DayStartTime;

		public int TotalDamage;

		public long EndTime;
	}

	public class GuildRaidUnit
	{
		public int Index;

		public int MonsterIndex;

		public int OriginHP;

		public int RemainHP;
	}

	/// <summary>
	/// ResultList, UnitList and RewardAccepterList all start null until assigned.
	/// </summary>
	public class GuildRaidData
	{
		public string GuildKey;

		public int GuildRaidIndex;

		public string PlayerGameID;

		public long LockEndTime;

		public long StartTime;

		public long EndTime;

		public bool IsSuccess;

		public List<GuildRaidResult> ResultList;

		public List<GuildRaidUnit> UnitList;
		public List<string> RewardAccepterList;
	}

	public class TrainingData
	{
		public int Index;

		public int Level;
	}

	public class UnitTrainingData
	{
		public long PointTs;

		public int Point;

		public List<TrainingData> TrainingList;
	}

	public class GuildUserInfo
	{
		public long LastLogin;

		public int Level;

		public string GameID;

		public string Name;
	}

	public class GrowthPackage
	{
		public int PGroup;

		public int RGroup;

		public int BuyCount;

		public List<int> CStep;

		public string PIndex;
	}

	public class FixedPackage
	{
		public long ExpireDay;

		public long NextDay;

		public int Group;

		public int Count;

		public string PIndex;
	}

	public class DungeonRewardData
	{
		public int StepIndex;

		public int StepValue;
	}

	public class CRankData : RankData
	{
		public int ConquestGrade;
	}

	public class ItemStatData
	{
		public int StatType;

		public int StatValue;

		public int EnchantValue;
	}

    /// <summary>
    /// Inherits GameEventData's pre-created ItemList and time-window fields and adds two ints.
    /// </summary>
    public class KakaoGroupInviteEvent : GameEventData
    {
        public int Invite_Count_Reward;

        public int MaxLimit;
    }

    public class Persuade
    {
        public int No;
        public int PersuadeGroup;
        public int PersuadeGroupIndex;
        public int Count;
        public bool IsPersuaded;
    }

    public class PersuadeData
    {
        public string GameID;
        public List<Persuade> PersuadeList;
        public int ResetCount;
        public long NextResetTime;
    }

    public class GameEventSpecialAttandanceDB
    {
        public long Start;
        public long End;
        public int ID;
        public int UserType;
        public int PgType;
        public int OsType;
        public List<GameItemData> List;
    }

    public class SpecialAttandanceDB
    {
        public long NextTs;
        public int EventID;
        public int NextID;
    }

    public class ExploreFloor
    {
        public int ExploreID;
        public int CashCount;
        public List<int> HeroIDX;
        public long EndTime;
        public int ExploreTime;
        public int HeroLevelScore;
    }

    public class GuildBattleStrongHoldUnitHero
    {
        public DeckHero Deck;
        public Hero Hero;
    }

    public class GuildBattleStrongHoldUnit
    {
        public string GameID;
        public string UserName;
        public int UserLevel;

        public int index;
        public int step;

        public int rewardbattlepoint;
        public string strName;
        /// <summary>
        /// Created with the instance, so getMasterHeroIndex can run on a new unit that has no
        /// heroes and returns 0.
        /// </summary>
        public List<GuildBattleStrongHoldUnitHero> Heros = new List<GuildBattleStrongHoldUnitHero>();

        /// <summary>
        /// Scans Heros in list order and returns the HeroIDX of the first entry whose HeroIDX is
        /// above 0, or 0 if none qualifies; for example, indices 0, 7, 3 give 7. Every entry's Hero
        /// must be non-null, or the lambda throws.
        /// </summary>
        public int getMasterHeroIndex()
        {
            int hero = Heros.Where(unitHero => unitHero.Hero.HeroIDX > 0)
                .Select(unitHero => unitHero.Hero.HeroIDX).FirstOrDefault();
            return hero;
        }
    }
}
