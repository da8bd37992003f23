/*
 * Item stat rows kept entirely as strings, so numeric fields must be parsed before use.
 */
using System;

[Serializable]
public class Item_STATInfo{
	public string 	index;
	public string 	chane;
	public string 	string_key;
	public string 	stat_type;
	public string 	stat_value;
	public string 	enchant_value;
}

public class GameData_Item_STAT : GameData
{
	public Item_STATInfo[] _dataList;

}
