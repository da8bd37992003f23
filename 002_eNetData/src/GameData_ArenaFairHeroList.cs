/*
 * Groups hero ID lists by Week_Type; GetHeroListInfo returns the first entry with that Week_Type,
 * or null.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class FairHeroInfo
{
	public int Week_Type;
	public List<int> Hero_List;
}

public class GameData_ArenaFairHeroList : GameData
{
	public FairHeroInfo[] _dataList;


	public FairHeroInfo GetHeroListInfo (int index)
	{
		foreach (FairHeroInfo i in _dataList) {

			if (i.Week_Type == index) {
				return i;
			}
		}
		return null;
	}
}
