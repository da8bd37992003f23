/*
 * Maps a time-control type to a time value; GetTime returns the first match's time, or 0 for a
 * non-positive type, a null list or no match.
 */
using System;

[System.Serializable]
public class Arena_TimeControlTableInfo
{
	public int type;
	public int time;
}

public class GameData_Arena_TimeControlTable : GameData
{
	public Arena_TimeControlTableInfo[] _dataList;


	public int GetTime (int type)
	{
		if (type > 0 && _dataList != null) {
			for (int i = 0; i < _dataList.Length; i++) {
				if (_dataList [i].type == type) {
					return _dataList [i].time;
				}
			}
		}
		return 0;
	}
}
