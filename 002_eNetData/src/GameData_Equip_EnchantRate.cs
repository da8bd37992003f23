/*
 * Holds equipment enchant rows keyed by level.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Equip_EnchantRateInfo
{
	public int level;
	public int rate;
	public int gold;
	public int success;
	public int fail;
	public List<int> subItem_index;
}

public class GameData_Equip_EnchantRate : GameData
{
	public Equip_EnchantRateInfo[] _dataList;

	/// <summary>
	/// Searches linearly for the first non-null row with exactly that level, and returns null
	/// otherwise.
	/// </summary>
	public Equip_EnchantRateInfo GetData(int level)
	{
		if(_dataList != null)
		{
			for(int cnt = 0; cnt < _dataList.Length; ++cnt)
			{
				Equip_EnchantRateInfo data = _dataList[cnt];
				if (data != null && data.level == level)
				{
					return data;
				}
			}
		}

		return null;
	}

    public int MaxItemEnchant()
    {
		if(_dataList != null && _dataList.Length > 0)
		{
			// The last row's level is taken as the maximum enchant, so rows must run in ascending
			// level. A null or empty table gives 0.
			Equip_EnchantRateInfo data = _dataList[_dataList.Length - 1];
			if (data != null)
			{
				return data.level;
			}
		}

		return 0;
    }
}
