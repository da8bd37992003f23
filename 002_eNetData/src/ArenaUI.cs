/*
 * Drives the arena ranking dialog in either normal or fair arena mode, chosen by OpenUI and held
 * in _arenaType. Each tab switch points at a cached ranking list in the shared GameInfo arena data
 * and asks that data whether a fresh download is allowed. It then either redraws at once or runs
 * RequestArenaRankList, which refills that same list and, for the top tab, reloads the stored
 * arena data before redrawing. A redraw fills the player's own rank block, the entry-time labels,
 * the page counter and one page of ranking rows. _isBusy blocks tab changes while a download runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;

public class ArenaUI : wUIDialog
{
    /// <summary>
    /// Ranking tab kind. The int value of the current tab (0 top, 1 friend) is sent as a request
    /// parameter in RequestArenaRankList. NONE is the value before the first SetTab, when
    /// SetItemInfoList matches no branch.
    /// </summary>
    public enum eRankType
    {
        NONE = -1,
        TOP,
        FREIND,
    }

    /// <summary>
    /// Fills the own-record block from the player's rank info for the current mode, then the
    /// entry-time labels. The info object is picked only for the two arena modes.
    /// </summary>
    public void SetMyArenaInfo()
    {
        MyAreneRankData myinfo = null;
        if (_arenaType == eArenaMode.ARENA_RANK)
        {
            _UIName.text = StringUtil.GetString("Content_Build_Arena");
            myinfo = ns.Single<GameInfo>.Instance.Arena._myArenaRankInfo;
        }
        else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
        {
            _UIName.text = StringUtil.GetString("Content_Build_Arena_Fair");
            myinfo = ns.Single<GameInfo>.Instance.Arena._myArenaFairRankInfo;
        }

        // Rank 0 marks a player without a ranking: show the NoRank text and the initial win/lose
        // text, hide the streak label, and still show the score.
        if (myinfo.Rank == 0)
        {
            _myRankDataLb.text = StringUtil.GetString("NoRank");
            _myVictoriesDataLb.gameObject.SetActive(false);
            _myRecordDataLb.text = StringUtil.GetString("Arena_Init_WinLose");
            _myRecordDataLb.gameObject.SetActive(true);
            _myRatingDataLb.gameObject.SetActive(true);
            _myRatingDataLb.text = StringUtil.GetString("ScoreFormat", StringUtil.NumberText(myinfo.Score));
        }
        else
        {
            _myVictoriesDataLb.gameObject.SetActive(true);
            _myRecordDataLb.gameObject.SetActive(true);

            // Example: Rank 12 and Rate 3 give the RankFormat text for 12 followed by " (3%)".
            _myRankDataLb.text = string.Format("{0} ({1}%)", StringUtil.GetString("RankFormat", StringUtil.NumberText(myinfo.Rank)), myinfo.Rate.ToString());
            _myRecordDataLb.text = string.Format("{0} {1}", StringUtil.GetString("WinFormat", StringUtil.NumberText(myinfo.Win)), StringUtil.GetString("LoseFormat", StringUtil.NumberText(myinfo.Lose)));
            _myVictoriesDataLb.text = StringUtil.GetString("StraightWinFormat", StringUtil.NumberText(myinfo.SuccessiveWin));
            _myRatingDataLb.text = StringUtil.GetString("ScoreFormat", StringUtil.NumberText(myinfo.Score));
        }

        // The entry-time block runs only when this label exists; the fair labels are optional and
        // get the same texts.
        if (_entranceTime != null)
        {
            Arena_Time_TableInfo[] times = null;
            if (_arenaType == eArenaMode.ARENA_RANK)
            {
                times = DbManager.Instance._data_ArenaTime._dataList;
            }
            else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
            {
                times = DbManager.Instance._data_ArenaFairTime._dataList;
            }
            
            // With no time table for the mode the method stops here, and the entry labels keep
            // their previous text.
            if (times == null)
            {
                return;
            }

            EventTime firstTime = null;
            EventTime runningTime = null;
            EventTime waitTime = null;

            // firstTime keeps the first table entry that has an event timer, runningTime ends as
            // the last active one, and waitTime keeps the first one still to come. Entries whose
            // event name (Arena or ArenaFair plus arena_index, e.g. "Arena2") has no timer are
            // skipped.
            foreach (var data in times)
            {
                EventTime time = null;
                if (_arenaType == eArenaMode.ARENA_RANK)
                {
                    time = TimeEventTimer.Instance.GetEventTime(string.Format("Arena{0}", data.arena_index));
                }
                else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
                {
                    time = TimeEventTimer.Instance.GetEventTime(string.Format("ArenaFair{0}", data.arena_index));
                }

                if (time == null)
                {
                    continue;
                }

                if (firstTime == null)
                {
                    firstTime = time;
                }

                if (time.IsActive)
                {
                    runningTime = time;
                }

                if (waitTime == null && time.IsNotHappenedEvent())
                {
                    waitTime = time;
                }
            }

            // 現在進行中
            if (runningTime != null)
            {
                if (_isEntrance != null)
                {
                    _isEntrance.text = StringUtil.GetString("BattleInProgress");
                }
                if (_isEntrance_Fair != null)
                {
                    _isEntrance_Fair.text = StringUtil.GetString("BattleInProgress");
                }

                System.DateTime begin;
                System.DateTime end;
                if (runningTime.GetBeginTimeData(out begin) && 
                    runningTime.GetEndTimeData(out end))
                {
                    // "tt h:mm" gives the AM/PM designator and then a 12-hour time, so 13:05 shows
                    // as "PM 1:05" in an English culture.
                    _entranceTime.text = begin.ToString("tt h:mm") + " ~ " + end.ToString("tt h:mm");

                    if (_entranceTime_Fair != null)
                    {
                        _entranceTime_Fair.text = _entranceTime.text;
                    }
                }
            }
            else
            {
                if (_isEntrance != null)
                {
                    _isEntrance.text = StringUtil.GetString("Arena_EnterTime");
                }
                if (_isEntrance_Fair != null)
                {
                    _isEntrance_Fair.text = StringUtil.GetString("Arena_EnterTime");
                }
                
                // With nothing running, show the next upcoming slot; if every slot has passed,
                // fall back to the first in table order. If both are null the time label is left
                // as it was.
                EventTime targetTime = (waitTime != null) ? waitTime : firstTime;

                System.DateTime begin;
                System.DateTime end;
                if (targetTime != null &&
                    targetTime.GetBeginTimeData(out begin) &&
                    targetTime.GetEndTimeData(out end))
                {
                    _entranceTime.text = begin.ToString("tt h:mm") + " ~ " + end.ToString("tt h:mm");

                    if (_entranceTime_Fair != null)
                    {
                        _entranceTime_Fair.text = _entranceTime.text;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows one page: slot i shows list entry _currentPage*_viewCount+i. Example: page 1 with 5
    /// rows and 7 entries shows entries 5 and 6 in slots 0-1 and hides slots 2-4. _itemList must
    /// hold at least _viewCount items.
    /// </summary>
    public void ShowRankList()
    {
        // A missing list hides every row.
        if (_itemInfo == null)
        {
            for (int i = 0; i < _viewCount; i++)
            {
                _itemList[i].gameObject.SetActive(false);
            }
            return;
        }

        int listTopIndex = _currentPage * _viewCount;
        for (int i = 0; i < _viewCount; i++)
        {
            if (_itemInfo.Count - 1 < listTopIndex + i)
            {
                _itemList[i].gameObject.SetActive(false);
            }
            else
            {
                _itemList[i].gameObject.SetActive(true);
                _itemList[i].SetItem(_itemInfo[listTopIndex + i], _arenaType);
            }
        }
    }

    /// <summary>
    /// Records the download time for the current tab and mode in the arena data. SetTab calls it
    /// just before starting a download, so later CanRenewalList checks account for this request.
    /// </summary>
    public void SetLastTimeReceived_Rank()
    {
        ArenaGData arenaGData = ns.Single<GameInfo>.Instance.Arena;
        if (_curTab == eRankType.TOP)
        {
            if (_arenaType == eArenaMode.ARENA_RANK)
            {
                arenaGData.SetLastTimeRecieved_TopArenaRankData();
            }
            else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
            {
                arenaGData.SetLastTimeRecieved_TopFairRankData();
            }
        }
        else if (_curTab == eRankType.FREIND)
        {
            if (_arenaType == eArenaMode.ARENA_RANK)
            {
                arenaGData.SetLastTimeRecieved_FriendArenaRankData();
            }
            else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
            {
                arenaGData.SetLastTimeRecieved_FriendFairRankData();
            }
        }
    }

    /// <summary>
    /// Asks the arena data whether the current tab and mode may be downloaded again; any other tab
    /// or mode leaves bCan false.
    /// </summary>
    public void CanRenewalList(out bool bCan)
    {
        bCan = false;

        ArenaGData arenaGData = ns.Single<GameInfo>.Instance.Arena;
        if (_curTab == eRankType.TOP)
        {
            if (_arenaType == eArenaMode.ARENA_RANK)
            {
                bCan = arenaGData.CanRecieve_TopArenaRankData();
            }
            else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
            {
                bCan = arenaGData.CanRecieve_TopFairRankData();
            }
        }
        else if (_curTab == eRankType.FREIND)
        {
            if (_arenaType == eArenaMode.ARENA_RANK)
            {
                bCan = arenaGData.CanRecieve_FriendArenaRankData();
            }
            else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
            {
                bCan = arenaGData.CanRecieve_FriendFairRankData();
            }
        }
    }

    /// <summary>
    /// Points _itemInfo at the shared GameInfo list for the tab and mode and sets how many entries
    /// to request (100 top, 50 friend). Because _itemInfo is that same list object, the Clear and
    /// Add in RequestArenaRankList update the cached copy too. NONE leaves both unchanged.
    /// </summary>
    public void SetItemInfoList()
    {
        if (_curTab == eRankType.TOP)
        {
            _listNum = TOP_RANK_NUM;
            if (_arenaType == eArenaMode.ARENA_RANK)
            {
                _itemInfo = ns.Single<GameInfo>.Instance.Arena._topRankingList;
            }
            else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
            {
                _itemInfo = ns.Single<GameInfo>.Instance.Arena._arenaFairTopRankingList;
            }
        }
        else if (_curTab == eRankType.FREIND)
        {
            _listNum = FRIEND_RANK_NUM;
            if (_arenaType == eArenaMode.ARENA_RANK)
            {
                _itemInfo = ns.Single<GameInfo>.Instance.Arena._arenaFriendRankingList;
            }
            else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
            {
                _itemInfo = ns.Single<GameInfo>.Instance.Arena._arenaFairFriendRankingList;
            }
        }
    }

    /// <summary>
    /// The selected tab's button gets "btn_015", the other "btn_017".
    /// </summary>
    public void SetTabImage()
    {
        if (_topRankBt != null)
        {
            _topRankBt.normalSprite = (_curTab == eRankType.TOP) ? "btn_015" : "btn_017";
        }

        if (_friendRankBt != null)
        {
            _friendRankBt.normalSprite = (_curTab == eRankType.FREIND) ? "btn_015" : "btn_017";
        }
    }

    /// <summary>
    /// Order matters: the list and request size must match the new tab before the renewal check and
    /// the download. The page resets to 0 so a shorter list is not shown past its end. Calls made
    /// during a running download are ignored and the tab stays as it was.
    /// </summary>
    public void SetTab(eRankType tab)
    {
        if (_isBusy)
        {
            return;
        }

        _curTab = tab;

        bool bNewRequest = false;
        SetItemInfoList();
        CanRenewalList(out bNewRequest);

        SetTabImage();

        _currentPage = 0;
        // Without renewal the cached list is redrawn with no server call.
        if (bNewRequest)
        {
            SetLastTimeReceived_Rank();
            StartCoroutine(RequestArenaRankList());
        }
        else
        {
            RefreshUI();
        }        
    }

    public ArenaUI() : base(eUI.Arena) {   }

    /// <summary>
    /// Full redraw order: own record and times, page counter, then the rows for _currentPage.
    /// </summary>
    public override void OnRefreshUI()
    {
        base.OnRefreshUI();
        SetMyArenaInfo();
        SetPageNum();
        ShowRankList();
    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();
    }

    /// <summary>
    /// Shows the battle button for the chosen mode, opens the dialog and loads the top tab.
    /// _arenaType must be set before SetTab, because list choice and requests depend on it.
    /// </summary>
    public void OpenUI(eArenaMode type)
    {
        _arenaType = type;
        switch (_arenaType)
        {
            case eArenaMode.ARENA_RANK:
                {
                    if (_battleStartBt != null)
                    {
                        _battleStartBt.SetActive(true);
                    }
                    if (_battleStartBt_Fair != null)
                    {
                        _battleStartBt_Fair.SetActive(false);
                    }
                    break;
                }
            case eArenaMode.ARENA_FAIR_RANK:
                {
                    if (_battleStartBt != null)
                    {
                        _battleStartBt.SetActive(false);
                    }
                    if (_battleStartBt_Fair != null)
                    {
                        _battleStartBt_Fair.SetActive(true);
                    }
                    break;
                }
        }

        Open();
        SetTab(eRankType.TOP);
    }

    public void OnClick_Close()
    {
        StartCoroutine(CloseWaitForTick());
    }

    /// <summary>
    /// Close runs on the next frame instead of inside the click handler.
    /// </summary>
    private IEnumerator CloseWaitForTick()
    {
        yield return null;
        Close();
    }

    public void OnClick_ShowReward()
    {
        ShowRewardUI();
    }

    /// <summary>
    /// Sends the season reward type: 1 for normal arena, 2 for fair, 0 for any other mode. A
    /// nonzero ResCode sets the new-post flag and shows the season-reward message; zero shows the
    /// no-reward message. A failed request shows nothing.
    /// </summary>
    public void OnClick_RecieveReward()
    {
        int seasonRewardType = 0;
        if (_arenaType == eArenaMode.ARENA_RANK)
        {
            seasonRewardType = 1;
        }
        else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
        {
            seasonRewardType = 2;
        }

        GameServer.Instance.Request.request_ArenaReward(seasonRewardType, (object data, eNetData.Common.eResType state) =>
        { 
            if (state == eNetData.Common.eResType.ERROR_SUCCESS)
            {
                var reward = data as RES_ARENA_REWARD;
                if (reward != null)
                {
                    if (reward.ResCode != 0)
                    {
                        ns.Single<GameInfo>.Instance.Post.SetNewPost();
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Post_GetArenaSeasonReward"), null);
                    }
                    else
                    {
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Arena_NoReward"), null);
                    }
                }
            }
        });
    }

    public void OnClick_ShowTopRank()
    {
        if (_curTab == eRankType.TOP)
        {
            return;
        }

        SetTab(eRankType.TOP);
    }

    public void OnClick_ShowFriendRank()
    {
        if (_curTab == eRankType.FREIND)
        {
            return;
        }

        SetTab(eRankType.FREIND);
    }

    /// <summary>
    /// Flags the global state as a friendly match and stores the host-registration UI type name as
    /// the temporary PIN. The warning box's callback then opens deck setup in friendly mode.
    /// OnClick_BattleStart is the ranked counterpart and clears both values.
    /// </summary>
    public void OnClick_FriendlyMatchStart()
    {
        GameGlobal.Inst.SetIsFriendlyMatch(true);
        GameGlobal.Inst.SetFriendlyMatchInfoTempPIN(ArenaMatchingUI.eUIType.FriendlyMatchRegistHost.ToString());

        string title = StringUtil.GetString("Pop_Warning");
        string msg = StringUtil.GetString("Warning_Area");
        UIManager.Instance.OpenMessageBox1(title,
                                        msg,
                                        delegate()
                                        {
                                            UIManager.Instance.OpenArenaDeckSettingUI(_arenaType, true);
                                        }
                                        );
    }

    public void OnClick_BattleStart()
    {
        GameGlobal.Inst.SetIsFriendlyMatch(false);
        GameGlobal.Inst.SetFriendlyMatchInfoTempPIN(string.Empty);

        string title = StringUtil.GetString("Pop_Warning");
        string msg = StringUtil.GetString("Warning_Area");
        UIManager.Instance.OpenMessageBox1(title,
                                        msg,
                                        delegate()
                                        {
                                            UIManager.Instance.OpenArenaDeckSettingUI(_arenaType, false);
                                        }
                                        );
    }

    /// <summary>
    /// Page text is 1-based, e.g. "1 / 3".
    /// </summary>
    public void SetPageNum()
    {
        int pageCnt = GetPageCount();
        int nowPage = _currentPage + 1;
        pageNumLb.text = nowPage + " / " + pageCnt;//ページ数の更新を行う
    }

    /// <summary>
    /// Rounds up: 12 entries at 5 per page give 12/5=2, plus 1 for the remainder, so 3 pages. A
    /// missing or empty list, or a non-positive _viewCount, still counts as 1 page.
    /// </summary>
    private int GetPageCount()
    {
        int pageCnt = 0;
        if (_itemInfo == null)
        {
            return 1;
        }

        if (_viewCount > 0)
        {
            int totalSize = _itemInfo.Count;
            pageCnt = totalSize / _viewCount;
            if (totalSize % _viewCount != 0)
                pageCnt++;
        }

        if (pageCnt == 0)
        {
            pageCnt = 1;
        }
        return pageCnt;
    }

    /// <summary>
    /// Zero-based index of the last page. GetPageCount returns at least 1, so this is at least 0; 3
    /// pages give 2.
    /// </summary>
    private int GetLastPage()
    {
        int lastPage = GetPageCount();
        if (lastPage > 0)
            lastPage--;
        else
            lastPage = 0;
        return lastPage;
    }

    /// <summary>
    /// Paging stays within 0 to GetLastPage; a press at either end does nothing.
    /// </summary>
    public void OnClick_PrevPage()
    {
        if (_currentPage > 0)
        {
            _currentPage--;
            SetPageNum();//ページ数の更新を行う
            OnRefreshUI();
        }
    }

    public void OnClick_NextPage()
    {
        int lastPage = GetLastPage();
        if (_currentPage < lastPage)
        {
            _currentPage++;
            SetPageNum();//ページ数の更新を行う
            OnRefreshUI();
        }
    }

    public void OnClick_ArenaShop()
    {
        UIManager.Instance.OpenContentShopUI(eContentsType.ArenaShop);
    }

    /// <summary>
    /// Only the reward panel for the current mode is shown; CloseRewardUI hides that same panel.
    /// </summary>
    public void ShowRewardUI()
    {
        if (_arenaType == eArenaMode.ARENA_RANK)
        {
            if (_rewardUI != null)
            {
                _rewardUI.SetActive(true);
            }
        }
        else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
        {
            if (_fairModeRewardUI != null)
            {
                _fairModeRewardUI.SetActive(true);
            }
        }
    }

    public void CloseRewardUI()
    {
        if (_arenaType == eArenaMode.ARENA_RANK)
        {
            if (_rewardUI != null)
            {
                _rewardUI.SetActive(false);
            }
        }
        else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
        {
            if (_fairModeRewardUI != null)
            {
                _fairModeRewardUI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Guarded by _isBusy so only one download runs at a time. The first request asks for _listNum
    /// entries starting at 1 for the current mode and tab, and the coroutine waits by polling bWait
    /// each frame. Every callback path clears bWait, so each wait loop can end.
    /// </summary>
    public IEnumerator RequestArenaRankList()
    {
        if (_isBusy)
        {
            yield break;
        }

        _isBusy = true;

        bool bWait = false;
        eGetGameDataType getGameData = eGetGameDataType.NONE;

        if (_arenaType == eArenaMode.ARENA_RANK)
        {
            getGameData = eGetGameDataType.ARENA;
        }
        else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
        {
            getGameData = eGetGameDataType.ARENA_FAIR;
        }

        bWait = true;
        GameServer.Instance.Request.request_ArenaRankData((int)_arenaType, (int)_curTab, 1, _listNum, (object data, eResType state) =>
        {
            if (state == eResType.ERROR_SUCCESS)
            {
                RES_RANK_DATA resData = data as RES_RANK_DATA;
                // The list is replaced only when the server returns at least one entry; a failure
                // or an empty result keeps the cached entries on screen.
                if (resData != null && resData.RankList != null && resData.RankList.Count > 0)
                {
                    _itemInfo.Clear();
                    foreach (var rankData in resData.RankList)
                    {
                        UserArenaRankData newRankData = new UserArenaRankData();
                        if (newRankData != null)
                        {
                            newRankData.Setup(rankData);
                            _itemInfo.Add(newRankData);
                        }
                    }
                }
                bWait = false;
            }
            else
            {
                bWait = false;
            }
        });
        while (bWait == true) { yield return null; }

        // The top tab also reloads the arena game data for the mode: ResData1 is deserialised into
        // ArenaData and stored through SetArena or SetArenaFair.
        if (getGameData != eGetGameDataType.NONE && _curTab == eRankType.TOP)
        {
            bWait = true;
            GameServer.Instance.Request.request_GetGameData(
                getGameData,
                (object resData, eResType state) =>
                {
                    if (state == eResType.ERROR_SUCCESS && resData != null)
                    {
                        RES_GET_GAME_DATA gameData = resData as RES_GET_GAME_DATA;
                        ArenaData data = NSJson.Deserialize<ArenaData>(gameData.ResData1);
                        if (data != null)
                        {
                            if (_arenaType == eArenaMode.ARENA_RANK)
                            {
                                ns.Single<GameInfo>.Instance.Arena.SetArena(data);
                            }
                            else if (_arenaType == eArenaMode.ARENA_FAIR_RANK)
                            {
                                ns.Single<GameInfo>.Instance.Arena.SetArenaFair(data);
                            }
                        }

                        bWait = false;
                    }
                    else
                    {
                        bWait = false;
                    }
                }
            );
        }
        // Redraw and release the busy flag only after both waits have ended.
        while (bWait == true) { yield return null; }

        RefreshUI();
        _isBusy = false;
    }

    private eRankType _curTab = eRankType.NONE;
    /// <summary>
    /// Entry counts requested per tab, passed on through _listNum.
    /// </summary>
    private int TOP_RANK_NUM = 100;
    private int FRIEND_RANK_NUM = 50;
    public UILabel _UIName;
    public UILabel _myRatingDataLb;
    public UILabel _myRankDataLb;
    public UILabel _myRecordDataLb;
    public UILabel _myVictoriesDataLb;
    public UILabel _arenaMedal;
    public UILabel _entranceTime;
    public UILabel _entranceTime_Fair;
    public UILabel _isEntrance;
    public UILabel _isEntrance_Fair;
    public UIButton _topRankBt;
    public UIButton _friendRankBt;

    public List<ArenaRankingItem> _itemList;
    /// <summary>
    /// Shared reference to a GameInfo ranking list, not a copy.
    /// </summary>
    public List<UserArenaRankData> _itemInfo;
    /// <summary>
    /// Normal or fair arena; set by OpenUI before anything loads.
    /// </summary>
    public eArenaMode _arenaType;

    public GameObject _rewardUI;
    public GameObject _fairModeRewardUI;
    public GameObject _battleStartBt;
    public GameObject _battleStartBt_Fair;

    public UILabel pageNumLb;
    private int _currentPage;
    /// <summary>
    /// Rows per page; ShowRankList indexes _itemList up to this count.
    /// </summary>
    private int _viewCount = 5;
    private int _listNum;
    /// <summary>
    /// Set while RequestArenaRankList runs; SetTab and the coroutine itself return early while it
    /// is set.
    /// </summary>
    private bool _isBusy = false;

    public UILabel _arenaMedalLabel;
    public UISprite _medalSprite;

    /// <summary>
    /// Picks the inventory item index and sprite for the shop's medal and shows the owned amount.
    /// An unlisted shop type queries index 0 and keeps the current sprite.
    /// </summary>
    public void SetMedal(eContentsType shopType)
    {
        long arenaMedal = 0;
        int arenaMedalIndex = 0;
        switch (shopType)
        {
            case eContentsType.ArenaShop:
                arenaMedalIndex = 12001; // 전장 훈장 
                _medalSprite.atlas = DbManager.Instance._contentShop_AtlasTable.FindAtlas("img_G_03");
                _medalSprite.spriteName = "img_G_03";
                break;
            case eContentsType.ConquestShop:
                arenaMedalIndex = 11001; // 정복 훈장
                _medalSprite.atlas = DbManager.Instance._contentShop_AtlasTable.FindAtlas("img_G_02");
                _medalSprite.spriteName = "img_G_02";
                break;
            case eContentsType.AllianceShop:
                arenaMedalIndex = 15001; // 전쟁훈장
                _medalSprite.atlas = DbManager.Instance._contentShop_AtlasTable.FindAtlas("img_G_06");
                _medalSprite.spriteName = "img_G_06";
                break;
            case eContentsType.GuildShop:
                arenaMedalIndex = 16001;
                _medalSprite.atlas = DbManager.Instance._contentShop_AtlasTable.FindAtlas("img_G_07");
                _medalSprite.spriteName = "img_G_07";
                break;
            default: break;
        }
        ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(arenaMedalIndex, out arenaMedal);

        if (_arenaMedalLabel != null)
        {
            _arenaMedalLabel.text = arenaMedal.ToString();
        }
    }

    /// <summary>
    /// Runs the arena-shop medal display on every update, so the count follows the inventory.
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();
        SetMedal(eContentsType.ArenaShop);
    }
}
