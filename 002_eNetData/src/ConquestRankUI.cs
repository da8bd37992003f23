/*
 * Runs the conquest ranking dialog, which has four tabs: competitors near the player, friends, the
 * current top 50 and the past top 50. Picking a tab marks its button and calls
 * ReqConquestRankData. That method either binds the tab's cached list in the shared rank store
 * straight away, or starts a coroutine to fetch a rank range. For the competitor and friend tabs,
 * the coroutine first refreshes the conquest game data. It then sorts the server rows by rank,
 * replaces the tab's list and binds it to the infinite scroll view. Each visible row draws itself
 * from that list. A `_busy` flag blocks tab changes and new fetches while a request is in flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using eNetData.Common;

public class ConquestRankUI : wUIDialog
{
	/// <summary>
	/// List.Sort uses the generic overload, which orders ascending by Rank. The object overload
	/// passes its arguments in swapped order, so through that interface larger ranks come first.
	/// </summary>
	public class SortAsc_Rank : IComparer, IComparer<RankData>
	{
		public int Compare(RankData x, RankData y)
		{
			return x.Rank.CompareTo(y.Rank);
		}

		public int Compare(object x, object y)
		{
			return Compare((RankData)y, (RankData)x);
		}
	}

	public enum eMenuTab
	{
		COMPETITOR,
		FRIEND,
		RANKINGS_TOP50,
		PAST_RANKINGS_TOP50
	}

	/// <summary>
	/// The tab last chosen; SetTab compares against it to skip re-selecting the same tab unless
	/// asked to force it.
	/// </summary>
	private eMenuTab _currentMenuTab;

	public UIButton _tabCompetitor;

	public UIButton _tabFriend;

	public UIButton _tabRankingsTop50;

	public UIButton _tabPastRankingsTop50;

	public UILabel lbClassInfo;

	public UILabel lbCompetitor;

	public UILabel lbFriend;

	public UILabel[] _rank;

	public UIInfiniteScrollView _scrollView;

	public UISprite sprClassMark;

	public UILabel lbClassName;

	public UILabel lbScore;

	public UILabel lbClassRank;

	public UILabel lbWinLose;

	public UILabel lbTotalRank;

    public UIButton btClassInfo;

	/// <summary>
	/// True from the start of a fetch until its rank-data callback runs; while set, SetTab returns
	/// early and new fetches end at once.
	/// </summary>
	private bool _busy;

	public ConquestRankUI()
		: base(eUI.ConquestRank)
	{
	}

	/// <summary>
	/// A tab whose list is null still binds a null list with a count of 0, so the scroll view is
	/// emptied instead of keeping the previous tab's rows.
	/// </summary>
	private void SetupRankItems(eMenuTab tab)
	{
		if (_scrollView != null)
		{
			int itemCount = 0;
			List<UserConquestRankData> list = null;
			switch (tab)
			{
			case eMenuTab.COMPETITOR:
				if (ns.Single<GameInfo>.Instance.Conquest.Rank.CompetitorRankDataList != null)
				{
					itemCount = ns.Single<GameInfo>.Instance.Conquest.Rank.CompetitorRankDataList.Count;
					list = ns.Single<GameInfo>.Instance.Conquest.Rank.CompetitorRankDataList;
				}
				break;
			case eMenuTab.FRIEND:
				if (ns.Single<GameInfo>.Instance.Conquest.Rank.FriendRankDataList != null)
				{
					itemCount = ns.Single<GameInfo>.Instance.Conquest.Rank.FriendRankDataList.Count;
					list = ns.Single<GameInfo>.Instance.Conquest.Rank.FriendRankDataList;
				}
				break;
			case eMenuTab.RANKINGS_TOP50:
				if (ns.Single<GameInfo>.Instance.Conquest.Rank.TopRankDataList != null)
				{
					itemCount = ns.Single<GameInfo>.Instance.Conquest.Rank.TopRankDataList.Count;
					list = ns.Single<GameInfo>.Instance.Conquest.Rank.TopRankDataList;
				}
				break;
			case eMenuTab.PAST_RANKINGS_TOP50:
				if (ns.Single<GameInfo>.Instance.Conquest.Rank.PastTopRankDataList != null)
				{
					itemCount = ns.Single<GameInfo>.Instance.Conquest.Rank.PastTopRankDataList.Count;
					list = ns.Single<GameInfo>.Instance.Conquest.Rank.PastTopRankDataList;
				}
				break;
			}
			// Items read this object back through GetItemData and cast it to a list of
			// UserConquestRankData, so it must stay that type.
			_scrollView.SetItemData(list);
			_scrollView.SetItemCount(itemCount, false);
			_scrollView.Reposition_ResetPosition();
		}
		// Runs whether or not the scroll view exists, so the player's own summary is redrawn after
		// every tab change.
		RefreshUI();
	}

	private void SetTab(eMenuTab tab, bool immediately = false)
	{
		if (_busy)
		{
			return;
		}
		// OnOpen passes immediately=true so the competitor tab loads even when it is already the
		// current tab from an earlier opening.
		if (!immediately && _currentMenuTab == tab)
		{
			return;
		}
		// The current tab is stored before the fetch, so the highlighted button changes even if
		// the request later fails.
		_currentMenuTab = tab;
		if (_tabCompetitor != null)
		{
			_tabCompetitor.normalSprite = ((tab == eMenuTab.COMPETITOR) ? "btn_015" : "btn_017");
		}
		if (_tabFriend != null)
		{
			// "btn_015" marks the selected tab and "btn_017" the others; each button is set on
			// every call so only one stays highlighted.
			_tabFriend.normalSprite = ((tab != eMenuTab.FRIEND) ? "btn_017" : "btn_015");
		}
		if (_tabRankingsTop50 != null)
		{
			_tabRankingsTop50.normalSprite = ((tab != eMenuTab.RANKINGS_TOP50) ? "btn_017" : "btn_015");
		}
		if (_tabPastRankingsTop50 != null)
		{
			_tabPastRankingsTop50.normalSprite = ((tab != eMenuTab.PAST_RANKINGS_TOP50) ? "btn_017" : "btn_015");
		}
		ReqConquestRankData(tab);
	}

	public void OnClick_CompetitorTab()
	{
		SetTab(eMenuTab.COMPETITOR);
	}

	public void OnClick_FriendTab()
	{
		SetTab(eMenuTab.FRIEND);
	}

	public void OnClick_RankingsTop50Tab()
	{
		SetTab(eMenuTab.RANKINGS_TOP50);
	}

	public void OnClick_PastRankingsTop50Tab()
	{
		SetTab(eMenuTab.PAST_RANKINGS_TOP50);
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		if (_rank != null)
		{
			for (int i = 0; i < _rank.Length; i++)
			{
				if (_rank[i] != null)
				{
					_rank[i].text = string.Empty;
				}
			}
		}
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();
		SetTab(eMenuTab.COMPETITOR, true);
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
		if (lbClassInfo != null)
		{
			lbClassInfo.text = StringUtil.GetString("Content_ConquestUI_Menu1");
		}
		if (lbCompetitor != null)
		{
			lbCompetitor.text = StringUtil.GetString("Content_ConquestUI_Menu2");
		}
		if (lbFriend != null)
		{
			lbFriend.text = StringUtil.GetString("Content_ConquestUI_Menu3");
		}
		if (lbScore != null)
		{
			int score = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.Score;
			lbScore.text = StringUtil.GetString("Content_ConquestUI_Menu5", StringUtil.NumberText(score));
		}
		if (lbClassRank != null)
		{
			int gradeRank = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.GradeRank;
			lbClassRank.text = StringUtil.GetString("Content_ConquestUI_Menu6", StringUtil.NumberText(gradeRank));
		}
		string winText = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.Win.ToString();
		string loseText = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.Lose.ToString();
		int win = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.Win;
		int lose = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.Lose;
		if (lbWinLose != null)
		{
			// Integer win rate with the decimal part dropped: 2 wins and 1 loss give 66; with no
			// games it shows 0 and avoids dividing by zero.
			int winRate = (lose + win > 0) ? (int)((float)win / (float)(lose + win) * 100f) : 0;
			lbWinLose.text = StringUtil.GetString("Content_ConquestUI_Menu7", winText, loseText) + " (" + winRate + "%)";
		}
		if (lbTotalRank != null)
		{
			int rank = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.Rank;
			int rate = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.Rate;
			lbTotalRank.text = StringUtil.GetString("Content_ConquestUI_Menu8", StringUtil.NumberText(rank)) + " (" + rate + "%)";
		}
		int userClass = ns.Single<GameInfo>.Instance.Conquest.UserClass;
		// The class comes from the player's conquest class id; when no class row is found, the
		// icon keeps its old sprite and the name is blanked.
		ClassDataInfo data = DbManager.Instance._data_ClassData.GetData(userClass);
		if (sprClassMark != null && data != null)
		{
			sprClassMark.spriteName = data.icon;
		}
		if (lbClassName != null)
		{
			lbClassName.text = ((data != null) ? StringUtil.GetString(data.name) : string.Empty);
		}
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// A finished tutorial touch step for closing this dialog closes it as if the close button
		// were pressed.
		if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Conquest_RankUIClose, false, true))
		{
			OnClick_Close();
		}
	}

	public void ReqConquestRankData(eMenuTab tab)
	{
		switch (tab)
		{
		case eMenuTab.COMPETITOR:
		{
			if (!ns.Single<GameInfo>.Instance.Conquest.Rank.CanRecieve_CompetitorRankData())
			{
				SetupRankItems(tab);
				break;
			}
			// The competitor window runs from 19 ranks above to 30 below: rank 25 asks for 6 to
			// 55, and rank 5 gives -14 clamped to 1, up to 35.
			int myRank = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.Rank;
			int minRank = myRank - 19;
			if (minRank < 1)
			{
				minRank = 1;
			}
			int maxRank = myRank + 30;
			StartCoroutine(Req_ConquestRankData(tab, 0, minRank, maxRank));
			break;
		}
		case eMenuTab.FRIEND:
		{
			// With no friends, no request is sent and the cached friend list, possibly empty, is
			// shown.
			if (!ns.Single<GameInfo>.Instance.Conquest.Rank.CanRecieve_FriendRankData() || ns.Single<GameInfo>.Instance.Friend.FriendCount == 0)
			{
				SetupRankItems(tab);
				break;
			}
			int minRank = 1;
			int maxRank = 50;
			// Friends use subType 1 with ranks 1 to 50; the other tabs use subType 0.
			StartCoroutine(Req_ConquestRankData(tab, 1, minRank, maxRank));
			break;
		}
		case eMenuTab.RANKINGS_TOP50:
			if (!ns.Single<GameInfo>.Instance.Conquest.Rank.CanRecieve_TopRankData())
			{
				SetupRankItems(tab);
			}
			else
			{
				StartCoroutine(Req_ConquestRankData(tab, 0, 1, 50));
			}
			break;
		case eMenuTab.PAST_RANKINGS_TOP50:
			if (!ns.Single<GameInfo>.Instance.Conquest.Rank.CanRecieve_PastTopRankData())
			{
				SetupRankItems(tab);
			}
			else
			{
				StartCoroutine(Req_ConquestRankData(tab, 0, 1, 50));
			}
			break;
		}
	}

	public IEnumerator Req_ConquestRankData(eMenuTab tab, int subType, int MinRank, int MaxRank)
	{
		if (_busy)
		{
			yield break;
		}
		_busy = true;
		bool requestSuccess = true;
		// Only the competitor and friend tabs refresh the conquest game data before the rank
		// request; the top-50 tabs go straight to the rank request.
		switch (tab)
		{
		case eMenuTab.COMPETITOR:
		case eMenuTab.FRIEND:
			if (requestSuccess)
			{
				bool wait = true;
				GameServer.Instance.Request.request_GetGameData(eGetGameDataType.CONQUEST, delegate(object data, eResType state)
				{
					if (data == null || state != eResType.ERROR_SUCCESS)
					{
						requestSuccess = false;
						RefreshUI();
					}
					wait = false;
				});
				// Yields frame by frame until the game-data callback clears `wait`; the rank
				// request below is sent afterwards whether that callback succeeded or not.
				while (wait)
				{
					yield return null;
				}
			}
			break;
		}
		GameServer.Instance.Request.request_ConquestRankData(subType, MinRank, MaxRank, delegate(object data, eResType state)
		{
			// The captured tab decides which list is filled, so a reply lands in the tab that
			// asked for it.
			if (state == eResType.ERROR_SUCCESS)
			{
				RES_RANK_DATA rES_RANK_DATA = data as RES_RANK_DATA;
				// An empty reply keeps the old list and receive time, but SetupRankItems still
				// rebinds that list.
				if (rES_RANK_DATA == null || rES_RANK_DATA.RankList == null || rES_RANK_DATA.RankList.Count == 0)
				{
					NSDebug.DebugLog("RankList Is Null");
				}
				else
				{
					// The receive time is only stamped for non-empty replies, which the
					// CanRecieve_ checks in ReqConquestRankData consult later.
					SetLastTimeRecieved(tab);
					rES_RANK_DATA.RankList.Sort(new SortAsc_Rank());
					Clear_RankData(tab);
					foreach (RankData rank in rES_RANK_DATA.RankList)
					{
						UserConquestRankData userConquestRankData = new UserConquestRankData();
						if (userConquestRankData != null)
						{
							userConquestRankData.Setup(rank);
							AddRankData(tab, userConquestRankData);
						}
					}
				}
				SetupRankItems(tab);
			}
			else
			{
				// On an error state only a warning is logged; the list and scroll view are left as
				// they were, but `_busy` is still cleared below.
				NSDebug.DebugLogWarning(state.ToString());
			}
			_busy = false;
		});
	}

	private void SetLastTimeRecieved(eMenuTab tab)
	{
		switch (tab)
		{
		case eMenuTab.COMPETITOR:
			ns.Single<GameInfo>.Instance.Conquest.Rank.SetLastTimeRecieved_CompetitorRankData();
			break;
		case eMenuTab.FRIEND:
			ns.Single<GameInfo>.Instance.Conquest.Rank.SetLastTimeRecieved_FriendRankData();
			break;
		case eMenuTab.RANKINGS_TOP50:
			ns.Single<GameInfo>.Instance.Conquest.Rank.SetLastTimeRecieved_TopRankData();
			break;
		case eMenuTab.PAST_RANKINGS_TOP50:
			ns.Single<GameInfo>.Instance.Conquest.Rank.SetLastTimeRecieved_PastTopRankData();
			break;
		}
	}

	/// <summary>
	/// AddRankData, Clear_RankData and SetLastTimeRecieved must map each tab to the same list and
	/// timestamp as SetupRankItems, or a tab would show data fetched for another.
	/// </summary>
	private void AddRankData(eMenuTab tab, UserConquestRankData rankData)
	{
		switch (tab)
		{
		case eMenuTab.COMPETITOR:
			ns.Single<GameInfo>.Instance.Conquest.Rank.CompetitorRankDataList.Add(rankData);
			break;
		case eMenuTab.FRIEND:
			ns.Single<GameInfo>.Instance.Conquest.Rank.FriendRankDataList.Add(rankData);
			break;
		case eMenuTab.RANKINGS_TOP50:
			ns.Single<GameInfo>.Instance.Conquest.Rank.TopRankDataList.Add(rankData);
			break;
		case eMenuTab.PAST_RANKINGS_TOP50:
			ns.Single<GameInfo>.Instance.Conquest.Rank.PastTopRankDataList.Add(rankData);
			break;
		default:
			break;
		}
	}

	private void Clear_RankData(eMenuTab tab)
	{
		switch (tab)
		{
		case eMenuTab.COMPETITOR:
			ns.Single<GameInfo>.Instance.Conquest.Rank.CompetitorRankDataList.Clear();
			break;
		case eMenuTab.FRIEND:
			ns.Single<GameInfo>.Instance.Conquest.Rank.FriendRankDataList.Clear();
			break;
		case eMenuTab.RANKINGS_TOP50:
			ns.Single<GameInfo>.Instance.Conquest.Rank.TopRankDataList.Clear();
			break;
		case eMenuTab.PAST_RANKINGS_TOP50:
			ns.Single<GameInfo>.Instance.Conquest.Rank.PastTopRankDataList.Clear();
			break;
		default:
			break;
		}
	}
}
