/*
 * Plays a unit's death. For one second it holds the turn manager in its dead-process wait while
 * sound and death effects play. When the killer is a Unit, it then tells the killer's attack
 * state, the killer's state manager and the turn manager, and ends the turn if the dead unit was
 * the controlled one. Finally it marks the unit dead in the turn UI, blinks the model for 1.5
 * seconds and hides it.
 */
using UnityEngine;
using System.Collections;

public class UnitState_Dead : UnitState
{
	public UnitState_Dead()
	{}
	
	public override void OnEnter( UnitStateArgs args = null )
	{
		base.OnEnter( args );
		
		StartCoroutine( WaitForDeadStateEnd() );
	}
	
	private IEnumerator WaitForDeadStateEnd()
	{
		SoundManager.Instance.PlayEffectSound( "dead" );

		UnitStateArgs_Dead deadStateArgs = _args as UnitStateArgs_Dead;
		
		TurnManager.Instance.WaitForDeadProcess( true );
		
		// 메인 타겟일 경우만.
		if( deadStateArgs._isMainTarget )
		{
			UIUtils.PlayFxUI_Eff( GameManager.Instance._battleInfo._fx_ui_dead_normal, _unit.GetIsEnemy() ? true : false, "GUI" );
		}
		
		// Falls back to the battle-wide default death effect when the unit has no death effect id.
		if( null != _unit._unitInfo.fx_fd_Dead_id && !_unit._unitInfo.fx_fd_Dead_id.Equals( "" ) )
		{
			StartCoroutine( _unit.PlayEffect( _unit._unitInfo.fx_fd_Dead_id ) );
		}
		else
		{
			StartCoroutine( _unit.PlayEffect( GameManager.Instance._battleInfo._fx_fd_dead ) );
		}
		
		yield return new WaitForSeconds( 0.75f + 0.25f );
		
		TurnManager.Instance.WaitForDeadProcess( false );
		
		if ( deadStateArgs._attacker is Unit ) // 타일에 부딪혀 죽을 수도 있으므로 attacker가 꼭 Unit은 아니다.
		{
			Unit	attackerUnit = deadStateArgs._attacker as Unit;
			UnitState_AttackBase attackStateBase = attackerUnit._stageMgr.GetAttackStateCompIfAttackState( false );
			if ( attackStateBase != null )
			{
				attackStateBase.OnTargetDead( deadStateArgs._isMainTarget, _unit );
			}
			
			attackerUnit._stageMgr.OnTargetDead( deadStateArgs._isMainTarget, _unit );
			
			TurnManager.Instance.OnTargetDead( _unit );
			
			Unit conUnit = TurnManager.Instance.GetControlledUnit();
			if( conUnit.Equals( _unit ) ) {
				TurnManager.Instance.EndTurn(false);
			}
		}
		TurnUI turnUI = ( BattleUI.Instance.GetUI( BattleUI_ID.TURN_UI ) as TurnUI );
		turnUI.SetUnitDie( _unit );
		
		// 비주얼 남아있으면 희망고문.
		float	elapsed_invi = 0;
		while( true )
		{
			// Elapsed uses scaled delta time, so the 1.5 second blink follows Time.timeScale.
			elapsed_invi += Time.deltaTime;
			
			if ( elapsed_invi > 1.5f )
				break;
			
			bool	visible = false;
	
			// PingPong of Time.time * 8 completes a 0 to 1 to 0 cycle every 0.25 seconds, and the
			// model is shown while t is below 0.5, about half of each cycle.
			float t = Mathf.PingPong( Time.time * 8.0f, 1.0f );
	
			if (t >= 0.5f)
			{
				visible = false;
			}
			else
			{
				visible = true;
			}
			
			// SetModelVisible is called only when the wanted visibility differs from the current
			// one.
			if ( ( _unit.IsModelVisible() && ( ! visible ) ) || ( ! _unit.IsModelVisible() && ( visible ) ) ) 
			{
				_unit.SetModelVisible( visible );
			}
			
			yield return null;
		}
		
		_unit.SetModelVisible( false );
	}
	
	public override void OnExit()
	{
		base.OnExit();
	}
}

public class UnitStateArgs_Dead : UnitStateArgs
{
	public BattleObject	_attacker;
	public bool			_isMainTarget;
	
	public UnitStateArgs_Dead( BattleObject attacker, bool isMainTarget = true )
	{
		_attacker = attacker;
		_isMainTarget = isMainTarget;
	}
}
