/*
 * Drives the guild page for a player who belongs to a guild: header info, the notice, management
 * buttons that depend on member grade, and one scroll list that switches between members and join
 * requests. All data is read from the shared GameInfo singleton. OnPostShow fills everything and
 * selects the member list, while OnRefreshUI only reapplies button state and forces the current
 * list to recount. Grade 1 or higher unlocks the management buttons, and grade 2 turns leaving
 * into disbanding. When the cached data is flagged stale, list clicks fetch from the server first.
 */
using eNetData.Common;
using ns;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MyGuildPage : wUIElement
{

    public UIButton _memberListButton;
    public UIButton _requestListButton;
    public UIButton _changeConditionButton;
    public UIButton _changeEmbelemButton;
    public UIButton _changeNoticeButton;    
    public UILabel _memberListButtonLabel;
    public UILabel _requestListButtonLabel;
    public UILabel _changeConditionButtonLabel;
    public UILabel _changeEmbelemButtonLabel;
    public UILabel _changeNoticeButtonlabel;    
    public UILabel _leaveButtonLabel;
    public UILabel _buffButtonLabel;
    public UILabel _noRequestLabel;

    public UILabel _titleLabel;
    public UILabel _nameText;
    public UILabel _nameLabel;
    public UILabel _levelText;
    public UILabel _levelLabel;
    public UILabel _rankingText;
    public UILabel _rankingLabel;
    public UILabel _memberText;
    public UILabel _memberLabel;
    public UILabel _noticeLabel;

    public UIInfiniteScrollView _scrollView;

    private UIButton _currentListButton;
    /// <summary>
    /// Parent dialog, found lazily and cached. It is refreshed after leaving or disbanding so the
    /// parent redraws once the guild is gone.
    /// </summary>
    private wUIDialog _guildUI;



    private wUIDialog GuildUI
    {
        get
        {
            if (null == _guildUI)
            {
                // The search includes this object itself as well as its ancestors. A null result
                // is searched for again on the next access.
                _guildUI = GetComponentInParent<wUIDialog>();
            }
            return _guildUI;
        }
    }

    private void RefreshGuildUI()
    {
        if (null == GuildUI)
            return;

        GuildUI.RefreshUI();
    }



    public override void OnShow()
    {
        base.OnShow();
    }

    public override void OnPostShow()
    {
        base.OnPostShow();

        // Passing false also selects the member list. After that, SetList's same-button guard
        // makes repeated selection of that list a no-op.
        this.SetData(false);

        // Shows a one-button notice when the guild flags a delegated master. The message is
        // formatted with the player's own user name.
        if(Single<GameInfo>.Instance.MyGuild.IsDelegatedMaster == true)
        {
            ShowDelegateMessage();
        }
    }

    private void ShowDelegateMessage()
    {
        string message = StringUtil.GetString("Guild_DelegateMasterGrade", Single<GameInfo>.Instance.User.UserName);
        UIManager.Instance.CreateMessageBox1(StringUtil.GetString("Guide"), message);
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        GuildMember myInfo = Single<GameInfo>.Instance.MyGuild.GetMember(Single<GameInfo>.Instance.User.GameID);
        SetButtonState(myInfo.Grade);
        // forcely skips the same-button check so the current list recounts its items. Before any
        // list has been selected, _currentListButton is null and SetList returns at once.
        SetList(_currentListButton, true);
    }

    private void SetData(bool exceptList = false)
    {
        Guild guildInfo = Single<GameInfo>.Instance.MyGuild.GuildInfo;
        GuildRank guildRank = Single<GameInfo>.Instance.GuildRanking.MyGuildRanking;
        List<GuildMember> memberList = Single<GameInfo>.Instance.MyGuild.MemberList;
        GuildMember myInfo = memberList.Find(x=>x.GameID == Single<GameInfo>.Instance.User.GameID);
        // If any piece is missing (guild, ranking, the player's own member entry, or a non-empty
        // member list), the page is left untouched, including the list selection.
        if (null == guildInfo || null == memberList || memberList.Count <= 0 || null == guildRank || null == myInfo)
            return;

        SetInfo(guildInfo.Name, guildInfo.Level, guildRank.Rank, memberList.Count, guildInfo.Notice);
        SetNotice(guildInfo.Notice);
        SetLeaveButtonLabel(myInfo.Grade);       
        SetButtonState(myInfo.Grade);

        if (exceptList == false)
            SetList(_memberListButton);
    }

    private void SetInfo(string name, int level, int ranking, int memberNum, string notice)
    {
        Guild_LevelInfo levelInfo = DbManager._instance._data_GuildLevel.GetData(level);
        // Falls back to the current member count when the level table has no row, so 12 members
        // then read 12/12. With a row allowing 20, the line reads 12/20.
        int maxMember = null == levelInfo ? memberNum : levelInfo.guild_member;

        _nameLabel.text = name;
        _levelLabel.text = level.ToString();
        _rankingLabel.text = ranking.ToString();
        _memberLabel.text = string.Format("{0}/{1}", memberNum, maxMember);

        _noticeLabel.text = notice;
    }

    private void SetNotice(string notice)
    {
        _noticeLabel.text = notice;
    }

    private void SetLeaveButtonLabel(int memberGrade)
    {
        // Grade 2 gets the disband label and every other grade the leave label, matching how
        // OnClick_Leave routes the click.
        if(memberGrade == 2)
        {
            _leaveButtonLabel.text = StringUtil.GetString("Guild_Release");
        }
        else
        {
            _leaveButtonLabel.text = StringUtil.GetString("Guild_Leave");
        }
    }

    private void SetButtonState(int memberGrade)
    {        
        bool managable = false;

        // Grade 0 hides the condition, emblem, notice and request buttons and turns off the member
        // list button component. Grade 1 or higher shows them all. This uses enabled, while
        // SetList marks the selected tab through isEnabled.
        if(memberGrade >= 1)
        {
            managable = true;
            _memberListButton.enabled = true;
        }
        else
        {
            _memberListButton.enabled = false;
        }

        _changeConditionButton.gameObject.SetActive(managable);
        _changeEmbelemButton.gameObject.SetActive(managable);
        _changeNoticeButton.gameObject.SetActive(managable);
        _requestListButton.gameObject.SetActive(managable);    
    }   
    
    private void SetList(UIButton selectedButton, bool forcely = false)
    {
        if (null == selectedButton)
            return;

        if (forcely == false && _currentListButton == selectedButton)
            return;

        if (null == _scrollView)
            return;

        // The previously selected tab becomes clickable again and the new one is disabled, so the
        // disabled button marks the active list.
        if(null != _currentListButton)
        {
            _currentListButton.isEnabled = true;            
        }
        if(null != selectedButton)
        {
            selectedButton.isEnabled = false;
        }

        _currentListButton = selectedButton;
        // Any button other than the member list button is treated as the join request list when
        // choosing the cell type given to the scroll view.
        eGuildMemberCellType cellType = (_currentListButton == _memberListButton) ? eGuildMemberCellType.GUILD_MEMBER : eGuildMemberCellType.JOIN_REQUEST;
        _scrollView.CustomParam = cellType;

        if(_currentListButton == _memberListButton)
        {
            _noRequestLabel.enabled = false;
            _scrollView.SetItemCount(Single<GameInfo>.Instance.MyGuild.MemberCount, false);            
        }
        else
        {
            int requestNum = Single<GameInfo>.Instance.MyGuild.GuildRequestCount;
            _scrollView.SetItemCount(requestNum, false);
            // The empty-state label appears only on the request list and only with zero requests.
            // For example, 0 requests show it and 3 hide it.
            _noRequestLabel.enabled = requestNum <= 0 ? true : false;
        }
    }

    public void OnClick_ListButton(UIButton btn)
    {
        // Stale data is fetched first, and the list switches only when the response succeeds. On
        // failure the current list stays selected. Each callback captures the button that was
        // clicked.
        if(btn == _requestListButton && Single<GameInfo>.Instance.MyGuild.NeedRequestGuildReqData == true)
        {
            GameServer.Instance.Request.request_GetGameData(eGetGameDataType.GUILD_REQUEST, (object data, eResType state) =>
            {
                if(state == eResType.ERROR_SUCCESS)
                {
                    SetList(btn);
                }
            });
            return;
        }
        else if(btn == _memberListButton && Single<GameInfo>.Instance.MyGuild.NeedRequestData == true)
        {
            GameServer.Instance.Request.request_MyGuildInfo(false, (data, state)=>
            {
                if(state == eResType.ERROR_SUCCESS)
                {
                    SetList(btn);
                }
            });
            return;
        }

        SetList(btn);
    }
        

    public void OnClick_ChangeCondition()
    {
        UIManager.Instance.CreatePopup(eUI.GuildJoinTypeChange);
    }

    public void OnClick_ChangeEmblem()
    {
    }

    public void OnClick_ChangeNotice()
    {
        GuildMember myInfo = Single<GameInfo>.Instance.MyGuild.GetMember(Single<GameInfo>.Instance.User.GameID);
        // The grade is checked again on click, so a grade 0 member gets no popup.
        if (myInfo.Grade < 1)
            return;

        wUIDialog popup = UIManager.Instance.CreatePopup(eUI.GuildNoticeChange);
        // Only a popup of exactly this type gets the success callback and the current notice. On
        // success, the notice label is reread from GameInfo rather than from the popup.
        if (popup.GetType() == typeof(GuildChangeNoticeUI))
        {
            (popup as GuildChangeNoticeUI).SetSuccessCallback(() =>
            {
                SetNotice(Single<GameInfo>.Instance.MyGuild.GuildInfo.Notice);
            });
            popup.OnCommand(Single<GameInfo>.Instance.MyGuild.GuildInfo.Notice, string.Empty);
        }
    }

    private void LeaveGuild()
    {
        GuildMember myInfo = Single<GameInfo>.Instance.MyGuild.GetMember(Single<GameInfo>.Instance.User.GameID);
        // A grade 2 member cannot leave this way and must disband through RemoveGuild.
        if (myInfo.Grade == 2)
            return;

        UIManager.Instance.CreateMessageBox2(StringUtil.GetString("Guide"), StringUtil.GetString("Guild_LeaveAsk"), ()=>
        {
            GameServer.Instance.Request.request_LeaveGuild(DisappearGuildCallback);
        });
    }

    private void RemoveGuild()
    {
        GuildMember myInfo = Single<GameInfo>.Instance.MyGuild.GetMember(Single<GameInfo>.Instance.User.GameID);
        if (myInfo.Grade < 2)
            return;

        // Disbanding is refused while anyone besides the master remains. The check uses the member
        // count stored on the guild record, not the loaded member list.
        if(Single<GameInfo>.Instance.MyGuild.GuildInfo.MemberNum > 1)
        {
            UIManager.Instance.CreateMessageBox1(StringUtil.GetString("Guide"), StringUtil.GetString("Guild_ReleaseFail_ExistMember"));
            return;
        }

        UIManager.Instance.CreateMessageBox2(StringUtil.GetString("Guide"), StringUtil.GetString("Guild_ReleaseAsk"), () =>
        {
            GameServer.Instance.Request.request_RemoveGuild(myInfo.GuildKey, DisappearGuildCallback);
        });
    }

    /// <summary>
    /// Shared completion for leaving and disbanding. Only success refreshes the parent dialog, and
    /// a failure shows nothing here.
    /// </summary>
    private void DisappearGuildCallback(object data, eResType state)
    {
        if (state != eResType.ERROR_SUCCESS)
            return;
               
        RefreshGuildUI();
    }

    public void OnClick_Leave()    // 탈퇴, 해산
    {
        GuildMember myInfo = Single<GameInfo>.Instance.MyGuild.GetMember(Single<GameInfo>.Instance.User.GameID);
        if (myInfo.Grade == 2)
        {
            RemoveGuild();
            return;
        }

        // Grade 2 disbands and grades 0 and 1 leave. Any higher grade does nothing.
        if(myInfo.Grade <= 1)
        {
            LeaveGuild();
            return;
        }
    }

    public void OnClick_Buff()
    {
        wUIDialog popup = UIManager.Instance.CreatePopup(eUI.GuildBuff);
        if(popup.GetType() == typeof(GuildBuffUI))
        {
            (popup as GuildBuffUI).SetCloseCallback(()=>
            {
                // After the buff popup closes, the header, notice and buttons are refreshed, but
                // the list selection is kept because exceptList is true.
                SetData(true);
            });
        }
    }
}
