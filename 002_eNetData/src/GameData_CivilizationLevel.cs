/*
 * Holds per-level civilization settings and reads them by level. parse fills a row from a
 * string-keyed dictionary whose column names differ from the field names, converting numbers
 * through their string form. Level n lives in array slot n - 1. The getters return a fallback (0,
 * or 1 for hero deck count) when the level is below 1 or past the last row.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class CivilizationLevelInfo
{
	public string Description;
	public string LevelUpStringKey;
	public int Level;
	public int Require_Exp;
	public int AD;
	public int MaxTerritory;
	public int MaxHeroDeck;
	public int MaxHeroCost;
	public int MaxAidCount;
	public int RewardExp;
	public int RewardGold;
	public int MatchingCost;
	public int MaxResource1;
	public int MaxResource2;
	public int MaxResource3;
	public int MaxResource4;
	public int MaxResource5;

	/// <summary>
	/// Every listed key must be present: a missing key makes the dictionary indexer throw
	/// KeyNotFoundException, and a non-integer value makes Convert.ToInt32 throw FormatException.
	/// Returns this same instance.
	/// </summary>
	public CivilizationLevelInfo parse (Dictionary<string, object> dic)
	{
		Description = dic ["Description"].ToString ();
		LevelUpStringKey = dic ["Levelup_Action_String"].ToString ();
		Level = Convert.ToInt32 (dic ["Level"].ToString ());
		Require_Exp = Convert.ToInt32 (dic ["Require_Exp"].ToString ());
		AD = Convert.ToInt32 (dic ["AD"].ToString ());
		MaxTerritory = Convert.ToInt32 (dic ["Area_Max"].ToString ());
		MaxHeroDeck = Convert.ToInt32 (dic ["Fortress_Count"].ToString ());
		MaxHeroCost = Convert.ToInt32 (dic ["Fortress_Max_Cost"].ToString ());
		MaxAidCount = Convert.ToInt32 (dic ["AID_Max_Count"].ToString ());
		RewardExp = Convert.ToInt32 (dic ["Reward_Exp"].ToString ());
		RewardGold = Convert.ToInt32 (dic ["Reward_Gold"].ToString ());
		MatchingCost = Convert.ToInt32 (dic ["Match_Gold"].ToString ());
		MaxResource1 = Convert.ToInt32 (dic ["Resource1_Max"].ToString ());
		MaxResource2 = Convert.ToInt32 (dic ["Resource2_Max"].ToString ());
		MaxResource3 = Convert.ToInt32 (dic ["Resource3_Max"].ToString ());
		MaxResource4 = Convert.ToInt32 (dic ["Resource4_Max"].ToString ());
		MaxResource5 = Convert.ToInt32 (dic ["Resource5_Max"].ToString ());

		return this;
	}
}

public class GameData_CivilizationLevel : GameData
{
	public CivilizationLevelInfo[] LevelList;
	public int AnnoDominiLevel;
	public int MaxLevel;


	public CivilizationLevelInfo GetLevelInfo (int level)
	{
		// Example: level 1 reads slot 0, while level 0 or Length + 1 gives null.
		int index = level - 1;
		if (0 <= index && index < LevelList.Length) {
			return LevelList [index];
		}

		return null;
	}

	public int GetMaxExp (int level)
	{
		CivilizationLevelInfo info = GetLevelInfo (level);
		return info != null ? info.Require_Exp : 0;
	}

	public int GetMaxTerritory (int level)
	{
		CivilizationLevelInfo info = GetLevelInfo (level);
		return info != null ? info.MaxTerritory : 0;
	}

	public int GetMatchingCost (int level)
	{
		CivilizationLevelInfo info = GetLevelInfo (level);
		return info != null ? info.MatchingCost : 0;
	}

	public int GetMaxHeroDeckCount (int level)
	{
		CivilizationLevelInfo info = GetLevelInfo (level);
		// Unlike the other getters, this one falls back to 1 when there is no row.
		return info != null ? info.MaxHeroDeck : 1;
	}

	public int GetMaxHeroCost (int level)
	{
		CivilizationLevelInfo info = GetLevelInfo (level);
		return info != null ? info.MaxHeroCost : 0;
	}
}
