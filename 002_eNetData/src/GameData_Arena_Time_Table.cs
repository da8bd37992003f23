/*
 * Defines arena schedule rows whose start and end times are kept as strings, and looks one up by
 * arena_index.
 */
using System;

[System.Serializable]
public class Arena_Time_TableInfo
{
	public int arena_index;
	public string arena_startTime;
	public string arena_endTime;
}

public class GameData_Arena_Time_Table : GameData
{
	public Arena_Time_TableInfo[] _dataList;


	/// <summary>
	/// The first match wins; a non-positive index, a null list or no match returns null.
	/// </summary>
	public Arena_Time_TableInfo GetTime (int arenaIndex)
	{
		if (arenaIndex > 0 && _dataList != null) {
			for (int i = 0; i < _dataList.Length; i++) {
				if (_dataList [i].arena_index == arenaIndex) {

					return _dataList [i];
				}
			}

		}

		return null;
	}

}
