/*
 * Picks the conquest season reward row that fits a player's rank or rank rate.
 */
using System;

[Serializable]
public class ConquestRewardInfo
{
	public eConquestRewardType type;
	public int min;
	public int max;
	public int count;
	public eDetailItemType reward_type1;
	public int reward_index1;
	public int reward_value1;
	public eDetailItemType reward_type2;
	public int reward_index2;
	public int reward_value2;
	public eDetailItemType reward_type3;
	public int reward_index3;
	public int reward_value3;
	public string reward_string;
}

public class GameData_ConquestReward : GameData
{
	public ConquestRewardInfo[] _dataList;

	public ConquestRewardInfo GetSeasonReward(int rank, int rankRate)
	{
		if(_dataList == null || _dataList.Length <= 0)
		{
			return null;
		}

		// Rank rows are tried first, and the first Rank row whose inclusive min–max band holds the
		// rank wins.
		for(int cnt = 0; cnt < _dataList.Length; ++cnt)
		{
			ConquestRewardInfo data = _dataList[cnt];
			if(data == null || data.type != eConquestRewardType.Rank)
			{
				continue;
			}

			if(data.min <= rank && rank <= data.max)
			{
				return data;
			}
		}

		// RankRate rows are tried only when no Rank row matched. For example, with rank 150, Rank
		// bands covering only 1–100, and a rank rate of 12, a RankRate row with band 11–20 is
		// returned.
		for(int cnt = 0; cnt < _dataList.Length; ++cnt)
		{
			ConquestRewardInfo data = _dataList[cnt];
			if(data == null || data.type != eConquestRewardType.RankRate)
			{
				continue;
			}

			if(data.min <= rankRate && rankRate <= data.max)
			{
				return data;
			}
		}

		return null;
	}
}
