//-----------------------------------------------------------------------------
public class cFriend
{
    // 필드 ------------------------------------------------------------------
    private int _level;
    private int _heroIndex;
    private int _conquestGrade;
    private long _lastLoginTime;
    private long _nextPresentTime;
    private long _nextSummonTime;

    private string _id;
    private string _name;

    // 생성자-----------------------------------------------------------------
    public cFriend()
    {
        // A new instance starts empty, so IsEmpty is true until Set is given data.
        Clear();
    }

    public cFriend(eNetData.Common.FriendData data)
    {
        Set(data);
    }

    // get, set -------------------------------------------------------------
    /// <summary>
    /// 레벨
    /// </summary>
    public int Level
    {
        get { return _level; }
    }

    /// <summary>
    /// 대표 영웅 인덱스
    /// </summary>
    public int HeroIndex
    {
        get { return _heroIndex; }
    }

    /// <summary>
    /// 정복 등급
    /// </summary>
    public int ConquestGrade
    {
        get { return _conquestGrade; }
        set { _conquestGrade = value; }
    }

    /// <summary>
    /// 마지막 로그인 시간 (ms)
    /// </summary>
    public long LastLoginTime
    {
        get { return _lastLoginTime; }
    }

    /// <summary>
    /// 다음 포인트 보낼 수 있는 시간 (ms)
    /// </summary>
    public long NextPresentTime
    {
        get { return _nextPresentTime; }
        set { _nextPresentTime = value; }
    }

    /// <summary>
    /// 다음 영웅 소환 스킬 수행 시간 (ms)
    /// </summary>
    public long NextSummonTime
    {
        get { return _nextSummonTime; }
    }

    /// <summary>
    /// ID
    /// </summary>
    public string ID
    {
        // Null and empty both come back as string.Empty, so callers never get null.
        get { return string.IsNullOrEmpty(_id) ? string.Empty : _id; }
    }

    /// <summary>
    /// 이름
    /// </summary>
    public string Name
    {
        get { return string.IsNullOrEmpty(_name) ? string.Empty : _name; }
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// 비었는지?
    /// </summary>
    public bool IsEmpty()
    {
        // Emptiness rests on the ID alone; level, name and times are not looked at.
        return string.IsNullOrEmpty(_id);
    }

    /// <summary>
    /// 포인트 보낼 수 있는지?
    /// </summary>
    public bool CanSendPoint()
    {
        // A blank slot with no ID can never be sent a point, whatever its present time holds.
        if (IsEmpty())
            return false;

        // A remaining time of zero or less means the waiting time has run out; only a positive
        // remainder blocks sending.
        long time = GameServer.Instance.GetRemainedTime(_nextPresentTime);
        if (time > 0) return false;

        return true;
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// 비우기
    /// </summary>
    public void Clear()
    {
        _level = 0;
        _heroIndex = 0;
        _conquestGrade = 0;
        _lastLoginTime = 0;
        _nextPresentTime = 0;
        _nextSummonTime = 0;

        _id = null;
        _name = null;
    }

    /// <summary>
    /// 정보 설정
    /// </summary>
    /// <param name="data">정보</param>
    public void Set(eNetData.Common.FriendData data)
    {
        // Reset first so that null data leaves the object empty instead of keeping the previous
        // friend's values.
        Clear();

        if (data == null)
            return;

        _level = data.Level;
        _heroIndex = data.MasterIDX;
        _conquestGrade = data.CGrade;
        _lastLoginTime = data.LastLoginTime;
        _nextPresentTime = data.PresentTime;
        _nextSummonTime = data.LastSummonTime;

        _id = data.FriendGameID;
        _name = data.FriendName;
    }

    //-------------------------------------------------------------------------
}
