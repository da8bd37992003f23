/*
 * Describes unit types with base stats plus per-level, per-grade and per-enchant steps, and a
 * table that finds them by index or by area. Each stat getter returns base + level step ×
 * heroLevel + grade step × heroGrade + enchant step × heroEnchant. For example, base 100 with
 * steps 5, 20 and 3 at level 10, grade 2 and enchant 4 gives 100 + 50 + 40 + 12 = 202. Attack and
 * damage range data are looked up through DbManager by the atk_type and dmg_type keys each time
 * they are read.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class ArmyInfo
{
	public string name;
	public int index;
	public string name_kor;
	public int area;
	public int job;
	public int atttack;
	public int defence;
	public int Max_HP;
	public int Atttack_Training;
	public int Defence_Training;
	public int Max_HP_Training;
	public string atk_type;
	public string dmg_type;
	public int move;
	public string model;

	public int Base_STAT_Physical_DMG;
	public int Base_STAT_Magical_DMG;
	public int Base_STAT_Physical_DEF;
	public int Base_STAT_Magical_DEF;
	public int Base_STAT_HP;
	public int Base_STAT_Critical;
	public int Base_STAT_Avoid;
	public int Base_STAT_Critical_DMG;

	public int Level_STAT_Physical_DMG;
	public int Level_STAT_Magical_DMG;
	public int Level_STAT_Physical_DEF;
	public int Level_STAT_Magical_DEF;
	public int Level_STAT_HP;
	public int Level_STAT_Critical;
	public int Level_STAT_Avoid;

	public int Grade_STAT_Physical_DMG;
	public int Grade_STAT_Magical_DMG;
	public int Grade_STAT_Physical_DEF;
	public int Grade_STAT_Magical_DEF;
	public int Grade_STAT_HP;
	public int Grade_STAT_Critical;
	public int Grade_STAT_Avoid;

	public int Enchant_STAT_Physical_DMG;
	public int Enchant_STAT_Magical_DMG;
	public int Enchant_STAT_Physical_DEF;
	public int Enchant_STAT_Magical_DEF;
	public int Enchant_STAT_HP;
	public int Enchant_STAT_Critical;
	public int Enchant_STAT_Avoid;

	public string encounterCamera; // Encounter Camera

	// Cooperation
	public bool cooperation;
	public int cooperation_attack;

	/// <summary>
	/// Uses job as a 1-based slot in the shared unit-job list, so job must run from 1 to that
	/// list's length or the array access throws.
	/// </summary>
	public UnitJobInfo GetJobInfo()
	{
		return DbManager.Instance._data_unitJob._dataList[this.job - 1];
	}

	/// <summary>
	/// Fetched from DbManager on every read, not cached. The as cast yields null if the result is
	/// null or is not a TextAsset.
	/// </summary>
	public UnityEngine.TextAsset atkRangeData
	{
		get
		{
			UnityEngine.TextAsset atkRangeData = null;
			UnityEngine.Object asset = DbManager.Instance.GetAsset(this.atk_type, CustomAssetType.UNIT_RANGE);
			atkRangeData = asset as UnityEngine.TextAsset;

			return atkRangeData;
		}
	}

	/// <summary>
	/// Same lookup as atkRangeData, keyed by dmg_type instead.
	/// </summary>
	public UnityEngine.TextAsset dmgRangeData
	{
		get
		{
			UnityEngine.TextAsset dmgRangeData = null;
			UnityEngine.Object asset = DbManager.Instance.GetAsset(this.dmg_type, CustomAssetType.UNIT_RANGE);
			dmgRangeData = asset as UnityEngine.TextAsset;

			return dmgRangeData;
		}
	}

	public int GetPhysicalDamage(int heroLevel, int heroGrade, int heroEnchant)
	{
		int value = this.Base_STAT_Physical_DMG;
		value += (this.Level_STAT_Physical_DMG * heroLevel);
		value += (this.Grade_STAT_Physical_DMG * heroGrade);
		value += (this.Enchant_STAT_Physical_DMG * heroEnchant);

		return value;
	}

	public int GetPhysicalDefense(int heroLevel, int heroGrade, int heroEnchant)
	{
		int value = this.Base_STAT_Physical_DEF;
		value += (this.Level_STAT_Physical_DEF * heroLevel);
		value += (this.Grade_STAT_Physical_DEF * heroGrade);
		value += (this.Enchant_STAT_Physical_DEF * heroEnchant);

		return value;
	}

	/// <summary>
	/// Skill damage and skill defense read the Magical columns; the physical getters read the
	/// Physical ones.
	/// </summary>
	public int GetSkillDamage(int heroLevel, int heroGrade, int heroEnchant)
	{
		int value = this.Base_STAT_Magical_DMG;
		value += (this.Level_STAT_Magical_DMG * heroLevel);
		value += (this.Grade_STAT_Magical_DMG * heroGrade);
		value += (this.Enchant_STAT_Magical_DMG * heroEnchant);

		return value;
	}

	public int GetSkillDefense(int heroLevel, int heroGrade, int heroEnchant)
	{
		int value = this.Base_STAT_Magical_DEF;
		value += (this.Level_STAT_Magical_DEF * heroLevel);
		value += (this.Grade_STAT_Magical_DEF * heroGrade);
		value += (this.Enchant_STAT_Magical_DEF * heroEnchant);

		return value;
	}

	public int GetHP(int heroLevel, int heroGrade, int heroEnchant)
	{
		int value = this.Base_STAT_HP;
		value += (this.Level_STAT_HP * heroLevel);
		value += (this.Grade_STAT_HP * heroGrade);
		value += (this.Enchant_STAT_HP * heroEnchant);
		return value;
	}

	public int GetCritical(int heroLevel, int heroGrade, int heroEnchant)
	{
		int value = this.Base_STAT_Critical;
		value += (this.Level_STAT_Critical * heroLevel);
		value += (this.Grade_STAT_Critical * heroGrade);
		value += (this.Enchant_STAT_Critical * heroEnchant);
		return value;
	}

	/// <summary>
	/// Evade is built from the Avoid columns.
	/// </summary>
	public int GetEvade(int heroLevel, int heroGrade, int heroEnchant)
	{
		int value = this.Base_STAT_Avoid;
		value += (this.Level_STAT_Avoid * heroLevel);
		value += (this.Grade_STAT_Avoid * heroGrade);
		value += (this.Enchant_STAT_Avoid * heroEnchant);
		return value;
	}

	/// <summary>
	/// Only the base value is returned; level, grade and enchant do not change critical damage.
	/// </summary>
	public int GetCriticalDamage(int heroLevel, int heroGrade, int heroEnchant)
	{
		return this.Base_STAT_Critical_DMG;
	}
}

public class GameData_Army : GameData
{
	public ArmyInfo[] _dataList;



	/// <summary>
	/// Matches on index alone and returns the first such row, or null.
	/// </summary>
	public ArmyInfo GetArmyInfo(int armyType, int civilization)
	{
		ArmyInfo data = null;

		foreach (ArmyInfo item in _dataList) {
			if (item.index == armyType)
			{
				data = item;
				break;
			}
		}

		return data;
	}

	/// <summary>
	/// Returns a new list of the rows whose area equals civilization, or an empty list when none
	/// do.
	/// </summary>
	public List<ArmyInfo> GetArmyInfoList(int civilization)
	{
		List<ArmyInfo> list = new List<ArmyInfo>();

		foreach (ArmyInfo item in _dataList) {
			if (item.area == civilization) {
				list.Add(item);
			}
		}

		return list;
	}
}
