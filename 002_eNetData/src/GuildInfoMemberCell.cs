/*
 * Fills one row of an infinite scroll list with a guild member from the search results. It
 * registers for scroll item events on Start and redraws when the item at its data index starts.
 * The info button requests that member's detailed info and opens the arena detail UI. `_wait`
 * keeps the button from sending a second request while one is pending.
 */
using UnityEngine;
using eNetData.Common;
using ns;

public class GuildInfoMemberCell : MonoBehaviour
{
    public UILabel			_label;
    public UILabel          _infoButtonLabel;
    private string          _memberGameID;
    private bool            _wait;


	private void Start()
    {
        UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
        if (null != item)
        {
            item.AddEvent(ItemNotifyCallback);
            //현재위치가 어딘지 만들어줌
            RefreshUI(item.itemDataIndex);
        }
    }

    public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex)
    {
        var item = GetComponent<UIInfiniteScrollItem>();
        if (null == item)
            return;

        // Scroll events carry a target index, and a row only reacts to events meant for its own
        // current data index.
        if (item.itemDataIndex != targetItemDataIndex)
            return;

        switch (eventType)
        {
            case UIInfiniteScrollItem.EventType.Start:
                RefreshUI(item.itemDataIndex);
                break;
        }
    }

    //실직적으로 데이터 가져오는 곳
    private void RefreshUI(int dataIndex)
    {
        // Resetting `_wait` when the row is redrawn lets a recycled row accept clicks again.
        _wait = false;
        var member = GameInfo.Instance.MyGuild.GetSearchMemberAt(dataIndex);
        if (member == null)
            return;

        var user = GameInfo.Instance.MyGuild.GetSearchMemberUserData(member.GameID);
        if (user == null)
            return;

        // The member ID is stored only after both lookups succeed. If either fails, the row keeps
        // its previous ID and text.
        _memberGameID = member.GameID;

        //그레이드에서 나옴
        var msg = string.Format("Lv.{0} {1}", user.Level.ToString(), user.Name);
        // For example, a level 30 member named Kai with grade 2 shows "Lv.30 Kai" followed by the
        // Guild_Master string; other grades show no title.
        if (member.Grade == 2)
        {
            msg += string.Format(" {0}", StringUtil.GetString("Guild_Master"));
        }
        else if (member.Grade == 1)
        {
            msg += string.Format(" {0}", StringUtil.GetString("Guild_SubMaster"));
        }

        _label.text = msg;
    }

    //UnitInfo 사용자 정보보기
    public void OnClick_Info()
    {
        if (_wait)
            return;

        var me = GameInfo.Instance.User.GameID;
        if (string.IsNullOrEmpty(me) || string.IsNullOrEmpty(_memberGameID))
            return;

        // Clicking the info button on your own row does nothing.
        if (_memberGameID == me)
            return;

        _wait = true;

        GameServer.Instance.Request.request_TargetDetailInfo(_memberGameID, 0,
            (data, state) =>
            {
                // `_wait` is cleared on any response, but the detail UI opens only on success with
                // a RES_TARGET_DETAIL_INFO payload.
                _wait = false;

                if (state == eResType.ERROR_SUCCESS)
                {
                    var response = data as RES_TARGET_DETAIL_INFO;
                    if (response != null)
                    {
                        UIManager.Instance.OpenUserDetailInfoArenaUI(response);
                    }
                }
            });
    }
}
