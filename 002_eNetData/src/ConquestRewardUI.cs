/*
 * Runs the conquest reward popup with a daily tab and a season tab, each showing a no-reward
 * warning, a claimed notice, or a claimable reward with items and an enabled claim button. OnOpen
 * clears the busy flag, fills both tabs and forces the daily tab; SetTab switches the visible root
 * and redraws the selected tab, and OnRefreshUI picks the tab button sprites. Claim clicks check
 * availability, then start a coroutine that sends the request and waits for its callback. A single
 * _busy flag is shared by daily and season claims, so only one claim request of either kind runs
 * at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using eNetData;
using eNetData.Common;

public class ConquestRewardUI : wUIPopup
{
    /// <summary>
    /// Chooses which root is shown and which tab button gets the selected sprite.
    /// </summary>
    private enum eConquestRewardTab
    {
        Daily,
        Season
    }

    public UIButton _tabDailyReward;

    public UIButton _tabSeasonReward;

    public GameObject _dailyRoot;

    public GameObject _seasonRoot;

    public UILabel _daily_WarningMessage;

    public UILabel _daily_Message;

    public UILabel _daily_TerritoryCount;

    public UILabel[] _daily_itemAmount;

    public UISprite[] _daily_itemIcon;

    public UIButton _daily_GetRewardButton;

    public UILabel _season_WarningMessage;

    public UILabel _season_rank;

    public UILabel _season_rankRate;

    public UILabel[] _seasonitemAmount;

    public UISprite[] _season_itemIcon;

    public UIButton _season_GetRewardButton;

    public GameObject _seasonRewardUI;

    private eConquestRewardTab _tabType = eConquestRewardTab.Daily;

    /// <summary>
    /// True from sending a claim request until its callback has run; both Available methods refuse
    /// while it is set.
    /// </summary>
    private bool _busy = false;

    public ConquestRewardUI()
        : base(eUI.ConquestReward)
    {
    }

    /// <summary>
    /// With checkOldState true, choosing the tab already shown does nothing; OnOpen and RefreshAll
    /// pass false to force a redraw.
    /// </summary>
    private void SetTab(eConquestRewardTab tab, bool checkOldState = true)
    {
        if (checkOldState && _tabType == tab)
            return;

        // Set before redrawing, so anything reading _tabType afterwards, such as OnRefreshUI, sees
        // the new tab.
        _tabType = tab;

        // Null checks let the popup run with roots left unassigned.
        if (_dailyRoot != null)
            _dailyRoot.SetActive(tab == eConquestRewardTab.Daily);

        if (_seasonRoot != null)
            _seasonRoot.SetActive(tab == eConquestRewardTab.Season);

        switch (tab)    
        {
            case eConquestRewardTab.Daily:
                UpdateDailyReward();
                break;
            case eConquestRewardTab.Season:
                UpdateSeasonReward();
                break;
        }

        RefreshUI();
    }

    /// <summary>
    /// Everything is hidden and the button disabled first, then one of three states is shown, so
    /// widgets from an earlier state never linger. No reward shows Conquest_NoReward, an already
    /// claimed reward shows Conquest_GetRewardSuccess, and a pending reward shows the message,
    /// territory count, items and an enabled button.
    /// </summary>
    private void UpdateDailyReward()
    {
        ConquestRewardData data = ns.Single<GameInfo>.Instance.Conquest.Reward;

        if (_daily_WarningMessage != null)
            _daily_WarningMessage.gameObject.SetActive(false);

        if (_daily_Message != null)
            _daily_Message.gameObject.SetActive(false);

        if (_daily_TerritoryCount != null)
            _daily_TerritoryCount.gameObject.SetActive(false);

        ns.ObjectUtil.SetActiveComponents(_daily_itemAmount, false);
        ns.ObjectUtil.SetActiveComponents(_daily_itemIcon, false);

        if (_daily_GetRewardButton != null)
            _daily_GetRewardButton.isEnabled = false;

        if (data.daily_HasReward)
        {
            if (data.daily_GetReward)
            {
                if (_daily_WarningMessage != null)
                {
                    _daily_WarningMessage.text = StringUtil.GetString("Conquest_GetRewardSuccess");
                    _daily_WarningMessage.gameObject.SetActive(true);
                }
            }
            else
            {
                int count = data.daily_TerritoryCount;

                if (_daily_Message != null)
                    _daily_Message.gameObject.SetActive(true);

                if (_daily_TerritoryCount != null)
                {
                    _daily_TerritoryCount.text = StringUtil.GetString("Conquest_TerritoryCount", StringUtil.NumberText<int>(count));
                    _daily_TerritoryCount.gameObject.SetActive(true);
                }

                SetRewardItems(data.daily_RewardItems, _daily_itemIcon, _daily_itemAmount);

                if (_daily_GetRewardButton != null)
                    _daily_GetRewardButton.isEnabled = true;
            }
        }
        else
        {
            if (_daily_WarningMessage != null)
            {
                _daily_WarningMessage.text = StringUtil.GetString("Conquest_NoReward");
                _daily_WarningMessage.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Follows the same three states as UpdateDailyReward using the season data; the pending state
    /// shows rank and rank rate instead of a territory count.
    /// </summary>
    private void UpdateSeasonReward()
    {
        if (_season_WarningMessage != null)
            _season_WarningMessage.gameObject.SetActive(false);

        if (_season_rank != null)
            _season_rank.gameObject.SetActive(false);

        if (_season_rankRate != null)
            _season_rankRate.gameObject.SetActive(false);

        ns.ObjectUtil.SetActiveComponents(_seasonitemAmount, false);
        ns.ObjectUtil.SetActiveComponents(_season_itemIcon, false);

        if (_season_GetRewardButton != null)
            _season_GetRewardButton.isEnabled = false;

        ConquestRewardData data = ns.Single<GameInfo>.Instance.Conquest.Reward;
        if (data.season_HasReward)
        {
            if (data.season_GetReward)
            {
                if (_season_WarningMessage != null)
                {
                    _season_WarningMessage.text = StringUtil.GetString("Conquest_GetRewardSuccess");
                    _season_WarningMessage.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_season_rank != null)
                {
                    _season_rank.gameObject.SetActive(true);
                    _season_rank.text = StringUtil.GetString("RankFormat", StringUtil.NumberText<int>(data.season_Rank));
                }

                if (_season_rankRate != null)
                {
                    _season_rankRate.gameObject.SetActive(true);
                    // The rate is printed as stored inside parentheses, so 12 becomes (12%).
                    _season_rankRate.text = string.Format("({0}%)", data.season_RankRate);
                }

                SetRewardItems(data.season_RewardItems, _season_itemIcon, _seasonitemAmount);

                if (_season_GetRewardButton != null)
                    _season_GetRewardButton.isEnabled = true;
            }
        }
        else
        {
            if (_season_WarningMessage != null)
            {
                _season_WarningMessage.text = StringUtil.GetString("Conquest_NoReward");
                _season_WarningMessage.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fills as many slots as the shortest of icons, amounts and items: 4 icons, 3 labels and 5
    /// items fill 3 slots. A slot whose widget or item is null, empty or lacks Info stays hidden,
    /// since callers hide all slots beforehand.
    /// </summary>
    private void SetRewardItems(List<ConquestRewardItem> items, UISprite[] itemIcon, UILabel[] itemAmount)
    {
        if (itemIcon != null && itemAmount != null && items != null)
        {
            int count = itemIcon.Length;
            count = Mathf.Min(count, itemAmount.Length);
            count = Mathf.Min(count, items.Count);

            for (int i = 0; i < count; i++)
            {
                ConquestRewardItem item = items[i];
                UISprite iconSprite = itemIcon[i];
                UILabel amountLabel = itemAmount[i];

                if (iconSprite == null || amountLabel == null || item == null || item.IsEmpty() || item.Info == null)
                    continue;

                iconSprite.gameObject.SetActive(true);
                iconSprite.spriteName = item.Info.icon_resouce;

                amountLabel.gameObject.SetActive(true);
                amountLabel.text = StringUtil.GetString("Conquest_RewardCount", StringUtil.NumberText<int>(item.Amount));
            }
        }
    }

    /// <summary>
    /// Both tabs are filled here even though SetTab redraws the daily tab again, so each tab's
    /// widgets are set before either is first shown.
    /// </summary>
    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        // Cleared on every open, so claims start out allowed.
        _busy = false;

        if (_seasonRewardUI != null)
            _seasonRewardUI.SetActive(false);

        UpdateDailyReward();
        UpdateSeasonReward();

        SetTab(eConquestRewardTab.Daily, false);
    }

    public override void OnClose()
    {
        base.OnClose();

        StopCoroutine("RequestGetDailyReward");
        StopCoroutine("RequestGetSeasonReward");
    }

    /// <summary>
    /// Redraws the current tab by skipping the same-tab check.
    /// </summary>
    public void RefreshAll()
    {
        SetTab(_tabType, false);
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        if (_tabDailyReward != null)
        {
            // The selected tab gets btn_015 and the other tab btn_017.
            _tabDailyReward.normalSprite = _tabType == eConquestRewardTab.Daily ? "btn_015" : "btn_017";
        }

        if (_tabSeasonReward != null)
        {
            _tabSeasonReward.normalSprite = _tabType == eConquestRewardTab.Season ? "btn_015" : "btn_017";
        }
    }

    /// <summary>
    /// Checks run in order: no reward, already claimed, a request in flight. The first failing
    /// check sets err to its message and returns false, so err is non-null whenever the result is
    /// false.
    /// </summary>
    private bool AvailableGetDailyReward(out string err)
    {
        err = null;
        ConquestRewardData data = ns.Single<GameInfo>.Instance.Conquest.Reward;
        if (!data.daily_HasReward)
        {
            err = StringUtil.GetString("Conquest_NoReward");
            return false;
        }

        if (data.daily_GetReward)
        {
            err = StringUtil.GetString("Conquest_GetRewardAlready");
            return false;
        }

        if (_busy)
        {
            err = StringUtil.GetString("Busy");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks availability again, so the coroutine ends at once when started with nothing to claim
    /// or with another request in flight.
    /// </summary>
    public IEnumerator RequestGetDailyReward()
    {
        string err = null;
        if (!AvailableGetDailyReward(out err))
        {
            yield break;
        }

        _busy = true;

        // Local flag cleared by the callback whatever the response; the loop below waits a frame
        // at a time for it, and _busy is released only after that.
        bool wait = true;
        GameServer.Instance.Request.request_ConquestDailyReward((data, state) =>
        {
            RES_CONQUEST_DAILY_ITEM res = data as RES_CONQUEST_DAILY_ITEM;
            if (null != res)
            {
                if (state == eResType.ERROR_SUCCESS)
                {
                    // Code 100 redraws the daily tab and flags new post, 99 shows
                    // Conquest_IsNotRewardTime, 0 shows Conquest_NoReward; other codes, a failed
                    // state or a null response show nothing.
                    if (res.ResCode == 100)
                    {
                        UpdateDailyReward();
                        ns.Single<GameInfo>.Instance.Post.SetNewPost();
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Post_GetConquestDailyReward"), null);
                    }
                    else if (res.ResCode == 99)
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Conquest_IsNotRewardTime"), null);
                    }
                    else if (res.ResCode == 0)
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Conquest_NoReward"), null);
                    }
                }
            }

            wait = false;
        });

        while (wait)
        {
            yield return null;
        }

        _busy = false;
    }

    private bool AvailableGetSeasonReward(out string err)
    {
        err = null;
        ConquestRewardData data = ns.Single<GameInfo>.Instance.Conquest.Reward;
        if (!data.season_HasReward)
        {
            err = StringUtil.GetString("Conquest_NoReward");
            return false;
        }

        if (data.season_GetReward)
        {
            err = StringUtil.GetString("Conquest_GetRewardAlready");
            return false;
        }

        if (_busy)
        {
            err = StringUtil.GetString("Busy");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same flow as RequestGetDailyReward for the season reward, except that only codes 100 and 0
    /// show anything.
    /// </summary>
    public IEnumerator RequestGetSeasonReward()
    {
        string err = null;
        if (!AvailableGetSeasonReward(out err))
        {
            yield break;
        }

        _busy = true;

        bool wait = true;
        GameServer.Instance.Request.request_ConquestSeasonReward((data, state) =>
        {
            RES_CONQUEST_SEASON_REWARD res = data as RES_CONQUEST_SEASON_REWARD;
            if (null != res)
            {
                if (state == eResType.ERROR_SUCCESS)
                {
                    if (res.ResCode == 100)
                    {
                        UpdateSeasonReward();
                        ns.Single<GameInfo>.Instance.Post.SetNewPost();
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Post_GetConquestSeasonReward"), null);
                    }
                    else if (res.ResCode == 0)
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Conquest_NoReward"), null);
                    }
                }
            }

            wait = false;
        });

        while (wait)
        {
            yield return null;
        }

        _busy = false;
    }

    /// <summary>
    /// Tab clicks keep the same-tab check, so clicking the tab already shown does nothing.
    /// </summary>
    public void OnClick_DailyRewardTab() 
    {
        SetTab(eConquestRewardTab.Daily);
    }

    public void OnClick_SeasonRewardTab()
    {
        SetTab(eConquestRewardTab.Season);
    }

    /// <summary>
    /// Checking first lets a blocked claim show its reason in a message box instead of starting the
    /// coroutine.
    /// </summary>
    public void OnClick_GetDailyReward()
    {
        string err = null;
        if (AvailableGetDailyReward(out err))
        {
            StartCoroutine(RequestGetDailyReward());
        }
        else if (!string.IsNullOrEmpty(err))
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
        }
    }

    public void OnClick_GetSeasonReward()
    {
        string err = null;
        if (AvailableGetSeasonReward(out err))
        {
            StartCoroutine(RequestGetSeasonReward());
        }
        else if (!string.IsNullOrEmpty(err))
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
        }
    }

    public void OnClick_Close()
    {
        Close();
    }

    /// <summary>
    /// The season reward sub-panel is shown and hidden directly; OnOpen always starts it hidden.
    /// </summary>
    public void OnClick_OpenSeasonRewardUI()
    {
        _seasonRewardUI.SetActive(true);
    }

    public void OnClick_CloseSeasonRewardUI()
    {
        _seasonRewardUI.SetActive(false);
    }
}
