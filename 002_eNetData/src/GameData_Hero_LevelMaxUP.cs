/*
 * Holds level-max-up rows keyed by grade and use count. GetInfo scans them in order and returns
 * the first row that matches both, or null.
 */
using System;
using UnityEngine;

[Serializable]
public class Hero_LevelMaxUPInfo
{
	public int  grade;
	public int  count;
	public int  probability;
	public int  price;
}

public class GameData_Hero_LevelMaxUP : GameData
{
	public Hero_LevelMaxUPInfo[]    _dataList;

	/// <summary>
	/// 등급과 사용횟수로 정보 얻기
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="maxGrade">Max grade.</param>
	/// <param name="count">Count.</param>
	public Hero_LevelMaxUPInfo GetInfo(int maxGrade, int count)
	{
		// A zero or negative grade or count returns null without scanning.
		if(maxGrade > 0 && count > 0)
		{
			for(int i = 0; i < _dataList.Length; ++i)
			{
				Hero_LevelMaxUPInfo info = _dataList[i];
				if(info.grade == maxGrade && info.count == count)
				{
					return info;
				}
			}
		}
		return null;
	}
}
