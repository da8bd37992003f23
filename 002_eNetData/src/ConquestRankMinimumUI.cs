/*
 * Shows a short ranking window around the player's own conquest rank. Opening the dialog works out
 * a rank range from the player's rank and starts a coroutine. The coroutine first refreshes the
 * conquest map game data, then fetches that rank range and replaces the shared minimum-competitor
 * list with the rows sorted by rank. OnRefreshUI then writes one row per label. A `_busy` flag
 * lets only one fetch run at a time. When the rank data cannot be received yet, the cached list is
 * shown without a request.
 */
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;
using UnityEngine;

public class ConquestRankMinimumUI : wUIDialog
{
	/// <summary>
	/// The generic Compare orders by Rank ascending, and List.Sort with this comparer uses that
	/// overload. The object overload swaps its arguments, so callers that use it get larger ranks
	/// first.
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

	public UILabel lbRankTitle;

	public UILabel[] _rank;

	/// <summary>
	/// Set when a fetch starts and cleared only inside the rank-data callback, so later fetch
	/// requests end at once until the server answers.
	/// </summary>
	private bool _busy;

	public ConquestRankMinimumUI()
		: base(eUI.ConquestRankMinimum)
	{
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		ClearUI();
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();
		ReqConquestRankData();
	}

	private void ClearUI()
	{
		if (lbRankTitle != null)
		{
			lbRankTitle.text = string.Empty;
		}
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

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
		// Clearing first leaves labels beyond the list's length empty rather than showing rows
		// from an earlier fetch.
		ClearUI();
		if (lbRankTitle != null)
		{
			lbRankTitle.text = StringUtil.GetString("Content_ConquestUI_Menu9");
		}
		// Label i shows entry i of the shared list; for example, 7 labels and 4 entries fill
		// labels 0 to 3 and skip the rest.
		for (int i = 0; i < _rank.Length; i++)
		{
			if (ns.Single<GameInfo>.Instance.Conquest.Rank.MiniMumCompetitorRankDataList.Count <= i)
			{
				continue;
			}
			UserConquestRankData userConquestRankData = ns.Single<GameInfo>.Instance.Conquest.Rank.MiniMumCompetitorRankDataList[i];
			if (userConquestRankData != null)
			{
				string rankText = userConquestRankData.Rank.ToString();
				string scoreText = userConquestRankData.Score.ToString();
				string gameId = userConquestRankData.GameId;
				string name = userConquestRankData.Name;
				if (_rank[i] != null)
				{
					_rank[i].text = StringUtil.GetString("Content_ConquestUI_Menu6", rankText) + " " + StringUtil.GetString("Content_ConquestUI_Menu5", scoreText) + " " + name;
					// The player's own row is tinted orange; every other row is reset to white
					// because labels are reused between refreshes.
					if (ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.ItsMe(gameId))
					{
						_rank[i].color = new Color(1f, 0.5f, 0.2f);
					}
					else
					{
						_rank[i].color = Color.white;
					}
				}
			}
		}
	}

	private void ReqConquestRankData()
	{
		// When the data cannot be received yet, the already cached list is drawn instead of asking
		// the server.
		if (!ns.Single<GameInfo>.Instance.Conquest.Rank.CanRecieve_MiniMumCompetitorRankData())
		{
			RefreshUI();
			return;
		}
		// Window is two ranks above to three below: rank 10 gives 8 to 13, and rank 1 gives -1
		// clamped to 1, up to 4.
		int rank = ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.Rank;
		int minRank = rank - 2;
		if (minRank < 1)
		{
			minRank = 1;
		}
		int maxRank = rank + 3;
		// Rank 0 widens the top of the range to 7, so together with the clamp the request is ranks
		// 1 to 7.
		if (rank == 0)
		{
			maxRank = rank + 7;
		}
		StartCoroutine(Req_ConquestRankData(0, minRank, maxRank));
	}

	public IEnumerator Req_ConquestRankData(int subType, int MinRank, int MaxRank)
	{
		if (_busy)
		{
			yield break;
		}
		_busy = true;
		bool requestSuccess = true;
		// requestSuccess is always true at this point, so the map data request is always made
		// first.
		if (requestSuccess)
		{
			bool wait = true;
			GameServer.Instance.Request.request_GetGameData(eGetGameDataType.CONQUEST_MAP, delegate(object data, eResType state)
			{
				if (data == null || state != eResType.ERROR_SUCCESS)
				{
					requestSuccess = false;
					RefreshUI();
				}
				wait = false;
			});
			// Waits a frame at a time until the map data callback has run; the rank request below
			// is then sent whatever that callback reported.
			while (wait)
			{
				yield return null;
			}
		}
		GameServer.Instance.Request.request_ConquestRankData(subType, MinRank, MaxRank, delegate(object data, eResType state)
		{
			if (state == eResType.ERROR_SUCCESS)
			{
				RES_RANK_DATA rES_RANK_DATA = data as RES_RANK_DATA;
				// An empty or missing list leaves the cached rows and the receive time unchanged,
				// but the UI is still refreshed.
				if (rES_RANK_DATA == null || rES_RANK_DATA.RankList == null || rES_RANK_DATA.RankList.Count == 0)
				{
					NSDebug.DebugLog("RankList Is Null");
				}
				else
				{
					ns.Single<GameInfo>.Instance.Conquest.Rank.SetLastTimeRecieved_MiniMumCompetitorRankData();
					rES_RANK_DATA.RankList.Sort(new SortAsc_Rank());
					ns.Single<GameInfo>.Instance.Conquest.Rank.MiniMumCompetitorRankDataList.Clear();
					foreach (RankData rank in rES_RANK_DATA.RankList)
					{
						UserConquestRankData userConquestRankData = new UserConquestRankData();
						if (userConquestRankData != null)
						{
							userConquestRankData.Setup(rank);
							ns.Single<GameInfo>.Instance.Conquest.Rank.MiniMumCompetitorRankDataList.Add(userConquestRankData);
						}
					}
				}
				RefreshUI();
			}
			else
			{
				NSDebug.DebugLogWarning(state.ToString());
			}
			_busy = false;
		});
	}

	public void OnClick_RefreshAllRankData()
	{
		ns.Single<GameInfo>.Instance.Conquest.Rank.ResetLastTimeRecived_AllRankData();
		ReqConquestRankData();
	}
}
