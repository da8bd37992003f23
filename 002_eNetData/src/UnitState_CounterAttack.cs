/*
 * Counter-attack state that reuses UnitState_UnitAttack unchanged, only forwarding enter and exit.
 */
using UnityEngine;

public class UnitState_CounterAttack : UnitState_UnitAttack
{
	public UnitState_CounterAttack()
	{}
	
	public override void OnEnter( UnitStateArgs args = null )
	{
		base.OnEnter( args );
	}

	public override void OnExit()
	{
		base.OnExit();
	}
}
