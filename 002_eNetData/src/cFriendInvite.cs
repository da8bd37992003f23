//-----------------------------------------------------------------------------
public class cFriendInvite
{
    // 필드 ------------------------------------------------------------------
    private int _level;
    private int _heroIndex;
    private int _conquestGrade;
    /// <summary>
    /// Holds InviteTs when filled from a FriendInvite, but the last-login value when filled from a
    /// search result.
    /// </summary>
    private long _inviteTime;

    /// <summary>
    /// IsEmpty tests only this field, so an entry with a name but no id still counts as empty.
    /// </summary>
    private string _id;
    private string _name;

    // 생성자-----------------------------------------------------------------
    public cFriendInvite()
    {
        Clear();
    }

    public cFriendInvite(eNetData.Common.FriendInvite data)
    {
        Set(data);
    }

    /// <summary>
    /// Builds an entry from a search response through the same clear-then-copy path as invites.
    /// </summary>
    public cFriendInvite(eNetData.Common.RES_FRIEND_SEARCH data)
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
    }

    /// <summary>
    /// 요청 시간 (ms)
    /// </summary>
    public long InviteTime
    {
        get { return _inviteTime; }
    }

    /// <summary>
    /// ID
    /// </summary>
    public string ID
    {
        // Maps both null and "" to string.Empty, so callers never get null from ID.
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
        // True after Clear, after Set with null data, or when the source id was null or "".
        return string.IsNullOrEmpty(_id);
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
        _inviteTime = 0;

        _id = null;
        _name = null;
    }

    /// <summary>
    /// 정보 설정
    /// </summary>
    /// <param name="data">정보</param>
    public void Set(eNetData.Common.FriendInvite data)
    {
        // Clearing first means a reused instance never keeps values from an earlier Set, even when
        // data is null.
        Clear();

        // On null the object stays cleared, so IsEmpty returns true and every number reads 0.
        if (data == null)
            return;

        _level = data.Level;
        _heroIndex = data.MasterIDX;
        _conquestGrade = data.CGrade;
        _inviteTime = data.InviteTs;

        _id = data.FriendGameID;
        _name = data.FriendName;
    }

    /// <summary>
    /// 정보 설정
    /// </summary>
    /// <param name="data">정보</param>
    public void Set(eNetData.Common.RES_FRIEND_SEARCH data)
    {
        Clear();

        if (data == null)
            return;

        _level = data.Level;
        _heroIndex = data.MasterIdx;
        _conquestGrade = data.CGrade;
        // A search result has no invite timestamp, so its LastLogin fills this field and
        // InviteTime then returns last login.
        _inviteTime = data.LastLogin;

        _id = data.GameID;
        _name = data.Name;
    }
}
