using System;

// Rows of tables declared in their own GameData_*.cs files.

/// <summary>
/// One achievement: what it counts, the value that completes it, how often it resets, and the
/// achievement that must be claimed before it.
/// </summary>
[Serializable]
public class AchievementInfo
{
	public int achievement_id;
	public int achievement_type;
	public int achievement_check_type;
	public int achievement_reset_type;
	public int achievement_value;
	public int require_achievement;
}

[Serializable]
public class ArenaRewardInfo
{
	public int index;
}

/// <summary>
/// One conquest buff and the range of held areas it is given for.
/// </summary>
[Serializable]
public class BuffInfo
{
	public string BuffName_StringKey;
	public string BuffDiscription_StringKey;
	public int Require_Area;
	public int Require_Area_Max;
}

[Serializable]
public class BuildingInfo
{
	public int Index;
	public string Name;
}

[Serializable]
public class FormationInfo
{
	public int Index;
}
