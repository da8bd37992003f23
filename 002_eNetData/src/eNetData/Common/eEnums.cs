namespace eNetData.Common
{
    //아더서버에서 온 거 땜에 새로 만든 코드
    public enum eAlramType 
    {
        /// <summary>
        /// Implicit from ENCHANT = 0, so the order must match whatever produces these values.
        /// </summary>
        ENCHANT,        //강화
        WAKEUP,     //각성
        HERO_SUMMON,     //영웅 소환
        ITEM_SUMMON,     //아이템 소환
        ITEM_GET,        // 아이템 획득
        HERO_PERSUADE, // 영웅 회유
    }

    public enum eArenaBattleResult
    {
        WIN = 1,
        LOSS,
    }

    public enum eArenaState 
    {
        /// <summary>
        /// NONE = 0 is the default; states run in match-flow order up to DISCONNECT_RETRY = 6.
        /// </summary>
        NONE,
        MATCH_STANBY,
        MATCH_COMPLEAT,
        BATTLE_READY,
        BATTLE,
        BATTLE_END,
        DISCONNECT_RETRY
    }

    public enum eConquestBattleType
    {
        /// <summary>
        /// Starts at 1, so default(eConquestBattleType), which is 0, is not a named member.
        /// </summary>
        OCCUPY = 1,
        PLUNDER = 2,
        REVENGE = 3,
        DEFENCE = 4,
    }

    public enum eContentDeckPosition
    {
        /// <summary>
        /// AREA = 0 is the default deck position.
        /// </summary>
        AREA,               // 아틀란티스
        DUNGEON,            // 그리핀돔
        COLOSSEUM,          // 테르마이
        CONQUEST_ATTACK,    // 정벌전(공격)
        CONQUEST_DEFENCE,   // 정벌전(수비)
    }

    public enum eContentsType
    {
        /// <summary>
        /// None = 0 is unused as a shop and serves as the default.
        /// </summary>
        None,           // 쓰지 않음
        ConquestShop,   // 정벌전 상점
        ArenaShop,      // 요새지방투기장 상점
        CollossenumShop,// 헬라스 투기장 상점
        AllianceShop,   // 요새 초월자 상점
        GuildShop,      // 길드 상점
    }

    public enum eDataSyncType
    {
        /// <summary>
        /// Sync codes are contiguous from 6000 to 6008, each identifying one synced field.
        /// </summary>
        S_TIME = 6000,                  //시간
        S_GOLD = 6001,                  //골드
        S_CASH = 6002,                  //보석
        S_STAMINA = 6003,               //행동력
        S_ARENA_POINT = 6004,           //지방투기장 포인트
        S_CONQUEST_SCORE = 6005,        //정벌전 점수
        S_CONQUEST_MAP = 6006,          //정벌전 보유한 영토
        S_CONQUEST_TICKET = 6007,       // 정벌전 수행권
        S_FAIR_TODAY_TYPE = 6008,
    }

    public enum eDataType
    {
        /// <summary>
        /// HERO = 0 is also the default.
        /// </summary>
        HERO = 0,
        ITEM = 1,
    }

    public enum eEventItemType
    {
        /// <summary>
        /// Starts at 1, so 0 is not a valid event item type.
        /// </summary>
        EQUIP_SUMMON = 1,       // 장비 소환서
        SOULSTONE_SUMMON = 2,   // 소울 스톤 소환서
        SOULSTONE_TRADE = 3,    // 소울 스톤 교환서
        BASIC_SUMMON = 4,       // 초급 소환서
    }

    public enum eGetGameDataType
    {
        /// <summary>
        /// The numbers in the comments follow the implicit order from NONE = 0, e.g.
        /// SPECIAL_ATTANDANCE = 24. Inserting a member breaks that match.
        /// </summary>
        NONE,
        HERO,
        ITEM,               //2아이템
        FRIEND,             //3친구 목록
        DUNGEON,            //4던전 클리어 정보 2016.11.09 (던전번호 + 레벨)
        ARENA,              //5지방투기장 선택한 가디언(1000~1008)
        CONTENT_SHOP,       //6컨텐츠 상점 데이터, 23.02.01
        CONQUEST,           //7정벌전 데이터, 23.03.07
        CONQUEST_MAP,       // 8정벌전 지도
        CONQUEST_MAP_PLUNDER,   // 9정벌전 지도 (약탈 리스트)
        CONQUEST_LOG,       // 10정벌전 전투 기록
        VIP,                //11 VIP 달성 정보 및 히나타 통행 증, 23.05.24
        FORT,               // 12 요새지방 투기장 데이터 
        CONQUEST_SEASON,    // 13 정벌전 시즌 정보
        ARENA_SEASON,	    // 14 아레나 시즌 정보
        GUILD_REQUEST,      // 15 길드 요청
        ARENA_FAIR,         // 16 아레나 페어 
        PLAYTIME_EVENT,     // 17 일일 접속 보상 이벤트 데이터
        SOCIAL,             // 18 구글 플러스
        ITEM_SUMMON,        // 19 아이템 소환
        UNIT_TRAINING,      // 20 군사 교육
        GROWTH_PACKAGE,     // 21 성장 촉진 패키지
        FIXED_PACKAGE,      // 22 정액제 패키지
        HERO_GOTCHA,        // 23 영웅 파편 뽑기
        SPECIAL_ATTANDANCE, // 24 특별출석부 데이터
        /// <summary>
        /// TIME = 99 is explicit and does not continue the count after 24.
        /// </summary>
        TIME = 99,
    }

    public enum eGoalType
    {
        /// <summary>
        /// Values are grouped by tens per content area and are declared out of numeric order. All
        /// explicit values are unique.
        /// </summary>
        NORMALDUNGEONCLEAR = 11,	//일반던전클리어수 (11)
        /// <summary>
        /// Implicit after 11, so HERODUNGEONCLEAR = 12, ELIMINATION = 13 and GETGOLD = 14. A new
        /// member after GETGOLD would get 15.
        /// </summary>
        HERODUNGEONCLEAR,			//영웅던전클리어수 (12)
        ELIMINATION,				//마룡토벌수 (13)
        GETGOLD,					//골드 획득 (14)
        ARENAPLAYCOUNT = 21,		//전장참여횟수(21)
        CONQUESTPLAYCOUNT = 41,     //정벌전 참여 횟수(41)
        GUILDBATTLEPLAYCOUNT        =61,    //길드 결투장 참여 수
        GUILDBATTLEWIN              =62,    //길도 결투장 승리 수

        SUBMISSIONCOMPLETE = 10,//기본 미션 완료 (10)

        ENCHANTSKILL = 2,                    //스킬강화
        ARENAFAIRPLAYCOUNT = 31,			//전장 페어 참여 횟수(31)
        ENCHANTHERO = 3,                        // 영웅강화
        PROMOTIONHERO = 4,                      // 영웅 승급
        ARENAWIN = 22,               //전장승리횟수(22)
        ARENALOSE = 23,              //전장 패배 횟수(23)


        CONQUESTAREA = 42,  //영토획득 횟수(42)
        CONQUESTWIN = 43,   //정벌전 승리횟수(43)

        ARENAFAIRPLAYWIN = 32,    //전장 페어 승리 횟수(32)
        ARENAFAIRPLAYLOSE = 33,   //전장 페어 패배 횟수(33)

        ITEMSUMMON = 51,    //아이템 소환(51)

        LEVELUP = 1,                //레벨업수 추가
        GETSOCKETSTONE = 203,       //소켓스톤 획득수
        COMBINESOCKETSTONE = 204,   //소켓스톤 합성

        GETWEAPONE = 201,   // 소셜 무기 획득수
        GETARMOR = 202,   // 소셜 방어구 획득수
    }

    //길드전
    public enum eGuildBattleStep
    {
        /// <summary>
        /// Explicit 0–3 in step order, so a later step has a larger value.
        /// </summary>
        Apply = 0,        //유닛등록
        Matching = 1,     //매칭
        Battle = 2,       //전투
        LukeWarm = 3     //종료시가
    }

    public enum eGuildGrade 
    {
        /// <summary>
        /// A higher value means a higher guild rank: MASTER = 2.
        /// </summary>
        NORMAL = 0,          // 길드원
        SUB_MASTER = 1,      // 부마스터
        MASTER = 2           // 마스터
    }

    public enum eGuildJoinType 
    {
        /// <summary>
        /// BLOCK = 0 is the default join policy.
        /// </summary>
        BLOCK = 0,
        REQUEST = 1,
        INSTANT = 2
    }

    /// <summary>
    /// Backed by byte, so values must stay within 0–255.
    /// </summary>
    public enum eGuildPointType : byte
    {
        DAILY_LOGIN = 1,            //데일리로그인
        GUILD_BATTLE = 2,           //월드보스etc
        GUILD_BATTLE_WIN = 3,       //월드보스 승리시 보상
        GUILD_RAID = 4,             //전장
        COLOSSEUM = 5,              //투기장
        COLOSSEUM_WIN = 6           //투기장 승리
    }

    /// <summary>
    /// Backed by byte; starts at 1, so 0 is not named.
    /// </summary>
    public enum eGuildRestrictType : byte
    {
        LEVEL = 1,                  //제한레벨
        GOLD = 2                    //생성비용
    }

    public enum eGuildRewardReceiveStatus
    {
        /// <summary>
        /// NONE = 0 means not eligible; NOT_RECEIVE = 1 means claimable but not yet taken.
        /// </summary>
        NONE            = 0,        //보상 못받음
        NOT_RECEIVE     = 1,        //보상 받을수있음
        RECEIVED        = 2         //이미 받음
    }

    public enum eGuildRewardType
    {
        MONTHLY_RANK    = 1,        //한달간 MVP
        GUILD_RAID_FAIL = 100,      //길드레이드 클리어실패 보상
        /// <summary>
        /// Raid clear rewards are 100 + n, e.g. GUILD_RAID_CLEAR_7 = 107. GUILD_RAID_FAIL takes 100
        /// itself.
        /// </summary>
        GUILD_RAID_CLEAR_1 = 101,   //클리어 보상 1
        GUILD_RAID_CLEAR_2 = 102,
        GUILD_RAID_CLEAR_3 = 103,
        GUILD_RAID_CLEAR_4 = 104,
        GUILD_RAID_CLEAR_5 = 105,
        GUILD_RAID_CLEAR_6 = 106,
        GUILD_RAID_CLEAR_7 = 107,
        GUILD_RAID_CLEAR_8 = 108,
        GUILD_RAID_CLEAR_9 = 109,
        GUILD_RAID_CLEAR_10 = 110
    }

    public enum eHeroAbilityType
    {
        /// <summary>
        /// Explicit 0–3.
        /// </summary>
        DEFENCE         =0,
        ATTACK          =1,
        STRATEGIST      =2,
        SUPPORTER       =3,
    }

    public enum eHeroAttribute
    {
        /// <summary>
        /// FIRE = 0 here, one lower than eUnitType.FIRE = 1.
        /// </summary>
        FIRE            = 0,        //불
        WATER           = 1,        //물
        TREE            = 2,        //자연
        DARK            = 3,        //어둠
        LIGHT           = 4,        //빛
    }
    
    public enum eHttpRequestUrl
    {
		/// <summary>
		/// Every request after None is implicit, so inserting one renumbers all later requests.
		/// </summary>
		None = 0,
		WcIsMember,						//'계정있음?
		WcJoin,							//'회원가입
		WcLogin,						//'로그인
		WcWithdraw,						//'계정삭제
		WcGetGameData,					//'유저의 게임 DB정보
		PostList,						//'우편함 리스트
		PostItemGet,					//'우편함 아이템 받기
		WcInappList,					//'보석충전 리스트
		WcShopItemBuy,					//'보석type종류 구매 (type 1: 아이템, 2: 스태미나, 3: 자원 구매)
		WcShopSign,						//'인앱결제창에 띄울 ID코드 요청
		WcShopVerify,					//'인앱결제 구매검증/지불완료
		WcEventGet,						//'이벤트리스트
		WcSync,							//'이벤트등으로 바뀐 데이터 동기화
		WcTutorial,						//'튜토리얼결과
		WcGameOption,					//'게임옵션저장
		WcUseHeroPieces,				//'영웅조각으로 영웅만들기
		WcEquipItem,					//'영웅에 아이템 장착시키기
		WcEnchantHero,					//'영웅강화
		WcSkillLevelUp,					//'전투 조작 배우기
		WcEnchantItem,					//'아이템강화
		WcSellItem,						//'아이템 판매
		WcEnchantEquipment,				//'장비강화
		WcItemCombine,					//'조합 초급 장비 상급장비의 조각을 받아서 조합 및 승급
		WcStartSocketGathering,         // 소켓 수집
		WcEndSocketGathering,           // 소켓스톤 수집 완료
		WcCancelSocketGathering,        // 소켓스톤 수집 취소
		WcAttachSocket,                 // 소켓스톤 씌우기
		WcCombineSocket,                // 소켓스톤 재료아이템 조합
		WcSummonItem,                   // 아이템 소환
        WcEnterDungeon,                 // 일반던전 입장 요청
        WcLeaveDungeon,                 // 일반던전 퇴장 요청
        WcInitClearCount,               // 던전 클리어 갯수 초기화
        WcUseAutoClear,                 // 던전 즉시완료(자동소탕)
        ReqArenaMatchCheck,             // 지방 투기장 매칭 시작 요청 체크
        ReqArenaMatch,                  // 지방 투기장 매칭 시작 요청
        ReqArenaBattleResult,           // 지방 투기장 결과
        WcGetArenaReward,               // 지방 투기장 보상 요청
        WcSelectArenaGroup,             // 지방 투기장 가디언 선택
		WcArenaInvite , //지방투기장 초대
		WcArenaInviteList ,//수락된 요정 리스트
        // 2016.11.09
        ReqRankData,                    // 순위표 요청
        ReqTcpServerInfo,               // tcp 접속 정보 요청
        ReqAttandanceEvent, // 출석부 이벤트 요청
		WcFriendSearch,//유저검색
		WcFriendInvite,//친구초구ㅐ
		WcFriendInviteResult,//초대수락/거절
		WcFriendClose,//친구삭제
		WcFriendPresent,//친구 선물하기
		WcFriendRecommandList,//추천인 친구리스트
		WcFriendSummon, //지인 소환
		WcFriendRecommand, //유저추천
		WcGameNoticeList,//게임 공지사항 및 이벤트 리스트
		WcConquestDailyItem,            //정벌전 일일 보상
		WcConquestMatch,                //정벌전 매칭 요청
		WcConquestReMatch,              //정벌전 재매칭 요청
		WcConquestBattle,               //정벌전 전투결과 요청
		WcConquestBattleLeave,          //정벌전 전투 이탈 요청
		WcConquestSeasonReward,         //정벌전 시즌 보상 요청
		WcConquestHpRecover,            //정벌전 회복 아이템 이용
		WcConquestSaveDeck,             //정벌전 방어 덱 정보
		WcConquestLogInfo,              //정벌전 로그를 상세로 들어갈 시
		WcConquestResetMission,         //정벌전 점령 미션 리스트
		WcConquestGetReward,            //정벌전 보상 획득
		WcDetailInfo,					//영웅 상세정보(작전빌드)
		WcArenaTargetFind,              // 정벌전 약탈
		HeartBeat,                      // 하트비트 
		WcMissionLoad,                  // 미션 불러오기
		WcMissionReward, 				// 미션보상
		WcMakeGuild,					// 길드 생성
		WcJoinGuild,					// 길드 가입신청
		WcCancelJoinGuildRequest,		// 길드 가입신청 취소
		WcHandleGuildJoinRequest,		// 길드 가입신청 승인/거절
		WcChangeGuildMemberGrade,		// 길드 멤버 등급변경
		WcFireGuildMember,				// 길드 멤버 추방
		WcRemoveGuild,					// 길드해채
        WcUpgradeGuildBuff,             // 길드 업그레이드
        WcLeaveGuild,                   // 길드 탈퇴신청
		WcModifyGuildInfo,				// 길드 정보 수정(등급제한, 공지사항 변경, 가입정책 변경)
		WcGetMyGuildInfo,				// 나의 길드정보
		WcGetGuildInfo,					// 길드목록으로 진입했을때 검색으로 정보 요청
		WcGetGuildRanking,				// 길드 전체 랭킹 데이터 요청
		WcGetGuildRankReward,			// 길드 랭킹 보상
		WcSearchGuild,					// 길드 찾기
		WcGetGuildRaidList,				// 길드 레이드 목록 갱신
		WcOpenGuildRaid,				// 길드레이드 덱선택(오픈)
		WcLockGuildRaid,				// 길드레이드 레이드락
        WcStartGuildRaid,               // 길드레이드 스타트
        WcEndGuildRaid,                 //길드레이드 결과
		WcRewardGuildRaid,				// 길드레이드 보상수령
        WcGuildBattleInfo,              //길드 거점전 정보
        WcGuildBattleApply,             //길드 거점전 신청
        WcGuildBattleEnter,             //길드 거점전 입장
        WcGuildBattleStart,             //길드 거점전 공격대 진입
        WcGuildBattleEnd,               //길드 거점전 결과
        WcGuildBattleSelectUnit,        //벨레타용사 선택
        WcGuildBattleResetUnit,         //용사 풀에 보내는 요청
        WcGuildBattleSetDeck,           //덱셋팅
        WcGuildBattleReward,            //거점전 보상 수령
		WcChatUserInfo, 				// 유저 상세 정보 요청
		WcFortBuildUpgrade,				// 요새지방 건물 업그레이드
		WcFortBuildSet,					// 요새지방 건물 설치
		WcContentShopItemBuy,			// 컨텐츠 상점 구매
		WcContentShopRefresh,			// 컨턴츠 상점 새로고침
        WcAccountTransfer,              // 과거 데이터 이전
        WcSocialInvite,                 // 소셜 친구 초대
        WcChangeMasterHero,             // 대표 영웅변경
        WcRegisterCoupon,               // 쿠폰입력
        WcRegisterGameCoupon,           // 게임 고유의 쿠폰 등록
        WcItemUse,                      // 아이템 사용 - 기타아이템 
        WcSkillPointCharge,             //기골(스킬포인트) 충전
        WcShopPackageGet,               // 패키지 상품 구매 보상
        HeroWakeupReward,               // 영웅 각성 보상
        DungenClearPointReward,         // 클리어포인트 보상 - 던전달성보상
        WcUpgradeItem,                  // 장비 상급
        WcResetItemOptions,             // 장비 옵션 확정권
        WcTakeOffItem,                  // 장비 탈착
        DungeonSubMissionReward,        // 던전 서브 미션보상
        WcSocialGroupInvite,            // 소셜 그룹 친구 요청
        WcHeroPieceGotcha,              // 영웅파편 뽑기
        ClientCrossBannerClick,         // 클라이언트 크로스 배너 클릭
        WcGetPersuadeData,              // 회유 데이터
        WcResetPersuadeData,            // 회유 새로고침
        WcTryPersuade,                  // 회유 시도
        WcDayOfToday,   
        WcDebugAddGuildPoint,
        ReqSpecialAttandanceEvent,       // 특별출석부 이벤트 요청
        WcExploreList,                  // 탐험 메인 UI 리스트 리프레시
        WcStartExplore,                 // 탐험 시작
        WcEndExplore,                   // 탐험 종료 후 보상
        /// <summary>
        /// This is the last request. Append new ones after it.
        /// </summary>
        WcStartTrade,                   // 영웅 상거래 시작


	}

    public enum eItemId
    {
        /// <summary>
        /// Item id 61001, distinct from eItemType.CONQUEST_TICKET = 61.
        /// </summary>
        CONQUEST_TICKET = 61001,
    }

    public enum eItemPart
    {
        /// <summary>
        /// NONE = 0 means not equipped and is the only named part.
        /// </summary>
        NONE = 0,                // 착용 안됨    
    }

    public enum eItemSummonType
    {
        /// <summary>
        /// GOLD = 0 is the default summon currency.
        /// </summary>
        GOLD,           // 골드로 소환하는 경우
        HERO_PIECE,     // 영웅 파편
        WEAPON,         // 장비 
    }

    public enum eItemType
    {
        /// <summary>
        /// Types are grouped by tens: currencies 0–4, medals 11–16, materials 21–26, gear 31–34,
        /// socket 41, exp and increments 51–56, tickets 61 onward.
        /// </summary>
        NONE,	// 없음
        GOLD,	// 골드
        CASH,	// 보석
        STAMINA,// 행동력
        ITEM,	// 아이템(소모품)
		CONQUEST_MEDAL = 11,    // 정벌전 메달
		/// <summary>
		/// Implicit after 11: ARENA_MEDAL = 12, through GUILD_MEDAL = 16.
		/// </summary>
		ARENA_MEDAL,            // 투기장 메달
        COLOSSEUM_MEDAL,        // 헬러스 메달
		CHALLENGE_MEDAL,        // 바벨탑 메달
		ALLIANCE_MEDAL,	        // 맹탈(연맹) 메달(초월자 메달)
        GUILD_MEDAL,            // 길드 메달
        PIECE= 21,	// 영웅파편
        WAKEUP_MATERIAL,        // 영웅 각성재료
        QUEST_MATERIAL,         // 퀘스트 재료
        ITEM_EN_MATERIAL,       // 장비강화 재료
        SOCKET_EN_MATERAIL,		// 소켓강화 재료
        DUNGEON_CLEAR,          // 필드 던전 클리어 변환

        WEAPON	= 31,	// 무기
        ARMOR,	        // 방어구
        RING,	        // 장신구(반지)
        NECKLACE,       // 장신구(목걸이)

        ITEM_SOCKET	= 41,	// 소켓(방어구)

	    USER_EXP	= 51,	// 유저 경험치
	    CHR_EXP			,	// 영웅 경험치
	    INC_GOLD		,	// 증가되는 골드Type
	    INC_CASH		,	// 증가되는 캐시Type
	    INC_STAMINA		,	// 증가되는 스테미나Type
        ITEM_PACKAGE    ,   // 아이템 포장

        /// <summary>
        /// CONQUEST_TICKET = 61, through GUIDRAID_TICKET = 66 and HERO_COMPLEAT = 67.
        /// </summary>
        CONQUEST_TICKET	= 61,		// 정벌전수행권
        AREA_TICKET,                // 아틀란티스 수행권
        COLOSSEUM_TICKET,           // 헬러스 수행권
        CHALLENGE_TICKET,           // 도전과제 수행권 
        GUILDWAR_TICKET,            // 길드전 수행권
        GUIDRAID_TICKET,            // 길드레이드 수행권

        HERO_COMPLEAT,              // 영웅 도감 보상 - 던전조각

        /// <summary>
        /// MAX = 68 is one past HERO_COMPLEAT, so a member added before it must keep below 68.
        /// </summary>
        MAX = 68
    }

    public enum eMaxValue 
    {
        /// <summary>
        /// These are used as numeric limits, not as a set of states. MAX_GOLD = 99999999 still fits
        /// in int.
        /// </summary>
        MAX_GOLD  = 99999999,   // 최대 골드
        MAX_CASH  = 99999,      // 최대 보석
        MAX_SOCIAL_POINT = 1000,// 최대 사교 포인트
        MAX_LV    = 100,        // 최대 레벨
        MAX_SKILL_POINT = 10,   // 최대 기골

        // 길드전
        MAX_GUILD_BATTLE_ONE_STRONG_HOLD_UNIT_NUM = 3,
        MAX_GUILD_BATTLE_ATTACK_COUNT = 2,
        SOCKET_GATHERING_HERO = 4,
    }
    public enum eMissionAchieveType
    {
        /// <summary>
        /// Starts at 1; E_ACHIEVE_TYPE_ALL = 5.
        /// </summary>
        E_ACHIEVE_TYPE_BATTLE = 1,
        E_ACHIEVE_TYPE_ADVANTURE = 2,
        E_ACHIEVE_TYPE_PVP = 3,
        E_ACHIEVE_TYPE_FRIEND = 4,
        E_ACHIEVE_TYPE_ALL = 5,
    }

    public enum eMissionResCode
    {
        /// <summary>
        /// E_MISSION_RES_NONE = -1 sits below SUCCESS = 0; failures follow as 1–3.
        /// </summary>
        E_MISSION_RES_NONE = -1,
        E_MISSION_RES_SUCCESS = 0,							//'성공
        E_MISSION_RES_NOTEXIST,								//'미션해당없음
        E_MISSION_RES_NOTCOMPLETE,							//'미션 미완료
        E_MISSION_RES_ALREADY                               //'보상후 미션
    }
    public enum eMissionType
    {
        /// <summary>
        /// TIME = 0 is the default.
        /// </summary>
        TIME,
        ACHIEVEMENT,
        EVENT,
    }
    public enum eOsType : byte
    {
        /// <summary>
        /// Backed by byte. Android = 29 and Ios = 30 match ePgType GOOGLE and IOS.
        /// </summary>
        Android = 29,
        Ios = 30
    }
    public enum ePgType : byte
    {
        /// <summary>
        /// Backed by byte; store codes run 29–34, and 29/30 share values with eOsType.
        /// </summary>
        GOOGLE = 29,

        IOS = 30,

        NAVER = 31,

        KT = 32,
        LG = 33,
		SK = 34,
    }

    public enum eResArenaTarget
    {
        SUCCESS,
        SUCCESS_FRIENDLY,
        FAIL_UNKNOWN,
    }
}
