/*
 * Maps a battle end condition to its mission name row by comparing the enum's integer value with
 * type; returns the first match, or null.
 */
using System;

[System.Serializable]
public class ClearMissionTableInfo
{
	public int type;
	public string name;
}

public class GameData_ClearMissionTable : GameData
{
	public ClearMissionTableInfo[] _dataList;


	public ClearMissionTableInfo GetData (BattleEndCondition clearMissionType)
	{
		ClearMissionTableInfo info = null;

		foreach (ClearMissionTableInfo item in _dataList) {
			if (item.type == (int)clearMissionType) {
				info = item;
				break;
			}
		}

		return info;
	}
}
