/*
 * Holds explore reward rows of type, index, value and chance; no lookups are defined.
 */
using System;
using UnityEngine;

[Serializable]
public class Explore_RewardInfo
{
	public int index;
	public int reward_type;
	public int reward_index;
	public int reward_value;
	public int chance;
}

public class GameData_Explore_Reward : GameData
{
	public Explore_RewardInfo[] _dataList;
}
