/*
 * Colosseum main screen: shows the player's own rank, score and record, plus a paged ranking list
 * with a top tab and a friend tab. Opening selects the top tab. SetTab points _itemInfo at the
 * matching list in the shared colosseum data and resets to page 0. It then either records the
 * receive time and starts the rank request coroutine, when that data may be renewed, or simply
 * redraws. Each page shows _viewCount entries in the fixed _itemList rows. Other buttons open the
 * shop or the entire-deck popup, or request the season reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;
using UnityEngine;

public class ColosseumMainUI : wUIPopup
{
    public UILabel _uiName;
    public UILabel _ratingLb;
    public UILabel _rankLb;
    public UILabel _recordLb;

    public UIButton _topRankBt;
    public UIButton _friendRankBt;

    /// <summary>
    /// Must hold at least _viewCount rows, because ShowRankList indexes rows 0 to _viewCount-1
    /// directly.
    /// </summary>
    public List<ArenaRankingItem> _itemList;

    /// <summary>
    /// Refers to a list held by the colosseum data; SetItemInfoList assigns the reference.
    /// </summary>
    public List<UserArenaRankData> _itemInfo;

    /// <summary>
    /// While true, SetTab ignores tab changes.
    /// </summary>
    public bool _isBusy;

    /// <summary>
    /// Starts as NONE so the first SetTab(TOP) on open is not treated as the tab already being
    /// shown.
    /// </summary>
    private eRankType _curRankType = eRankType.NONE;
    private int _currentPage;
    /// <summary>
    /// Rows per page; used by both the paging math and ShowRankList.
    /// </summary>
    private int _viewCount = 5;

    public UILabel pageNumLb;

    public ColosseumMainUI()
        : base(eUI.ColosseumMainUI)
	{ }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();
        SetMyRankInfo();
        SetPageNum();

        ShowRankList();
    }
    public void SetPageNum()
    {
        int pageCount = GetPageCount();
        // Shown 1-based: page index 0 reads "1 / n".
        int curPage = _currentPage+1;
        pageNumLb.text = curPage + " / "+ pageCount;
    }

    private int GetPageCount()
    {
        // Rounds entries / _viewCount up and returns at least 1. Example: 12 entries at 5 per page
        // give 12 / 5 = 2 with remainder 2, so 3 pages; a null or empty list gives 1.
        int pageCount = 0;
        if (_itemInfo == null)
        {
            return 1;
        }

        if (_viewCount > 0)
        {
            int totalCount = _itemInfo.Count;
            pageCount = totalCount / _viewCount;
            if (totalCount % _viewCount != 0)
            {
                pageCount += 1;
            }
        }

        if (pageCount == 0)
        {
            pageCount = 1;
        }

        return pageCount;
    }
    private int GetLastPage()
    {
        // Zero-based index of the last page; 3 pages give 2.
        int totalPage = GetPageCount();
        if (totalPage > 0)
        {
            return totalPage - 1;
        }
        return 0;
    }


    public void ShowRankList()
    {
        if (_itemInfo == null)
        {
            // With no list, every row is hidden.
            for (int i = 0; i < _viewCount; i++)
            {
                _itemList[i].gameObject.SetActive(false);
            }
            return;
        }

        // Row i shows entry page * _viewCount + i and is hidden past the end. Example: 12 entries
        // on page 2 start at 10, so rows 0 and 1 show entries 10 and 11 and rows 2 to 4 are
        // hidden.
        int startIndex = _currentPage * _viewCount;
        for (int i = 0; i < _viewCount; i++)
        {
            if (_itemInfo.Count - 1 < startIndex + i)
            {
                _itemList[i].gameObject.SetActive(false);
            }
            else
            {
                _itemList[i].gameObject.SetActive(true);
                _itemList[i].SetItem(_itemInfo[startIndex + i],eArenaMode.ARENA_RANK);
            }
        }
    }

    private void SetMyRankInfo()
    {
        UserColosseumRankData myRankInfo = ns.Single<GameInfo>.Instance.Colosseum._myColosseumRankData;

        if (_uiName != null)
        {
            // The title shows the name of structure 8 (the colosseum) from the territory table.
            StructureInfo info = DbManager.Instance._data_TerritoryG.GetStructureInfo((int)StruntureType.BD_COLOSEUM);
            string structureName = StringUtil.GetString(info.Name);
            _uiName.text = structureName;
        }
         
        // Rank 0 counts as unranked: NoRank is shown, the record is hidden, and the rating label
        // is shown without its text being set here.
        if (myRankInfo.Rank == 0)
        {
            _rankLb.text = StringUtil.GetString("NoRank");

            _recordLb.gameObject.SetActive(false);
            _ratingLb.gameObject.SetActive(true);
        }
        else
        {
            _recordLb.gameObject.SetActive(true);
            // Rank text is the RankFormat string, then the rate as a percentage in brackets.
            _rankLb.text = String.Format("{0} ({1}%)", StringUtil.GetString("RankFormat", StringUtil.NumberText(myRankInfo.Rank)), myRankInfo.Rate.ToString());
            _recordLb.text = String.Format("{0} {1}", StringUtil.GetString("WinFormat", StringUtil.NumberText(myRankInfo.Win)), StringUtil.GetString("LoseFormat", StringUtil.NumberText(myRankInfo.Lose)));

            _ratingLb.text = StringUtil.GetString("ScoreFormat", StringUtil.NumberText(myRankInfo.Score));
        }     
    }

    public void SetItemInfoList()
    {
        // With NONE, _itemInfo is left unchanged.
        if (_curRankType == eRankType.TOP)
        {
            _itemInfo = ns.Single<GameInfo>.Instance.Colosseum._topRankingList;
        }
        else if (_curRankType == eRankType.FRIEND)
        {
            _itemInfo = ns.Single<GameInfo>.Instance.Colosseum._friendRankingList;
        }
    }

    public void SetTabImage()
    {
        if (_topRankBt != null)
        {
            // The active tab's button gets "btn_015" and the other button gets "btn_017".
            _topRankBt.normalSprite = (_curRankType == eRankType.TOP) ? "btn_015" : "btn_017";
        }

        if (_friendRankBt != null)
        {
            _friendRankBt.normalSprite = (_curRankType == eRankType.FRIEND) ? "btn_015" : "btn_017";
        }
    }

    public void SetTab(eRankType tab)
    {
        if (_isBusy)
        {
            return;
        }

        // The type is set first because SetItemInfoList, CanRenewalList and SetTabImage all read
        // it.
        _curRankType = tab;
        bool bCan = false;

        SetItemInfoList();
        CanRenewalList(out bCan);
        SetTabImage();
        _currentPage = 0;

        if (bCan)
        {
            // The receive time is recorded before the request coroutine starts.
            SetLastTimeReceived_Rank();
            StartCoroutine(RequestColosseumRankList());
        }
       else
        {
            // Otherwise the screen is redrawn from the list already held.
            RefreshUI();
        }
    }

    public void SetLastTimeReceived_Rank()
    {
		ColosseumData data = ns.Single<GameInfo>.Instance.Colosseum;
		if (_curRankType == eRankType.TOP)
		{
			data.SetLastTimeRecieved_TopRankData();
		}
		else if (_curRankType == eRankType.FRIEND)
		{
			data.SetLastTimeRecieved_FriendRankData();
		}
    }

    public void CanRenewalList(out bool bCan)
    {
        // Stays false when the type is NONE.
        bCan = false;

        ColosseumData data = ns.Single<GameInfo>.Instance.Colosseum;
        if (_curRankType == eRankType.TOP)
        {
            bCan = data.CanRecieve_TopRankData();
        }
        else if (_curRankType == eRankType.FRIEND)
        {
            bCan = data.CanRecieve_FriendRankData();
        }
    }

    #region OnClick

    public void OnClick_ColosseumShop()
    {
        UIManager.Instance.OpenContentShopUI(eContentsType.CollossenumShop);
    }

    public void OnClick_OpenEntireDeckUI()
    {
        UIManager.Instance.OpenColosseumEntireDeckUI();
    }

    public void OnClick_PrevPage()
    {
        //가드
        if (_currentPage <= 0 )return;

        _currentPage--;
        SetPageNum();
        OnRefreshUI();
    }

    public void OnClick_NextPage()
    {
        //가드
        int lastPage = GetLastPage();

        // Stops at the last page, so an empty list never gets past page 0.
        if (_currentPage >= lastPage)return;

        _currentPage++;
        SetPageNum();
        OnRefreshUI();
    }

    public void OnClick_Close()
    {
        // The coroutine delays Close by one frame.
        StartCoroutine(CloseWaitForTick());
    }

    private IEnumerator CloseWaitForTick()
    {
        yield return null;
        Close();
    }

    public void OnClick_ShowReward()
    {
    }

    public void OnClick_RecieveReward()
    {
        // Only a success state is handled. A nonzero ResCode flags new mail and shows the reward
        // message; ResCode 0 shows the no-reward message.
        GameServer.Instance.Request.request_ArenaReward(1, (data, state) =>
            {
                if (state == eResType.ERROR_SUCCESS)
                {
                    RES_ARENA_REWARD res = data as RES_ARENA_REWARD;
                    if (res != null)
                    {
                        if (res.ResCode != 0)
                        {
                            //우편으로 보상발송 됐음 으로 설정
                            ns.Single<GameInfo>.Instance.Post.SetNewPost();
                            UIManager.Instance.OpenMessageBox1(
                            StringUtil.GetString("Ok", null, null, null, null),
                            StringUtil.GetString("Colosseum_GetSeasonReward", null, null, null, null),
                            null);
                        }
                        else
                        {
                            //받을 수 있는 보상이 없다.
                            UIManager.Instance.OpenMessageBox1(
                            StringUtil.GetString("Ok", null, null, null, null),
                            StringUtil.GetString("Colosseum_NoReward", null, null, null, null),
                            null);
                        }
                    }
                }
            });
    }

    public void OnClick_ShowTopRank()
    {
        if (_curRankType == eRankType.TOP)
        {
            return;
        }

        SetTab(eRankType.TOP);
    }

    public void OnClick_ShowFriendRank()
    {
        if (_curRankType == eRankType.FRIEND)
        {
            return;
        }

        SetTab(eRankType.FRIEND);
    }

    public void OnClick_BattleStart()
    {
        string msgTitle     = StringUtil.GetString("Pop_Warning");
        string msgContent   = StringUtil.GetString("Warning_Area");

        // The battle start button only shows a warning box with an empty callback.
        UIManager.Instance.OpenMessageBox1(msgTitle, msgContent, delegate { });
    }
    #endregion

    #region Open, Init
    public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();

		SetTab(eRankType.TOP);
	}

    public IEnumerator RequestColosseumRankList()
	{
		yield return null;
	}
    #endregion

    public enum eRankType
    {
        /// <summary>
        /// NONE is -1, so TOP is 0 and FRIEND is 1.
        /// </summary>
        NONE = -1,
        TOP,
        FRIEND
    }
}
