/*
 * Holds star-up rows keyed by grade and count. GetInfo returns the first row whose grade equals
 * maxGrade and whose count equals curGrade, or null when none matches.
 */
using System;
using UnityEngine;

[Serializable]
public class Hero_StarUpInfo
{
	public int          grade;
	public int          count;
	public int          probability;
	public int          price;
	public int          cash_price;
	public int          resource1_count;
	public int          resource2_count;
	public int          resource3_count;
	public int          resource4_count;
	public int          resource5_count;
	public int          rate_add;
	public int          rate_add_cash;
}

public class GameData_Hero_StarUp : GameData
{
	public Hero_StarUpInfo[]    _dataList;

	/// <summary>
	/// 등급과 상승횟수로 정보 얻기
	/// </summary>
	/// <returns>The info.</returns>
	/// <param name="maxGrade">Max grade.</param>
	/// <param name="curGrade">Cur grade.</param>
	public Hero_StarUpInfo GetInfo(int maxGrade, int curGrade)
	{
		for(int i = 0; i < _dataList.Length; ++i)
		{
			Hero_StarUpInfo info = _dataList[i];
			// The first match wins, so if a grade and count pair appears twice, the later row is
			// never returned.
			if(info.grade == maxGrade && info.count == curGrade)
			{
				return info;
			}
		}
		return null;
	}
}
