/*
 * Caches the guild ranking list and the player's own guild rank. Setup sorts the list by Rank in
 * ascending order, and NeedRequestData asks for a refetch when nothing was loaded or more than an
 * hour of realtimeSinceStartup has passed.
 */
using eNetData.Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuildRankingData : GameInfoEntity
{
	#region [params]
	private float _lastRequestTime = 0;

	private List<GuildRank> _rankingList = new List<GuildRank>();
	private GuildRank _myGuildRanking;
	#endregion

	#region [methods]
	public void Reset()
	{
		_lastRequestTime = 0f;
		_rankingList.Clear();
		_myGuildRanking = null;
	}

	public bool NeedRequestData
	{
		get
		{
			if (_lastRequestTime == 0f || Time.realtimeSinceStartup > _lastRequestTime + 60 * 60)
				return true;

			return false;
		}
	}

	public List<GuildRank> RankingList
	{
		get { return _rankingList; }
	}

	public int RankingListCount
	{
		get
		{
			if (_rankingList == null)
				return 0;

			return _rankingList.Count;
		}
	}

	public GuildRank GetGuildRankAt(int index)
	{
		if (_rankingList == null || index >= _rankingList.Count)
			return null;

		return _rankingList[index];
	}

	public GuildRank MyGuildRanking
	{
		get { return _myGuildRanking; }
	}




	/// <summary>
	/// Keeps the caller's list object and sorts it in place. A null or empty list leaves the old
	/// ranking, yet the request time is still refreshed, so NeedRequestData turns false.
	/// </summary>
	public void Setup(List<GuildRank> rankingList, GuildRank myGuildRanking)
	{
		if (rankingList != null && rankingList.Count > 0)
		{
			if (_rankingList.Count > 0)
				_rankingList.Clear();

			_rankingList = rankingList;

			_rankingList.Sort((x, y) => { return x.Rank.CompareTo(y.Rank); });
		}

		if (myGuildRanking != null)
		{
			_myGuildRanking = myGuildRanking;
		}


		_lastRequestTime = Time.realtimeSinceStartup;
	}


	/// <summary>
	/// Removes only the first entry with this GuildKey.
	/// </summary>
	public void RemoveRank(string guildKey)
	{
		int index = _rankingList.FindIndex(x => x.GuildKey == guildKey);

		if (index >= 0)
		{
			_rankingList.RemoveAt(index);
		}
	}
	#endregion
}
