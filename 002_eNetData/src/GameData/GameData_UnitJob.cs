using System;

/// <summary>
/// One job row. Rows are in job order: job n is _dataList[n - 1].
/// </summary>
[Serializable]
public class UnitJobInfo
{
	public int index;
}

public class GameData_UnitJob : GameData
{
	public UnitJobInfo[] _dataList;
}
