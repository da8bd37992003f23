/*
 * Caches guild raid state on the client: the raid records, a per-raid damage ranking, the raid
 * day's start time and a hero deck with its editing helper. Setup and SetRaid merge server records
 * by GuildRaidIndex, and every merge rebuilds that raid's ranking through SetRank. Ranking reads
 * go through a key chosen with SetRankKey, so GetRank and CurrentRankCount answer for that one
 * raid. NeedResetData reports when the cache should be refetched, and Reset empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using eNetData.Common;
public class GuildRaidInfo : GameInfoEntity
{
	private int _currentRankKey = 0;
	private long _startTime = 0;
	private long _lastResetTime = 0;
	private List<GuildRaidData> _raidList = new List<GuildRaidData>();
	private Dictionary<int, List<GuildRaidRank>> _rankDic = new Dictionary<int, List<GuildRaidRank>>();
	private GuildRaidDeckSetting _heroDeckSetting = new GuildRaidDeckSetting();
	private InventoryDeck _heroDeck = new InventoryDeck();
	public long	StartTime  { get { return _startTime; } }
	public long NextStartTime { get { return StartTime + 86400L; } }
	/// <summary>
	/// True when nothing was loaded yet, when 600 or more server-time units have passed since the
	/// last Setup, or once NextStartTime (StartTime plus 86400) is reached.
	/// </summary>
	public bool NeedResetData
	{
		get
		{
			var curTime = GameServer.Instance.CurrentServerTime();
			if(_lastResetTime == 0 || _lastResetTime + 600 <= curTime)
				return true;

			if(NextStartTime <= curTime)
				return true;

			return false;
		}
	}
	public GuildRaidDeckSetting HeroDeckSetting { get { return _heroDeckSetting; } }
	public InventoryDeck HeroDeck { get { return _heroDeck; } }

	/// <summary>
	/// Binds the deck setting to _heroDeck, so HeroDeckSetting.Save writes the edits into HeroDeck
	/// itself.
	/// </summary>
	public void Initialize()
	{
		_heroDeck.Clear();
		_heroDeckSetting.SetOriginalDeck(_heroDeck);
	}
	public void Setup(List<GuildRaidData> raidList, long startTime)
	{
		if(raidList != null && raidList.Count > 0)
		{
			foreach(var data in raidList)
			{
				SetRaid(data);
			}
		}
		_startTime = startTime;
		_lastResetTime = GameServer.Instance.CurrentServerTime();
	}
	public GuildRaidData GetRaid(int raidIndex)
	{
		return _raidList.Find((x) => { return x.GuildRaidIndex == raidIndex; });
	}

	public void SetRaid(GuildRaidData raid)
	{
		var index = _raidList.FindIndex((x) => { return x.GuildRaidIndex == raid.GuildRaidIndex; });
		if(index >= 0)
		{
			_raidList[index] = raid;
		}
		else
		{
			_raidList.Add(raid);
		}

		SetRank(raid);
	}

	public int GetPlayCount(int raidIndex, string gameID)
	{
		var raid = GetRaid(raidIndex);
		if(raid == null)
			return 0;
		// Counts only this player's results whose DayStartTime matches the current StartTime, that
		// is, plays in the current raid day.
		var playList = raid.ResultList.FindAll((x) => { return x.GameID == gameID && x.DayStartTime == StartTime; });
		if(playList == null)
			return 0;

		return playList.Count;
	}
	/// <summary>
	/// Sums TotalDamage per GameID and sorts from highest to lowest. Example: results A 100, B 50,
	/// A 30 become A 130, then B 50.
	/// </summary>
	private void SetRank(GuildRaidData raid)
	{
		if(!_rankDic.ContainsKey(raid.GuildRaidIndex))
			_rankDic.Add(raid.GuildRaidIndex, new List<GuildRaidRank>());
		else
			_rankDic[raid.GuildRaidIndex].Clear();

		foreach(var value in raid.ResultList)
		{
			var result = value;
			var rankData = _rankDic[raid.GuildRaidIndex].Find((x)=> { return x.GameID == result.GameID; });
			if(rankData == null)
			{
				rankData = new GuildRaidRank(){GameID = result.GameID};
				_rankDic[raid.GuildRaidIndex].Add(rankData);
			}
			rankData.TotalDamage += result.TotalDamage;
		}

		_rankDic[raid.GuildRaidIndex].Sort((x, y)=>{
			if(x.TotalDamage < y.TotalDamage)
				return 1;
			else if (x.TotalDamage > y.TotalDamage)
				return -1;
			return 0;
		});
	}

	public void SetRankKey(int guildRaidIndex)
	{
		_currentRankKey = guildRaidIndex;
	}

	public GuildRaidRank GetRank(int index)
	{
		// Index must be non-negative; past the end, or with no ranking for the selected key, the
		// result is null.
		if(_rankDic.ContainsKey(_currentRankKey) && index < _rankDic[_currentRankKey].Count )
		{
			return _rankDic[_currentRankKey][index];
		}

		return null;
	}
	public int CurrentRankCount
	{ 
		get
		{
			if(_rankDic.ContainsKey(_currentRankKey))
			{
				return _rankDic[_currentRankKey].Count;
			}

			return 0;
		}
	}
	public int GetRankCount(int guildRaidIndex)
	{
		if(!_rankDic.ContainsKey(guildRaidIndex))
			return 0;

		return _rankDic[guildRaidIndex].Count;
	}

	public void Reset()
	{
		_raidList.Clear();
		_rankDic.Clear();
		_heroDeck.Clear();
		_currentRankKey = 0;
		_startTime = 0;
		_lastResetTime = 0;
	}
}
