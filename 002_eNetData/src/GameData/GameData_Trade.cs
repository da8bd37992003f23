using System;

/// <summary>
/// Market trade costs and the range of rewards a trade gives.
/// </summary>
[Serializable]
public class TradeInfo
{
	public int index;
	public int cash_cost;
	public int gold_cost;
	public int reward_count_min;
	public int reward_count_max;
	public int boost_min;
	public int boost_max;
}

public class GameData_Trade : GameData
{
	public TradeInfo[] _dataList;

	/// <summary>
	/// The table holds one row of settings.
	/// </summary>
	public TradeInfo getData()
	{
		return _dataList[0];
	}
}

[Serializable]
public class Trade_RewardInfo
{
	public int index;
}

public class GameData_Trade_Reward : GameData
{
	public Trade_RewardInfo[] _dataList;
}
