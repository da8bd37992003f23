/*
 * Holds the player's own conquest rank and five cached ranking lists, and limits how often each
 * list may be requested again. Each list has one timestamp slot, indexed by eList. Callers check
 * CanRecieve_ for a list before requesting it and call SetLastTimeRecieved_ once it arrives. Clear
 * empties the rank and every list and zeroes every timestamp, so each list can be requested at
 * once.
 */
using System.Collections.Generic;
using eNetData.Common;
using UnityEngine;

/// <summary>
/// One row of a conquest ranking list.
/// </summary>
public class UserConquestRankData
{
	public int Rank { get; private set; }
	public int Score { get; private set; }
	public string GameId { get; private set; }
	public string Name { get; private set; }

	public void Setup(RankData data)
	{
		if (data == null)
		{
			return;
		}
		// When data is null, the earlier values are kept. A null id or name becomes an empty
		// string, so readers need no null check.
		Rank = (int)data.Rank;
		Score = data.Score;
		GameId = data.GameID ?? string.Empty;
		Name = data.Name ?? string.Empty;
	}
}

/// <summary>
/// The player's own conquest rank and the cached ranking lists. A list may be asked for again
/// only RANK_DATA_COOLTIME seconds (real time) after it was last received.
/// </summary>
public class ConquestRank
{
	const float RANK_DATA_COOLTIME = 10.0f;

	/// <summary>
	/// Count must stay last, because its value is the number of lists and sets the size of the
	/// timestamp array; a new list goes before it.
	/// </summary>
	enum eList { Competitor, Friend, Top, PastTop, MiniMumCompetitor, Count }

	private MyConquestRankData _myRankInfo = new MyConquestRankData();
	/// <summary>
	/// A slot of 0 means the list has not been received.
	/// </summary>
	private float[] _lastTimeRecieved = new float[(int)eList.Count];

	public MyConquestRankData MyRankInfo { get { return _myRankInfo; } }
	public List<UserConquestRankData> CompetitorRankDataList { get; private set; }
	public List<UserConquestRankData> FriendRankDataList { get; private set; }
	public List<UserConquestRankData> TopRankDataList { get; private set; }
	public List<UserConquestRankData> PastTopRankDataList { get; private set; }
	public List<UserConquestRankData> MiniMumCompetitorRankDataList { get; private set; }

	public ConquestRank()
	{
		// The lists are created only here and are cleared rather than replaced elsewhere in this
		// class, so a list reference held by a caller stays in use.
		CompetitorRankDataList = new List<UserConquestRankData>();
		FriendRankDataList = new List<UserConquestRankData>();
		TopRankDataList = new List<UserConquestRankData>();
		PastTopRankDataList = new List<UserConquestRankData>();
		MiniMumCompetitorRankDataList = new List<UserConquestRankData>();
	}

	public void Clear()
	{
		_myRankInfo.Clear();
		CompetitorRankDataList.Clear();
		FriendRankDataList.Clear();
		TopRankDataList.Clear();
		PastTopRankDataList.Clear();
		MiniMumCompetitorRankDataList.Clear();
		ResetLastTimeRecived_AllRankData();
	}

	/// <summary>
	/// The past season's rank is kept by the reward data; here only the player's current rank.
	/// </summary>
	public void Setup(ConquestData data, RankData prevSeason)
	{
		_myRankInfo.Setup(data);
	}

	private bool CanRecieve(eList list)
	{
		float last = _lastTimeRecieved[(int)list];
		// For example, a list received at 100 s is refused at 105 s and allowed at 110 s. A
		// receipt stamped at exactly 0 s counts as never received.
		return last == 0f || Time.realtimeSinceStartup - last >= RANK_DATA_COOLTIME;
	}

	private void SetLastTimeRecieved(eList list)
	{
		// This uses real time since startup, so the game's time scale does not stretch the
		// cooldown.
		_lastTimeRecieved[(int)list] = Time.realtimeSinceStartup;
	}

	public bool CanRecieve_CompetitorRankData() { return CanRecieve(eList.Competitor); }
	public bool CanRecieve_FriendRankData() { return CanRecieve(eList.Friend); }
	public bool CanRecieve_TopRankData() { return CanRecieve(eList.Top); }
	public bool CanRecieve_PastTopRankData() { return CanRecieve(eList.PastTop); }
	public bool CanRecieve_MiniMumCompetitorRankData() { return CanRecieve(eList.MiniMumCompetitor); }

	public void SetLastTimeRecieved_CompetitorRankData() { SetLastTimeRecieved(eList.Competitor); }
	public void SetLastTimeRecieved_FriendRankData() { SetLastTimeRecieved(eList.Friend); }
	public void SetLastTimeRecieved_TopRankData() { SetLastTimeRecieved(eList.Top); }
	public void SetLastTimeRecieved_PastTopRankData() { SetLastTimeRecieved(eList.PastTop); }
	public void SetLastTimeRecieved_MiniMumCompetitorRankData() { SetLastTimeRecieved(eList.MiniMumCompetitor); }

	public void ResetLastTimeRecived_AllRankData()
	{
		// Zeroing every slot makes each CanRecieve_ call return true again.
		for (int i = 0; i < _lastTimeRecieved.Length; ++i)
		{
			_lastTimeRecieved[i] = 0f;
		}
	}
}
