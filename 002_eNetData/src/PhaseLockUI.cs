/*
 * Shows a skill slot's phase lock as a sprite, a remaining-phase count and an optional text label.
 * Init starts locked; SetSkillInfo binds a unit and slot and locks only if the slot is in
 * PHASE_LOCK. UpdateUI unlocks when the state leaves PHASE_LOCK and, while locked, refreshes the
 * count and fill.
 */
using UnityEngine;

public class PhaseLockUI : BattleUI_Element
{
	public UISprite _lockSp;
	public UILabel _remainPhaseLb;
	public UILabel _lockTextLb;
	
	[HideInInspector]
	public bool _locked;
	
	Unit _unit;
	int _slotIndex;

	public override void Init(BattleUI battleUI, BUIElementArgs args = null)
	{
		base.Init(battleUI, args);

		//null이 가능하므로, 체크.
		if(_lockTextLb != null)
		{
			_lockTextLb.enabled = false;
		}

		// The lock visuals start shown until SetSkillInfo sets them from the slot's state.
		Lock();
	}

	public void SetSkillInfo(Unit unit, SkillInfo skillInfo, int slotIndex)
	{
		_unit = unit;
		_slotIndex = slotIndex;
		
		// Resets first so a lock left from a previous slot does not carry over.
		Unlock();
		
		if(_unit._skillScheduler.GetSkillState(_slotIndex) == SkillStateId.PHASE_LOCK)
		{
			Lock();
		}
	}

	void Lock()
	{		
		_locked = true;
		_lockSp.enabled = true;
		_remainPhaseLb.enabled = true;

		if(_lockTextLb != null)
		{
			_lockTextLb.enabled = true;
		}
	}

	void Unlock()
	{
		_locked = false;
		_lockSp.enabled = false;
		_remainPhaseLb.enabled = false;

		if(_lockTextLb != null)
		{
			_lockTextLb.enabled = false;
		}
	}

	public override void UpdateUI()
	{
		if(_unit._skillScheduler.GetSkillState(_slotIndex) != SkillStateId.PHASE_LOCK
			&& _locked == true)
		{
			Unlock();
		}
		
		// This branch only re-enables the count label and sets the fill; _locked and the sprite
		// are switched on only by Lock.
		if(_unit._skillScheduler.GetSkillState(_slotIndex) == SkillStateId.PHASE_LOCK)
		{
			SkillState_PhaseLock skillStateComp =
				_unit._skillScheduler.GetSkillComp(_slotIndex)._stateMgr.GetSkillStateComp(SkillStateId.PHASE_LOCK) as SkillState_PhaseLock;
			
			if(_remainPhaseLb.enabled == false)
			{
				_remainPhaseLb.enabled = true;
			}
			
			_remainPhaseLb.text = skillStateComp._remainPhaseToUnlock.ToString();
			// Example: 2 of 5 phases left gives a fill of 0.4 and the label shows 2.
			_lockSp.fillAmount = (float)skillStateComp._remainPhaseToUnlock / (float)skillStateComp._phaseUnlockDuration;
			
		}
	}
}
