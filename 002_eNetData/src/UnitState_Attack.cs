/*
 * Normal attack state: adds skill queries over UnitStateArgs_Attack and marks the unit's action
 * finished on exit, before the base cleanup runs.
 */
using UnityEngine;

public class UnitState_Attack : UnitState_UnitAttack
{
	public override void Init(UnitStateManager stageMgr, UnitStateId stateId, Unit unit)
	{
		base.Init(stageMgr, stateId, unit);
	}
	public override void OnEnter(UnitStateArgs args = null)
	{
		base.OnEnter(args);
	}
	public bool IsSkillAttack()
	{
		bool ret = false;
		// No args means a plain attack; otherwise the args are read as UnitStateArgs_Attack.
		if(_args != null)
		{
			UnitStateArgs_Attack castedArgs = _args as UnitStateArgs_Attack;
			ret = castedArgs._isSkillAttack;
		}

		return ret;
	}

	public SkillInfo GetSkillInfo()
	{
		SkillInfo skillInfo = null;
		if(IsSkillAttack())
		{
			UnitStateArgs_Attack castedArgs = _args as UnitStateArgs_Attack;
			skillInfo = castedArgs._skillInfo;
		}

		return skillInfo;
	}


	public override void OnExit()
	{
		// Marks the unit's action as done for this turn; OnTurnExit clears the flag.
		_stageMgr._actionFinished = true;

		base.OnExit();
	}
}
