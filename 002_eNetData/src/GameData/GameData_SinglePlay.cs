using System;
using System.Collections.Generic;

/// <summary>
/// A fixed single-play team: hero ids with the grade and level at the same position.
/// </summary>
[Serializable]
public class SinglePlayNPCInfo_Base
{
	public int index;
	public string name;
	public List<int> hero_id;
	public List<int> hero_grade;
	public List<int> hero_level;
}

public class GameData_SinglePlayNPC : GameData
{
	public SinglePlayNPCInfo_Base[] _dataList;

	/// <summary>
	/// Linear scan; null when no row has the index.
	/// </summary>
	public SinglePlayNPCInfo_Base GetInfo(int index)
	{
		foreach (SinglePlayNPCInfo_Base info in _dataList)
		{
			if (info.index == index)
			{
				return info;
			}
		}
		return null;
	}
}

[Serializable]
public class SinglePlay_RewardInfo
{
	public int index;
}

public class GameData_SinglePlay_Reward : GameData
{
	public SinglePlay_RewardInfo[] _dataList;
}

/// <summary>
/// One tower floor: its clear condition, map, enemy civilization and enemy NPCs.
/// </summary>
[Serializable]
public class SinglePlay_BabelInfo
{
	public int index;
	public BattleEndCondition Clear_Mission;
	public int Clear_Value;
	public int Map_index;
	public deprecated.eCivilizationType civilization;
	public List<int> hero_id;
	public List<Vector2_Int> Hero_Grid;
	public List<Vector2_Int> User_Hero_Grid;
	/// <summary>
	/// Gold dropped on the floor: minimum and maximum.
	/// </summary>
	public List<int> Gold_MinMax;
	/// <summary>
	/// The enemy (1-based) that speaks the floor's opening line.
	/// </summary>
	public int Dialogue_Hero_num;
	public string Dialogue;
}

public class GameData_SinglePlay_Babel : GameData
{
	public SinglePlay_BabelInfo[] _dataList;

	/// <summary>
	/// Rows are in floor order: floor n is GetInfo(n - 1).
	/// </summary>
	public SinglePlay_BabelInfo GetInfo(int index)
	{
		return _dataList[index];
	}
}

/// <summary>
/// One tower NPC: the hero, its grade and its base stats.
/// </summary>
[Serializable]
public class SinglePlay_NPC_BabelInfo
{
	public int index;
	public int hero_id;
	public int hero_grade;
	public int basestrength;
	public int basecarisma;
	public string strengthtype;
	public string carismatype;
}

public class GameData_SinglePlay_NPC_Babel : GameData
{
	public SinglePlay_NPC_BabelInfo[] _dataList;

	/// <summary>
	/// Linear scan; null when no row has the index.
	/// </summary>
	public SinglePlay_NPC_BabelInfo Get_NPC_Data(int index)
	{
		foreach (SinglePlay_NPC_BabelInfo info in _dataList)
		{
			if (info.index == index)
			{
				return info;
			}
		}
		return null;
	}
}
