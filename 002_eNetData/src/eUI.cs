public enum eUI 
{
	/// <summary>
	/// Every value after None is implicit, so inserting a panel anywhere renumbers all later
	/// panels.
	/// </summary>
	None = 0,

	Console,                    // 디버그: 파라미터 콘솔
	Quit,                       // 게임을 종료하겠습니까?

    // [Common]
	MessageBox1,                // Message, Message
	MessageBox2,                // Message, OK, Cancel
	MessageBoxWithSprite,       // Message + Sprite
	MessageBoxWithProgress,     // Message + Progress
    MessageBoxAmount,

	ItemTooltip,                // 아이템 툴팁
	ItemNavi,                   // 유사한 아이템 바로 구매(아이템으로 찾기)

	Language,                   // 언어
	UserInfo,                   // 사용자 정보
	MenuBar,                    // 상단 메시지(쪽지, 친구, 길드)
	HeroInventory,              // 영웅 인벤토리
	ItemInventory,              // 아이템 인벤토리
	ItemEquipment,              // 아이템 창(장착)
	ItemEquipmentConfirm,       // 아이템 창(장착확인)
	ItemEquipmentTakeOff,       // 아이템 창(장착해제)

    SetBuff,
    Chat,                       // 채팅 UI
    GameOption,                 // 게임 설정
    BattleOption,               // 인게임 설정 


	Coupon,                     // 쿠폰 등록, 이벤트 정보
	Shop,                       // 보석 상점 
	Post,                       // 우편함
	Friend,                     // 친구
	Achievement,                // 업적
	CreateAccount,              // 구글계정연동(기기에 계정이 없을경우), Apple로그인.
    CreateAccountiOSGuest,      // iOS GameCenter 로그인 연동화면.
	ArenaRanking,               // 청장기 순위(PVP)
	
	// [영웅]
	HeroInfo,           // 영웅 정보 창
    HeroEnchant,        // 영웅 강화
    HeroGradeUp,        // 영웅 등급 변환
    TargetHeroInfo,     // 영웅 확인

	Attendance,             // 출석부
    SpecialAttendance,      // 특별 출석부
    SpecialAttendanceButton,// 특별 출석부 버튼

    HeroPersuade,               // 영웅 회유

    HeroSummonEffect,           // 영웅 소환 이펙트
    HeroEnchantEffect,          // 영웅 강화 이펙트
    HeroGradeUpEffect,          // 영웅 등급 변환 이펙트
    UserLevelUpEffect,          // 유저 레벨업 이펙트

    // [길드]
    GuildCreate,                // 길드 생성
    GuildInfo,                  // 길드 정보
    Guild,                      // 길드 메인
    GuildGradeChange,           // 길드 등급 변경
    GuildNoticeChange,          // 길드 공지 변경
    GuildJoinTypeChange,        // 길드 가입 정책 변경
    GuildBuff,                  // 길드 효과
    GuildRaidDeck,              // 길드 레이드 덱
    GuildReward,                // 길드 보상
    GuildBattleGuard,           // 길드 수비대
    GuildBattleDeckSet,         // 길드 거점전 공격대
    GUildBattleFight,           // 길드 거점전 교전
    GuildBattleMatchingUI,      //customMade. 길드 매칭UI.

    // [모험]
    AdventureDungeon,       // 던전 선택(클램스다운)   mainAdv_01 / subAdv_01 서브배경 파일명!
    DungeonDetailInfo,      // 던전 상세 정보 - 전장의 정보 : mainAdv_04 / subAdv_hero 서브배경 파일명!
    TroopOrganization,      // 영웅 배치 정보          TroopOrganization서브배경
    HeroPosInfo,            // 영웅 배치 정보

    // [투기장]
    Arena,                  // 투기장
	SelectArena,			// 영지아레나
	ArenaFriendlyMatch,		// 친선전
    ArenaReward,            // 투기장 보상 UI
    ImmediatelyClearResult, // 즉시 완료 보상
    ArenaMatching,          // 투기장 매칭
    UserDetailUIArena,      // 유저 디테일 UI

    // [일간던전]
	DayOfWeekDungeon,	// 요일 던전

	//상점
	CashShop,			// 상점
	CashShopItem,		// 상점 아이템

	//미션
	Mission,		//미션
	MissionAchieve,	//업적
	MissionEvent,	//이벤트

    //소켓스톤
    SocketStoneMain,        //소켓 스톤 메인 UI
    SocketStoneCollect,     //소켓 수집 UI
    SocketCollectReserve,   // 소켓 수집 예약 UI
    SocketCollectReserveItem,   // 소켓 수집 예약 아이템 UI
    SocketUpgrade,          //소켓 강화
    SocketDicItem,          //아이템 씌우기 UI
	
	ChatUserInfo,        //활장채팅시 유저 클릭시 정보보는 UI

    // [튜토리얼]
    Tutorial,

    // [정벌전]
    ColosseumMainUI,
    ColosseumEntireDeckUI,
    ColosseumDeckSettingUI,

    // 정벌전 UI 리뉴얼
    ConquestDashboard,              // 정벌전 대시 보드
    
    /// <summary>
    /// Obsolete members stay declared so that later values keep their numbers. Any use of them
    /// raises a compiler warning.
    /// </summary>
    [System.Obsolete("UserInfoUI로 대체되었습니다.")]
    ConquestClass,                  // 정벌전 계급 표시<터치 시 전체 계급 정보 보여줌>
    ConquestRankMinimum,            // 정벌전 계급 미니 UI<터치 시 전체 계급 정보 보여줌>
    ConquestAreaInfo,				// 정벌전 영토 정보
    ConquestSceneButtonUI,		    // 정벌전 씬 버튼 UI 
    ConquestMatchingUI,             // 정벌전 매칭 UI
    ConquestAttackDeck,             // 정벌전 공격 덱
    ConquestDefenseDeck,            // 정벌전 방어 덱
    ConquestWarLog,                 // 정벌전 전투 기록
    ConquestRank,                   // 정벌전 순위표

    /// <summary>
    /// This member is kept only to hold its slot in the numbering; its comment points to
    /// ConquestReview.
    /// </summary>
    [System.Obsolete("ConquestReview로 통합이 되었습니다.")]
    ConquestShield,                 // 정벌전 승리 보호막

    ConquestReward,                 // 정벌전 최종 보상
    /// <summary>
    /// Same as ConquestClass: the member is kept for numbering and warns on use.
    /// </summary>
    [System.Obsolete("UserInfoUI로 대체되었습니다.")]
    ConquestRatio,                  // 정벌전 승패, 약탈 수 <터치 시 승패율<순위, 시즌기록, 역대기록> 확인 가능
    ConquestBuffInfo,               // 정벌전 버프 정보<영역소유, 승리지역, 역기둔 남은 횟수>
    ConquestReview,                 // 정벌전 감상
    ConquestMissionReward,          // 정벌전 미션 보상

    // [영웅 소환]
    ItemSummon,

    // 연계 UI
    PlayTimeEvent,              // 일일 플레이 보상 이벤트
    PlayTimeEventButton,        // 일일 플레이 보상 이벤트 버튼

    // 불러오기
    ContentShop,                // 정벌전 상점
    ContentsShopRefreshUI,      // 정벌전, 투기장, 길드 상점 새로고침

    TutorialPrologue,           // 튜토리얼 SD 컷신
    AcquiredItemNotification,   // 아이템 획득 알림창
    /// <summary>
    /// Per the existing note, this effect is played 0.2 seconds after DirectSetOff, so the call
    /// order there matters.
    /// </summary>
    HistoryDirect,              // 영웅 전직 이펙트 출력 ( * HP의 DirectSetOff 에서 0.2초뒤에 재생합니다 )
    ItemInfuse,                 // 장비 주입
    CompositeItem,              // 제작 UI
    PromotionItem,              // 업그레이드 UI
    ItemInfuseResult,           // 장비 주입 - 주입후 강화된 장비 확인
    ShopPackage,                // 패키지 UI
    LevelUpPackage,             // 가슴이 웅장해지는 소리 성장촉진 패키지
    DisplayInfo,                // 동의 요청 창
    Explore,                    // 탐험 메인 UI
    ExploreSetting,             // 탐험 설정 UI
    ExploreImmediatelyDone,     // 탐험 즉시 완료 UI
    Trade,                      // 영웅거래소
    TradeSelectSoulStone,       // 영웅 상거래 / 소울스톤 선택
    EventItem,                  // 각종 소환서

    DungeonDailyClearCountUI,   // 일일 차수 던전 클리어 수 UI

    /// <summary>
    /// Help_Old and Help both exist with adjacent values. Removing Help_Old would shift Help and
    /// everything after it.
    /// </summary>
    Help_Old,                   // 도움말
    Help,                       // 도움말

    /// <summary>
    /// This is the last member. Append new panels after it.
    /// </summary>
    SelectAdvTowerUI,           // 한손 정보 리모콘
}
