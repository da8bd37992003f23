/*
 * Holds hero collection rows: reward type and value pairs for get, level 50, level 100 and star
 * grade, plus a sort number. No lookup is provided.
 */
using System;

[System.Serializable]
public class Collection_HeroInfo
{
	public int collection_hero_id;
	public int star_grade;
	public int get_reward_type;
	public int get_reward_vaule;

	public int lv50_reward_type;
	public int lv50_reward_value;
	public int lv100_reward_type;
	public int lv100_reward_value;
	public int stargrade_reward_type;
	public int stargrade_reward_value;
	public int sort_num;
}

public class GameData_Collection_Hero : GameData
{
	public Collection_HeroInfo[] _dataList;
}
