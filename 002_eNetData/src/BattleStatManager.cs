/*
 * Computes battle stats and damage by packing a unit's data into a parameter object and invoking
 * the same-named public method of a BattleStatScript instance through reflection. Init must run
 * before any Calc call, because it creates that script instance. Damage is built in two steps:
 * CalcuateAttack produces the raw attack, and CalcuateFinalDamage applies the defender side. The
 * _critical and _avoid flags are shared per-attack state: each step clears one of them, OnCritical
 * and OnAvoid set them, and OnTurnEnter clears both.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;

public class BattleStatManager : ScriptManager
{
	/*=============================================================================================*/
	#region static
	[HideInInspector]
	public static BattleStatManager _instance;
	/// <summary>
	/// Resolves lazily from BattleFacade on first access. If that is still null, it logs and
	/// returns null, and the lookup is tried again on the next access.
	/// </summary>
	public static BattleStatManager Instance
	{
		get
		{
			if (null == _instance)
            {
				_instance = BattleFacade.Inst._BattleStatManager;
				if (null == _instance)
                {
					NSDebug.DebugLog("Fail to get BattleStatManager Instance");
                }
            }

			return _instance;
		}
	}
    #endregion static
    /*=============================================================================================*/
    #region literals

    #endregion literals
    /*=============================================================================================*/
    #region properties

    BattleStatScript _scriptInst;

    [HideInInspector]
    public bool _critical = false;

    [HideInInspector]
    public bool _avoid = false;

    #endregion properties


    /*=============================================================================================*/
    #region functions

    public override void Init()
    {
        NSDebug.Log("BattleStatManager.Init()", LogCat.BATTLE_INIT_FLOW);

        base.Init();

        _scriptInst = new BattleStatScript();
    }

    public void OnTurnEnter()
    {
        _critical = false;
        _avoid = false;
    }

    /// <summary>
    /// funcName must exactly match a public instance method of BattleStatScript that takes one
    /// parameter object; otherwise methodInfo is null and the Invoke call throws. A floating result
    /// becomes an int through Convert.ToInt32, which rounds halves to even, so 12.5 gives 12.
    /// </summary>
    private int CallFunc_BattleStat(string funcName, ScriptParam info)
    {
        MethodInfo methodInfo = _scriptInst.GetType().GetMethod(funcName);
        NSDebug.Assert(!ReferenceEquals(methodInfo, null), "methodInfo != null");
        List<object> invokeParamList = new List<object>();
        invokeParamList.Add(info);

        return Convert.ToInt32(methodInfo.Invoke(_scriptInst, invokeParamList.ToArray()));
    }

    public int CalcPhysicalAttack(Unit unit)
    {
        CalcPhysicalAttackInfo info = new CalcPhysicalAttackInfo(null, unit);
        return CallFunc_BattleStat("CalcPhysicalAttack", info);
    }
    public int CalcPhysicalDefense(Unit unit)
    {
        CalcPhysicalDefenseInfo info = new CalcPhysicalDefenseInfo(null, unit);
        return CallFunc_BattleStat("CalcPhysicalDefense", info);
    }

    public int CalcMagicalAttack(Unit unit)
    {
        CalcMagicalAttackInfo info = new CalcMagicalAttackInfo(null, unit);
        return CallFunc_BattleStat("CalcMagicalAttack", info);
    }
    public int CalcMagicalDefense(Unit unit)
    {
        CalcMagicalDefenseInfo info = new CalcMagicalDefenseInfo(null, unit);
        return CallFunc_BattleStat("CalcMagicalDefense", info);
    }

    public int CalcCritical(Unit unit)
    {
        CalcCriticalInfo info = new CalcCriticalInfo(null, unit);
        return CallFunc_BattleStat("CalcCritical", info);
    }
    public int CalcAvoid(Unit unit)
    {
        CalcAvoidInfo info = new CalcAvoidInfo(null, unit);
        return CallFunc_BattleStat("CalcAvoid", info);
    }

    public int CalcUnitMaxHp(Unit unit)
    {
        CalcUnitMaxHpInfo info = new CalcUnitMaxHpInfo(null, unit);
        return CallFunc_BattleStat("CalcUnitMaxHp", info);
    }

    public int CalcCriticaDamage(Unit unit)
    {
        CalcCriticalDamageInfo info = new CalcCriticalDamageInfo(null, unit);
        return CallFunc_BattleStat("CalcCriticalDamage", info);
    }

    /// <summary>
    /// Clears _critical before running the script, so a critical flag from an earlier attack cannot
    /// carry into this result.
    /// </summary>
    public int CalcuateAttack(Unit attacker, BattleObject defender, bool isCounterAttack = false, bool isSkillAttack = false)
    {
        // 데미지 계산 수식에 치명타 들어가는 것 때문에...
        _critical = false;
        bool isRealtimePvp = GameManager.Instance._isRealTimePvP;
        CalculateAttackInfo info = new CalculateAttackInfo(isRealtimePvp, attacker, defender, isCounterAttack, isSkillAttack);
        return CallFunc_BattleStat("CalcuateAttack", info);
    }

    int CalcuateFinalDamage(int attack, Unit attacker, Unit defender, bool doSimulate, bool isSkillAttack = false)
    {
        _avoid = false;
        bool isRealtimePvp = GameManager.Instance._isRealTimePvP;
        CalcuateFinalDamageInfo info = new CalcuateFinalDamageInfo(isRealtimePvp, attack, attacker, defender, doSimulate, isSkillAttack);
        return CallFunc_BattleStat("CalcuateFinalDamage", info);
    }

    /// <summary>
    /// The attack value from the first stage is the input to the second, so _critical is reset
    /// before _avoid.
    /// </summary>
    public int CalcuateDamage(Unit attacker, Unit defender, bool _doSimulate, bool isCounterAttack = false,
        bool isSkillAttack = false)
    {
        int attack = CalcuateAttack(attacker, defender, isCounterAttack, isSkillAttack);
        return CalcuateFinalDamage(attack, attacker, defender, _doSimulate, isSkillAttack);
    }

    public int CalcuateCoopDamage(Unit attacker, Unit defender, int attackRate)
    {
        // attackRate is a percentage of the normal attack, truncated toward zero: an attack of 250
        // at rate 80 gives (int)(250 * 0.8) = 200.
        int attack = (int)(CalcuateAttack(attacker, defender) * (attackRate / 100f));
        return CalcuateFinalDamage(attack, attacker, defender, false, false);
    }

    public void OnCritical(Unit unit)
    {
        _critical = true;
    }
    /// <summary>
    /// A dodge also clears _critical, so an avoided hit never reports as critical.
    /// </summary>
    public void OnAvoid(Unit unit)
    {
        _critical = false;
        _avoid = true;
    }

    /// <summary>
    /// Divides the unit's avoid stat by its own level and scales it by the two avoid constants. It
    /// clamps the result to 0..avoidMax and divides by 100 to return a fraction, so a clamped 25
    /// returns 0.25. At level 0 a positive avoid gives infinity, which clamps to avoidMax.
    /// </summary>
    public float setAvoidRate(Unit conUnit, Unit EnemyUnit, bool doSimulatiing = false)
    {
        float result = Mathf.Clamp((float)conUnit._unitVars.avoid / ((float)conUnit._heroSlot.Level * 1f) / BattleCommonDefine.avoidValue1 * BattleCommonDefine.avoidValue2, 0f, BattleCommonDefine.avoidMax);
        return result / 100f;
    }

    /// <summary>
    /// Same shape as setAvoidRate, except that the critical stat is divided by the enemy's level
    /// and the upper bound is criticalMax.
    /// </summary>
    public float setCriticalRate(Unit conUnit, Unit EnemyUnit, bool doSimulatiing = false)
    {
        float result = Mathf.Clamp((float)conUnit._unitVars.critical / ((float)EnemyUnit._heroSlot.Level * 1f) / BattleCommonDefine.criticalValue1 * BattleCommonDefine.criticalValue2, 0f, BattleCommonDefine.criticalMax);
        return result / 100f;
    }


    /// <summary>
    /// Returns a percentage. It is 100 normally, or 150 times the attacker's type-advantage buff
    /// when type 1 faces 3, 2 faces 1, 3 faces 2, or 4 and 5 face each other. A buff of 1.2 yields
    /// 180 for such a pair.
    /// </summary>
    int CalcuateStrongValue(Unit conUnit, Unit EnemyUnit)
    {
        var buff = conUnit.GetBuffValue(SkillEffectType.MODIFY_UNIT_TYPE_ADVANTAGE);
        int result = 100;

        if (conUnit.GetUnitType() == 1 && EnemyUnit.GetUnitType() == 3)
        {
            result = (int)(150 * buff);
        }
        if (conUnit.GetUnitType() == 2 && EnemyUnit.GetUnitType() == 1)
        {
            result = (int)(150 * buff);
        }
        if (conUnit.GetUnitType() == 3 && EnemyUnit.GetUnitType() == 2)
        {
            result = (int)(150 * buff);
        }
        if (conUnit.GetUnitType() == 4 && EnemyUnit.GetUnitType() == 5)
        {
            result = (int)(150 * buff);
        }
        if (conUnit.GetUnitType() == 5 && EnemyUnit.GetUnitType() == 4)
        {
            result = (int)(150 * buff);
        }
        return result;
    }

    /// <summary>
    /// Returns 0 when the battle simulation UI is unavailable. Otherwise it scales the simulated
    /// skill attack by the type-advantage percentage and the damage buff, then reduces it by a
    /// defense fraction clamped to 0..DefenceMax. For example, attack 200 with advantage 150 gives
    /// 300, and with buff 1.0 and defense 0.2 the result is 240.
    /// </summary>
    public int setFinalSkillDamage(Unit conUnit, Unit EnemyUnit, bool doSimulatiing = false)
    {
        BattleSimulationUI uiBattleSimulation = BattleUI.Instance.GetUI(BattleUI_ID.BATTLE_SIMULATION_UI) as BattleSimulationUI;
        if (null == uiBattleSimulation)
            return 0;

        int SumValue = 0;
        SumValue = (int)(uiBattleSimulation.SkillSimulAttack(conUnit) * ((float)CalcuateStrongValue(conUnit, EnemyUnit) * 0.01f));
        float Buff = conUnit.GetBuffValue(SkillEffectType.MODIFY_DAMAGE, true);
        float DefBuff = (float)uiBattleSimulation.SimulMagicalDefence();
        // The skill defense times the simulated factor is truncated to int before dividing. Adding
        // 1 to the attacker's level keeps the divisor above zero at level 0.
        float LocatedValue = Mathf.Clamp(((int)(EnemyUnit._heroSlot.SkillDefense * DefBuff) / ((float)conUnit._heroSlot.Level + 1.0f)) / BattleCommonDefine.DefenceValue1 * BattleCommonDefine.DefenceValue2, 0, BattleCommonDefine.DefenceMax);
        int finalValue = (int)(SumValue * 1.0f * Buff * (1.0f - LocatedValue));
        return finalValue;
    }

    #endregion functions
}
