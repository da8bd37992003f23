/*
 * Holds hero collection set rows: five hero ID fields, a set reward, a sort number, set skills
 * with info strings numbered 2 to 5, a title and a description. No lookup is provided.
 */
using System;

[System.Serializable]
public class Collection_SetInfo
{
	public int collection_set_id;
	public int hero1_id;
	public int hero2_id;
	public int hero3_id;
	public int hero4_id;
	public int hero5_id;

	public int reward_type;
	public int reward_vaule;
	public int sort_num;

	public int set_skill2_id;
	public int set_skill3_id;
	public int set_skill4_id;
	public int set_skill5_id;

	public string set_skill_info2;
	public string set_skill_info3;
	public string set_skill_info4;
	public string set_skill_info5;

	public string set_title;
	public string set_description;
}

public class GameData_Collection_Set : GameData
{
	public Collection_SetInfo[] _dataList;
}
