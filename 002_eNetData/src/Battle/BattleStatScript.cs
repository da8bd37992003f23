using UnityEngine;

/// <summary>
/// The stat formulas BattleStatManager calls by name. Each takes the matching Calc*Info and
/// returns a whole number. Chances are in hundredths of a percent (0..10000) and are met when the
/// roll GameManager handed out (_avoidRandom, _criticalRandom) falls below them.
/// </summary>
public class BattleStatScript
{
	static int Stat(ScriptParam info, int baseStat, int levelStep, int gradeStep, int enchantStep)
	{
		return baseStat + levelStep * info.level + gradeStep * info.grade + enchantStep * info.enchant;
	}

	public int CalcPhysicalAttack(CalcPhysicalAttackInfo info)
	{
		int stat = Stat(info, info.base_physical_attack, info.level_physical_attack, info.grade_physical_attack, info.enchant_physical_attack);
		return (int)(stat * (info.attack + info.attack_training));
	}

	public int CalcPhysicalDefense(CalcPhysicalDefenseInfo info)
	{
		return Stat(info, info.base_physical_defense, info.level_physical_defense, info.grade_physical_defense, info.enchant_physical_defense);
	}

	public int CalcMagicalAttack(CalcMagicalAttackInfo info)
	{
		return Stat(info, info.base_magical_attack, info.level_magical_attack, info.grade_magical_attack, info.enchant_magical_attack);
	}

	public int CalcMagicalDefense(CalcMagicalDefenseInfo info)
	{
		return Stat(info, info.base_magical_defense, info.level_magical_defense, info.grade_magical_defense, info.enchant_magical_defense);
	}

	public int CalcCritical(CalcCriticalInfo info)
	{
		return Stat(info, info.base_critical, info.level_critical, info.grade_critical, info.enchant_critical);
	}

	public int CalcAvoid(CalcAvoidInfo info)
	{
		return Stat(info, info.base_avoid, info.level_avoid, info.grade_avoid, info.enchant_avoid);
	}

	public int CalcCriticalDamage(CalcCriticalDamageInfo info)
	{
		return info.base_critical_damage;
	}

	/// <summary>
	/// The army's HP stat, scaled by its Max_HP percent and training as attack is.
	/// </summary>
	public int CalcUnitMaxHp(CalcUnitMaxHpInfo info)
	{
		ArmyInfo army = info.unit._armyInfo;
		int stat = Stat(info, army.Base_STAT_HP, army.Level_STAT_HP, army.Grade_STAT_HP, army.Enchant_STAT_HP);
		return (int)(stat * (info.Max_HP + info.Max_HP_Training));
	}

	/// <summary>
	/// Attack before the defender is counted: the attack stat (magical for skills), scaled by the
	/// terrain (percent), the type advantage (150% for 1&gt;3, 2&gt;1, 3&gt;2, 4&gt;5, 5&gt;4) and the
	/// counter-attack buff.
	/// </summary>
	public int CalcuateAttack(CalculateAttackInfo info)
	{
		float attack = info.skillAttack ? info.magicalAttack * info.skillDamageRate : info.physicalAttack;
		attack *= info.locationRelation / 100f;

		int attackerType = info.attackerUnitType;
		int defenderType = info.defenderUnitType;
		if ((attackerType == 1 && defenderType == 3) || (attackerType == 2 && defenderType == 1) || (attackerType == 3 && defenderType == 2) || (attackerType == 4 && defenderType == 5) || (attackerType == 5 && defenderType == 4))
		{
			attack *= 1.5f * info.unitTypeBuff;
		}
		return (int)(attack * info.counterAttackBuff);
	}

	/// <summary>
	/// Damage the defender takes. A dodge gives 0; a critical multiplies by the attacker's critical
	/// damage percent. Defence takes off up to 75%, as in BattleStatManager.setFinalSkillDamage.
	/// A simulation rolls nothing. A hit that lands does at least 1.
	/// </summary>
	public int CalcuateFinalDamage(CalcuateFinalDamageInfo info)
	{
		if (!info._doSimul)
		{
			float avoidChance = Mathf.Clamp(info.avoid / Mathf.Max(1f, info.defenderLevel) / BattleCommonDefine.avoidValue1 * BattleCommonDefine.avoidValue2, 0f, BattleCommonDefine.avoidMax);
			if (info.avoidRandom >= 0 && info.avoidRandom < avoidChance)
			{
				BattleStatManager.Instance.OnAvoid(info.unit);
				return 0;
			}
		}

		float damage = info.attack * info.jobEffect * info.buff * info.buff_add;

		if (!info._doSimul)
		{
			float criticalChance = Mathf.Clamp(info.attackerCritical / Mathf.Max(1f, info.defenderLevel) / BattleCommonDefine.criticalValue1 * BattleCommonDefine.criticalValue2, 0f, BattleCommonDefine.criticalMax);
			if (info.criticalRandom >= 0 && info.criticalRandom < criticalChance)
			{
				BattleStatManager.Instance.OnCritical(info.unit);
				damage *= info.attackerCriticalDamage / 100f;
			}
		}

		int defense = info.skillAttack ? info.magicalDefense : info.physicalDefense;
		float cut = Mathf.Clamp(defense * (info.defence + info.defence_training) / (info.attackerLevel + 1f) / BattleCommonDefine.DefenceValue1 * BattleCommonDefine.DefenceValue2, 0f, BattleCommonDefine.DefenceMax);
		damage *= 1f - cut;

		return Mathf.Max(1, (int)damage);
	}
}
