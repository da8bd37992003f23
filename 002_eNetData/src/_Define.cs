/*
 * Shared game-wide data shapes: two structs that carry in-app product entries as strings, and many
 * enums naming menus, tabs, server targets, item, hero, guild and achievement kinds, and the login
 * and data-loading steps. The types hold no logic and share no state, so their numeric values are
 * what matter wherever they are cast to or from int. Several enums mix implicit and explicit
 * values; an implicit member takes the previous value plus one, which can leave members out of
 * numeric order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//inapp 구글 정보
public struct _PLATFORM_INAPP_ITEM
{
    public string GAME_NO;
    public string GAME_NAME;
    public string GOOD_NO;
    public string GOOD_NAME;
    public string BILL_AMT;
}

/// <summary>
/// The default value has a null InappList, and copying the struct leaves both copies sharing one
/// list.
/// </summary>
public struct _PLATFORM_INAPP_ITEM_LIST
{
    public int status;
    public List<_PLATFORM_INAPP_ITEM> InappList;
}

/// <summary>
/// Reset periods numbered 0 to 2: TYPE_NORMAL, TYPE_DAILY, TYPE_WEEKLY.
/// </summary>
public enum eAchieveResetType
{
    TYPE_NORMAL = 0,
    TYPE_DAILY,
    TYPE_WEEKLY,
}

/// <summary>
/// Implicit members continue from the last explicit value, so values run out of source order:
/// TYPE_FRIEND_SUMMON 13 gives TYPE_ACCOUNT_LEVEL 14 and TYPE_TERRITORY_COUNT 15, and
/// TYPE_PERSUASION_SUCCESS 16 runs on to TYPE_50PER_TARGET_VICTORY 24.
/// </summary>
public enum eAchievementType
{
    TYPE_GET_GOLD = 0,
    TYPE_TERRITORY_VICTORY,
    TYPE_REVENGE_VICTORY,
    TYPE_PUNDER_VICTORY,
    TYPE_PLUNDER_TOPAZ,
    TYPE_PLUNDER_SAPPHIRE,
    TYPE_PLUNDER_EMERALD,
    TYPE_PLUNDER_RUBY,
    TYPE_PLUNDER_DIAMOND,
    TYPE_ARENA_PARTICIPATION,
    TYPE_ARENA_VICTORY,
    TYPE_RANK_GRADE,    
    TYPE_TOWER_VICTORY,
    /// <summary>
    /// TYPE_FRIEND_COUNT takes 25 out of order; with 26 and 27 below, each value from 0 to 27 is
    /// used exactly once.
    /// </summary>
    TYPE_FRIEND_COUNT = 25,
    TYPE_FRIEND_SUMMON = 13,
    TYPE_ACCOUNT_LEVEL,
    TYPE_TERRITORY_COUNT,
    TYPE_SUMMON_SUCCESS = 26,
    TYPE_PERSUASION_SUCCESS = 16,
    TYPE_COMPOSE_SUCCESS,
    TYPE_EVOLUTION_SUCCESS,
    TYPE_HERO_MAXLVUP_SUCCESS,
    TYPE_150PER_TARGET_VICTORY,
    TYPE_125PER_TARGET_VICTORY,
    TYPE_100PER_TARGET_VICTORY,
    TYPE_75PER_TARGET_VICTORY,
    TYPE_50PER_TARGET_VICTORY,
    TYPE_UNIT_SURVIVE = 27,    
}

/// <summary>
/// Values are 0, 1, 5 and 6; nothing uses 2 to 4.
/// </summary>
public enum eArenaMode
{
	NONE = 0,
	ARENA_RANK = 1,
	ARENA_FAIR_RANK = 5,
	ARENA_PVP,
}

/// <summary>
/// Rank tiers from None 0 up to King 4; the default value is None.
/// </summary>
public enum eArenaRankType
{
    None,
	Settler,
	Pioneer,
	Conqueror,
	King,
}

/// <summary>
/// Trailing comment numbers are labels, not values: Post_IsPostItem is 0, Hero_Summon (13-2) is 13,
/// and from Hero_ItemEquipPossible (14) on label and value agree; ALARM_MAX is 26, the count of
/// alarms before it.
/// </summary>
public enum eAlarm
{
    Post_IsPostItem,        // 1. 선물함 (아이템이 남아있을 때)
    Adventure_Reward,       // 2. 모험지 강화된 사둔 보상 
    Colosseum_Reward,       // 3. 콜로세움 유저 랭킹 보상
    Arena_Reward,           // 4. 수비 모드 유저 랭킹 보상
    Conquest_Reward,        // 5. 정벌전 유저 랭킹 보상
    Conquset_RevengePossible, //6. 정벌전 리벤지 가능 여부
    WeekDungoun_TicketAvailable, // 7. 요일 던전 개방
    ItemMine_ProductionPossible, // 8. 아이템 광산 수령 가능
    ItemMine_ProductionComplete, // 9. 아이템 광산 가동 끝
    Pub_HeroFreeSummon,     // 10. 주막 고용 가능
    Training_TrainingPointAvailable, // 11. 수련원 출발 가능
    Fortress_BuildPossible, // 12. 요새 건축 가능
    Hero_NewEvent,          // 13-1. 영웅 기회 조건 가능
    Hero_Summon,            // 13-2. 영웅 고용 가능
    Hero_ItemEquipPossible, // 14. 장비 장착 가능
    Hero_GradeUpPossible,   // 15. 영웅 승급 가능
    Hero_EnchantPossible,   // 16. 영초 초월 가능
    Hero_SkillLevelUpPossible, // 17. 영웅 스킬 레벨 업 가능
    Hero_Persuade,             // 18. 영웅 설득 가능 여부
    Item_NewItem,           // 19. 아이템 (장비나 영웅 조각)         
    Mission_Reward,         // 20. 데일리 & 주간 & 업적 미션 완료
    Achieve_Reward,         // 21. 업적 보상
	Item_FreeGet,			// 22. 상점 무료 아이템 아직 구매하지 않아 구매 가능한 아이템
	HasInviteUser,			// 23. 피로도 and 금화 교환권 초대하지 않은 친구
    CompleteSocketStoneCollect, // 24. 소켓석 모두 모으기
    History_HistoryPossible, // 25. 개발자 히스토리
    ALARM_MAX,
}

/// <summary>
/// Exit destinations NONE 0, then RECHALLENGE 1 through GUILDBATTLEPAGE 6 by position.
/// </summary>
public enum eBattleExitType
{
	NONE = 0,
	RECHALLENGE,
	NEXTDUNGEON,
	STAGEPAGE,
	HEROINFO,
	INVENTORY,
	GUILDBATTLEPAGE,
}

/// <summary>
/// Adventure_NewStage is 0 and END is 1, the count of building alarms.
/// </summary>
public enum eBuildingAlarm
{
    Adventure_NewStage, // 모험지
    END,
}

/// <summary>
/// Building display modes 0 to 3, from SHOW_CREATEMODE to HIDE_ALL.
/// </summary>
public enum eBuildingManage
{
    SHOW_CREATEMODE = 0,
    SHOW_SELET,
    SHOW_MOVE,
    HIDE_ALL
}

/// <summary>
/// TAB_NONE is 0; TAB_CASH 1 through TAB_ETC 4 follow in order.
/// </summary>
public enum eCashShopTab
{
    TAB_NONE = 0,
    TAB_CASH = 1,
    TAB_STAMINA,
    TAB_GOLD,
    TAB_ETC
}

/// <summary>
/// Position alone sets each value, AlreayLogin 0 to AllDone 94, and outcomes do not always sit
/// beside their request: GetUserData is 7 but GetUserDataSuccess is 89, and GetHeroPersuadeData
/// falls between GetLevelUpPackageData and its Success. Inserting a member renumbers every member
/// after it.
/// </summary>
public enum eCertStep
{
    AlreayLogin,
    LoginTry,
    LoginSuccess,
    LoginFail,
    JoinTry,
    JoinSuccess,
    JoinFail,
    GetUserData,
    GetRequiredUserData,
    GetHeroData,
    GetHeroDataSuccess,
    GetHeroDataFail,
    GetItemData,
    GetItemDataSuccess,
    GetItemDataFail,
    GetDungeonData,
    GetDungeonDataSuccess,
    GetDungeonDataFail,
    GetArenaData,
    GetArenaDataSuccess,
    GetArenaDataFail,
    GetArenaPairData,
    GetArenaPairDataSuccess,
    GetArenaPairDataFail,
    GetConquestData,
    GetConquestDataSuccess,
    GetConquestDataFail,
    GetConquestMapData,
    GetConquestMapDataSuccess,
    GetConquestMapDataFail,
    GetConquestMapPlunderData,
    GetConquestMapPlunderDataSuccess,
    GetConquestMapPlunderDataFail,
    GetConquestShopData,
    GetConquestShopDataSuccess,
    GetConquestShopDataFail,
    GetAttendanceData,
    GetAttendanceDataResult,
    GetPlayTimeEventData,
    GetPlayTimeEventDataSuccess,
    GetPlayTimeEventDataFail,
    GetGuildData,
    GetGuildDataResult,
    GetFriendData,
    GetFriendDataSuccess,
    GetFriendDataFail,
    GetItemSummonData,
    GetItemSummonDataSuccess,
    GetItemSummonDataFail,
    GetSocialData,
    GetSocialDataSuccess,
    GetSocialDataFail,
    GetLevelUpPackageData,
    GetHeroPersuadeData,
    GetHeroPersuadeDataSuccess,
    GetHeroPersuadeDataFail,
    GetLevelUpPackageDataSuccess,
    GetLevelUpPackageDataFail,
    GetTimeData,
    GetTimeDataSuccess,
    GetTimeDataFail,
    GetMissionData,
    GetMissionDataSuccess,
    GetMissionDataFail,
    GetHeroGotchaData,
    GetHeroGotchaDataSuccess,
    GetHeroGotchaDataFail,
    GetSpecialAttendanceData,
    GetSpecialAttendanceDataResult,
    GetRequiredUserDataSuccess,
    GetRequiredUserDataFail,
    GetExtraUserData,
    GetPostData,
    GetPostDataSuccess,
    GetPostDataFail,
    GetRecommendFriendData,
    GetRecommendFriendDataSuccess,
    GetRecommendFriendDataFail,
    GetConquestBattleLog,
    GetConquestBattleLogSuccess,
    GetConquestBattleLogFail,
    GetConquestSeasonData,
    GetConquestSeasonDataSuccess,
    GetConquestSeasonDataFail,
    GetArenaWeekDayData,
    GetArenaWeekDayDataSuccess,
    GetArenaWeekDayDataFail,
    GetExtraUserDataSuccess,
    GetExtraUserDataFail,
    GetUserDataSuccess,
    GetUserDataFail,
    SetupBilling,
    FindTCPBegin,
    FindTCPEnd,
    AllDone,
}

/// <summary>
/// Chat tabs NORMAL 0, the default, and GUILD 1.
/// </summary>
public enum eChatTabType
{
	NORMAL,
	GUILD
}

/// <summary>
/// Conquest log sides: None 0, Attack 1, Defense 2.
/// </summary>
public enum eConquestLogBattleType
{
    None,
    Attack,
    Defense,
}

/// <summary>
/// Reward criteria numbered by position, None 0 through RankRate 6.
/// </summary>
public enum eConquestRewardType
{
    None,
    Win,
    Draw,
    Lose,
    TerritoryCount,//보유 영토 수
    Rank,
    RankRate,  
}


/// <summary>
/// Values jump rather than follow source order: EquipmentEnchantRateUp 24 makes
/// SocketStoneEnchantRateUp 25 and AutoClear 26, then ConquestTicket 5 sets SkillPoint 6; no member
/// takes 4, and no value repeats.
/// </summary>
public enum eDetailItemType
{
    None,
    Gold,
    Cash,
    Stamina,
    EquipmentEnchantRateUp = 24,
    SocketStoneEnchantRateUp,
    AutoClear,
    ConquestTicket = 5,
	SkillPoint,
    ConquestMedal = 11,
    ArenaMedal = 12,
    ColosseumMedal = 13,
    ChallengeMedal = 14, 
    AllianceMedal = 15,
	GuildMedal = 16,
    SoulStone = 21,
    HeroEnchant = 22,
    Quest = 23,    
    Weapon = 31,
    Armor = 32,
    Ring = 33,
    Necklace = 34, 
    SocketStone= 41,      
    /// <summary>
    /// IncreaseUserExp 51 through ChargeSkillPoint 57 match eItemUseType by value, with ItemPackage
    /// 55 set against GiveItemInPackage 55.
    /// </summary>
    IncreaseUserExp = 51,    
    IncreaseHeroExp,
    IncreaseGold,
    IncreaseStamina,
    ItemPackage,
    IncreaseCash,
	ChargeSkillPoint,
    /// <summary>
    /// IncConquestTicket 60 starts the ticket run that ends at GuildRaidTicket 66.
    /// </summary>
    IncConquestTicket = 60,
	ConquestTicketInven,
	ArenaTicket,
	ColosseumTicket,
	ChallengeTicket,
	GuildBattleTicket,
	GuildRaidTicket,   
    
};

/// <summary>
/// Event timing: DAILY 0 is the default, ONCE is 1.
/// </summary>
public enum eEventTimeType
{
    DAILY = 0,
    ONCE = 1,
};

/// <summary>
/// Field kinds NONE 0 through AUTO 4, all set explicitly.
/// </summary>
public enum eFieldType
{
    NONE = 0,
    NORMAL = 1,
    HARD = 2,
    DAYOFWEEK = 3,
    AUTO = 4,
}


/// <summary>
/// Invite outcomes start at 10: Cancel 10, Accept 11, Refuse 12; the default value 0 matches none.
/// </summary>
public enum eFriendInviteResult
{
    Cancel = 10,
    Accept,
    Refuse,
}

/// <summary>
/// Friend pages 0 to 2; Max is 3, their count.
/// </summary>
public enum eFriendPage
{
    FriendList,
    FriendInvite,
    FriendSearch,
    Max,    
}

/// <summary>
/// None is 0; Recommend is 11 and Normal follows as 12.
/// </summary>
public enum eFriendType
{
    None = 0,
    Recommend = 11, // 추천친구
    Normal, // 친구
}

/// <summary>
/// Tile occupancy: PASSIBLE 0, the default, and ALREADYBUILD 1.
/// </summary>
public enum eFortressTileState
{
    PASSIBLE,
    ALREADYBUILD,
}

/// <summary>
/// Tile kinds USE_TILE 0, MAP_OBJECT_TILE 1, USELESS_TILE 2.
/// </summary>
public enum eFortressTileType
{
    USE_TILE,
    MAP_OBJECT_TILE,
    USELESS_TILE,
}

/// <summary>
/// Locales by position, English 0 as default through Taiwanese 4.
/// </summary>
public enum eGameLocale
{
    English,
    Korean,
    Japanese,
    Chinese,
    Taiwanese,
}

/// <summary>
/// NONE 0 and SERVICE 1, then test and development targets from 100 up, with DEV through H_PC
/// packed at 150 to 154.
/// </summary>
public enum eGameServerType
{
	NONE = 0,
    SERVICE = 1,
	KR_TEST = 100,
	DEV = 150,
	LOCAL = 151,
	IOS_TEST = 152,
	TW_TEST = 153,
	H_PC = 154,	
}

/// <summary>
/// Guild buff kinds NONE 0, then GUILD_LEVEL 1 through HP 8 by position.
/// </summary>
public enum eGuildBuffType
{
    NONE = 0,
    GUILD_LEVEL,
    PHYSICAL_ATTACK,
    SKILL_ATTACK,
    PHYSICAL_DEFENCE,
    SKILL_DEFENCE,
    CRITICAL,
    AVOIDANCE,
    HP,
}

/// <summary>
/// Guild pages Ranking 0 to GuildRaid 4, Ranking being the default.
/// </summary>
public enum eGuildPage
{
    Ranking,            // 길드 랭킹 페이지
    GuildInfo,
    CreateGuild,
    GuildBattle,
    GuildRaid,
}

/// <summary>
/// Which list a guild summary cell belongs to, numbered 0 to 2.
/// </summary>
public enum eGuildSummaryCellUsageType
{
    RECOMMAND_ITEM, // 추천 길드
    MY_REQUEST_ITEM, // 신청한 길드
    SEARCHING_ITEM, // 검색한 길드
}

/// <summary>
/// Requirement kinds REQ_LEVEL 1 and REQ_GOLD 2; 0 matches no member.
/// </summary>
public enum eGuildCreateReqType
{
    REQ_LEVEL = 1,
    REQ_GOLD,
}

/// <summary>
/// Cell modes GUILD_MEMBER 0, the default, and JOIN_REQUEST 1.
/// </summary>
public enum eGuildMemberCellType
{
    GUILD_MEMBER,
    JOIN_REQUEST,
}

/// <summary>
/// Reward bases Rank 1 and RankRate 2; no member is 0.
/// </summary>
public enum eGuildRewardType
{
    Rank = 1,
    RankRate,
}

/// <summary>
/// Platform targets NONE 0, SERVICE 1 and TEST 2.
/// </summary>
public enum eObsanorPlatform
{
	NONE = 0,
    SERVICE = 1,
	TEST,
}
/// <summary>
/// OK is 0 and specific failures run 1 to 7, then MP_ERROR 98 and the general ERROR 99, leaving 8
/// to 97 unassigned.
/// </summary>
public enum eObsanorPlatformState
{
    OK = 0,
    INSPECTION = 1,
    OLD_ERROR = 2,
    CONNECTION_ERROR = 3,
    RESPONSE_ERROR = 4,
    NOTFIND_ERROR = 5,
    TRYPARSE_ERROR = 6,
    RES_VALUE_LENTH_ERROR = 7,
    MP_ERROR = 98,
	ERROR = 99,
}

/// <summary>
/// Help topics None 0, then Arena 1 through GuildBattleFight 13 by position.
/// </summary>
public enum eHelpGuideType
{
    None = 0,
    Arena,
    Trade,
    Explore,
    ConquestAreaInfo,
    ConquestRank,
    ConqeustMatching,
    HeroPersuade,
    WeekDayDungeon,
    Adventure,
    GuildInfoPage,
    GuildBattlePage,
    GuildBattleGuardSet,
    GuildBattleFight,
}

/// <summary>
/// Hero roles None 0, then Power 1 through Support 4.
/// </summary>
public enum eHeroBattleType
{
    None,
    Power,
    Strategy,
    Defense,
    Support,
}

/// <summary>
/// Hero screens NONE 0, MAIN_MENU 1 through MAX_LEVEL_UP 6.
/// </summary>
public enum eHeroContents
{
	NONE = 0,
	MAIN_MENU,
	TROOP_ORGANIZATION,
	LEVEL_UP,
	GRADE_UP,
	SELL,
    MAX_LEVEL_UP
}

/// <summary>
/// None is -1 so Arena starts at 0 and is the default value; Max is 8, the number of decks from
/// Arena to GuildBattleDefense.
/// </summary>
public enum eHeroDeckType
{
    None = -1,
    Arena,
    Adventure,
    Colosseum,
    ConquestAttack,
    ConquestDefense,
    ArenaFair,
	GuildBattleAttack,
	GuildBattleDefense,
    Max,
}

/// <summary>
/// Sort keys None 0, then Level 1 through Enchant 4.
/// </summary>
public enum eHeroSortType
{
    None,
    Level,
    Attribute,
    BattleType,
    Enchant
}

/// <summary>
/// Inventory tabs 0 to 2, AllHero being the default.
/// </summary>
public enum eHeroInventoryTab
{
    AllHero = 0,
    HasHero = 1,
	DungeonHero = 2,
}

/// <summary>
/// Order sources CashShop 0, LevelUpPackage 1, DailyPackage 2.
/// </summary>
public enum eInappOrderType
{
	CashShop = 0,
	LevelUpPackage = 1,
	DailyPackage = 2
}

/// <summary>
/// Item categories None 0, then Goods 1 through Usable 5.
/// </summary>
public enum eItemCategory
{
    None,
    Goods,
    Material,
    Equipment,
    Socket,
    Usable
};

/// <summary>
/// Enchant operations numbered 0 to 2 by position.
/// </summary>
public enum eItemEnchantType
{
    ITEM_INFUSE,//주입
    ITEM_PROMOTION,//승급
    ITEM_COMPOSITE,//합성
}

/// <summary>
/// Equip kinds Equipment 0 and Socket 1.
/// </summary>
public enum eItemEquipType
{
    Equipment,
    Socket
}

/// <summary>
/// Grades numbered None 0, Normal 1 through Immortal 6.
/// </summary>
public enum eItemGrade
{   
    None,
	Normal,
	Magic,
	Rare,
	Unique,
	Legend,
	Immortal
}

/// <summary>
/// Shares names with eItemCategory but not numbers: Equipment is 1 here and 3 there, Material 3
/// here and 2 there.
/// </summary>
public enum eItemInventoryTab
{
    All,
    Equipment,
    Socket,
    Material,
    Usable
}

/// <summary>
/// Values 6 and 16 are unassigned; each P_ member from 11 to 18 sits 10 above the like-named plain
/// member, such as HP 5 and P_HP 15, while P_CriticalDamage 19 has no plain counterpart.
/// </summary>
public enum eItemOption
{
	None = 0,
	PhysicalDamage = 1,
	SkillDamage = 2,
	PhysicalDefense = 3,
	SkillDefense = 4,
	HP = 5,	              
	Critical = 7,
	Evade = 8,
	Damage = 9,
	Defense = 10,
	P_PhysicalDamage = 11,
	P_SkillDamage = 12,
	P_PhysicalDefense = 13,
	P_SkillDefense = 14,
	P_HP = 15,
	
	P_Critical = 17,
	P_Evade = 18,
	P_CriticalDamage = 19,
    
    /// <summary>
    /// Skill1 to Skill4 level-up options take 21 to 24 in order; PassiveSkill is 31.
    /// </summary>
    Skill1_LevelUp = 21,
	Skill2_LevelUp = 22,
	Skill3_LevelUp = 23,
	Skill4_LevelUp = 24,
    
    PassiveSkill = 31
}

/// <summary>
/// Sort direction: Ascending 0 as default, Descending 1.
/// </summary>
public enum eItemSortType
{
    Ascending,
    Descending
}


/// <summary>
/// None is 0 and the rest run 51 to 57, matching eDetailItemType's IncreaseUserExp to
/// ChargeSkillPoint by value.
/// </summary>
public enum eItemUseType
{
    None,
    IncreaseUserExp = 51,
    IncreaseHeroExp,
    IncreaseGold,
    IncreaseStamina,
    GiveItemInPackage,
    IncreaseCash,
	ChargeSkillPoint,
}

/// <summary>
/// Line message kinds NORMAL 0 and NOTICE 1.
/// </summary>
public enum eLineMessageType
{
	NORMAL = 0,
	NOTICE,
}
