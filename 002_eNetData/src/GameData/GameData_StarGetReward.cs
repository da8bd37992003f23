using System;

/// <summary>
/// One star reward step: the stars it needs and the item it gives.
/// </summary>
[Serializable]
public class StarGetRewardInfo
{
	public int index;
	public string title_stringkey;
	public int require_star;
	public int rewarditem_index;
	public int rewarditem_count;
}

public class GameData_StarGetReward : GameData
{
	public StarGetRewardInfo[] _dataList;
}
