using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Progress of one achievement row; RequireAchievement is the row that must be claimed first.
/// </summary>
public class AchievementData
{
	private AchievementInfo _info;

	public AchievementData(AchievementInfo info)
	{
		_info = info;
	}

	public int Value { get; set; }
	public bool IsCompleted { get; set; }
	public bool IsGetReward { get; set; }
	public AchievementData RequireAchievement { get; set; }

	public AchievementInfo GetInfo()
	{
		return _info;
	}

	public bool IsNull()
	{
		return _info == null;
	}

	/// <summary>
	/// Sets the progress; the achievement is completed once it reaches the row's goal value.
	/// </summary>
	public void SetValue(int value)
	{
		Value = value;
		IsCompleted = (_info != null && value >= _info.achievement_value);
	}

	public void Reset()
	{
		Value = 0;
		IsCompleted = false;
		IsGetReward = false;
	}
}

/// <summary>
/// Achievements from the achievement table, one list per reset type (daily, weekly, normal). The
/// table is read on first use, once it has been loaded.
/// </summary>
public class Achievement : GameInfoEntity
{
	private Dictionary<eAchieveResetType, List<AchievementData>> _lists = new Dictionary<eAchieveResetType, List<AchievementData>>();
	private bool _loaded = false;
	private float _lastGetRewardTime = 0f;

	private void Load()
	{
		if (_loaded || DbManager.Instance == null || DbManager.Instance._data_achievement == null ||
			DbManager.Instance._data_achievement._dataList == null)
		{
			return;
		}

		Dictionary<int, AchievementData> byID = new Dictionary<int, AchievementData>();
		foreach (AchievementInfo info in DbManager.Instance._data_achievement._dataList)
		{
			AchievementData data = new AchievementData(info);
			byID[info.achievement_id] = data;
			GetListOf((eAchieveResetType)info.achievement_reset_type).Add(data);
		}
		foreach (AchievementData data in byID.Values)
		{
			AchievementData require;
			if (byID.TryGetValue(data.GetInfo().require_achievement, out require))
			{
				data.RequireAchievement = require;
			}
		}
		_loaded = true;
	}

	private List<AchievementData> GetListOf(eAchieveResetType type)
	{
		List<AchievementData> list;
		if (!_lists.TryGetValue(type, out list))
		{
			list = new List<AchievementData>();
			_lists.Add(type, list);
		}
		return list;
	}

	public List<AchievementData> GetList(eAchieveResetType type)
	{
		Load();
		return GetListOf(type);
	}

	private bool HasReward(eAchieveResetType type)
	{
		foreach (AchievementData data in GetList(type))
		{
			if (data.IsCompleted && !data.IsGetReward)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasDailyReward() { return HasReward(eAchieveResetType.TYPE_DAILY); }
	public bool HasWeeklyReward() { return HasReward(eAchieveResetType.TYPE_WEEKLY); }
	public bool HasNormalReward() { return HasReward(eAchieveResetType.TYPE_NORMAL); }

	/// <summary>
	/// Achievements of check type 1 track a current value (gold held, arena grade) rather than a
	/// running count, so the value replaces their progress.
	/// </summary>
	private void SetCurrentValue(eAchievementType type, int value)
	{
		Load();
		foreach (List<AchievementData> list in _lists.Values)
		{
			foreach (AchievementData data in list)
			{
				AchievementInfo info = data.GetInfo();
				if (info.achievement_type == (int)type && info.achievement_check_type == 1)
				{
					data.SetValue(value);
				}
			}
		}
	}

	public void event_Gold(int gold)
	{
		SetCurrentValue(eAchievementType.TYPE_GET_GOLD, gold);
	}

	public void event_ArenaGrade(int grade)
	{
		SetCurrentValue(eAchievementType.TYPE_RANK_GRADE, grade);
	}

	public void SetLastGetRewardTime()
	{
		_lastGetRewardTime = Time.realtimeSinceStartup;
	}

	public void Reset()
	{
		foreach (List<AchievementData> list in _lists.Values)
		{
			foreach (AchievementData data in list)
			{
				data.Reset();
			}
		}
		_lastGetRewardTime = 0f;
	}
}
