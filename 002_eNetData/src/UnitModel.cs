/*
 * Listens to one Animator of a unit and handles animation events that arrive with an
 * AnimationEvent. Init stores the owner and the Animator index, finds named bones, preloads
 * effects keyed by the object's name, and attaches a grade star effect to hero models. Only index
 * 0 acts on events, and only when its owner is a Unit, so a unit with several models reacts once
 * per event. The handlers forward to the owner's current attack or move-attack state. Two flags,
 * cleared in Init and OnAttackStateEnter, make attack_effect and projectile act at most once per
 * attack-state entry.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ns;

public class UnitModel : AnimEventListener
{
	// 공격 이펙트 이벤트 처리 가능 체크하는 용도
	bool _eventTriggered_attackEffect = false;
	
	bool _eventTriggered_projectile = false;
	
	// FirePosition 배치
	public FirePosition[] _firePosList;
	
	public Transform _firePosDynamic;
	
	public Transform _effectBoneTransform;
	public Transform _effectBoneL_Transform;
	public Transform _wingBoneTransform;
	
	/// <summary>
	/// _battleObject and _index are set on the inherited fields.
	/// </summary>
	public void Init(UnitBase unit, int index)
	{
		_battleObject = unit;
		_index = index;
		
		_eventTriggered_attackEffect = false;
		_eventTriggered_projectile = false;
		
		_firePosDynamic = ObjectUtil.FindChildWithName(transform, "Fire_pos");
		
		_effectBoneTransform = ObjectUtil.FindChildWithName(transform, "Effect_bone");
		_effectBoneL_Transform = ObjectUtil.FindChildWithName(transform, "Effect_bone_L");
		
		_wingBoneTransform = ObjectUtil.FindChildWithName(transform, "Bip001 Spine1");
		
		PreLoadEffects();
		
		if ( unit is Unit )
		{
			Unit playerUnit = unit as Unit;
			
			// FirePosition components are collected only when the unit declares more than one fire
			// position; otherwise this method leaves _firePosList unassigned.
			if ( playerUnit._unitInfo.firePosCount > 1 )
			{
				_firePosList = gameObject.GetComponentsInChildren<FirePosition>();
			}
			
			// part 1. 영웅 등급표시
			if ( gameObject.name.Contains("hero") || gameObject.name.Contains("Hero") )
			{
				if ( _wingBoneTransform != null )
				{
					int grade = playerUnit._heroSlot.Grade;
					// The asset name comes from the hero's grade: grade 3 gives "unit_3star_eff".
					UnityEngine.Object asset = EffectManager.Instance.GetAsset(string.Format("unit_{0}star_eff", grade));
					GameObject prefab = asset as GameObject;
					
					if ( prefab != null )
					{
						GameObject effect = Instantiate(prefab) as GameObject;
						effect.layer = LayerMask.NameToLayer("FieldFX");
						effect.transform.parent = _wingBoneTransform;
						// The prefab's root position values are used as the local offset from the
						// spine bone.
						effect.transform.localPosition = new Vector3(prefab.transform.position.x, prefab.transform.position.y, prefab.transform.position.z);
						effect.transform.localRotation = prefab.transform.rotation;
				   }
				}
			}
		}
	}
			
	// 프리지드 프레임 발생 방지를 위해 이펙트 프리로드
	void PreLoadEffects()
	{
		int temp = 0;
		char division = '_';
		// The object's name is split on '_' to find the first numeric segment after the first one.
		// For "Golem_02_body" the key is "golem_02": the text segment is lowercased, and the
		// number keeps its digits as written, including the leading zero. A name with no such
		// segment loads nothing.
		string[] names = name.Split(division);
		
		for( int i = 0; i < names.Length; i++ )
		{			
			// ex) ktulu_01 처럼 _01이 형태
			if ( Int32.TryParse(names[i], out temp) && i > 0 )
			{
				string moduleId = names[i-1].ToLower() + division + names[i];
				EffectManager.Instance.LoadEffectsContainingId(moduleId);
				break;
			}
		}
	}
	
		
	/// <summary>
	/// Clears both once-per-attack flags so the next attack's events can fire again.
	/// </summary>
	public void OnAttackStateEnter()
	{
		_eventTriggered_attackEffect = false;
		_eventTriggered_projectile = false;
	}
	
	public void move(AnimationEvent animEvent)
	{
		if ( _index == 0 && _battleObject is Unit )
		{
			GameManager gameManager= GameManager.Instance;
			
			Unit unit = _battleObject as Unit;
			
			// The move-attack state supplies a target position, and the attack state supplies the
			// dropped tile. When both are present, the attack state's tile is used.
			UnitState_MoveAttack stateComp = unit._stageMgr.GetStateComp(UnitStateId.MOVE_ATTACK, true) as UnitState_MoveAttack;
			UnitState_AttackBase atkStateComp = unit._stageMgr.GetAttackStateCompIfAttackState();
			
			if ( stateComp != null || atkStateComp != null )
			{
				Tile destTile = null;
				
				if ( stateComp != null )
				{
					UnitStateArgs_MoveAttack args = stateComp.GetArgs() as UnitStateArgs_MoveAttack;
					Vector2 movePos = args._movePosObj.gridPosition;
					// The float grid coordinates are truncated to ints and used to index the map
					// as [x][y].
					destTile = gameManager.map[(int)movePos.x][(int)movePos.y];
				}
				
				if ( atkStateComp != null )
				{
					UnitStateArgs_AttackBase args = atkStateComp.GetArgs() as UnitStateArgs_AttackBase;
					destTile = args._droppedTile;

					// If the dropped tile cannot be occupied, the first tile in the skill radius
					// around it that can be occupied is used instead, or none if no tile
					// qualifies.
					if ( destTile != null && !gameManager.IsSpawnAvaliablePosition(destTile.gridPosition, true) )
					{
						destTile = null;
						NSDebug.Assert(args._skillInfo != null, string.Empty);
						
						int [][]point = unit._controller.GetSkillRadiusArray(args._skillSlotIndex);
						List<Tile> highlightTile = TileHighlight.FindHighlight(args._droppedTile.gridPosition, point, point.Length);
						
						if ( highlightTile != null )
						{
							foreach ( Tile tile in highlightTile )
							{
								if ( gameManager.IsSpawnAvaliablePosition(tile.gridPosition, true) )
								{
									destTile = tile;
									break;
								}
							}
						}
					}
				}

				if ( destTile != null )
				{
					// The event's float parameter sets both the move duration and, for "hide", how
					// long the model stays hidden.
					float hideTime = animEvent.floatParameter;
					
					// 적을 숨겼다가 보이도록 할 지 여부( 포획 시연용 연출 )
					if ( animEvent.stringParameter == "hide" )
					{
						StartCoroutine(_hide(hideTime));
					}
					
					StartCoroutine(unit._controller.MoveToTile(destTile, destTile.cachedTransform.position, hideTime));
				}
			}
		}
	}
			
	/// <summary>
	/// The model is hidden for hideTime seconds of scaled time, then shown again.
	/// </summary>
	IEnumerator _hide(float hideTime)
	{
		if ( _battleObject is Unit )
		{
			Unit playerUnit = _battleObject as Unit;
			playerUnit.SetModelVisible(false);
			yield return new WaitForSeconds(hideTime);
			playerUnit.SetModelVisible(true);
		}
	}
	
	public void attack_event(AnimationEvent animEvent)
	{
		attack_effect(animEvent);
	}
	
	public void attack_effect(AnimationEvent animEvent)
	{
		// When the skill show has already applied the hit, the method returns early and leaves the
		// flag unset.
		if ( _index == 0 && !_eventTriggered_attackEffect && _battleObject is Unit )
		{
			Unit unit = _battleObject as Unit;

			UnitState_AttackBase stateComp = unit._stageMgr.GetAttackStateCompIfAttackState();
			if ( stateComp != null )
			{
				// 외부에서 공격 효과가 강제 발동된 경우, 별도 타격 시점을 이미 수행했으므로 여기선 타격 스킵
				if ( stateComp._playingPreSkillShow ) return;
				
				// The coroutine runs on the state component, so it follows that component's
				// lifetime and not this model's.
				stateComp.StartCoroutine(stateComp.StartAttack());
				_eventTriggered_attackEffect = true;
			}
		}
	}
	
	public void projectile(AnimationEvent animEvent)
	{
		if ( _index == 0 && !_eventTriggered_projectile && _battleObject is Unit )
		{
			Unit unit = _battleObject as Unit;

			UnitState_AttackBase stateComp = unit._stageMgr.GetAttackStateCompIfAttackState();
			if ( stateComp != null )
			{
				// 외부에서 공격 효과가 강제 발동된 경우, 별도 타격 시점을 이미 수행했으므로 여기선 타격 스킵
				if ( stateComp._playingPreSkillShow ) return;
				
				stateComp.StartCoroutine(stateComp.FireProjectile());
				_eventTriggered_projectile = true;	
			}
		}
	}
	
	/// <summary>
	/// Restarts "damage" from the start on every Animator of the target, so the target must carry
	/// UnitAnimation_Generic.
	/// </summary>
	public void hit(AnimationEvent animEvent)
	{
		if ( _index == 0 && _battleObject is Unit )
		{
			Unit unit = _battleObject as Unit;
			
			UnitState_AttackBase unitState = unit._stageMgr.GetAttackStateCompIfAttackState();
			if ( unitState != null && unitState is UnitState_UnitAttack )
			{
				UnitState_UnitAttack stateComp = unitState as UnitState_UnitAttack;
				
				UnitStateArgs_UnitAttack args = stateComp.GetArgs() as UnitStateArgs_UnitAttack;
				Animator[] animList = args._target.GetComponent<UnitAnimation_Generic>().anim;
				foreach ( Animator anim in animList )
				{
					anim.Play(string.Format("Base Layer.{0}", "damage"), -1, 0.0f);
				}			
			
				// An intParameter of 0 plays the named effect on the attacker, and 1 plays it on
				// the target. Other values play no effect.
				if ( animEvent.intParameter == 0 )
				{
					if ( _battleObject != null )
					{
						_battleObject.StartCoroutine(_battleObject.PlayFX_AnimEvent(animEvent.stringParameter, 0));
					}
				}
				else if ( animEvent.intParameter == 1 )
				{
					if ( _battleObject != null )
					{
						_battleObject.StartCoroutine(args._target.PlayFX_AnimEvent(animEvent.stringParameter, 0));
					}
				}
			}
		}
	}
	
	public void proj(AnimationEvent animEvent)
	{
		if ( _index == 0 && _battleObject is Unit )
		{
			Unit unit = _battleObject as Unit;
			
			UnitState_AttackBase unitState = unit._stageMgr.GetAttackStateCompIfAttackState();
			// Applies only to UnitAttack states. Unlike projectile, it has no once-per-attack
			// flag.
			if ( unitState != null && unitState is UnitState_UnitAttack )
			{
				UnitState_UnitAttack stateComp = unitState as UnitState_UnitAttack;

				stateComp.FireProjectileWithTargets(false);
			}
		}
	}
	
	public void camera(AnimationEvent animEvent)
	{
		if ( _index == 0 && _battleObject is Unit )
		{
			Unit unit = _battleObject as Unit;

			UnitState_AttackBase stateComp = unit._stageMgr.GetAttackStateCompIfAttackState();
			if ( stateComp != null )
			{
				// Object attacks never start the second camera. Other attacks pass the event
				// string with the attacker's position and facing.
				if ( stateComp is UnitState_ObjectAttack ) return;
				
				GameManager.Instance._secondCamCtrl._secondCamComp.StartSecondCamera(
					animEvent.stringParameter, _battleObject.cachedTransform.position, _battleObject.cachedTransform.forward
				);
			}
		}
	}
}
