/// <summary>
/// Values are implicit from Test = 1 onward, so inserting or reordering a member renumbers
/// everything after it. Any stored or compared int value then changes meaning.
/// </summary>
public enum eMessage : int
{
    /// <summary>
    /// Zero is the default of an unset eMessage field, so None must stay 0.
    /// </summary>
    None = 0,

    // GameEvent
    Test = 1,

    // 유저 레벨업
    UserLevelUp,

    // 유저 스테미너
    IncreaseStamina,
    /// <summary>
    /// Each Increase/Decrease pair is adjacent, so the Decrease member is always its Increase
    /// member plus one.
    /// </summary>
    DecreaseStamina,

    // 유저 아틀란티스 포인트
    IncreaseAtlantisPoint,
    DecreaseAtlantisPoint,

    // 유저 바벨 입장권
    IncreaseBabelTicket,
    DecreaseBabelTicket,

    //명예점수
    IncreaseHonorPoint,

    //결혼 이펙트가 끝났을때
    FinishedCloudBlindEffect,

    // 영웅 보유 유무
    UpdateHeroInventory,


    //업적 메세지 갱신 및 알림 메세지
    UpdateAchievement,


    //영웅 도감 갱신 메세지 
    UpdateHeroBook,

    // 이벤트 메핑
    BeginTimeEvent,
    /// <summary>
    /// BeginTimeEvent, EndTimeEvent and ResetTimeEvent are consecutive implicit values. Keep new
    /// members out of this run.
    /// </summary>
    EndTimeEvent,
    ResetTimeEvent,

    UpdateMissionTime,
    UpdateMissionAchieve,
    UpdateMissionEvent,

    UpdateHeroInfoAlram,

    UpdateTerritoryAlarm,
    UpdateTerritoryPopup,

    IncreaseConquestTicket,
    DecreaseConquestTicket,

    UpdateConquestArea,
    UpdateConquestAttackDeck,
    ResetConquestHeroUsing,

    ResetConquestDailyReward,

    ResetConquestMatchingCount,

    ConquestShieldStart,
    ConquestShieldStop,

    ConquestSeasonBegin,
    ConquestSeasonEnd,

    OpenAreaInfoByConquestMission,

    FinishedBattleStartBanner,  //석상 스타트 배너 끝.

    UpdateWorldMapResource,

    UpdateUserRanking,      // 유저 명예의 전당 갱신 성공!
    UpdateUserRankingError, // 유저 명예의 전당 갱신 실패!

    UpdateEventButton,      // 이벤트 버튼 갱신

    LostAreaReady,      // 영토 선공 시작
    LostArea,           // 영토 선공

    ToggleArmyTraining, // 군사 교육 토글

    /// <summary>
    /// The four TryBattle members are consecutive, so a range check across them breaks if a member
    /// is inserted between them.
    /// </summary>
    TryBattleNormal,    // 일반 전투 시도
    TryBattleRevenge,   // 복수 전투 시도
    TryBattleLoot,      // 약탈 전투 시도
    TryBattleBot,       // 봇 전투 시도

    // 영웅 명령!
    OpenHeroMainMenu,
    /// <summary>
    /// The hero dialog members continue the implicit count after OpenHeroMainMenu.
    /// </summary>
    OpenHeroTroopOrganizationDialog,    // 영웅임무 재배치
    OpenHeroLevelUpDialog,              // 개화
    OpenHeroGradeUpDialog,              // 변환
    OpenHeroSellDialog,                 // 폐기
    OpenHeroMaxLevelUpDialog,           // 궁극기 개화
    OpenHeroSummonMainMenu,             // 소환
    OpenHeroAppointmentDialog,          // 영웅임명
    //~영웅 명령

    UpdateArenaRankingUser,         // 지방 투기장 랭킹 유저 갱신 성공!
    UpdateArenaRankingUserError,    // 지방 투기장 랭킹 유저 갱신 실패!

    UpdateBabelFloor,               // 바벨 현재 도달층 갱신

    UpdateNoGamePlatformFriend,     // 구글 비챠 않은 소셜 친구랑 연동해서 친구요청 보내기

    RefleshAtlantisSettingUI,       //아틀란티스 설정 리프레쉬 하기
    OpenMainUI,                     //메인으로 가기.

    RefleshMainUI,                  //메인UI 리플레쉬 하기.

    OpenInfoUI,                     //내 정보 보여주기.
    OpenCreateUI,                   //내 정보 생성 창 보여주기.
    CloseDelegeteUI,

    ShowSearchGuild,                //길드 찾기

    /// <summary>
    /// This is the last member. Appending here is the only change that leaves earlier values
    /// intact.
    /// </summary>
    ResetContentShop,               // 상점 새로고침
}
