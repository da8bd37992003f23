using System;
using eNetData.Common;

/// <summary>
/// One achievement mission: its goal, the value that completes it, and its reward.
/// </summary>
[Serializable]
public class MissionAchieveInfo
{
	public int index;
	public int achieve_id;
	public int achieve_type;
	public int level;
	public int group;
	public string name;
	public string info;
	public string icon;
	public eGoalType goal;
	public int goal_value;
	public int reward_value1;
}

public class GameData_MissionAchieve : GameData
{
	public MissionAchieveInfo[] _dataList;
}

/// <summary>
/// One daily, weekly or monthly mission.
/// </summary>
[Serializable]
public class MissionTimeInfo
{
	public int index;
	public int group;
	public string name;
	public string info;
	public string icon;
	public eTimeType time;
	public eGoalType goal;
	public int goal_value;
	public ePlaceType place_type;
	public int reward_exp;
	public int reward_value1;
}

public class GameData_MissionTime : GameData
{
	public MissionTimeInfo[] _dataList;
}

/// <summary>
/// One event mission.
/// </summary>
[Serializable]
public class MissionEventInfo
{
	public int index;
	public eMissionEventGoalType goal;
	public int goal_value;
}

public class GameData_MissionEvent : GameData
{
	public MissionEventInfo[] _dataList;
}
