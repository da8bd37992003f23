/*
 * Summon reward rows with reward type, index, value, grade, icon, atlas, background image and an
 * integer chance.
 */
using System;


[Serializable]
public class ItemSummon_RewardGroupInfo{
	public int 	index;			
	public int 	reward_type;			
	public int 	reward_index;			
	public int 	reward_value;			
	public int 	reward_grade;
	public string 	reward_icon;			
	public int 	chance;			
	public string 	atlas;
	public string 	BG_Image_Icon;
}

public class GameData_ItemSummon_RewardGroup : GameData
{
	public ItemSummon_RewardGroupInfo[] _dataList;

}
