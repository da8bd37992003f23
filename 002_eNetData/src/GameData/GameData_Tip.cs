using System;
using UnityEngine;

/// <summary>
/// One loading tip, shown through its string key.
/// </summary>
[Serializable]
public class TipInfo
{
	public int index;
	public string Tip_StringKey;
}

public class GameData_Tip : GameData
{
	public TipInfo[] _dataList;

	public TipInfo GetRandomTip()
	{
		return _dataList[UnityEngine.Random.Range(0, _dataList.Length)];
	}
}
