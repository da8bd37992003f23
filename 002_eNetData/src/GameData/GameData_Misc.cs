/*
 * Five table pairs, each a serializable row class whose only field is an int index and a GameData
 * subclass holding those rows in a _dataList array; none of them has a lookup method, so callers
 * scan _dataList themselves.
 */
using System;

// Tables that DbManager loads but that nothing reads a row of yet.

[Serializable]
public class Map_GroupInfo
{
	public int index;
}

public class GameData_Map_Group : GameData
{
	/// <summary>
	/// Nothing here sorts the rows or checks that index values are unique.
	/// </summary>
	public Map_GroupInfo[] _dataList;
}

[Serializable]
public class NPCSkillInfo
{
	public int index;
}

public class GameData_NPCSkill : GameData
{
	public NPCSkillInfo[] _dataList;
}

[Serializable]
public class TerritoryMarketInfo
{
	public int index;
}

public class GameData_TerritoryMarket : GameData
{
	public TerritoryMarketInfo[] _dataList;
}

[Serializable]
public class TitleInfo
{
	public int index;
}

public class GameData_Title : GameData
{
	public TitleInfo[] _dataList;
}

[Serializable]
public class Single_Fortress_TableInfo
{
	public int index;
}

public class GameData_Single_Fortress_Table : GameData
{
	public Single_Fortress_TableInfo[] _dataList;
}
