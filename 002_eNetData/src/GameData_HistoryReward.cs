/*
 * Finds the next history reward for a hero. On the first call to getNextData, the rows are grouped
 * by HistoryReward_Index and each group is sorted by ascending HistoryReward_Enchant. The lookup
 * then returns the first row in the hero's group with a higher enchant. The grouping is cached in
 * _sortedDatas and never rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using eNetData;
using System.Linq;


[Serializable]
public class HistoryRewardInfo
{
	public int            HistoryReward_Index;

	public int            HistoryReward_Enchant;

	public int            HistoryReward_Enchant_Pre;

	public string         SubString;

	public string         MainString;

	public int            HistoryReward_Reward_Type;

	public int            HistoryReward_Item_Index;

	public int            HistoryReward_Value;

	public int            Story_Num;
}

public class GameData_HistoryReward : GameData
{
	public HistoryRewardInfo[]                                      _dataList;

	Dictionary< int, List<HistoryRewardInfo>>   _sortedDatas;

	/// <summary>
	/// 등록번호, 마법부여수치로 접근
	/// </summary>
	/// <returns>The next data.</returns>
	/// <param name="heroIndex">Hero index.</param>
	/// <param name="enchant">Enchant.</param>
	public HistoryRewardInfo getNextData(int heroIndex, int enchant)
	{
		lazyMakeSortedDatas();
		List<HistoryRewardInfo> list = null;
		if( _sortedDatas.TryGetValue(heroIndex, out list) == false )
       {
			return null;
		}
		// Each list is sorted in ascending order, so this gives the smallest enchant above the
		// given one. With enchants 1, 3 and 5, enchant 3 returns the row with 5, and enchant 5
		// returns null.
		return (from x in list where x.HistoryReward_Enchant > enchant select x).FirstOrDefault();
	}

	void lazyMakeSortedDatas()
	{
		if(_sortedDatas != null)
		{
			return;
		}

		_sortedDatas = new Dictionary<int, List<HistoryRewardInfo>>();

		foreach(var data in _dataList)
		{
			List<HistoryRewardInfo> outlist = null;
			if( _sortedDatas.TryGetValue(data.HistoryReward_Index, out outlist) == false )
			{
				outlist = new List<HistoryRewardInfo>();
				_sortedDatas.Add(data.HistoryReward_Index, outlist);
			}

			outlist.Add(data);
		}
		foreach(var data in _sortedDatas)
		{
			// Equal enchants compare as 0, and List.Sort is unstable, so rows with the same
			// enchant may end up in any order.
			data.Value.Sort(delegate(HistoryRewardInfo a, HistoryRewardInfo b) 
		    { 
				if(a.HistoryReward_Enchant > b.HistoryReward_Enchant)  
					return 1; 
				if(a.HistoryReward_Enchant < b.HistoryReward_Enchant)  
					return -1; 
				return 0; 
			});
		}
	}
}
