/*
 * Keeps a pool of target markers, built once by Init and handed out by index when targets are
 * chosen. SetTarget ties a pooled marker to a tile and records that tile, so ResetTarget can later
 * unlink every recorded tile and disarm all markers. ShowEffect shows only markers that still hold
 * a target, and IsTarget asks whether any marker holds a given object. Init must run first, since
 * every other method indexes or walks the pool it creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitTargetEffectManager : MonoBehaviour {

    [HideInInspector]
    public List<UnitTargetEffect> _unitTargetEffectList;
    public GameObject _targetEffPrefab;

	private int _targetEffMaxCount = 7;

	[HideInInspector]
	public List<Tile> _shortcutTargetTileList;

	/// <summary>
	/// Pool size is 7 plus the child map objects of every destructible object. For example, two
	/// destructibles with 3 and 2 children give 7 + 5 = 12 markers.
	/// </summary>
	public void Init()
	{
        GameObject newObj = null;
        UnitTargetEffect unitTargetEffect = null;

		_unitTargetEffectList = new List<UnitTargetEffect>();

		int targetCount = 0;
		foreach (DestructibleObject item in GameManager.Instance._destObjects){
			targetCount += item.GetChildMapObjList().Count;
		}
		// 7은 기본 Enemy Army Max
		_targetEffMaxCount = 7 + targetCount;
		for (int i = 0; i < _targetEffMaxCount; ++i)
		{
			newObj = GameObject.Instantiate(_targetEffPrefab) as GameObject;
			newObj.transform.parent = this.transform;
            //y값은 타겟 이펙트 내 y값으로 고정. x와 z는 0으로 고정
			newObj.transform.localPosition = new Vector3(0, _targetEffPrefab.transform.position.y, 0);
            
			newObj.SetActive(false);
			// Each marker gets a back-reference to this manager, so it can reach the shared state.
			unitTargetEffect = newObj.AddComponent<UnitTargetEffect>();
			unitTargetEffect._mgr = this;

			_unitTargetEffectList.Add(unitTargetEffect);
		}
	}

	/// <summary>
	/// i must be below the pool size set in Init. The slot checks are separate ifs. -1 stores the
	/// marker in the tile's plain field, and the two skill slots store it in their own fields. Any
	/// other index stores it nowhere but still arms the marker. The tile is appended on every call,
	/// so a tile can be listed more than once.
	/// </summary>
	public UnitTargetEffect SetTarget(Tile shortcutTargetTile, int i, BattleObject shorcutTarget, Tile destTile, int skillSlotIndex = -1)
	{
		if (_shortcutTargetTileList == null)
		{
			_shortcutTargetTileList = new List<Tile>();
		}

		_shortcutTargetTileList.Add(shortcutTargetTile);
		if (skillSlotIndex == -1)
		{
			shortcutTargetTile._shortcutTargetEff = _unitTargetEffectList[i];
		}
		if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
		{
			shortcutTargetTile._shortcutTargetEff_Skill1 = _unitTargetEffectList[i];
		}
		if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
		{
			shortcutTargetTile._shortcutTargetEff_Skill2 = _unitTargetEffectList[i];
		}

        _unitTargetEffectList[i].SetShortcutAttackAvailable(true, shorcutTarget, destTile, shortcutTargetTile, skillSlotIndex);
		return _unitTargetEffectList[i];
	}

	public void ResetTarget()
	{
		foreach (Tile tile in _shortcutTargetTileList)
		{
			tile._shortcutTargetEff = null;
			tile._shortcutTargetEff_Skill1 = null;
			tile._shortcutTargetEff_Skill2 = null;
		}
		_shortcutTargetTileList.Clear();
		foreach (UnitTargetEffect effect in _unitTargetEffectList)
		{
			effect.SetShortcutAttackAvailable(false, null, null, null);
		}
	}

	public void ShowEffect(bool show)
	{
		foreach (UnitTargetEffect effect in _unitTargetEffectList)
		{
			if (show)
			{
				// While showing, markers without a target are hidden, so markers disarmed by
				// ResetTarget stay out of view.
				if (effect._shorcutAttackTarget != null)
				{
					effect.Show(true);
				}
				else
				{
					effect.Show(false);
				}
			}
			else
			{
				effect.Show(false);
			}
		}
	}

	public bool IsTarget(BattleObject bo)
	{
		bool isTarget = false;
		foreach (UnitTargetEffect effect in _unitTargetEffectList)
		{
			if (effect._shorcutAttackTarget != null && effect._shorcutAttackTarget.Equals(bo))
			{
                isTarget = true;
                break;
            }
        }

        return isTarget;
    }
}
