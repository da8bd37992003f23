/*
 * Holds the rate for each specialize option; no lookups are defined.
 */
using System;

[Serializable]
public class Equip_SOptionRateInfo
{
	public int specializeOption;
	public int specialzeOption_rate;
}

public class GameData_Equip_SOptionRate : GameData
{
	public Equip_SOptionRateInfo[] _dataList;
}
