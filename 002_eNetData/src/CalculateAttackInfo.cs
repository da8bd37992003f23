/*
 * Carries the attacker-side inputs for the raw-attack step. The terrain bonus for the attacker's
 * job at its grid cell, and its counter-attack and type-advantage buffs, are fixed at
 * construction. Attack stats and unit types are read live.
 */
using UnityEngine;

public class CalculateAttackInfo : ScriptParam  //(Attack)
{
	private BattleObject _defender;
	private int _attackByLocation;
	private bool _isCounterAttack;
    private bool _isSkillAttack = false;

	private float _counterAttackBuff = 1.0f;
	private float _unitTypeBuff = 1.0f;

	public CalculateAttackInfo(bool isRealtimePvp, Unit unit, BattleObject defender, bool isCounterAttack = false, bool isSkillAttack = false)
		: base(null, unit)
	{
        _isRealtimePvp = isRealtimePvp;
		// Grid coordinates are truncated to int to pick the tile, so x = 2.9 maps to tile 2.
		LandTypeInfo landTypeInfo = BattleMapLoader.Instance.GetLandTypeInfo((int)unit.gridPosition.x, (int)unit.gridPosition.y);
		int attackByLocation = landTypeInfo.GetAttackByJob(unit._armyInfo.job);

		float counterAttackBuff = unit.GetBuffValue(SkillEffectType.MODIFY_COUNTER_ATTACK);
		float unitTypeBuff = unit.GetBuffValue(SkillEffectType.MODIFY_UNIT_TYPE_ADVANTAGE);

		_defender = defender;
		_attackByLocation = attackByLocation;
		_isCounterAttack = isCounterAttack;
		_isSkillAttack = isSkillAttack;
		_counterAttackBuff = counterAttackBuff;
		_unitTypeBuff = unitTypeBuff;
	}

    public int physicalAttack
    {
        get
        {
            return _unit._unitVars.physicalAttack;
        }
    }

    public int magicalAttack
    {
        get
        {
            return _unit._unitVars.magicalAttack;
        }
    }

    public int critical
    {
        get
        {
            return _unit._unitVars.critical;
        }
    }

    public bool skillAttack
    {
        get
        {
            return _isSkillAttack;
        }
    }

	public int attackerUnitType
	{
		get
		{
			return _unit.GetUnitType();
		}
	}
	/// <summary>
	/// Read from the defender at access time, so it reflects the defender's type when the script
	/// asks for it.
	/// </summary>
	public int defenderUnitType
	{
		get
		{
			return _defender.GetUnitType();
		}
	}
	public int locationRelation
	{
		get
		{
			return _attackByLocation;
		}
	}

	/// <summary>
	/// Always 1, whatever the skill.
	/// </summary>
	public float skillDamageRate
	{
		get
		{
			return 1f;
		}
	}

	/// <summary>
	/// The counter-attack buff applies only when the attack was built as a counter attack;
	/// otherwise the multiplier is 1.
	/// </summary>
	public float counterAttackBuff
	{
		get
		{
			return _isCounterAttack ? _counterAttackBuff : 1.0f;
		}
	}
	public float unitTypeBuff
	{
		get
		{
			return _unitTypeBuff;
		}
	}
}
