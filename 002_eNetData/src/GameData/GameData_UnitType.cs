using System;

/// <summary>
/// One unit type (element) row with its icon.
/// </summary>
[Serializable]
public class UnitTypeInfo
{
	public int index;
	public string icon;
}

public class GameData_UnitType : GameData
{
	public UnitTypeInfo[] _dataList;

	/// <summary>
	/// Linear scan; null when no row has the type.
	/// </summary>
	public UnitTypeInfo GetUnitTypeInfo(int unitType)
	{
		foreach (UnitTypeInfo info in _dataList)
		{
			if (info.index == unitType)
			{
				return info;
			}
		}
		return null;
	}
}
