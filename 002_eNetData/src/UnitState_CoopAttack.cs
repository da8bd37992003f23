/*
 * Plays a helper unit's part in a cooperative attack. On entry it turns to face the target and
 * waits for a hit-end signal, the target's death or a timeout. It then reports back to the coop
 * leader's UnitAttack state and goes IDLE. The signal is a shared flag cleared by OnTargetHitEnd,
 * which StartAttack calls 0.3 seconds after playing the target's damage animation, effect and
 * damage label; OnTargetHitEnd_Proj clears it after the same delay. The damage shown comes from
 * the args and is not computed here.
 */
using UnityEngine;
using System.Collections;

public class UnitState_CoopAttack : UnitState_AttackBase
{
	private bool _isWatingTargetHitEnd;

	public UnitState_CoopAttack()
	{}
	
	public override void OnEnter( UnitStateArgs args = null )
	{
		base.OnEnter( args );
		
		_unit._unitModel_main.OnAttackStateEnter();
		
		StartCoroutine( WaitForEnd() );
	}
	
	private IEnumerator WaitForEnd()
	{
		UnitStateArgs_CoopAttack attackArgs = _args as UnitStateArgs_CoopAttack;
		_isWatingTargetHitEnd = true; // OnTargetHitEnd(); 함수가 호출되기 전까지 다음 상태로 넘어가지 않는다.
		
		Vector3	pPos = _unit.cachedTransform.position;
		Vector3	tPos = attackArgs._target.cachedTransform.position;

		Vector2	pPos2 = new Vector2( pPos.x, pPos.z );
		// Direction is taken on the XZ plane only, so height differences do not tilt the unit.
		Vector2	tPos2 = new Vector2( tPos.x, tPos.z );
		
		// 방향을 설정한다.
		Vector2	dir = (tPos2 - pPos2);
		_unit.cachedTransform.rotation = Quaternion.LookRotation( new Vector3( dir.x, 0, dir.y ) );
	
		Unit targetUnit = attackArgs._target as Unit;
		float	coopAttackStateElapsed = 0;
		
		// 기본 공격이므로 timeout에 도달하기 전 까지 한 번은 공격 끝을 알리는 메시지가 날아와야 끝난다.
		while ( _isWatingTargetHitEnd )
		{
			// Unscaled time keeps the timeout independent of Time.timeScale.
			coopAttackStateElapsed += Time.unscaledDeltaTime;
			
			if ( targetUnit != null && targetUnit._stageMgr.state == UnitStateId.DEAD )
			{
				// 타겟유닛이 죽으면 그 유닛의 deadState 사망 연출이 끝나고 다음 상태로 넘어가므로,
				// 잠시 기다렸다가 coopAttack 상태를 종료시킨다.

				yield return new WaitForSeconds( 1.0f );
				
				_isWatingTargetHitEnd = false;
				
				break;
			}
		
			// 강제적으로 공격 상태를 탈출.
			if ( coopAttackStateElapsed > BattleCommonDefine.COOP_ATTACK_MAX_DURATION )
			{
				NSDebug.Log( "[ESCAPING ABNORMAL COOP-ATTACK STATE]", LogCat.BATTLE_ETC_TEST );
				break;
			}
			
			yield return null;
		}
		
		// 합동공격 앵커를 리더에게 넘겨준다.
		UnitState_UnitAttack	unitAttackState = attackArgs._coopLeader._stageMgr.GetAttackStateCompIfAttackState( false ) as UnitState_UnitAttack;
		// The leader must be in an attack state that is a UnitState_UnitAttack when this runs,
		// because the result is used without a null check.
		unitAttackState.OnCoopAllyAttackEnd( _unit );
		
		_stageMgr.ChangeState( UnitStateId.IDLE );
	}
	
	public override IEnumerator StartAttack()
	{
		UnitStateArgs_CoopAttack	attackArgs = _args as UnitStateArgs_CoopAttack;
	
		Animator[]		anims = attackArgs._target.GetComponent<UnitAnimation_Generic>().anim;
		foreach ( Animator anim in anims )
		{
			// Restarts the "damage" state on every animator of the target from normalized time 0
			// on its default layer.
			anim.Play( string.Format( "Base Layer.{0}", "damage" ), -1, 0);
		}
		
		Unit targetUnit = attackArgs._target as Unit;
		StartCoroutine( targetUnit.PlayEffect( targetUnit._unitInfo.fx_fd_Hit_id ) );
		
		UnitInfoUI	infoUI = BattleUI.Instance.GetUnitInfoUI( targetUnit );
		
		if ( infoUI.gameObject.activeSelf )
		{
			BattleUI.Instance.StartCoroutine( infoUI.UpdateDamageLb( attackArgs._damage, 0, _unit, false, false, false, false, true ) );
		}
		yield return new WaitForSeconds( 0.3f );
		
		OnTargetHitEnd();
	}
	
	public override IEnumerator FireProjectile()
	{
		UnitStateArgs_CoopAttack	attackArgs = _args as UnitStateArgs_CoopAttack;
		
		// The target is passed as both object arguments; this method only launches the projectile
		// and does not clear the wait flag itself.
		StartCoroutine( CreateProjectile( attackArgs._target, attackArgs._target, false, true, false ) );
		
		yield return null;
	}
	
	public void OnTargetHitEnd() // FX_SpawnedAction 에서 callback 호출됨.
	{
		_isWatingTargetHitEnd = false;
	}
	
	public void OnTargetHitEnd_Proj()
	{
		StartCoroutine( _OnTargetHitEnd_WithDelay( 0.3f ) );
	}

	private IEnumerator _OnTargetHitEnd_WithDelay( float delay )
	{
		// FX_SpawnedAction 에서 callback 호출될 경우, 함께 협동공격 종료됨맞게
		// DoCollisionAction 에서는 조금 딜레이를 줘서 그 타이밍에 맞게 끝내준다.
		yield return new WaitForSeconds( delay );
		
		_isWatingTargetHitEnd = false;
	}
	
	public override void OnExit()
	{
		base.OnExit();
	}
	
	
}

public class UnitStateArgs_CoopAttack : UnitStateArgs_AttackBase
{
	public BattleObject	_target;
	
	public Unit	_coopLeader;
	
	public int	_damage;
	
	public UnitStateArgs_CoopAttack( Unit coopLeader, BattleObject target, int damage, SkillInfo skillInfo = null, int skillSlotIndex = -1 )
	{
		_target = target;
		_coopLeader = coopLeader;
		_damage = damage;
		
		_droppedTile = null;
		// Coop hits are marked as non-skill attacks even when optional skill info is passed in.
		_isSkillAttack = false;
		
		_skillInfo = skillInfo;
		_skillSlotIndex = skillSlotIndex;
	}
}
