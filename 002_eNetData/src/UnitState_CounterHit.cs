/*
 * Handles a unit struck by a counter-attack. Damage is computed with the counter flag, and the
 * shared hit process and the end timer start together. After the hit duration the unit either
 * dies, or goes IDLE and reports the hit end to the attacker's attack state.
 */
using UnityEngine;
using System.Collections;

public class UnitState_CounterHit : UnitState_HitBase
{
	public UnitState_CounterHit()
	{}
	
	public override void OnEnter( UnitStateArgs args = null )
	{
		base.OnEnter( args );
		
		CalcuateDamage();
		
		NSDebug.Log( "counter_hit", LogCat.UNIT_STATE_TEST );
		
		StartCoroutine( DoCommonHitProcess() );
		
		StartCoroutine( WaitForEnd() );
	}

	protected override void CalcuateDamage()
	{
		UnitStateArgs_HitBase arg = _args as UnitStateArgs_HitBase;
		
		NSDebug.Assert( arg._attacker is Unit, string.Empty );
		Unit attacker = arg._attacker as Unit;
		
		bool isCounterAttack = true;
		// Unlike UnitState_Hit, no skill flag is passed; the counter flag is set instead.
		_lastDamage = BattleStatManager.Instance.CalcuateDamage( attacker, _unit, false, isCounterAttack );
	}
	
	private IEnumerator WaitForEnd()
	{
		yield return new WaitForSeconds( BattleParam.Inst._unitActionTimeSetting._time_hitState_duration );

		UnitStateArgs_HitBase hitStateArgs = _args as UnitStateArgs_HitBase;
		
		NSDebug.Assert( hitStateArgs._attacker is Unit, string.Empty );
		Unit attacker = hitStateArgs._attacker as Unit;
		
		// The hit process subtracts HP before its first yield, so HP is already reduced when this
		// check runs after the wait.
		if ( _unit._unitVars.hp == 0 )
		{
			_stageMgr.ChangeState( UnitStateId.DEAD, new UnitStateArgs_Dead( attacker ) );
		}
		else
		{
			if ( _stageMgr.state != UnitStateId.DEAD )
				_stageMgr.ChangeState( UnitStateId.IDLE );
			
			UnitState_AttackBase attackStateBase = attacker._stageMgr.GetAttackStateCompIfAttackState( true );
			attackStateBase.OnTargetHitEnd( hitStateArgs._isMainTarget, _unit );
		}
	}
	
	public override void OnExit()
	{
		base.OnExit();	
	}
}
