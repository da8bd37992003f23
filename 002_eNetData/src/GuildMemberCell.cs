using UnityEngine;
using eNetData.Common;
using ns;

/// <summary>
/// One row of the guild page's infinite-scroll list: a member of the own guild, or a player asking
/// to join it, as the list's CustomParam (eGuildMemberCellType) says; the scroll item's data index
/// selects the entry. The master may change another member's grade, a manager may fire a member of
/// a lower grade and accept or refuse a request.
/// </summary>
public class GuildMemberCell : MonoBehaviour
{
    public UILabel          _label;
    public GameObject       _gradeButton;
    public GameObject       _fireButton;
    public GameObject       _acceptButton;
    public GameObject       _refuseButton;

    private eGuildMemberCellType _cellType = eGuildMemberCellType.GUILD_MEMBER;
    private string          _gameID;
    private bool            _wait;


    private void Start()
    {
        UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
        if (null != item)
        {
            item.AddEvent(ItemNotifyCallback);
            RefreshUI(item.itemDataIndex);
        }
    }

    public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex)
    {
        var item = GetComponent<UIInfiniteScrollItem>();
        if (null == item || item.itemDataIndex != targetItemDataIndex)
            return;

        if (eventType == UIInfiniteScrollItem.EventType.Start)
            RefreshUI(item.itemDataIndex);
    }

    /// <summary>
    /// Rows with no entry at the index keep what they showed.
    /// </summary>
    private void RefreshUI(int dataIndex)
    {
        _wait = false;

        var item = GetComponent<UIInfiniteScrollItem>();
        if (item.listPopulator.CustomParam is eGuildMemberCellType)
            _cellType = (eGuildMemberCellType)item.listPopulator.CustomParam;

        var myGuild = Single<GameInfo>.Instance.MyGuild;
        var me = myGuild.GetMember(Single<GameInfo>.Instance.User.GameID);
        int myGrade = (me != null) ? me.Grade : (int)eGuildGrade.NORMAL;
        int grade = (int)eGuildGrade.NORMAL;
        GuildUserInfo user = null;
        bool isRequest = _cellType == eGuildMemberCellType.JOIN_REQUEST;

        if (isRequest)
        {
            var request = myGuild.GuildRequestAt(dataIndex);
            if (request == null)
                return;

            _gameID = request.GameID;
            user = myGuild.GetGuildRequester(_gameID);
        }
        else
        {
            var member = myGuild.GetMemberAt(dataIndex);
            if (member == null)
                return;

            _gameID = member.GameID;
            grade = member.Grade;
            user = myGuild.GetMemberUserData(_gameID);
        }

        // A request keeps the NORMAL grade, so it gets no grade suffix.
        var msg = (user != null) ? string.Format("Lv.{0} {1}", user.Level, user.Name) : _gameID;
        if (grade == (int)eGuildGrade.MASTER)
            msg += string.Format(" {0}", StringUtil.GetString("Guild_Master"));
        else if (grade == (int)eGuildGrade.SUB_MASTER)
            msg += string.Format(" {0}", StringUtil.GetString("Guild_SubMaster"));
        _label.text = msg;

        bool isMe = _gameID == Single<GameInfo>.Instance.User.GameID;
        _gradeButton.SetActive(!isRequest && !isMe && myGrade == (int)eGuildGrade.MASTER);
        _fireButton.SetActive(!isRequest && !isMe && myGrade >= (int)eGuildGrade.SUB_MASTER && grade < myGrade);
        _acceptButton.SetActive(isRequest && myGrade >= (int)eGuildGrade.SUB_MASTER);
        _refuseButton.SetActive(isRequest && myGrade >= (int)eGuildGrade.SUB_MASTER);
    }

    /// <summary>
    /// The guild popup is refreshed so the page's list and counts show the new state.
    /// </summary>
    private void RefreshGuildUI()
    {
        UIManager.Instance.RefreshUI(eUI.Guild);
    }

    public void OnClick_Grade()
    {
        var popup = UIManager.Instance.CreatePopup(eUI.GuildGradeChange) as GuildChangeGradeUI;
        if (popup == null)
            return;

        popup.SetSuccessCallback(RefreshGuildUI);
        popup.OnCommand(_gameID, string.Empty);
    }

    public void OnClick_Fire()
    {
        if (_wait)
            return;

        var user = Single<GameInfo>.Instance.MyGuild.GetMemberUserData(_gameID);
        string comment = StringUtil.GetString("Guild_FireAsk", (user != null) ? user.Name : _gameID);
        UIManager.Instance.CreateMessageBox2(StringUtil.GetString("Guide"), comment, () =>
        {
            _wait = true;
            GameServer.Instance.Request.request_FireGuildMember(Single<GameInfo>.Instance.MyGuild.GuildInfo.Key, _gameID, OnAnswer);
        });
    }

    public void OnClick_Accept()
    {
        HandleRequest(true);
    }

    public void OnClick_Refuse()
    {
        HandleRequest(false);
    }

    private void HandleRequest(bool isAccept)
    {
        if (_wait)
            return;

        _wait = true;
        GameServer.Instance.Request.request_HandleJoinRequest(Single<GameInfo>.Instance.MyGuild.GuildInfo.Key, _gameID, isAccept, OnAnswer);
    }

    private void OnAnswer(object data, eResType state)
    {
        _wait = false;
        if (state == eResType.ERROR_SUCCESS)
            RefreshGuildUI();
    }
}
