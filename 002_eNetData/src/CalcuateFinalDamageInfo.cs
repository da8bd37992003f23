/*
 * Carries the inputs for the final-damage step of the battle stat script. The base unit is the
 * defender, so buffs and defense come from the unit being hit. The attacker's level and critical
 * stats are copied in at construction. The random rolls are captured from GameManager at the same
 * time, so the script sees one fixed pair of rolls per calculation.
 */
using UnityEngine;
using System;

public class CalcuateFinalDamageInfo : ScriptParam //(Defense)
{
	private int _attack;
	private float _buff;
	private float _buff_add;
	private float _defence_training;
	private bool _isSkillAttack;

    private int _attackerLevel;
    private int _defenderLevel;
    private int _attackerCritical;
    private int _attackerCriticalDamage;

    private int _avoidRandom;
    private int _criticalRandom;


    public bool _doSimul = false;

    /// <summary>
    /// attack is the raw attack already computed by the attack step. The additive damage modifier
    /// is a percentage turned into a multiplier: a buffAdd of 20 gives 1 - 0.2 = 0.8, and a value
    /// above 100 gives a negative multiplier.
    /// </summary>
    public CalcuateFinalDamageInfo(bool isRealtimePvp, int attack, Unit attacker, Unit unit, bool _doSimulate, bool isSkillAttack = false)
		: base(null, unit)
	{
        _doSimul = _doSimulate;
        _isRealtimePvp = isRealtimePvp;
		var buff = _unit.GetBuffValue(SkillEffectType.MODIFY_DAMAGE);
        int buffAdd = _unit.GetBuffValueByAddition(SkillEffectType.MODIFY_DAMAGE_ADD);
        var buffAddValue = 1.0f - buffAdd / 100.0f;
		_attack = attack;
		_buff = buff;
        _buff_add = buffAddValue;
        

        int defence_training = 0;
        if (!_unit.GetIsEnemy())
        {
            ArmyTrainingData armyTraingData = null;
            if (armyTraingData != null)
            {
                defence_training = armyTraingData.nPoint * _unit._armyInfo.Defence_Training;
            }
        }
        else
        {
            scBattle battleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;
            NSDebug.Assert(null != battleScene, "battleScene is null");
            NSDebug.Assert(null != battleScene._battleSceneInfo, "battleScene._battleSceneInfo is null");
            NSDebug.Assert(null != _unit, "_unit is null");
            NSDebug.Assert(null != _unit._armyInfo, "_unit._armyInfo is null");
            ArmyTrainingData armyTraingData = battleScene._battleSceneInfo.GetEnemyTrainingData(_unit._armyInfo.index);
            if (armyTraingData != null)
            {
                defence_training = armyTraingData.nPoint * _unit._armyInfo.Defence_Training;
            }
        }
        // Training points over 100 as a fraction; it stays 0 when there is no enemy training data.
        _defence_training = ((float)defence_training/(float)100);

		_isSkillAttack = isSkillAttack;

        _attackerLevel = attacker._heroSlot.Level;
        _defenderLevel = unit._heroSlot.Level;
        _attackerCritical = attacker._unitVars.critical;
        _attackerCriticalDamage = attacker._unitVars.criticalDamage;

        // Read once here, so later changes to GameManager's rolls do not affect this calculation.
        _avoidRandom = GameManager.Instance._avoidRandom;
        _criticalRandom = GameManager.Instance._criticalRandom;
	}

	public int attack
	{
		get
		{
			return _attack;
		}
	}
	/// <summary>
	/// Constant 1 for every unit.
	/// </summary>
	public int jobEffect
	{
		get
		{
			return 1;
		}
	}
	public float buff
	{
		get
		{
			return _buff;
		}
	}
    public float buff_add
    {
        get
        {
            return _buff_add;
        }
    }
	/// <summary>
	/// Read live from the defender's army data and scaled by 1/100, so 250 becomes 2.5.
	/// </summary>
	public float defence
	{
		get
		{
			return _unit._armyInfo.defence / (float)100;
		}
	}
	public float defence_training
	{
		get
		{
			return _defence_training;
		}
	}

    public bool skillAttack
    {
        get
        {
            return _isSkillAttack;
        }
    }


    /// <summary>
    /// Physical defense, magical defense and avoid are read live from the defender on each access.
    /// </summary>
    public int physicalDefense
    {
        get
        {
            return _unit._unitVars.phsycialDefense;
        }
    }

    public int magicalDefense
    {
        get
        {
            return _unit._unitVars.magicalDefense;
        }
    }

    public int avoid
    {
        get
        {
            return _unit._unitVars.avoid;
        }
    }

    /// <summary>
    /// The levels and critical stats from here on are values copied at construction, not live
    /// reads.
    /// </summary>
    public int attackerLevel
    {
        get
        {
            return _attackerLevel;
        }
    }

    public int defenderLevel
    {
        get
        {
            return _defenderLevel;
        }
    }

    public int attackerCritical
    {
        get
        {
            return _attackerCritical;
        }

    }

    public int attackerCriticalDamage
    {
        get
        {
            return _attackerCriticalDamage;
        }
    }

    public int avoidRandom
    {
        get
        {
            return _avoidRandom;
        }
    }

    public int criticalRandom
    {
        get
        {
            return _criticalRandom;
        }
    }
}
