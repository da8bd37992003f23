public enum eSceneDataType
{
    /// <summary>
    /// None = 0 is the default for scene hand-off data.
    /// </summary>
    None,

    GameStart,  // 게임 시작

    // [튜토리얼]
    TutorialStart,       // 튜토리얼 타입
    TutorialCompleted,   // 튜토리얼 종료
    TutorialCanceled,    // 튜토리얼 중단

    // [일반 전투]
    AreaBattleStart,     // 일반 전투 시작 시
    AreaBattleResult,    // 일반 전투 이후 결과 데이터

    // [투기장]
    ColosseumBattleStart,    // 투기장 전투 시작 시
    ColosseumBattleResult,   // 투기장 전투 이후 결과 데이터

    // [탑] 
    BabelBattleStart,
    BabelBattleResult,

    // [길드 보스] 
    GuildBattleStart,
    GuildBattleResult,

    AdventureBattleStart,   // 모험 애셋용
    AdventureBattleResult,   // 모험 애셋용

    FriendshipBattleStart,      // 친선 전투 시작
    FriendshipBattleResult,     // 친선 전투 결과

    RealTimePvPBattleStart,     // 실시간 대전 시작
    RealTimePvPBattleResult,     // 실시간 대전 종료

    /// <summary>
    /// OpenHeroContents and OpenShop are the last values. Append after them to keep earlier values
    /// stable.
    /// </summary>
    OpenHeroContents,   // 영웅 관련 컨텐츠 실행
    OpenShop,           // 상점 켜기
}
