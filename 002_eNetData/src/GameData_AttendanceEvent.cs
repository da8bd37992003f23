/*
 * Lists attendance reward rows. GetDataByIndex reads by array position, not by the day field, and
 * returns null outside 0 to Length - 1.
 */
using System;

[System.Serializable]
public class AttendanceEventInfo
{
	public int day;
	public string description;
	public int reward_type;
	public int reward_value;
	public int service_code;
	public int service_value;
}

public class GameData_AttendanceEvent : GameData
{
	public AttendanceEventInfo[] _dataList;


	public AttendanceEventInfo GetDataByIndex (int index)
	{
		if (0 <= index && index < _dataList.Length) {
			return _dataList [index];
		}

		return null;
	}
}
