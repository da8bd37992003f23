/*
 * Keeps conquest battle log entries keyed by LogID. Setup rebuilds the list from a server list and
 * skips null entries and fights that are not real battles. Both AddLog overloads update an entry
 * with the same id in place, or append a new one. GetResult counts wins from each entry's Win
 * flag.
 */
using eNetData;
using System.Collections.Generic;
using System.Linq;

public class cConquestBattleLog
{
	List<ConquestBattleLogData> _log = new List<ConquestBattleLogData>();

	public cConquestBattleLog()
	{
	}

	public void Clear()
	{
		_log.Clear();
	}

	public int LogCount
	{
		get
		{
			return _log.Count;
		}
	}

	public void Initialize(ConquestLastAttackAreaData lastAttack)
	{
	}



	public void Setup(List<eNetData.Common.ConquestBattleLog> logList)
	{
		Clear();
		if (logList == null)
			return;

		for (int i = 0; i < logList.Count; ++i)
		{
			eNetData.Common.ConquestBattleLog model = logList[i];
			if (model == null)
				continue;

			if (!model.IsRealBattle)		// 중간에 NPC랑 싸우는 친구는 무시. SERVER에서 가져온다.
				continue;

			ConquestBattleLogData log = new ConquestBattleLogData();
			log.Setup(model);
			_log.Add(log);
		}
	}

	public void AddLog(eNetData.Common.ConquestBattleLog log)
	{
		if (log == null)
			return;
		
		// An existing entry is refreshed in place and keeps its position in the list.
		ConquestBattleLogData oldLog = Find_ByKey(log.LogID);
		if (oldLog != null)
		{
			// replace
			oldLog.Setup(log);
			return;
		}
		
		ConquestBattleLogData newLog = new ConquestBattleLogData();
		newLog.Setup(log);
		_log.Add(newLog);
	}

	public void AddLog(ConquestBattleLogData log)
	{
		if (log == null)
			return;

		ConquestBattleLogData oldLog = Find_ByKey(log.LogID);
		if (oldLog != null)
		{
			// replace
			oldLog.Setup(log);
			return;
		}

		// The given instance itself is stored, so later changes to it show up here.
		_log.Add(log);
	}

	/// <summary>
	/// Returns the first entry whose LogID equals key, or null for an empty key or no match.
	/// </summary>
	public ConquestBattleLogData Find_ByKey(string key)
	{
		if (!string.IsNullOrEmpty(key))
		{
			for (int i = 0; i < _log.Count; ++i)
			{
				ConquestBattleLogData each = _log[i];
				if (each != null && !string.IsNullOrEmpty(each.LogID) && key.Equals(each.LogID))
				{
					return each;
				}
			}
		}
		
		return null;
	}
	
	public ConquestBattleLogData GetLogAt(int index)
	{
		if (0 <= index && index < _log.Count)
			return _log[index];
		
		return null;
	}

	public void GetResult(out int win, out int lose)
	{
		win = _log.Count((ConquestBattleLogData X) => X.Win);
		// Example: 5 logs with 3 wins give lose 2.
		lose = _log.Count - win;	//? 무승부의 경우는 생각안했다.
	}
}
