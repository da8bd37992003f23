using System;

[Serializable]
public class Socket_TypeInfo
{
	public int index;
}

public class GameData_Socket_Type : GameData
{
	public Socket_TypeInfo[] _dataList;
}

/// <summary>
/// How many socket stones a gathering of the given hours gives a hero in the level range.
/// </summary>
[Serializable]
public class Socket_AmountInfo
{
	public int time;
	public int heros_level_min;
	public int heros_level_max;
	public int socket_item_amount;
}

public class GameData_Socket_Amount : GameData
{
	public Socket_AmountInfo[] _dataList;
}

/// <summary>
/// One socket stone combination: the item it makes, its name, its gold cost and the four items it uses.
/// </summary>
[Serializable]
public class Socket_CombineInfo
{
	public int combine_index;
	public string combine_name;
	public int require_gold;
	public int require1_itemIndex;
	public int require2_itemIndex;
	public int require3_itemIndex;
	public int require4_itemIndex;
	public int require_itemVaule;
}

public class GameData_Socket_Combine : GameData
{
	public Socket_CombineInfo[] _dataList;
}
