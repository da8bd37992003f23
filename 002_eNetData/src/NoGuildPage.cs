/*
 * Drives the guild screen for a player without a guild: a scroll list of the player's pending join
 * requests, a grid of recommended guilds, a name search that replaces the grid with one result,
 * and guild creation. OnShow resets the labels and the search lock, then OnPostShow loads data
 * through CheckData. A refresh checks whether GameInfo now holds the player's guild; if it does,
 * the parent dialog is refreshed instead of this page. Grid cells are built from a prefab and
 * tracked so each rebuild can destroy the previous ones.
 */
using eNetData.Common;
using ns;
using System.Collections.Generic;
using UnityEngine;

public class NoGuildPage : wUIElement
{
    public UILabel _requestLabel;
    public UILabel _recommandLabel;
    public UILabel _searchDefaultLabel;
    public UILabel _searchButtonLabel;
    public UILabel _refreshButtonLabel;
    public UILabel _makeGuildButtonLabel;
    public UILabel _noRequestLabel;
    public UILabel _noRecommandLabel;
    public UIGrid _recommandListGrid;
    public UIInput _searchInput;

    public UIInfiniteScrollView _requestScrollView;

    public Transform _recommandCellPrefab;
    /// <summary>
    /// Cells currently in the grid, either recommendations or a single search result.
    /// ClearRecommandList destroys exactly these.
    /// </summary>
    private List<GuildSummaryCell> _recommandList;

    /// <summary>
    /// Set while a guild search is in flight so repeated clicks are ignored. It is cleared by the
    /// search callback and by InitStaticLabels on each show.
    /// </summary>
    private bool _wait = false;
    private wUIDialog _popup;
    private wUIDialog _guildUI;



    private wUIDialog GuildUI
    {
        get
        {
            if (null == _guildUI)
            {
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

    private void InitStaticLabels()
    {
        _wait = false;

        _requestLabel.text = StringUtil.GetString("Guild_JoinRequestGuild");
        _recommandLabel.text = StringUtil.GetString("Guild_RecommendGuild");
        _searchInput.defaultText = StringUtil.GetString("Guild_NameSearch");
        _searchButtonLabel.text = StringUtil.GetString("Guild_Search");
        _refreshButtonLabel.text = StringUtil.GetString("Guild_Update");
        _makeGuildButtonLabel.text = StringUtil.GetString("Guild_Create");
        _noRequestLabel.text = StringUtil.GetString("Guild_NoJoinRequestGuild");
        _noRecommandLabel.text = StringUtil.GetString("Guild_NoRecommendGuild");
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        // With no guild in the cached data, this page reloads its own lists. Otherwise only the
        // parent dialog is refreshed and these lists are left as they are.
        if(Single<GameInfo>.Instance.MyGuild.GuildInfo == null)
        {
            CheckData();
        }
        else
        {
            RefreshGuildUI();
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        InitStaticLabels();
    }

    public override void OnPostShow()
    {
        base.OnPostShow();        

        CheckData();
    }

    /// <summary>
    /// Fetches guild data first when marked stale and, only on success, refreshes with it (which
    /// fills the lists, or moves to the guild page when the data holds the player's guild);
    /// otherwise uses the cached data right away.
    /// </summary>
    private void CheckData()
    {
        if(Single<GameInfo>.Instance.MyGuild.NeedRequestData == true)
        {
            GameServer.Instance.Request.request_MyGuildInfo(true, (data, state) =>
            {
                if (state == eResType.ERROR_SUCCESS)
                {
                    RefreshUI();
                }
            });
            return;
        }

        SetData();
    }

    private void SetData()
    {
        SetRequestList();
        SetRecommandList();        
    }

    private void SetRequestList()
    {
        if (null == _requestScrollView)
            return;

        _requestScrollView.CustomParam = eGuildSummaryCellUsageType.MY_REQUEST_ITEM;
        int num = Single<GameInfo>.Instance.MyGuild.MyRequestList.Count;
        // The scroll view draws the request rows; this page only supplies the cell usage type and
        // the count.
        _requestScrollView.SetItemCount(num, false);
        _noRequestLabel.enabled = num <= 0 ? true : false;
    }

    private void ClearRecommandList()
    {
        if (null == _recommandList || _recommandList.Count <= 0)
            return;

        foreach(var cell in _recommandList)
        {
            // Destroy takes effect at the end of the frame, so each cell is removed from the grid
            // first to keep a same-frame reposition from counting it.
            _recommandListGrid.RemoveChild(cell.transform);
            GameObject.Destroy(cell.gameObject);
        }
        _recommandList.Clear();
    }

    private void SetRecommandList()
    {
        if (null == _recommandListGrid || null == _recommandCellPrefab)
            return;

        ClearRecommandList();

        // Asks for as many guilds as one grid line holds. For example, maxPerLine 3 requests up to
        // 3, and any longer result is cut to the first 3 below.
        List<Guild> recommandList = Single<GameInfo>.Instance.MyGuild.GetRandomRecommandList(_recommandListGrid.maxPerLine);
        if(recommandList == null || recommandList.Count <= 0)
        {
            _noRecommandLabel.enabled = true;
            _noRecommandLabel.text = StringUtil.GetString("Guild_NoRecommendGuild");
            return;
        }

        _noRecommandLabel.enabled = false;

        if (recommandList.Count > _recommandListGrid.maxPerLine)
        {
            recommandList = recommandList.GetRange(0, _recommandListGrid.maxPerLine);
        }

        // A fresh list is made on each rebuild, after ClearRecommandList has destroyed the
        // previous cells.
        _recommandList = new List<GuildSummaryCell>();

        for(int i = 0; i < recommandList.Count; ++i)
        {
            Transform trans = Instantiate<Transform>(_recommandCellPrefab);
            trans.name = "item" + i.ToString();
            UIInfiniteScrollItem scrollItem = trans.GetComponent<UIInfiniteScrollItem>();
            if(null != scrollItem)
            {
                // The cell's scroll item keeps only its index and is disabled, because the grid
                // does the layout here.
                scrollItem.itemDataIndex = i;
                scrollItem.enabled = false;
            }           
            GuildSummaryCell cell = trans.GetComponent<GuildSummaryCell>();
            if(null == cell)
            {
                GameObject.Destroy(trans);
                continue;
            }
                
            cell.SetCellUsageType(eGuildSummaryCellUsageType.RECOMMAND_ITEM);

            _recommandListGrid.AddChild(trans);
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            cell.RefreshUI(i);
            _recommandList.Add(cell);
        }
        // Repositioning once, after every cell is added, lays out the whole line in one pass.
        _recommandListGrid.repositionNow = true;
    }

    public void OnClick_GuildMake()
    {
        // Checks run in order: player level against the creation table, then the daily join limit.
        // Only after both pass does the creation popup open.
        int needLevel = DbManager._instance._data_GuildCreate.GetValue(eGuildCreateReqType.REQ_LEVEL);
        if(Single<GameInfo>.Instance.User.Level < needLevel)
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Guild_CreateFail_LowUserLevel", StringUtil.NumberText<int>(needLevel)));
            return;
        }

        if(Single<GameInfo>.Instance.MyGuild.IsAvailableJoinGuild == false)
        {
            UIManager.Instance.CreateMessageBox1(StringUtil.GetString("Guide"), StringUtil.GetString("Guild_DailyJoinLimit"));
            return;
        }

        _popup = UIManager.Instance.CreatePopup(eUI.GuildCreate);
        // After a successful creation, guild ranking is fetched, and then the parent guild dialog
        // switches to its guild page and refreshes. That ranking callback runs whatever the result
        // state is.
        if (null != _popup && _popup.GetType() == typeof(GuildMakeUI))
        {
            (_popup as GuildMakeUI).SetSuccessCallback(() =>
            {
                // 길드를 생성하고나면, 내 길드의 랭킹을 보여줘야하므로
                GameServer.Instance.Request.request_GuildRanking((reData, reState) =>
                {
                    GuildUI guildUi = UIManager.Instance.FindPopup(eUI.Guild) as GuildUI;
                    if (guildUi != null)
                    {
                        guildUi.ShowGuildPage();

                        guildUi.RefreshUI();
                    }
                });
            });
        }
    }

    public void OnClickReset()    // "새로 고침" button
    {
        // Refresh is refused only when the data is current and there are no recommendations at
        // all. Otherwise the grid is rebuilt from GameInfo without a server call.
        if(Single<GameInfo>.Instance.MyGuild.NeedRequestData == false && Single<GameInfo>.Instance.MyGuild.TotalRecommandCount <= 0)
        {
            UIManager.Instance.CreateMessageBox1(StringUtil.GetString("Guide"), StringUtil.GetString("Guild_NoRecommendGuild2"));
            return;
        }

        SetRecommandList();
    }

    public void OnClick_Search()   // "검색" button
    {
        if (_wait == true)
            return;

        // A null or empty name shows a prompt and does not set the lock.
        string guildName = _searchInput.value;
        if (null == guildName || guildName.Length <= 0)
        {
            UIManager.Instance.CreateMessageBox1(StringUtil.GetString("Guide"), StringUtil.GetString("System_Guild_Search2"));
            return;
        }

        _wait = true;

        GameServer.Instance.Request.request_SearchGuild(guildName, (data, state) =>
        {
            // The lock is released before the result is checked, so a failed or empty search can
            // be retried at once.
            _wait = false;

            RES_SEARCH_GUILD res = data as RES_SEARCH_GUILD;
            if (res == null || res.Guild == null)
            {
                UIManager.Instance.CreateMessageBox1(StringUtil.GetString("Guide"), StringUtil.GetString("System_Guild_Search1"));
                return;
            }
            
            ShowSearchingResult(res.Guild);
        });
    }
    private void ShowSearchingResult(Guild guild)
    {
        if (guild == null)
        {
            return;
        }

        // The result replaces the whole grid, including the recommendations, until the refresh
        // button rebuilds them.
        ClearRecommandList();

        _noRecommandLabel.enabled = false;

        Transform trans = Instantiate<Transform>(_recommandCellPrefab);
       
        UIInfiniteScrollItem scrollItem = trans.GetComponent<UIInfiniteScrollItem>();
        if (scrollItem != null)
        {
            scrollItem.itemDataIndex = 0;
            scrollItem.enabled = false;
        }
        GuildSummaryCell cell = trans.GetComponent<GuildSummaryCell>();
        if (cell == null)
        {
            GameObject.Destroy(trans);
            return;
        }

        cell.SetCellUsageType(eGuildSummaryCellUsageType.SEARCHING_ITEM);

        _recommandListGrid.AddChild(trans);
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;
        // Unlike the recommendation path, which passes a list index, this cell receives the Guild
        // object itself.
        cell.RefreshUI(guild);
        // The list is still null if no recommendations have been built yet, so it is created here
        // when needed.
        if (_recommandList == null)
            _recommandList = new List<GuildSummaryCell>();
        _recommandList.Add(cell);               
    }
}
