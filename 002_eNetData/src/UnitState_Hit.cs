/*
 * Handles a unit hit by a normal or skill attack. It waits for the whole shared hit process and
 * adds a skill hit duration to the base hit time. It then sends the unit to DEAD, to
 * COUNTER_ATTACK against the attacker, or to IDLE.
 */
using UnityEngine;
using System.Collections;

public class UnitState_Hit : UnitState_HitBase
{
	public UnitState_Hit()
	{}
	
	public override void OnEnter( UnitStateArgs args = null )
	{
		base.OnEnter( args );
		
		CalcuateDamage();
		NSDebug.Log( "hit", LogCat.UNIT_STATE_TEST );
		
		StartCoroutine( WaitForEnd() );
	}
	
	protected override void CalcuateDamage()
	{
		UnitStateArgs_HitBase args = _args as UnitStateArgs_HitBase;
				
		// A debug setting zeroes damage for non-enemy units.
		if ( ! _unit.GetIsEnemy() && DebugSetting.Instance.userHeroInvincible )
		{
			_lastDamage = 0;
		}
		else
		{
			_lastDamage = BattleStatManager.Instance.CalcuateDamage( args._attacker as Unit, _unit, false, isSkillAttack: _isSkillAttack );
		}
	}
	
	private IEnumerator WaitForEnd()
	{
		// 판정은 주로 FX_Projectile에 있다.
		
		yield return StartCoroutine( DoCommonHitProcess() );
		
		UnitStateArgs_HitBase hitStateArgs = _args as UnitStateArgs_HitBase;
		
		NSDebug.Assert( hitStateArgs._attacker is Unit, string.Empty );
		Unit attacker = hitStateArgs._attacker as Unit;

		// additional
		float	additionalDuration = 0;
		
		// Example: a skill hitDuration of 0.3 becomes 0.5, while 1.2 is used as is; normal attacks
		// add nothing.
		if ( _isSkillAttack && hitStateArgs._skillInfo != null )
		{
			if ( hitStateArgs._skillInfo.hitDuration > 0.5f )
			{
				additionalDuration = hitStateArgs._skillInfo.hitDuration;
			}
			else
			{
				// 평균 스킬 판정 시간.
				// 기본값이 0.5f임.
				additionalDuration = 0.5f;
			}
		}
		
		yield return new WaitForSeconds( BattleParam.Inst._unitActionTimeSetting._time_hitState_duration + additionalDuration );
		
		if ( _unit._unitVars.hp == 0 )
		{
			_stageMgr.ChangeState( UnitStateId.DEAD, new UnitStateArgs_Dead( attacker, hitStateArgs._isMainTarget ) );
		}
		else
		{
			if ( IsCounterAttackAvailable( attacker ) )
			{
				// On the counter branch the attacker's attack state is not told that the hit
				// ended.
				_stageMgr.ChangeState( UnitStateId.COUNTER_ATTACK, new UnitStateArgs_UnitAttack( attacker ) );
			}
			else
			{
				// IDLE is skipped when the unit is already DEAD or in COOP_ATTACK, but the
				// attacker's attack state is still told the hit ended.
				if ( _stageMgr.state != UnitStateId.DEAD && _stageMgr.state != UnitStateId.COOP_ATTACK )
					_stageMgr.ChangeState( UnitStateId.IDLE );
				
				UnitState_AttackBase attackStateBase = attacker._stageMgr.GetAttackStateCompIfAttackState( false );
				if ( attackStateBase != null ) // for skill (based on args mark), can't ensure UnitState_UnitAttack
				{
					attackStateBase.OnTargetHitEnd( hitStateArgs._isMainTarget, _unit );
				}
			}
		}
	}
	
	// 역공은 unit인 경우만 확인.
	private bool IsCounterAttackAvailable( Unit attacker )
	{
		bool	isCounterAvailable = false;
		
		UnitStateArgs_HitBase	stateArg = (_args as UnitStateArgs_HitBase);
			
		bool	canCounterAttack = _unit.CanCounterAttack();
		// A counter needs every one of these: the unit allows counters, it was the main target,
		// the hit was not a skill, it is not barred from acting, and the attacker lies within its
		// normal attack range.
		if ( canCounterAttack && stateArg._isMainTarget && ! _isSkillAttack && ! _unit.IsActionProhibited() )
		{
			Tile	attackableTile; // not used for counter attack.
			
			if ( _unit._controller.InAttackOrSkillRange( false, -1, attacker, out attackableTile, true ) )
			{
				isCounterAvailable = true;
			}
		}
		
		return isCounterAvailable;
	}
	
	public override void OnExit()
	{
		base.OnExit();
	}
}
