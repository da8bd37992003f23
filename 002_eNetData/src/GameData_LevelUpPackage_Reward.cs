/*
 * Level-up package reward rows, each with group, level, nextLevel, rewardCount and five numbered
 * reward slots.
 */
using System;

[Serializable]
public class LevelUpPackage_RewardInfo{
	public int 	index	;
	public int 	group					;
	public int 	level					;
	public int 	nextLevel				;
	public int 	rewardCount				;
	/// <summary>
	/// Slot n is the triple reward_typeN, reward_indexN, reward_valueN; slots 1 through 5 share
	/// this layout.
	/// </summary>
	public int 	reward_type1			;
	public int 	reward_index1			;
	public int 	reward_value1			;
	public int 	reward_type2			;
	public int 	reward_index2			;
	public int 	reward_value2			;
	public int 	reward_type3			;
	public int 	reward_index3			;
	public int 	reward_value3			;
	public int 	reward_type4			;
	public int 	reward_index4			;
	public int 	reward_value4			;
	public int 	reward_type5			;
	public int 	reward_index5			;
	public int 	reward_value5			;
}

public class GameData_LevelUpPackage_Reward : GameData
{
	public LevelUpPackage_RewardInfo[] _dataList;

}
