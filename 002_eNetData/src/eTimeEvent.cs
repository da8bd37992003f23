public enum eTimeEvent
{
    /// <summary>
    /// NONE = 0 is the default; the event types follow as 1–5.
    /// </summary>
    NONE,           // 없음
    BOT_INVASION,   // 봇 난입
    GRADE_UP_RATE,  // 변환 확률 상승
    ATLANTIS_REQ,   // 아틀란티스 기여도 2배
    ARENA_OPEN,     // 시간제한 아레나
    ARENAFAIR_OPEN, // 시간제한 공평 아레나
}
