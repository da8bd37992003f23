/*
 * Holds fortress rows whose fields, including the ones named like costs and grade, are all stored
 * as strings. No lookups are defined.
 */
using System;

[Serializable]
public class FortressInfo
{
	public string index;
	public string name;
	public string grade;
	public string age;
	public string buytype;
	public string buycost;
	public string team_cost;
	public string team_food;
	public string image;
	public string map;
}

public class GameData_Fortress : GameData
{
	public FortressInfo[] _dataList;
}
