using System.Collections.Generic;
using eNetData.Common;

/// <summary>
/// One reward item of a conquest reward row; Info is the item, or the type's default item.
/// </summary>
public class ConquestRewardItem
{
	private ItemInfo _info;
	private int _amount;

	public ConquestRewardItem(eDetailItemType type, int index, int amount)
	{
		if (index > 0)
		{
			_info = DbManager.Instance._data_Item_List.GetData(index);
		}
		if (_info == null)
		{
			_info = DbManager.Instance._data_Item_List.GetData_byType(type);
		}
		_amount = amount;
	}

	public ItemInfo Info { get { return _info; } }
	public int Amount { get { return _amount; } }

	public bool IsEmpty()
	{
		return _amount <= 0;
	}
}

/// <summary>
/// The daily reward (by the number of areas held) and the reward of the past season (by rank).
/// </summary>
public class ConquestRewardData
{
	private ConquestTerritoryData _territory;
	private RankData _prevSeason;

	public bool daily_GetReward { get; set; }
	public bool season_GetReward { get; set; }

	public void Initialize(ConquestTerritoryData territory)
	{
		_territory = territory;
	}

	public void Clear()
	{
		_prevSeason = null;
		daily_GetReward = false;
		season_GetReward = false;
	}

	/// <summary>
	/// dailyState "1" means today's reward was taken already.
	/// </summary>
	public void Setup(string dailyState, RankData prevSeason)
	{
		daily_GetReward = (dailyState == "1");
		_prevSeason = prevSeason;
		season_GetReward = false;
	}

	public int daily_TerritoryCount { get { return (_territory != null) ? _territory.AreaCount : 0; } }
	public bool daily_HasReward { get { return DailyInfo() != null; } }
	public List<ConquestRewardItem> daily_RewardItems { get { return MakeItems(DailyInfo()); } }

	public int season_Rank { get { return (_prevSeason != null) ? (int)_prevSeason.Rank : 0; } }
	public int season_RankRate { get { return (_prevSeason != null) ? _prevSeason.Rate : 0; } }
	public bool season_HasReward { get { return SeasonInfo() != null; } }
	public List<ConquestRewardItem> season_RewardItems { get { return MakeItems(SeasonInfo()); } }

	private ConquestRewardInfo DailyInfo()
	{
		ConquestRewardInfo[] rows = DbManager.Instance._data_ConquestReward._dataList;
		int count = daily_TerritoryCount;
		if (rows == null || count <= 0)
		{
			return null;
		}
		foreach (ConquestRewardInfo row in rows)
		{
			if (row != null && row.type == eConquestRewardType.TerritoryCount && row.min <= count && count <= row.max)
			{
				return row;
			}
		}
		return null;
	}

	private ConquestRewardInfo SeasonInfo()
	{
		if (_prevSeason == null || _prevSeason.Rank <= 0)
		{
			return null;
		}
		return DbManager.Instance._data_ConquestReward.GetSeasonReward(season_Rank, season_RankRate);
	}

	private static List<ConquestRewardItem> MakeItems(ConquestRewardInfo row)
	{
		List<ConquestRewardItem> items = new List<ConquestRewardItem>();
		if (row != null)
		{
			items.Add(new ConquestRewardItem(row.reward_type1, row.reward_index1, row.reward_value1));
			items.Add(new ConquestRewardItem(row.reward_type2, row.reward_index2, row.reward_value2));
			items.Add(new ConquestRewardItem(row.reward_type3, row.reward_index3, row.reward_value3));
		}
		return items;
	}
}

/// <summary>
/// The running season; SeasonEndTime is 0 while no season is known.
/// </summary>
public class ConquestSeasonData
{
	private SeasonData _season;

	public void Initialize(cConquestData conquest)
	{
	}

	public long SeasonEndTime { get { return (_season != null) ? _season.SeasonEnd : 0; } }

	public void Clear()
	{
		_season = null;
	}

	public void Setup(SeasonData season)
	{
		_season = season;
	}

	public void Update()
	{
	}
}

/// <summary>
/// Plunder missions by area: reward count, reset time and the number of paid resets.
/// </summary>
public class ConquestPlunderData
{
	private Dictionary<int, ConquestMapPlunderData> _data = new Dictionary<int, ConquestMapPlunderData>();

	public void setData(List<ConquestMapPlunderData> list)
	{
		_data.Clear();
		if (list == null)
		{
			return;
		}
		foreach (ConquestMapPlunderData data in list)
		{
			if (data != null)
			{
				_data[data.MapID] = data;
			}
		}
	}

	/// <summary>
	/// Replaces the entry of the area; keepResetCount keeps the reset count already held, for
	/// results that do not carry it.
	/// </summary>
	public void updateData(ConquestMapPlunderData data, bool keepResetCount)
	{
		if (data == null)
		{
			return;
		}
		ConquestMapPlunderData old;
		if (keepResetCount && _data.TryGetValue(data.MapID, out old))
		{
			data.ResetCount = old.ResetCount;
		}
		_data[data.MapID] = data;
	}

	private ConquestMapPlunderData Find(int areaID)
	{
		ConquestMapPlunderData data;
		return _data.TryGetValue(areaID, out data) ? data : null;
	}

	public long getResetTime(int areaID)
	{
		ConquestMapPlunderData data = Find(areaID);
		return (data != null) ? data.PlunderMissionResetTime : 0;
	}

	public int getRewardCount(int areaID)
	{
		ConquestMapPlunderData data = Find(areaID);
		return (data != null) ? data.PlunderMissionRewardCount : 0;
	}

	public int getResetCount(int areaID)
	{
		ConquestMapPlunderData data = Find(areaID);
		return (data != null) ? data.ResetCount : 0;
	}
}

/// <summary>
/// The heroes the player has used in conquest battles.
/// </summary>
public class ConquestHeroData
{
	private List<DeckHero> _usedHeroes = new List<DeckHero>();

	public void Clear()
	{
		_usedHeroes.Clear();
	}

	public void Setup(ConquestData data)
	{
		Clear();
		if (data != null && data.UseHeroList != null)
		{
			_usedHeroes.AddRange(data.UseHeroList);
		}
	}
}
