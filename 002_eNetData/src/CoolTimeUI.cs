/*
 * Shows a skill slot's cooldown as a shrinking sprite fill and a count of phases left.
 * SetSkillInfo binds a unit and slot and matches the shadow to the slot's state; UpdateUI then
 * starts or stops the effect as the state changes and recomputes the rate. A coroutine on the
 * BattleUI copies _cooltimeRate to the sprite each frame while _updatingCooltimeEff is true, so
 * clearing that flag ends the loop.
 */
using UnityEngine;
using System.Collections;

public class CoolTimeUI : BattleUI_Element
{
	public UISprite _cooltimeSp;
	public UILabel _remainPhaseLb;

	/// <summary>
	/// Fraction of the cooldown still to run, 1 meaning a full shadow; written by UpdateUI and read
	/// by the coroutine.
	/// </summary>
	float _cooltimeRate;
	
	[HideInInspector]
	public bool _updatingCooltimeEff;
	
	Unit _unit;
	int _slotIndex;

	public override void Init(BattleUI battleUI, BUIElementArgs args = null)
	{
		base.Init(battleUI, args);
		_cooltimeSp.enabled = false;
		_cooltimeRate = 1.0f;
		_updatingCooltimeEff = false;
		_remainPhaseLb.enabled = false;
	}

	public void SetSkillInfo(Unit unit, SkillInfo skillInfo, int slotIndex)
	{
		_unit = unit;
		_slotIndex = slotIndex;

		// Clears any effect left from a previously bound slot before checking the new one.
		StopCooltimeEff();

		if(_unit._skillScheduler.GetSkillState(_slotIndex) == SkillStateId.COOL_TIME)
		{
			StartCooltimeEff();
		}

	}

	void SetCooltimeRate(float cooltimeRate)
	{
		_cooltimeRate = cooltimeRate;
	}

	public void StartCooltimeEff()
	{
		// Without a BattleUI there is nothing to host the coroutine, so no effect is started.
		if(_battleUI == null)
			return;

		_updatingCooltimeEff = true;
		_cooltimeRate = 1;
		_cooltimeSp.enabled = true;
		_remainPhaseLb.enabled = true;			
		_battleUI.StartCoroutine(UpdateCooltimeEff());
	}

	IEnumerator UpdateCooltimeEff()
	{
		while(_updatingCooltimeEff)
		{
			_cooltimeSp.fillAmount = _cooltimeRate;
			yield return null;
		}
	}

	void StopCooltimeEff()
	{
		_updatingCooltimeEff = false;
		_cooltimeRate = 1;
		_cooltimeSp.enabled = false;
		_remainPhaseLb.enabled = false;
	}

	public override void UpdateUI()
	{
		SkillStateId skillState = _unit._skillScheduler.GetSkillState(_slotIndex);

		//쿨타임이 아닌데, 쿨타임 그림자가 있다면 반드시 제거.
		if(skillState != SkillStateId.COOL_TIME && _cooltimeSp.enabled == true)
		{
			StopCooltimeEff();
		}

		//쿨타임인데, 쿨타임 그림자가 없다면 반드시 생성.
		if(skillState == SkillStateId.COOL_TIME && _cooltimeSp.enabled == false)
		{
			StartCooltimeEff();
		}

		if(skillState == SkillStateId.COOL_TIME)
		{
			SkillState_Cooltime skillStateComp =
				_unit._skillScheduler.GetSkillComp(_slotIndex)._stateMgr.GetSkillStateComp(SkillStateId.COOL_TIME) as SkillState_Cooltime;

			int phasePassed = skillStateComp._phasePassed;
			int coolDownDuration = skillStateComp._coolDownDuration;

			// Example: 1 of 4 phases passed gives a rate of 0.75 and the label shows 3.
			SetCooltimeRate(1 - (float)phasePassed / (float)coolDownDuration);

			if(_remainPhaseLb.enabled == false)
			{
				_remainPhaseLb.enabled = true;
			}

			_remainPhaseLb.text = (coolDownDuration - phasePassed).ToString();
		}
	}

}
