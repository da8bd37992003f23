/*
 * Handles a unit hit by a map object. Damage is the owning attackable object's attack value, with
 * no stat calculation. The shared hit process and the end timer start together, and after the hit
 * duration the unit goes DEAD or IDLE before the object is told its attack finished.
 */
using UnityEngine;
using System.Collections;

public class UnitState_HitByObject : UnitState_HitBase
{
	public UnitState_HitByObject() {}
	
	public override void OnEnter( UnitStateArgs args = null )
	{
		base.OnEnter( args );

		CalcuateDamage();

		NSDebug.Log( "hit_by_object", LogCat.UNIT_STATE_TEST );
		
		// 실제 가시적인 HP감소, 연출 결과는 다 공유한다. onTargetDead 코드와 더불어 중복되는 코드증가를 막기 위해 기본 클래스 함수를 활용함.
		StartCoroutine( DoCommonHitProcess() );
		
		StartCoroutine( WaitForEnd() );
	}
	
	protected override void CalcuateDamage()
	{
		UnitStateArgs_HitBase a = _args as UnitStateArgs_HitBase;
		
		NSDebug.Assert( a._attacker is MapObject, string.Empty );
		MapObject	mo = a._attacker as MapObject;

		NSDebug.Assert( mo.IsAttackable(), string.Empty );
		AttackableObject	ao = mo.owner as AttackableObject;
		
		_lastDamage = ao.vars_attObj.attack;
	}
	
	private IEnumerator WaitForEnd()
	{
		yield return new WaitForSeconds( BattleParam.Inst._unitActionTimeSetting._time_hitState_duration );
		
		UnitStateArgs_HitBase hitStateArgs = _args as UnitStateArgs_HitBase;

		if ( _unit._unitVars.hp == 0 )
		{
			// The map object is passed as the killer, so the dead state skips its Unit-only
			// notifications.
			_stageMgr.ChangeState( UnitStateId.DEAD, new UnitStateArgs_Dead( hitStateArgs._attacker ) );
		}
		else
		{
			if ( _stageMgr.state != UnitStateId.DEAD )
				_stageMgr.ChangeState( UnitStateId.IDLE, new UnitStateArgs_Idle( doNothing: true ) );
		}

		// ObjectDestroyable
		if ( hitStateArgs._attacker is MapObject )
		{
			// The object is notified whether or not the unit died.
			MapObject mo = hitStateArgs._attacker as MapObject;
			
			if ( mo.IsAttackable() )
			{
				( mo.owner as AttackableObject ).OnAttackFinished();
			}
		}
	}
	
	public override void OnExit()
	{
		base.OnExit();	
	}
}
