/*
 * Runs a unit's buff-skill turn as one coroutine started on entry. It plays the skill show for six
 * seconds and then the slot's animation. Next it either applies the skill's effect to the Unit
 * targets found by the skill target checker, or drops a buff object on the selected tile. It then
 * moves the skill component to ACTIVATED, starts the button's cooldown effect, waits out the buff
 * state duration and returns the unit to IDLE. UnitStateArgs_Buff carries the tile, target, skill
 * and slot, but _selectedTile must be assigned after construction for buff-object skills, since
 * the constructor leaves it null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitState_Buff : UnitState
{
	protected SkillShowPlayer	_skillShowPlayer;
	
	public UnitState_Buff()
	{}
	
	public override void Init( UnitStateManager stageMgr, UnitStateId stateId, Unit unit )
	{
		base.Init( stageMgr, stateId, unit );
	
		// Created once at Init, so the same show player serves every later entry into this state.
		_skillShowPlayer = new SkillShowPlayer( this );
	}
	
	public override void OnEnter( UnitStateArgs args = null )
	{
		base.OnEnter( args );
		
		BattleUI.Instance.HideSkillInfoPanel();
		
		StartCoroutine( WaitForBuffEnd() );
	}
	
	private IEnumerator WaitForBuffEnd()
	{
		UnitStateArgs_Buff	buffArgs = _args as UnitStateArgs_Buff;
		
		// The show coroutine is given the same 6 seconds that this coroutine then waits, so the
		// slot animation below starts as the show ends.
		float	preSkillShowTime = 5f;
		
		// 스킬 보이스.
		StartCoroutine( _skillShowPlayer.Play( buffArgs._skillInfo, preSkillShowTime + 1f ) );
		yield return new WaitForSeconds( preSkillShowTime + 1f );
		
		// Only slots 0 and 1 wait for a per-unit delay from unit info after their animation
		// starts; slots 2 and 3 and any other index continue at once.
		if ( buffArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0 )
		{
			_unit.GetComponent<UnitAnimation>().PlayAnim( "skill", false );
		
			yield return new WaitForSeconds( _unit._unitInfo.buff_skill1_wait );
		}
		else if ( buffArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1 )
		{
			_unit.GetComponent<UnitAnimation>().PlayAnim( "skill2", false );
		
			yield return new WaitForSeconds( _unit._unitInfo.buff_skill2_wait );
		}
		else if ( buffArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_2 )
		{
			_unit.GetComponent<UnitAnimation>().PlayAnim( "Sskill1", false );
		}
		else if ( buffArgs._skillSlotIndex == BattleCommonDefine.SKILL_SLOT_3 )
		{
			_unit.GetComponent<UnitAnimation>().PlayAnim( "Sskill2", false );
		}
		else
		{
			_unit.GetComponent<UnitAnimation>().PlayAnim( "cast", false );
		}
		
		
		List< Unit >	seTargetList = new List< Unit >();
		List< BattleObject >	tempList = null;
			
		// tempList may hold non-unit battle objects; only Unit entries are copied into
		// seTargetList for effect activation.
		_unit._skillTargetChecker.CheckMultipleEffect( buffArgs._droppedTile, buffArgs._mainTarget, buffArgs._skillInfo, buffArgs._skillSlotIndex, out tempList );
		
		foreach ( BattleObject bo in tempList )
		{
			if( bo is Unit )
				seTargetList.Add( bo as Unit );
		}

		SkillComponent	skillComp = _unit._skillScheduler.GetSkillComp( buffArgs._skillSlotIndex );
		
		// A non-drop skill with no Unit targets applies nothing here but still goes on to
		// ACTIVATED and the cooldown below.
		if ( ! ( buffArgs._skillInfo.IsDrop_BuffObject() ) && seTargetList != null && seTargetList.Count > 0 )
		{
			skillComp.ActivateSkillEffect( seTargetList );
			
			skillComp.Activate_Linked_Skill( seTargetList, buffArgs._skillInfo.linked_skill );
		}
		else if ( buffArgs._skillInfo.IsDrop_BuffObject() )
		{
			NSDebug.Assert( buffArgs._selectedTile != null, string.Empty );
			
			Vector2	tileGridPos = buffArgs._selectedTile.gridPosition;
			
			int buffObjIndex = buffArgs._skillInfo.GetBuffObjectIndex();	// 드랍될 버프 오브젝트의 인덱스(1~4). -1이면 버프오브젝트 드랍형 스킬이 아님.
			BuffObject // 맵에 드랍된 버프 오브젝트.
					buffObject = MapItemManager.Inst.GenerateBuffObject( buffObjIndex, _unit, (int)tileGridPos.x, (int)tileGridPos.y );
			
			SkillInfo	buffObjSkillInfo = DbManager.Instance._data_skill.GetData( buffObject._buffObjectInfo.buffSkillId );
			NSDebug.Assert( buffObjSkillInfo != null, string.Empty );
				
			// Only immediate-apply objects are resolved now; any other apply type just yields
			// briefly and the object stays on the map.
			if ( buffObject._applyType == BuffObject.APP_IMMEDIATE )
			{
				yield return StartCoroutine( _Apply_InstantiatedBuffObject_Immedaite( buffObject, buffObjSkillInfo ) );
			}
			else
			{
				yield return new WaitForSeconds( 0 );
			}
		}

		// 스킬 정리 + 버튼 쿨타임 UI 출력
		skillComp._stateMgr.ChangeState( SkillStateId.ACTIVATED );
		
		ControlUI	conUI = BattleUI.Instance.GetUI( BattleUI_ID.CONTROL_UI ) as ControlUI;
		SkillButtonUI	skillBtnUI = conUI.GetSkillButton( buffArgs._skillSlotIndex );
		
		skillBtnUI._statusIcon._coolTimeUI.StartCooltimeEff();
		
		conUI.ShowButtonFx( false );

		// Example: a buff state duration of 1 second plus a buffDuration of 2 gives a 3 second
		// wait before IDLE.
		float	additionalDuration = buffArgs._skillInfo.buffDuration;

		yield return new WaitForSeconds( BattleParam.Inst._unitActionTimeSetting._time_buffState_duration + additionalDuration );
		
		_unit._stageMgr.ChangeState( UnitStateId.IDLE );
	}
	
	/// <summary>
	/// Picks allies or enemies of the caster, depending on whether the dropped object's own skill
	/// targets allies, and keeps those within the object's range. It then applies the object to
	/// each of them. The 1 and 1.5 second pauses around the application happen only when at least
	/// one unit is in range, so an empty result returns without waiting.
	/// </summary>
	private IEnumerator _Apply_InstantiatedBuffObject_Immedaite( BuffObject buffObject, SkillInfo buffObjSkillInfo )
	{
		List< Unit >	unitList = null;
		if ( buffObjSkillInfo.IsForAlly() )
		{
			unitList = GameManager.Instance.GetAllyUnits( _unit, true, true );
		}
		else
		{
			unitList = GameManager.Instance.GetEnemyUnits( _unit, true );
		}
		
		List<Unit>	appliedUnitList = new List<Unit>();
		
		foreach ( Unit u in unitList )
		{
			if ( buffObject.InRange( u ) )
			{
				appliedUnitList.Add( u );
			}
		}
		
		if ( appliedUnitList.Count > 0 )
		{
			yield return new WaitForSeconds( 1f );
		}

		foreach ( Unit appliedU in appliedUnitList )
		{
			MapItemManager.Inst.ApplyBuffObject( _unit, appliedU, buffObject );
		}
		
		if ( appliedUnitList.Count > 0 )
		{
			yield return new WaitForSeconds( 1.5f );
		}
	}
	
	public override void OnExit()
	{
		GameManager.Instance._skillRadiusSimple.SetActive( false, Vector3.zero );

		// Marks the unit's action as finished for the state manager before the base exit runs.
		_stageMgr._actionFinished = true;
		
		base.OnExit();
	}
}

public class UnitStateArgs_Buff : UnitStateArgs
{
	public Tile			_droppedTile;	// 드랍된 타일 (사거리 6칸을 넘을 수도 있음)
	public Unit			_mainTarget;	// 주된 타겟 대상.
	public SkillInfo	_skillInfo;
	public int			_skillSlotIndex;
	
	//선택된 타일: 버프오브젝트 타일일 경우(아니면 null).
	public	Tile		_selectedTile;
	
	public UnitStateArgs_Buff( Tile droppedTile, Unit mainTarget, SkillInfo skillInfo, int skillSlotIndex )
	{
		_droppedTile = droppedTile;
		_mainTarget = mainTarget;
		_skillInfo = skillInfo;
		_skillSlotIndex = skillSlotIndex;
	}
}
