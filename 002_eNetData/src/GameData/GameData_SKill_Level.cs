using System;

/// <summary>
/// The gold one skill level costs.
/// </summary>
[Serializable]
public class SKill_LevelInfo
{
	public int level;
	public int requireGold;
}

public class GameData_SKill_Level : GameData
{
	public SKill_LevelInfo[] _dataList;

	/// <summary>
	/// Linear scan; null when no row is for the level.
	/// </summary>
	public SKill_LevelInfo GetData(int level)
	{
		foreach (SKill_LevelInfo info in _dataList)
		{
			if (info.level == level)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// The highest level in the table, 0 when it is empty.
	/// </summary>
	public int GetMaxLevel()
	{
		int max = 0;
		foreach (SKill_LevelInfo info in _dataList)
		{
			if (max < info.level)
			{
				max = info.level;
			}
		}
		return max;
	}
}
