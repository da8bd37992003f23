/*
 * Holds purchase and reset count limits per category. Only the first row is read, so
 * GetBuyCountLimitInfo needs at least one row.
 */
using System;

[System.Serializable]
public class BuyCount_LimitInfo
{
	public int SkillPoint;
	public int Stamina;
	public int Gold;
	public int DungeonPlay_Reset;
	public int ConquestHp_Reset;
	public int ContentShop_Reset;
	public int HeroBuy;
}

public class GameData_BuyCount_Limit : GameData
{
	public BuyCount_LimitInfo[] _dataList;

	public BuyCount_LimitInfo GetBuyCountLimitInfo ()
	{
		return _dataList [0];
	}
}
