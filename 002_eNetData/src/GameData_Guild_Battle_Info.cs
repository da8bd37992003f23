/*
 * Holds guild battle info rows whose fields, even index and step, are stored as strings.
 */
using System;

[Serializable]
public class Guild_Battle_InfoInfo
{
	public string index;
	public string step;
	public string reawrd_battle_point;
	public string name;
}

public class GameData_Guild_Battle_Info : GameData
{
	public Guild_Battle_InfoInfo[] _dataList;
}
