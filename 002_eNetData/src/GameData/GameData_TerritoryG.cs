using System;

/// <summary>
/// One territory building: its name, art and the user level that opens it.
/// </summary>
[Serializable]
public class StructureInfo
{
	public int Index;
	public string Name;
	public string ImageName;
	public string OffImageName;
	public int UserLevel;
	/// <summary>
	/// 1 marks a building that is not yet open.
	/// </summary>
	public int IsOutput;
}

public class GameData_TerritoryG : GameData
{
	public StructureInfo[] _dataList;

	/// <summary>
	/// Linear scan by building index; null when no row has it.
	/// </summary>
	public StructureInfo GetStructureInfo(int index)
	{
		foreach (StructureInfo info in _dataList)
		{
			if (info.Index == index)
			{
				return info;
			}
		}
		return null;
	}
}
