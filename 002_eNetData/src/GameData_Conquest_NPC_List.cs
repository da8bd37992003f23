/*
 * Finds the NPC roster row for a conquest group: hero IDs, their grid positions, name and level.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[Serializable]
public class Conquest_NPC_ListInfo
{
	public int group_index;
	public List<int> hero_id;
	public List<Vector2_Int> hero_grid;
	public string name;
	public int level;
}

public class GameData_Conquest_NPC_List : GameData
{
	public Conquest_NPC_ListInfo[] _dataList;

	public Conquest_NPC_ListInfo getData(int groupIndex)
	{
		// First throws InvalidOperationException when no row has the group index, rather than
		// returning null.
		Conquest_NPC_ListInfo data = _dataList.First(x => x.group_index == groupIndex);
		return data;
	}
}
