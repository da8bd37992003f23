/*
 * Snapshots a unit's physical attack inputs for the battle stat script. The constructor fixes the
 * attack-training bonus once, and the properties read the unit's army data on each access, with
 * percentage-style values divided by 100.
 */
using UnityEngine;
using System;


public class CalcPhysicalAttackInfo : ScriptParam  //(PhysicalAttack)
{
	private float _attack_training = 0f;

	/// <summary>
	/// For an enemy unit, the current scene must be scBattle with its scene info loaded. Training
	/// is nPoint times Atttack_Training over 100, so 3 and 20 give 0.6; with no training data it
	/// stays 0.
	/// </summary>
	public CalcPhysicalAttackInfo(object engine, Unit unit)
		: base(engine, unit)
	{
		int attack_training = 0;
		if (!_unit.GetIsEnemy())
		{
			ArmyTrainingData armyTraingData = null;
			if (armyTraingData != null)
			{
				attack_training = armyTraingData.nPoint * _unit._armyInfo.Atttack_Training;
			}
		}
		else
		{
			scBattle battleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;
			ArmyTrainingData armyTraingData = battleScene._battleSceneInfo.GetEnemyTrainingData(_unit._armyInfo.index);
			if (armyTraingData != null)
			{
				attack_training = armyTraingData.nPoint * _unit._armyInfo.Atttack_Training;
			}
		}
		_attack_training = (attack_training / (float)100);
	}

	public float attack
	{
		get
		{
			return _unit._armyInfo.atttack / (float)100;
		}
	}
	public float attack_training
	{
		get
		{
			return _attack_training;
		}
	}

    public int base_physical_attack
    {
        get
        {
            return _unit._armyInfo.Base_STAT_Physical_DMG;
        }
    }

    public int level_physical_attack
    {
        get
        {
            return _unit._armyInfo.Level_STAT_Physical_DMG;
        }
    }

    public int grade_physical_attack
    {
        get
        {
            return _unit._armyInfo.Grade_STAT_Physical_DMG;
        }
    }

    public int enchant_physical_attack
    {
        get
        {
            return _unit._armyInfo.Enchant_STAT_Physical_DMG;
        }
    }
}
