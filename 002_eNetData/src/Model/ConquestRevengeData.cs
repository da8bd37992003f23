using System;
using System.Collections.Generic;

/// <summary>
/// An area lost to an attacker that can be won back until EndTime (server time).
/// </summary>
public class ConquestRevengeAreaData
{
	public const long REVENGE_TIME = 3600L;

	private ConquestAreaData _area;
	private string _revengeKey;
	private long _endTime;

	public ConquestRevengeAreaData(ConquestAreaData area, string revengeKey, long lostTime)
	{
		_area = area;
		_revengeKey = revengeKey;
		_endTime = lostTime + REVENGE_TIME;
	}

	public ConquestAreaData Area { get { return _area; } }
	public string RevengeKey { get { return _revengeKey; } }
	public long EndTime { get { return _endTime; } }

	public bool IsEmpty()
	{
		return _area == null || _area.IsEmpty();
	}
}

/// <summary>
/// The areas open to revenge, by area id; Update drops those whose time has run out.
/// </summary>
public class ConquestRevengeData
{
	private cConquestMapData _map;
	private Dictionary<int, ConquestRevengeAreaData> _areaList = new Dictionary<int, ConquestRevengeAreaData>();

	public void Initialize(cConquestMapData map)
	{
		_map = map;
	}

	public Dictionary<int, ConquestRevengeAreaData> AreaList { get { return _areaList; } }
	public int RevengeAreaCount { get { return _areaList.Count; } }

	public void Clear()
	{
		_areaList.Clear();
	}

	/// <summary>
	/// Defences the player lost, not yet won back, and still inside the revenge time.
	/// </summary>
	public void Setup(List<eNetData.Common.ConquestBattleLog> logList)
	{
		Clear();
		if (logList == null)
		{
			return;
		}
		foreach (eNetData.Common.ConquestBattleLog log in logList)
		{
			if (log != null && !log.Win && !log.Revenge &&
				GameServer.Instance.GetRemainedTime(log.TimeTS + ConquestRevengeAreaData.REVENGE_TIME) > 0)
			{
				Add(log.MapID, log.LogID, log.TimeTS);
			}
		}
	}

	/// <summary>
	/// syncTicks is the lobby's time of the loss in DateTime ticks; server time is in seconds
	/// since 1970.
	/// </summary>
	public void AddArea(int areaID, string revengeKey, long syncTicks)
	{
		Add(areaID, revengeKey, (syncTicks - new DateTime(1970, 1, 1).Ticks) / TimeSpan.TicksPerSecond);
	}

	private void Add(int areaID, string revengeKey, long lostTime)
	{
		ConquestAreaData area = (_map != null) ? _map.GetArea(areaID) : null;
		if (area != null)
		{
			_areaList[areaID] = new ConquestRevengeAreaData(area, revengeKey, lostTime);
		}
	}

	public void RemoveArea(int areaID)
	{
		_areaList.Remove(areaID);
	}

	public bool HasArea(int areaID)
	{
		return _areaList.ContainsKey(areaID);
	}

	public ConquestRevengeAreaData FindArea(int areaID)
	{
		ConquestRevengeAreaData area;
		return _areaList.TryGetValue(areaID, out area) ? area : null;
	}

	public void Update()
	{
		if (_areaList.Count == 0)
		{
			return;
		}
		List<int> expired = null;
		foreach (KeyValuePair<int, ConquestRevengeAreaData> pair in _areaList)
		{
			if (GameServer.Instance.GetRemainedTime(pair.Value.EndTime) <= 0)
			{
				if (expired == null)
				{
					expired = new List<int>();
				}
				expired.Add(pair.Key);
			}
		}
		if (expired != null)
		{
			foreach (int areaID in expired)
			{
				_areaList.Remove(areaID);
			}
		}
	}
}

/// <summary>
/// The area of the last lost attack: it can be attacked again with the same match for one hour.
/// </summary>
public class ConquestLastAttackAreaData
{
	public const long LAST_ATTACK_TIME = 3600L;

	private int _areaID = 0;
	private string _areaKey = null;
	private long _timeTS = 0;

	public int AreaID { get { return _areaID; } }
	public string AreaKey { get { return _areaKey; } }
	public long TimeTS { get { return _timeTS; } }

	public bool HasData()
	{
		return _areaID > 0;
	}

	public void SetData(int areaID, string areaKey, long timeTS)
	{
		_areaID = areaID;
		_areaKey = areaKey;
		_timeTS = timeTS;
	}

	public void ClearData()
	{
		SetData(0, null, 0);
	}

	public bool CheckLastAttackArea(int areaID)
	{
		return HasData() && _areaID == areaID;
	}

	public void checkTimeIsOverOneHour()
	{
		if (HasData() && GameServer.Instance.GetRemainedTime(_timeTS + LAST_ATTACK_TIME) <= 0)
		{
			ClearData();
		}
	}
}
