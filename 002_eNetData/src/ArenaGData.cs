/*
 * Holds client-side arena and fair-arena state: the player's own rank records, top and friend
 * ranking lists, the invite list, and the heroes allowed in today's fair mode. The fair hero list
 * comes from a table keyed by the week type. SetWeekDayType and ResetDailyFairHero both change
 * that key and rebuild the list. Four timestamps throttle ranking requests: a Set call records
 * Time.realtimeSinceStartup on receipt, and the matching CanRecieve call allows a new request once
 * ARENA_RANK_DATA_COOLTIME seconds have passed. SetArenaTime registers the daily open windows of
 * both modes with TimeEventTimer.
 */
using System.Collections.Generic;
using UnityEngine;


public class ArenaGData : GameInfoEntity
{
	/// <summary>
	/// A value of 0 means never received or reset, and the CanRecieve checks treat that as allowed
	/// right away.
	/// </summary>
	float _lastTimeRecieved_FriendArenaRankData = 0;
	float _lastTimeRecieved_TopArenaRankData = 0;

	float _lastTimeRecieved_FriendFairRankData = 0;
	float _lastTimeRecieved_TopFairRankData = 0;

	/// <summary>
	/// Cooldown in seconds shared by all four ranking kinds.
	/// </summary>
	float ARENA_RANK_DATA_COOLTIME = 10.0f;

	/// <summary>
	/// Day index, normally 0 to 6. It is the key for the fair hero table row.
	/// </summary>
	private int _weekType = 1;
	private List<HeroSlot> _arenaFairHeroList = new List<HeroSlot>();

	public	MyAreneRankData _myArenaRankInfo = new MyAreneRankData();
	public MyAreneRankData _myArenaFairRankInfo = new MyAreneRankData();

	// Rank info UserList
	public List<UserArenaRankData> _topRankingList = new List<UserArenaRankData>();
	public List<UserArenaRankData> _arenaFairTopRankingList = new List<UserArenaRankData>();

	public List<UserArenaRankData> _arenaFriendRankingList = new List<UserArenaRankData>();
	public List<UserArenaRankData> _arenaFairFriendRankingList = new List<UserArenaRankData>();

	public List<eNetData.Common.ArenaInvite> ArenaInviteList = new List<eNetData.Common.ArenaInvite>();

	public List<eNetData.Common.ArenaInvite> GetArenaInviteList()
	{
		// The list is a public field, so it may have been set to null. A fresh empty list is put
		// back before returning.
		if (ArenaInviteList == null)
		{
			ArenaInviteList = new List<eNetData.Common.ArenaInvite>();
		}
		return ArenaInviteList;
	}

	public List<HeroSlot> ArenaFairHeroList
	{
		get {	return _arenaFairHeroList;	}
	}

	public int WeekType { get { return _weekType; }}

	public void SetWeekDayType(int day)
	{
		_weekType = day;

		// Out-of-range input falls back to 0 rather than wrapping; for example 7 becomes 0 and -1
		// becomes 0.
		if (_weekType < 0 || _weekType > 6)
			_weekType = 0;

		SetArenaFairHeroList();
	}


	public void Load()
	{
	}

	public void Reset()
	{
	}

	#region ArenaG Func

	public void ResetDailyFairHero()
	{
		// Moves to the next day with wrap-around, so 6 becomes 0. The fair deck at index 0 is
		// cleared after the new list is built.
		_weekType = (_weekType + 1) % 7;

		SetArenaFairHeroList();

		ns.Single<GameInfo>.Instance.HeroDeck.GetDeck((int)eHeroDeckType.ArenaFair, 0).Clear();
	}

	public void SetArenaFairHeroList()
	{
		// The old list is emptied first, so a missing table row or an empty hero list leaves it
		// empty.
		if (null != _arenaFairHeroList && 0 != _arenaFairHeroList.Count)
		{
			_arenaFairHeroList.Clear();
		}

		FairHeroInfo info = DbManager.Instance._data_ArenaFairHeroList.GetHeroListInfo(_weekType);
		if (null == info)
			return;
		
		List<int> heroList = info.Hero_List;
		if (null == heroList || heroList.Count < 1)
			return;

		foreach (int heroID in heroList)
		{
			HeroSlot slot = ns.Single<GameInfo>.Instance.HeroInven.all_GetHero(heroID);
			// IDs that have no slot in the hero inventory are skipped.
			if (null == slot)
				continue;
			_arenaFairHeroList.Add(slot);
		}
	}

	#endregion

	public void SetArenaTime()
	{
		// 투기장	. 
		int time_count = DbManager.Instance._data_ArenaTime._dataList.Length;
		// Each row with both a start and an end time registers a DAILY event named "Arena" plus
		// its index. Rows missing either time are skipped.
		for (int i = 0; i < time_count; ++i)
		{
			Arena_Time_TableInfo info = DbManager.Instance._data_ArenaTime._dataList[i];
			if (null == info)
				continue;

			if (string.IsNullOrEmpty(info.arena_startTime) ||
				string.IsNullOrEmpty(info.arena_endTime))
				continue;

			TimeEventTimer.Instance.AddEventTime(
				string.Format("Arena{0}", info.arena_index),
				eTimeEvent.ARENA_OPEN,
				eEventTimeType.DAILY,
				info.arena_startTime,
				info.arena_endTime);
		}


		// Same pass for fair mode, with the "ArenaFair" prefix and the ARENAFAIR_OPEN event.
		time_count = DbManager.Instance._data_ArenaFairTime._dataList.Length;
		for (int i = 0; i < time_count; ++i)
		{
			Arena_Time_TableInfo info = DbManager.Instance._data_ArenaFairTime._dataList[i];
			if (null == info)
				continue;

			if (string.IsNullOrEmpty(info.arena_startTime) ||
				string.IsNullOrEmpty(info.arena_endTime))
				continue;

			TimeEventTimer.Instance.AddEventTime(
				string.Format("ArenaFair{0}", info.arena_index),
				eTimeEvent.ARENAFAIR_OPEN,
				eEventTimeType.DAILY,
				info.arena_startTime,
				info.arena_endTime);
		}
	}

	public void SetArena(eNetData.Common.ArenaData data)
	{
		if (null == data)
			return;

		// A null argument returns early and keeps the previous record. Otherwise Setup clears the
		// record before copying.
		_myArenaRankInfo.Setup(data);
	}

	public void SetArenaFair(eNetData.Common.ArenaData data)
	{
		if (null == data)
			return;

		_myArenaFairRankInfo.Setup(data);
	}

	public void SetLastTimeRecieved_TopArenaRankData()
	{
		_lastTimeRecieved_TopArenaRankData = Time.realtimeSinceStartup;
	}

	public void ResetLastTimeRecieved_TopArenaRankData()
	{
		_lastTimeRecieved_TopArenaRankData = 0;
	}


	public void SetLastTimeRecieved_FriendArenaRankData()
	{
		_lastTimeRecieved_FriendArenaRankData = Time.realtimeSinceStartup;
	}

	public void ResetLastTimeRecieved_FriendArenaRankData()
	{
		_lastTimeRecieved_FriendArenaRankData = 0;
	}


	public void SetLastTimeRecieved_TopFairRankData()
	{
		_lastTimeRecieved_TopFairRankData = Time.realtimeSinceStartup;
	}

	public void ResetLastTimeRecieved_TopfairRankData()
	{
		_lastTimeRecieved_TopFairRankData = 0;
	}


	public void SetLastTimeRecieved_FriendFairRankData()
	{
		_lastTimeRecieved_FriendFairRankData = Time.realtimeSinceStartup;
	}

	public void ResetLastTimeRecieved_FriendFairRankData()
	{
		_lastTimeRecieved_FriendFairRankData = 0;
	}


	public bool CanRecieve_TopArenaRankData()
	{
		if (_lastTimeRecieved_TopArenaRankData == 0f)
		{
			return true;
		}
		else
		{
			// Example: received at 100.0 s. At 108.5 s this returns false; at 110.0 s it returns
			// true.
			if (Time.realtimeSinceStartup - _lastTimeRecieved_TopArenaRankData >= ARENA_RANK_DATA_COOLTIME)
			{
				return true;
			}
		}

		return false;
	}

	public bool CanRecieve_FriendArenaRankData()
	{
		if (_lastTimeRecieved_FriendArenaRankData == 0f)
		{
			return true;
		}
		else
		{
			if (Time.realtimeSinceStartup - _lastTimeRecieved_FriendArenaRankData >= ARENA_RANK_DATA_COOLTIME)
			{
				return true;
			}
		}

		return false;
	}


	public bool CanRecieve_TopFairRankData()
	{
		if (_lastTimeRecieved_TopFairRankData == 0f)
		{
			return true;
		}
		else
		{
			if (Time.realtimeSinceStartup - _lastTimeRecieved_TopFairRankData >= ARENA_RANK_DATA_COOLTIME)
			{
				return true;
			}
		}

		return false;
	}

	public bool CanRecieve_FriendFairRankData()
	{
		if (_lastTimeRecieved_FriendFairRankData == 0f)
		{
			return true;
		}
		else
		{
			if (Time.realtimeSinceStartup - _lastTimeRecieved_FriendFairRankData >= ARENA_RANK_DATA_COOLTIME)
			{
				return true;
			}
		}

		return false;
	}

}
