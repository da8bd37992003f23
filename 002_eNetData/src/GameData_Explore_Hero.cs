/*
 * Maps a hero level score to a reward count; no lookups are defined.
 */
using System;
using UnityEngine;

[Serializable]
public class Explore_HeroInfo
{
	public int hero_level_score;
	public int reward_count;
}

public class GameData_Explore_Hero : GameData
{
	public Explore_HeroInfo[] _dataList;
}
