/*
 * Gives breakable map object sets one HP pool for all their child map objects. Init copies max HP
 * from the set info into fresh vars. Hit works out damage from attacking units, plays effects,
 * sound and camera shake, and refreshes the building UI. When HP reaches zero, a death coroutine
 * plays child animations, destroys every child and unregisters the set from the game manager's
 * lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 오브젝트 외관 정보
public class DestructibleObjectInfo : MapObjectSetInfo
{
	public int _maxHp;

	public DestructibleObjectInfo(int maxHp)
	{
		_maxHp = maxHp;
	}
}

[Serializable]
public class DestructibleObjVars : BattleObjectVars
{
	public DestructibleObjVars()
	{
	}
}


public class DestructibleObject : MapObjectSet
{
	public bool enemy
	{
		// The side is read from the first child only, so the set needs at least one child; the
		// setter writes to every child so they all agree.
		get { return _childMapObjList[0].GetIsEnemy(); }
		set { foreach(MapObject mapObject in _childMapObjList) { mapObject.SetIsEnemy(value); } } 
	}
	
	// ui위치.
	public float _ui_offset_y = 0.0f;
	public float _ui_offset_x = 0.0f;

	public DestructibleObjVars _vars;
	public bool            _isProcessingDeadState = false;

	public int _unitType = -1;

	public override void Init(MapObjectSetInfo info, MapObjectInfo moInfo, Vector3 tilePos, int sx, int sy)
	{
		base.Init(info, moInfo, tilePos, sx, sy);

		// Vars must exist before HP is set. info must be a DestructibleObjectInfo; otherwise the
		// as-cast gives null and reading _maxHp throws.
		CreateVars();

		_vars.maxHp = (info as DestructibleObjectInfo)._maxHp;
		_vars.hp = _vars.maxHp;

		_isProcessingDeadState = false;

		UpdateHpBar();
	}

	/// <summary>
	/// Virtual so a subclass can supply its own vars object; it must still assign _vars.
	/// </summary>
	protected virtual void CreateVars()
	{
		_vars = new DestructibleObjVars();
	}

	
	public void Hit(MapObject hitObject, Vector3 hitDirection, BattleObject attackObject, bool isMainTarget = true, bool isMultipleAttack = false)
	{
		// Attackers that are not units deal 0 damage here, but they still trigger the effect,
		// sound, UI, shake and hit-end steps below.
		int nDamage = 0;

        if (attackObject is Unit)
        {
            Unit attackerUnit = attackObject as Unit;
            nDamage = BattleStatManager.Instance.CalcuateAttack(attackerUnit, _childMapObjList[0], false, false);
        }

		PlayHitEffect(hitObject, attackObject);

		PlayHitSound(attackObject);

		BattleBuildingInfoUI buildingInfoUI = BattleUI.Instance.GetBattleBuildingInfoUI(this);
		// This reads whatever flag the last stat calculation set; for non-unit attackers no
		// calculation runs in this call.
		bool isCritical = BattleStatManager.Instance._critical;
		buildingInfoUI.StartCoroutine(buildingInfoUI.UpdateDamageLb(nDamage, -1, attackObject, false, isCritical, false, false, false));

		_vars.hp -= nDamage;
		// Clamped so HP never shows negative; for example, 30 HP taking 50 damage gives -20, then
		// 0.
		_vars.hp = Math.Max(0, _vars.hp);

		if (_vars.hp <= 0)
		{
			GameManager.Instance._battleCamCtrl.Shake("tower_destruction", null, null);
			
			// dead.
			StartCoroutine(_OnDead(hitObject));
		}
		else
		{
			GameManager.Instance._battleCamCtrl.Shake("normal_attack", null, null);
		}
		
		UpdateHpBar();

		// Runs after the HP and UI update, so the attacker's state sees the new HP.
		StartCoroutine(_OnHitEnd(attackObject));
	}

	private void UpdateHpBar()
	{
		BattleBuildingInfoUI buildingInfoUI = BattleUI.Instance.GetBattleBuildingInfoUI(this);
		if (buildingInfoUI != null)
		{
			buildingInfoUI.UpdateHPBar();
		}
	}

	private IEnumerator _OnHitEnd(BattleObject attackObject)
	{
		if(attackObject is Unit)
		{
			Unit attackerUnit = attackObject as Unit;
			// The attack state is captured now, and it is notified only after one frame has
			// passed.
			UnitState_AttackBase attackComp = attackerUnit._stageMgr.GetAttackStateCompIfAttackState(true);

			yield return null;

			if (attackComp is UnitState_ObjectAttack)
			{
				UnitState_ObjectAttack objAttackComp = attackComp as UnitState_ObjectAttack;
				objAttackComp.OnDestructibleHitEnd(this);
			}
		}
	}

	private IEnumerator _OnDead(BattleObject hitObject)
	{
		// Set first, so other code can see the set is already dying during the one-second delay.
		_isProcessingDeadState = true;

		StartCoroutine(hitObject.PlayEffect("destroy_bufftower", false, false, null));

		// 최초 한번만 재생되는 애니를 실행한다.
		Animation[] animList = GetComponentsInChildren<Animation>();
		foreach (Animation anim in animList) 
		{
			anim.Play();
		}

		// Gives the animations and the destroy effect one second before the sound and teardown.
		yield return new WaitForSeconds(1.0f);
		
		SoundManager.Instance.PlayEffectSound("boom", false);

		foreach (MapObject childMO in _childMapObjList)
		{
			// Each child is reported to the map object manager before its GameObject is destroyed.
			// The set's own object is destroyed last.
			MapObjectManager.Instance.OnObjectDetroyed(childMO);

			Destroy(childMO.gameObject);
		}

		GameManager.Instance._destObjects.Remove(this);
        // Buff towers are also kept in a separate list, so they must be removed there too.
        if (this is BuffTowerObject)
        {
            GameManager.Instance._buffTowers.Remove(this as BuffTowerObject);
        }

		Destroy(gameObject);
	}

	private void PlayHitSound(BattleObject attackObject)
	{
		// Only units carry a hit sound, so other attackers play nothing.
		if(attackObject is Unit == false)
			return;

		Unit unit = attackObject as Unit;
		
		string hitSoundId = unit._unitInfo.HitSoundID;		
		SoundManager.Instance.PlayEffectSound(hitSoundId, false);
	}
	
	private void PlayHitEffect(BattleObject hitObject, BattleObject attackObject)
	{
		if(attackObject is Unit == false)
			return;
		
		Unit unit = attackObject as Unit;
		
		string hitFxId = unit._unitInfo.fx_fd_Hit_id;
		if (string.IsNullOrEmpty(hitFxId))
		{
			// A unit with no hit effect of its own uses the battle's default hit effect.
			hitFxId = GameManager.Instance._battleInfo._fx_fd_hit_normal;
		}
		
		StartCoroutine(hitObject.PlayEffect(hitFxId, false, false, null));
	}
}
