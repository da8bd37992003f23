/*
 * Carries a unit's max-HP inputs for the battle stat script, with the training bonus fixed at
 * construction and the other values read live from the unit.
 */
using UnityEngine;
using System;

public class CalcUnitMaxHpInfo : ScriptParam  //(MaxHp)
{
	private float _Max_HP_Training = 0f;

	public CalcUnitMaxHpInfo(object engine, Unit unit)
		: base(engine, unit)
	{
		int attack_training = 0;
		if (!_unit.GetIsEnemy())
		{
			ArmyTrainingData armyTraingData = null;
			if (armyTraingData != null)
			{
				attack_training = armyTraingData.nPoint * _unit._armyInfo.Max_HP_Training;
			}
		}
		else
		{
			scBattle battleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;
			ArmyTrainingData armyTraingData = battleScene._battleSceneInfo.GetEnemyTrainingData(_unit._armyInfo.index);
			if (armyTraingData != null)
			{
				attack_training = armyTraingData.nPoint * _unit._armyInfo.Max_HP_Training;
			}
		}
		// Training points over 100 as a fraction: nPoint 2 with Max_HP_Training 50 gives 1.0, and
		// missing enemy training data leaves 0.
		_Max_HP_Training = (attack_training / (float)100);
	}

	public float heroCarisma
	{
		get
		{
			return _unit._unitVars.GetCarisma();
		}
	}
	public float Max_HP
	{
		get
		{
			return _unit._armyInfo.Max_HP / (float)100;
		}
	}
	public float Max_HP_Training
	{
		get
		{
			return _Max_HP_Training;
		}
	}
}
