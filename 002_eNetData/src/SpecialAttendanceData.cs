public class SpecialAttendanceData
{
    private long _eventStartTime;   // 진행 시작 시간
    private long _eventEndTime;     // 진행 끝 시간
    private bool _getReward;        // 보상 획득 여부
    private int _eventID;           // 이벤트 ID

    public SpecialAttendanceData() { Clear(); }
    public SpecialAttendanceData(int id, long t1, long t2) { Set(id, t1, t2); }

    // 초기화
    public void Clear()
    {
        _eventStartTime = 0L;
        _eventEndTime = 0L;
        _getReward = false;
        _eventID = 0;
    }
    // 데이터 설정 (보상 여부는 초기 값)
    public void Set(int id, long t1, long t2)
    {
        // Clear first so this overload always resets the reward flag to false, even when the same
        // event is set again.
        Clear();
        _eventID = id;
        _eventStartTime = t1;
        _eventEndTime = t2;
    }
    // 데이터 설정 (보상 여부)
    public void Set(int id, long t1, long t2, bool getReward)
    {
        Clear();
        _eventID = id;
        _eventStartTime = t1;
        _eventEndTime = t2;
        _getReward = getReward;
    }
    // 보상 획득 여부
    public bool GetReward { get { return _getReward; } set { _getReward = value; } }
    // 진행 시작 시간
    public long StartTime { get { return _eventStartTime; } }
    // 진행 끝 시간
    public long EndTime { get { return _eventEndTime; } }
    // 비어있는지 여부
    public bool IsEmpty() { return _eventID <= 0; }
}
