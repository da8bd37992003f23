/*
 * Holds daily package rows: a reward given at once, one listed reward, two price strings, display
 * text and a mail string key. No lookups are defined for this table.
 */
using System;
using UnityEngine;

[Serializable]
public class DailyPackageInfo
{
	public int index;
	public int group;
	public int pg_type;
	public int rewardAtOnce_type;
	public int rewardAtOnce_index;
	public int rewardAtOnce_value;
    public int hidden;
	public int server_itemCode;
	public int vip_exp;
	public int rewardCount;
	public int reward_type1;
	public int reward_index1;
	public int reward_value1;
	public string name;
	public string description;
	public string price_kor;
	public string price_us;
	public string backImage;
	public string mail_string_key;
}

public class GameData_DailyPackage : GameData
{
	public DailyPackageInfo[] _dataList;
}
