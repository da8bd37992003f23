/*
 * Holds explore rows and finds them by ID or by position counted from the end. It also checks
 * whether a user's cash meets an explore's cash cost.
 */
using System;
using UnityEngine;
using System.Linq;

[Serializable]
public class Explore_BaseInfo
{
	public int index;
	public string name;
	public string name_desc;
	public int reward_time_1;
	public int reward_time_2;
	public int reward_time_3;
	public int level_require;
	public int cash_count;
	public int cost_rate;
	public int server_itemcode;
	public string icon;
}

public class GameData_Explore_Base : GameData
{
	public Explore_BaseInfo[] _dataList;

	public Explore_BaseInfo getData(int dataId)
	{
		// Returns null when no row has that index.
		Explore_BaseInfo exploreData = _dataList.FirstOrDefault(x => x.index == dataId);
		return exploreData;
	}

	public Explore_BaseInfo getReverseData(int dataIndex)
	{
		if(_dataList.Length <= dataIndex)
		{
			return null;
		}

		// Counts from the end: 0 is the last row, 1 the one before it. With 5 rows, dataIndex 2
		// returns element 2.
		return _dataList[_dataList.Length - dataIndex - 1];
	}

	public bool isEnoughCashCount(int userCashCount, int exploreID)
	{
		Explore_BaseInfo info = getData(exploreID);
		// An unknown explore ID counts as not enough.
		if (info == null)
		{
			return false;
		}
		if (userCashCount >= info.cash_count)
		{
			return true;
		}
		return false;
	}
}
