/// <summary>
/// Stat inputs for BattleStatScript, one per stat, laid out as CalcPhysicalAttackInfo: the unit's
/// base stat and its per level, per grade and per enchant steps.
/// </summary>
public class CalcPhysicalDefenseInfo : ScriptParam  //(PhysicalDefense)
{
	/// <summary>
	/// Each getter below reads _unit._armyInfo when it is accessed, so nothing is cached here and a
	/// change to the army info shows in the next read; the unit and its _armyInfo must be non-null
	/// when a getter runs.
	/// </summary>
	public CalcPhysicalDefenseInfo(object engine, Unit unit)
		: base(engine, unit)
	{
	}

	/// <summary>
	/// BattleStatScript.CalcPhysicalDefense sums these as base + level step times level + grade
	/// step times grade + enchant step times enchant: base 100 and steps 5, 20 and 3 at level 10,
	/// grade 2 and enchant 4 give 100 + 50 + 40 + 12 = 202.
	/// </summary>
	public int base_physical_defense { get { return _unit._armyInfo.Base_STAT_Physical_DEF; } }
	public int level_physical_defense { get { return _unit._armyInfo.Level_STAT_Physical_DEF; } }
	public int grade_physical_defense { get { return _unit._armyInfo.Grade_STAT_Physical_DEF; } }
	public int enchant_physical_defense { get { return _unit._armyInfo.Enchant_STAT_Physical_DEF; } }
}

/// <summary>
/// Unlike physical attack, the magical sum gets no attack or training factor in BattleStatScript;
/// CalcuateAttack uses a magical attack value, times skillDamageRate, only for skill attacks.
/// </summary>
public class CalcMagicalAttackInfo : ScriptParam  //(MagicalAttack)
{
	public CalcMagicalAttackInfo(object engine, Unit unit)
		: base(engine, unit)
	{
	}

	public int base_magical_attack { get { return _unit._armyInfo.Base_STAT_Magical_DMG; } }
	public int level_magical_attack { get { return _unit._armyInfo.Level_STAT_Magical_DMG; } }
	public int grade_magical_attack { get { return _unit._armyInfo.Grade_STAT_Magical_DMG; } }
	public int enchant_magical_attack { get { return _unit._armyInfo.Enchant_STAT_Magical_DMG; } }
}

/// <summary>
/// CalcuateFinalDamage uses magical defence only when the hit is a skill, and physical defence
/// otherwise.
/// </summary>
public class CalcMagicalDefenseInfo : ScriptParam  //(MagicalDefense)
{
	public CalcMagicalDefenseInfo(object engine, Unit unit)
		: base(engine, unit)
	{
	}

	public int base_magical_defense { get { return _unit._armyInfo.Base_STAT_Magical_DEF; } }
	public int level_magical_defense { get { return _unit._armyInfo.Level_STAT_Magical_DEF; } }
	public int grade_magical_defense { get { return _unit._armyInfo.Grade_STAT_Magical_DEF; } }
	public int enchant_magical_defense { get { return _unit._armyInfo.Enchant_STAT_Magical_DEF; } }
}

/// <summary>
/// CalcuateFinalDamage divides the critical and avoid values it gets by the defender's level (at
/// least 1), then scales and clamps them into a chance.
/// </summary>
public class CalcCriticalInfo : ScriptParam  //(Critical)
{
	public CalcCriticalInfo(object engine, Unit unit)
		: base(engine, unit)
	{
	}

	public int base_critical { get { return _unit._armyInfo.Base_STAT_Critical; } }
	public int level_critical { get { return _unit._armyInfo.Level_STAT_Critical; } }
	public int grade_critical { get { return _unit._armyInfo.Grade_STAT_Critical; } }
	public int enchant_critical { get { return _unit._armyInfo.Enchant_STAT_Critical; } }
}

public class CalcAvoidInfo : ScriptParam  //(Avoid)
{
	public CalcAvoidInfo(object engine, Unit unit)
		: base(engine, unit)
	{
	}

	public int base_avoid { get { return _unit._armyInfo.Base_STAT_Avoid; } }
	public int level_avoid { get { return _unit._armyInfo.Level_STAT_Avoid; } }
	public int grade_avoid { get { return _unit._armyInfo.Grade_STAT_Avoid; } }
	public int enchant_avoid { get { return _unit._armyInfo.Enchant_STAT_Avoid; } }
}

/// <summary>
/// The critical damage stat has a base value only: a percentage of the hit (150 is one and a half).
/// </summary>
public class CalcCriticalDamageInfo : ScriptParam  //(CriticalDamage)
{
	public CalcCriticalDamageInfo(object engine, Unit unit)
		: base(engine, unit)
	{
	}

	/// <summary>
	/// CalcCriticalDamage returns this value unchanged, with no level, grade or enchant step.
	/// </summary>
	public int base_critical_damage { get { return _unit._armyInfo.Base_STAT_Critical_DMG; } }
}
