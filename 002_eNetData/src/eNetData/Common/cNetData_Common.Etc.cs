using System.Collections.Generic;

namespace eNetData.Common
{
    public class REQ_GET_PERSUADE_DATA : REQ_BASE
	{
	}

	public class RES_GET_PERSUADE_DATA
	{
		public PersuadeData Data = null;
	}

	public class REQ_RESET_PERSUADE_DATA : REQ_BASE
	{
	}

	public class RES_RESET_PERSUADE_DATA
	{
		public int ResCode = 0;
		public PersuadeData Data = null;
	}

	public class REQ_TRY_PERSUADE : REQ_BASE
	{
		/// <summary>
		/// When true, the attempt is completed instantly rather than run normally.
		/// </summary>
		public bool IsInstantly;
		public int No;
	}

	public class RES_TRY_PERSUADE
	{
		public int ResCode = 0;
		public PersuadeData Data = null;
		public List<GameItemData> ItemDataList = null;
		public List<Item> ResItemList = null;
	}

    public class REQ_SPECIAL_ATTANDANCE : REQ_BASE
    {

    }

    public class RES_SPECIAL_ATTANDANCE
    {
        public int ResCode;
    }

    public class REQ_DAY_OF_TODAY : REQ_BASE
    {

    }

    public class RES_DAY_OF_TODAY
    {
        public int Day;
    }


    #region Debug
    public class REQ_DEBUG_ADD_GUILD_POINT : REQ_BASE
    {

    }

    public class RES_DEBUG_ADD_GUILD_POINT
    {
        public string MyGuildKey;
        public int GuildPoint;
        public int GuildMemberTotalExp;
        public int GuildExp;
        public List<GuildRank> guildRankList = null;
    }

    // 라운딩 던전
    public class REQ_EXPLORE_LIST : REQ_BASE { }
    public class RES_EXPLORE_LIST_DATA 
    {
        public int ExploreID;
        public List<int> HeroIDX;
        public int CashCount;
        /// <summary>
        /// StartTime and EndTime are longs; their unit is set by the server.
        /// </summary>
        public long StartTime;
        public long EndTime;
    }
    public class RES_EXPLORE_LIST
    {
        public List<RES_EXPLORE_LIST_DATA> Floors;
    }




    public class REQ_START_EXPLORE : REQ_BASE
    {
        public int ExploreID;
        public List<int> HeroIDX;
        /// <summary>
        /// The response returns the server's StartTime and EndTime, and those should be used rather
        /// than values the client works out from this field.
        /// </summary>
        public int ExploreTime;
    }
    public class RES_START_EXPLORE
    {
        public int ExploreID;
        public List<int> HeroIDX;
        public long StartTime;
        public long EndTime;
    }


    public class REQ_END_EXPLORE : REQ_BASE
    {
        public int ExploreID;
        /// <summary>
        /// Ending early is paid for with cash; UsedCash in the response reports the amount.
        /// </summary>
        public bool Immediately;
    }
    public class RES_END_EXPLORE
    {
        public int ExploreID;
        public bool Immediately;
        public int UsedCash;
        public int CashCount;
    }

    // 교역소
    public class REQ_START_TRADE_DATA
    {
        public int ItemId;
        public int TradeCount;
    }

    public class REQ_START_TRADE : REQ_BASE
    {
        public bool IsBoost;
        /// <summary>
        /// One entry per item being traded; each gives the item id and how many of it.
        /// </summary>
        public List<REQ_START_TRADE_DATA> Datas;
    }

    public class RES_START_TRADE
    {
        public Item RewardItem;
        public int RewardItemCount;
        public List<ItemUseData> SourceItemDatas;
        /// <summary>
        /// The gold total after the trade.
        /// </summary>
        public int LastGold;
    }

    // 길드 전투 리뉴얼
    public class REQ_GUILD_BATTLE_INFO : REQ_BASE
    {

    }

    public class RES_GUILD_BATTLE_INFO
    {
        public int GuildBattleStep;                     // 진행 상황
        public bool IsApplyCompleted;                   // 참가 신청 여부
        public List<int> StrongHoldHeroIndexes;         // 거점 방어중인 영웅인덱스 리스트
        public string OurGuildName;                     // 공격측 길드 이름
        public int OurLastBattlePoint;                  // 공격측 잔여 전투 포인트
        public int OurMaxBattlePoint;                   // 공격측 최대 전투 포인트
        public string EnemyGuildName;                   // 수비측 길드 이름
        public int EnemyLastBattlePoint;                // 수비측 잔여 전투 포인트
        public int EnemyMaxBattlePoint;                 // 수비측 최대 전투 포인트
        public int Win;                                 // 승리 수
        public int Lose;                                // 패배 수
        public int Draw;                                // 무승부
        public bool IsReward;                           // 보상 수령 여부
        public bool IsHourInterval;                     // 제한 시간 여부
        public List<string> JoinBattleGameId;           // 최소 한번이라도 거점전에 참여한 길드원 GameId 리스트

    }


    public class REQ_GUILD_BATTLE_APPLY : REQ_BASE
    {

    }

    public class RES_GUILD_BATTLE_APPLY
    {
        public bool IsApplyCompleted;               // 참가 신청 완료 여부
    }

    public class REQ_GUILD_BATTLE_ENTER : REQ_BASE
    {
    }

    public class RES_GUILD_BATTLE_ENTER
    {
        public int EnemyGuildLevel;                                         // 수비측 길드 레벨
        public string EnemyGuildName;                                       // 수비측 길드 이름
        public int EnemyLastBattlePoint;                                    // 수비 측 잔여 전투 포인트
        public int EnemyMaxBattlePoint;                                     // 수비 측 최대 전투 포인트
        public List<GuildBattleStrongHoldUnit> EnemyStrongHoldUnits;        // 수비 측 거점
        public List<int> EnemySubtractionBattlePoints;                      // 수비 측 전투 포인트 증감 리스트
        public List<string> DefeatedEnemyGameIDs;                           // 패배한(거점 방어에 참여한) 수비 길드원 GameId 리스트
        /// <summary>
        /// The counter resets to 0 when entering a new stronghold.
        /// </summary>
        public int LastUnitAttackCount;                                     // 새 거점에 들어갈 때 0 ~ UnitCount?.
    }

    public class REQ_GUILD_BATTLE_START : REQ_BASE
    {
        public int StrongHoldUnitIndex;
    }

    public class RES_GUILD_BATTLE_START
    {
        public string BattleKey;                                            // 전투 키
        public List<DeckHero> enemyDeckList;                                // 수비 측 덱
        public List<Hero> enemyHeroList;                                    // 수비 측 히어로 리스트
        public List<GuildBuff> enemyGuildBuffList;                          // 수비 측 길드버프
    }

    public class REQ_GUILD_BATTLE_END : REQ_BASE
    {
        /// <summary>
        /// This must be the BattleKey returned by RES_GUILD_BATTLE_START for the same battle.
        /// </summary>
        public string BattleKey;
        public bool IsGiveUp;                   // 항복 사용 여부
        public List<DeckHero> MyDeckList;       // 내 덱
        public List<DeckHero> EnemyDeckList;    // 상대 덱
    }

    public class RES_GUILD_BATTLE_END
    {
        public List<Item> Reward;                       // 아이템 획득
        public List<GameItemData> ItemData;             // 획득 아이템 로그
        public bool IsWin;                              // 승리 여부
        public bool IsEnemyDefeated;                    // 상대 전투포인트 0 인지 여부
        /// <summary>
        /// Filled only when IsEnemyDefeated is true.
        /// </summary>
        public string EnemyGameID;                      // 적의 게임ID (전투포인트 0인 경우에만)
        public int OldEnemyBattlePoint;                 // 전투 전 상대 전투포인트
        public int NewEnemyBattlePoint;                 // 전투 후 상대 증감 전투포인트
        public int WinBattlePoint;                      // 승리 시 증가시킨 전투포인트
        public int OurHeroDeadPoint;                    // 아군 사망 히어로로 인한 전투 포인트 변화량
        public int OurHeroDeadCount;                    // 아군 사망 히어로 수
    }

    // 거점 선택(소환, 유닛 변경)
    public class REQ_GUILD_BATTLE_SELECT_UNIT : REQ_BASE
    {
        public int StrongHoldUnitIndex;
    }

    public class RES_GUILD_BATTLE_SELECT_UNIT
    {
        public int StrongHoldUnitIndex;                 // 거점 인덱스
        public GuildBattleStrongHoldUnit StrongHoldUnit;// 선택한 거점
        public List<int> StrongHoldHeroIndexes;         // 거점 방어중인 영웅 인덱스 리스트
    }

    // 거점 유닛 해제
    public class REQ_GUILD_BATTLE_RESET_UNIT : REQ_BASE
    {
        public int StrongHoldUnitIndex;
    }

    public class RES_GUILD_BATTLE_RESET_UNIT
    {
        public int StrongHoldUnitIndex;
    }

    public class REQ_GUILD_BATTLE_SET_DECK : REQ_BASE
    {
        public int StrongHoldUnitIndex;
        public List<DeckHero> Decks;                    // 변경된 덱(점령매니저)
    }

    public class RES_GUILD_BATTLE_SET_DECK
    {
        /// <summary>
        /// When the deck is moved, the old and new stronghold indexes can differ. Both must be
        /// refreshed on the client.
        /// </summary>
        public int OldStrongHoldUnitIndex;                      // 변경 전 거점 유닛 인덱스
        public int SetStrongHoldUnitIndex;                      // 변경 후 거점 유닛 인덱스
        public GuildBattleStrongHoldUnit StrongHoldUnit;        // 변경된 거점(점령매니저)
    }

    public class REQ_GUILD_BATTLE_REWARD : REQ_BASE
    {
       
    }

    public class RES_GUILD_BATTLE_REWARD
    {
        public int ResCode;
    }

    #endregion
}
