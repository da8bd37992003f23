using System;

/// <summary>
/// What one VIP level allows: reset and purchase counts.
/// </summary>
[Serializable]
public class Vip_TableInfo
{
	public int level;
	public int skillPoint;
	public int skillpoint_max;
	public int HeroBuy;
	public int HeroPersuade_Reset;
	public int conquest_mission_reset;
	public int dungeon_playcountreset;
	public int shop_reset;
}

public class GameData_Vip_Table : GameData
{
	public Vip_TableInfo[] _dataList;

	/// <summary>
	/// Linear scan; null when no row is for the level.
	/// </summary>
	public Vip_TableInfo GetData(int level)
	{
		foreach (Vip_TableInfo info in _dataList)
		{
			if (info.level == level)
			{
				return info;
			}
		}
		return null;
	}
}
