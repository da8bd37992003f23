/// <summary>
/// One reward step of a level-up package: the items of its table row (up to five), the level it
/// needs, and whether it has been taken.
/// </summary>
public class LevelUpPackageRewardItem
{
	private LevelUpPackage_RewardInfo _info;

	public LevelUpPackageRewardItem(LevelUpPackage_RewardInfo info)
	{
		_info = info;
	}

	public bool IsComplete { get; set; }
	public int RewardID { get { return (_info != null) ? _info.index : 0; } }
	public int RequireLevel { get { return (_info != null) ? _info.level : 0; } }
	public int RewardItemCount { get { return (_info != null) ? _info.rewardCount : 0; } }

	public bool IsEmpty()
	{
		return _info == null;
	}

	public void ClearBuyData()
	{
		IsComplete = false;
	}

	public eDetailItemType GetRewardItemType(int index)
	{
		int type, itemIndex, value;
		GetReward(index, out type, out itemIndex, out value);
		return (eDetailItemType)type;
	}

	public int GetRewardItemIndex(int index)
	{
		int type, itemIndex, value;
		GetReward(index, out type, out itemIndex, out value);
		return itemIndex;
	}

	public int GetRewardItemAmount(int index)
	{
		int type, itemIndex, value;
		GetReward(index, out type, out itemIndex, out value);
		return value;
	}

	/// <summary>
	/// Slot 0 to 4; a slot past rewardCount, or out of range, is empty (all 0).
	/// </summary>
	private void GetReward(int index, out int type, out int itemIndex, out int value)
	{
		type = itemIndex = value = 0;
		if (_info == null || index < 0 || index >= _info.rewardCount)
		{
			return;
		}
		switch (index)
		{
		case 0: type = _info.reward_type1; itemIndex = _info.reward_index1; value = _info.reward_value1; break;
		case 1: type = _info.reward_type2; itemIndex = _info.reward_index2; value = _info.reward_value2; break;
		case 2: type = _info.reward_type3; itemIndex = _info.reward_index3; value = _info.reward_value3; break;
		case 3: type = _info.reward_type4; itemIndex = _info.reward_index4; value = _info.reward_value4; break;
		case 4: type = _info.reward_type5; itemIndex = _info.reward_index5; value = _info.reward_value5; break;
		}
	}
}
