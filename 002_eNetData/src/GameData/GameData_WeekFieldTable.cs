using System;

/// <summary>
/// The mini field opened on one day of the week.
/// </summary>
[Serializable]
public class WeekFieldTableInfo
{
	public int day;
	public int fieldindex;
	public string name;
	public string string_sub;
}

public class GameData_WeekFieldTable : GameData
{
	public WeekFieldTableInfo[] _dataList;

	/// <summary>
	/// Linear scan; null when no row is for the day.
	/// </summary>
	public WeekFieldTableInfo getDataByDay(int day)
	{
		foreach (WeekFieldTableInfo info in _dataList)
		{
			if (info.day == day)
			{
				return info;
			}
		}
		return null;
	}
}
