/*
 * Shared base for hit states. OnEnter records whether the hit is a skill and resets the damage; a
 * subclass then sets _lastDamage in CalcuateDamage, and DoCommonHitProcess turns that number into
 * the visible result. That process plays sounds, shakes the camera for the main target, starts the
 * hit effects and resolves immunity and shield. It shows the damage label, lowers and clamps HP,
 * plays animations and voices, updates the turn UI bar, faces the unit toward the hit, and may
 * heal the attacker by a share of the damage.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitState_HitBase : UnitState
{
	/// <summary>
	/// Set by a subclass's CalcuateDamage after base OnEnter; DoCommonHitProcess may reduce it by
	/// the shield before applying it.
	/// </summary>
	protected int	_lastDamage;
	
	// states - visual info handled by CommonHitProcess()
	protected bool	_isSkillAttack;
	
	//public:
	public UnitState_HitBase()
	{}
	
	public override void OnEnter( UnitStateArgs args = null )
	{
		base.OnEnter( args );

		UnitStateArgs_HitBase hitArgs = _args as UnitStateArgs_HitBase;
		_isSkillAttack = hitArgs._skillInfo != null ? true : false;

		_lastDamage = 0;
	}
	
	protected virtual void CalcuateDamage()
	{
	}
	
	protected IEnumerator DoCommonHitProcess()
	{
		// Stays 0 for map-object attackers, which also leave the attacker type at NONE.
		int		unitTypeAdvValue = 0;
		
		eUnitType	attackerUnitType = eUnitType.NONE;

		UnitStateArgs_HitBase hitArgs = _args as UnitStateArgs_HitBase;		
		
		if ( hitArgs._attacker is Unit )
		{			
			Unit	attacker = hitArgs._attacker as Unit;
			attackerUnitType = attacker._unitVars.GetHeroInfo().GetUnitType();
			
			// attacker sound 처리 위치.
			string	soundId = attacker._unitInfo.HitSoundID;
			SoundManager.Instance.PlayEffectSound( soundId );
			
			//---- 타입 상성에 관한 수치는 내부에서 가장 먼저 계산됨.
			unitTypeAdvValue = attacker._controller.GetUnitTypeAdvantage( _unit );
		}
		else if ( hitArgs._attacker is MapObject )
		{
			SoundManager.Instance.PlayEffectSound( "bowHit" );
		}

		// 카메라가 쉐이크된다.
		if ( hitArgs._isMainTarget )
		{
			if ( _isSkillAttack )
			{
				GameManager.Instance._battleCamCtrl.Shake( "skill_attack" );
				SoundManager.Instance.PlayEffectSound( hitArgs._skillInfo.hitSoundID );
			}
			else
			{
				GameManager.Instance._battleCamCtrl.Shake( "normal_attack" );
			}
		}
		
		StartCoroutine( PlayHitEffect() );

		//---- 수치를 차감.
		int		appliedDamage = 0;
		
		// Critical and avoid are read from BattleStatManager's current flags, not computed here.
		bool	critical = ( BattleStatManager.Instance._critical ) ? true : false;
		bool	avoid = ( BattleStatManager.Instance._avoid ) ? true : false;
		bool	immune = false;
		
		// 황당무계하지만, 면역이라고 체크해서 대미지가 0, NO DAMAGE 라고 출력되는 경우.
		if ( _unit.Immune > 0 && _unit.Immune == (int)attackerUnitType )
		{
			immune = true;
		}
		else if ( _unit.Shield > 0 )
		{
			if ( _unit.Shield > _lastDamage )
			{
				_unit.Shield -= _lastDamage;
			}
			else
			{
				_lastDamage -= _unit.Shield;
				_unit.Shield = 0;
				appliedDamage = _lastDamage;
			}
		}
		else
		{
			NSDebug.Assert( _unit.Shield == 0, string.Empty );
			appliedDamage = _lastDamage;
		}

		// 데미지 텍스트를 출력한다.
		UnitInfoUI	infoUI = BattleUI.Instance.GetUnitInfoUI( _unit );
		
		if ( infoUI.gameObject.activeSelf )
		{
			BattleUI.Instance.StartCoroutine( infoUI.UpdateDamageLb( appliedDamage, unitTypeAdvValue, hitArgs._attacker, false, critical, avoid, immune ) );
		}
		
		// 수치를 실제로 반영한다...
			
		// 클라이언트의 _unitVars.hp는 오로지 체력바 업데이트에서만 쓰이므로 0이 되도 무관.
		_unit._unitVars.hp -= appliedDamage;
		// HP is clamped at 0, which the hit states' hp == 0 checks rely on to choose DEAD.
		_unit._unitVars.hp = Math.Max( 0, _unit._unitVars.hp );
		
		infoUI.UpdateHPBar();
	
		if ( _unit._unitVars.hp > 0 )
			_unit.GetComponent<UnitAnimation>().PlayAnim( "damage" );
		else
			_unit.GetComponent<UnitAnimation>().PlayAnim( "dead" );
		
		_unit.GetComponent<UnitShader>().SetHitColor();
		
		// hit sound 처리 위치.
		if ( critical )
		{
			SoundManager.Instance.PlayEffectSound( "critical" );
			SoundManager.Instance.PlayEffRandomly( _unit._unitInfo.voiceCriticalHit, 1, false );
		}
		else
		{
			SoundManager.Instance.PlayEffRandomly( _unit._unitInfo.voiceHit, 1, false );			
		}
		
		
		
		// turn_ui hp bar  갱신 위치.
		TurnUI turnUI = ( BattleUI.Instance.GetUI( BattleUI_ID.TURN_UI ) as TurnUI );
		
		turnUI.UpdateHpBar( _unit );

		
		// 맞은 방향으로 회전한다.
		_unit.cachedTransform.rotation = Quaternion.LookRotation( _unit._hitDirection * -1, Vector3.up );
		
		// HP 흡입 스킬을 가진 유닛 체크.
		int suckPer;
		if ( _unit.IsHpSuckingFromAttacker(out suckPer) && hitArgs._attacker is Unit)
		{
			Unit	attackerUnit = hitArgs._attacker as Unit;
			// With integer math, 45 applied damage at 30 percent heals the attacker 45 * 30 / 100
			// = 13. The 1.5 second wait happens only on this branch, so states that yield on this
			// process are delayed by it.
			attackerUnit.ModifyHp( appliedDamage * suckPer / 100 );
			yield return new WaitForSeconds( 1.5f );
		}
		
		yield return null;
	}
	
	/// <summary>
	/// If the attacker is in a UnitState_UnitAttack using skill slot 0 or 1, the effects are first
	/// delayed by that attacker's per-slot wait. It then plays the UI hit effect for the main
	/// target. Skill hits get up to four skill effects; normal hits by a Unit get the attacker's
	/// hit effect, or the battle default when that is empty.
	/// </summary>
	private IEnumerator PlayHitEffect()
	{
		UnitStateArgs_HitBase	hitArgs = _args as UnitStateArgs_HitBase;
		
		if ( hitArgs._attacker is Unit )
		{
			Unit	attackerUnit = hitArgs._attacker as Unit;
			
			UnitState_AttackBase atkState = attackerUnit._stageMgr.GetAttackStateCompIfAttackState( false );
			if ( atkState != null && atkState is UnitState_UnitAttack )
			{
				UnitStateArgs_AttackBase atkArg = atkState.GetArgs() as UnitStateArgs_AttackBase;
				
				if ( atkArg._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0 )
				{
					yield return new WaitForSeconds( attackerUnit._unitInfo.buff_skill1_wait );
				}
				else if ( atkArg._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1 )
				{
					yield return new WaitForSeconds( attackerUnit._unitInfo.buff_skill2_wait );
				}
			}
		}
		
		if( hitArgs._isMainTarget )
			PlayIllustEffect();

		string	fx_id = string.Empty;
		
		if ( hitArgs._isMainTarget )
		{
			// UI 히트 이펙트 처리 위치. (항구적인 모든 UI 히트 관련)
			fx_id = GameManager.Instance._battleInfo._fx_ui_hit_normal;
			
			UIUtils.PlayFxUI_Eff( fx_id, ! _unit.GetIsEnemy() ? true : false, "GUI" );
		}
		
		fx_id = string.Empty;
		if ( _isSkillAttack )
		{
			// 1) target fx
			NSDebug.Assert( hitArgs._skillInfo != null, "hitArgs._skillInfo != null" );
			fx_id = hitArgs._skillInfo.fx_fd_hit_id;
			if ( ! string.IsNullOrEmpty( fx_id ) )
			{
				StartCoroutine( _unit.PlayEffect( fx_id ) );
			}
			
			// 2) target fx2
			fx_id = hitArgs._skillInfo.fx_fd_attack_target_id;
			if ( ! string.IsNullOrEmpty( fx_id ) )
			{
				StartCoroutine( _unit.PlayEffect( fx_id ) );
			}
			
			// 3) single target fx
			fx_id = hitArgs._skillInfo.fx_fd_mainTarget_id;
			if ( hitArgs._isMainTarget && ! string.IsNullOrEmpty( fx_id ) )
			{
				StartCoroutine( _unit.PlayEffect( fx_id ) );
			}
			
			// 4) tile at skill center target fx 
			fx_id = hitArgs._skillInfo.fx_fd_radiusCenter_id;
			// The radius-centre effect plays on the dropped tile, which the UnitStateArgs_HitBase
			// constructor leaves null unless it is assigned afterward.
			if ( hitArgs._droppedTile != null && ! string.IsNullOrEmpty( fx_id ) )
			{
				StartCoroutine( hitArgs._droppedTile.PlayEffect( fx_id ) );
			}
			
			yield return null;
		}
		
		if ( ! _isSkillAttack && hitArgs._attacker is Unit )
		{			
			// 착탄시점에 날아가는 이팩트(projectile)의 이펙트이므로
			// 날아가는 이팩트(projecile)의 타입 정보가 아닌
			// attacker의 타입 정보로 판단해야 한다.
			Unit	attackerUnit = hitArgs._attacker as Unit;
			fx_id = string.Empty;

			// 1-1) projectile attacker unit's effect
			fx_id = attackerUnit._unitInfo.fx_fd_Hit_id;
			
			if ( string.IsNullOrEmpty( fx_id ) )
			{
				// 2) default effect
				fx_id = GameManager.Instance._battleInfo._fx_fd_hit_normal;
			}
			
			StartCoroutine( _unit.PlayEffect( fx_id ) );
		}
	}
	
	private void PlayIllustEffect()
	{
	}
	
	/// <summary>
	/// Runs the panel's attack effect for 0.2 seconds, then stops it.
	/// </summary>
	private IEnumerator PlayIllustAttackEff( UnitInfoPanel unitInfoPanel )
	{
		float	duration = 0.2f;
		
		unitInfoPanel.DoAttackEff( duration );
		
		yield return new WaitForSeconds( duration );
		
		unitInfoPanel.StopEff();
	}
	
	/// <summary>
	/// Waits 0.2 seconds, runs the panel's hit effect for 0.2 seconds, then stops it.
	/// </summary>
	private IEnumerator PlayIllustHitEff( UnitInfoPanel unitInfoPanel )
	{
		yield return new WaitForSeconds( 0.2f );
		
		unitInfoPanel.DoHitEff( 0.2f );
		
		yield return new WaitForSeconds( 0.2f );
		
		unitInfoPanel.StopEff();
	}

	public override void OnExit()
	{
		// Cleared on exit; OnEnter sets it again from the next entry's args.
		_isSkillAttack = false;
		
		base.OnExit();	
	}
}

public class UnitStateArgs_HitBase : UnitStateArgs
{
	public BattleObject	_attacker;		// 몬스터(Unit), 맵 오브젝트(MapObject) 공용.
	public SkillInfo	_skillInfo;		// null이면 일반 공격
	public bool			_isMainTarget;	// single-target-effect(AoE라도 [방출지점-기준타일] 몬스터에게 부여된 효과)
	public bool			_isMultipleAttack;	// 동시 공격인지 여부.
	public Tile			_droppedTile;	// 스킬의 경우, 드랍된 타일.
	
	public UnitStateArgs_HitBase( BattleObject attacker, SkillInfo skillInfo = null, bool isMainTarget = true, bool isMultipleAttack = false )
	{
		_attacker = attacker;
		_skillInfo = skillInfo;
		_isMainTarget = isMainTarget;
		_isMultipleAttack = isMultipleAttack;
	}
}
