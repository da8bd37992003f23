/*
 * Gives the cost of the nth repeated purchase or reset, with one row per purchase count. GetData
 * reads the array by count and clamps counts past the end to the last row: with 5 rows, count 9
 * uses row 4. A negative count or an empty table gives null. Each cost getter reads one column of
 * that row and returns 0 when no row is found.
 */
using System;

[System.Serializable]
public class BuyCount_CostInfo
{
	public int buy_count;
	public int skillPoint;
	public int stamina;
	public int gold;
	public int dungeonPlay_reset;
	public int conquestHP_reset;
	public int contentShop_reset;
	public int heroPersuade_reset;
	public int heroBuy;
	public int conquest_mission;
}

public class GameData_BuyCount_Cost : GameData
{
	public BuyCount_CostInfo[] _dataList;

	public BuyCount_CostInfo GetData (int buyCount)
	{
		if (buyCount >= 0 && _dataList != null && _dataList.Length > 0) {
			if (buyCount < _dataList.Length) {
				return _dataList [buyCount];
			}

			return _dataList [_dataList.Length - 1];
		}

		return null;
	}

	public int GetConquestHpResetCost (int buyCount)
	{
		BuyCount_CostInfo costData = GetData (buyCount);
		if (costData != null)
			return costData.conquestHP_reset;

		return 0;
	}

	public int GetChargeSkillPointCost (int buyCount)
	{
		BuyCount_CostInfo costData = GetData (buyCount);
		if (costData != null)
			return costData.skillPoint;

		return 0;
	}

	public int GetChargeSoulStoneCost (int buyCount)
	{
		BuyCount_CostInfo costData = GetData (buyCount);
		if (costData != null)
			return costData.heroBuy;

		return 0;
	}

	public int GetHeroPersuadeRefreshCost (int refreshCount)
	{
		BuyCount_CostInfo costData = GetData (refreshCount);
		if (costData != null)
			return costData.heroPersuade_reset;

		return 0;
	}
}
