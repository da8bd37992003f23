public enum ePersuadeError
{
    /// <summary>
    /// None = 0 is the default and marks the absence of an error.
    /// </summary>
    None,

    Busy,               // 회유 진행 중 (서버에 질문 재요청)
    NoHero,             // 회유 대상 존재하지 않음 (새로고침)
    NoCost,             // 갯수 부족
    MaxRefreshHero,     // 더이상 영웅을 찾지 못했습니다. (새로고침 하지 않음.)
    ComeNewHero,        // 새로운 영웅이 왔어요.        (새로고침 UI 갱신)
}
