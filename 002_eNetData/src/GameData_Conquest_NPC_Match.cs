/*
 * Holds conquest NPC match rows that pair an area count and chance with a min–max match group
 * range.
 */
using System;
using UnityEngine;

[Serializable]
public class Conquest_NPC_MatchInfo
{
	public int area_count;
	public int chance;
	public int match_group_min;
	public int match_group_max;
}

public class GameData_Conquest_NPC_Match : GameData
{
	public Conquest_NPC_MatchInfo[] _dataList;
}
