/*
 * Shows and clears the target selection for an instant buff skill. DisplayTargets asks the
 * controlled unit's skill target checker for the affected objects, focuses the battle camera on
 * the action's target, spawns one selection effect under each affected object and keeps the
 * callback. Select then runs that callback, and Unselect tears everything down. The target list,
 * effect list and callback stay filled between these calls, and Init must run before
 * DisplayTargets so the effect list exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleObjectSelector_InstantBuff : MonoBehaviour {
    [HideInInspector]
    public static BattleObjectSelector_InstantBuff _instance;

    public GameObject _select_fx_prefab_buff;
    
    List<ParticleSystem> _buffFxList;
    List<BattleObject> _buffTargetList;
    TargetInstantBuffCallback _targetInstBuffCb;

    /// <summary>
    /// Resolves the instance lazily from BattleFacade on first access and caches it; when the
    /// facade has none it logs, returns null, and later accesses try the lookup again.
    /// </summary>
    public static BattleObjectSelector_InstantBuff Inst
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._BattleObjectSelector_InstantBuff;
                if (null == _instance)
                    NSDebug.DebugLog("Fail to get BattleObjectSelector_InstantBuff Instance");
            }
            return _instance;
        }
    }
    
    public void Init()
    {
        _buffFxList = new List<ParticleSystem>();
    }

    public void DisplayTargets(UnitActionArgs_Default buffActionArgs, TargetInstantBuffCallback cb)
    {
        // A non-empty target list means targets are already shown, so a second call does nothing
        // until Unselect empties it.
        if (TargetDisplayed())
            return;

        Unit conUnit = TurnManager.Instance.GetControlledUnit();

        // 스킬 레벨 별 범위 체크
        conUnit._skillTargetChecker.CheckMultipleEffect(buffActionArgs._droppedTile,
                                                        buffActionArgs._target as Unit,
                                                        buffActionArgs._skillInfo,
                                                        buffActionArgs._skillSlotIndex,
                                                        out _buffTargetList);
        

        GameManager.Instance._battleCamCtrl._focusedObject = buffActionArgs._target;
        BattleCameraController battleCam = GameManager.Instance._battleCamCtrl;
        // _focusedObject 설정 후 state 체인지
        if (battleCam.state != BattleCamStateId.FOCUSING)
            battleCam.ChangeState(BattleCamStateId.FOCUSING);

        GameObject fxObj = null;
        ParticleSystem fxParticle = null;
        Tile tileToMove = null;

        // Spawns one effect instance per target at that target's current tile, and tracks each one
        // so Unselect can destroy it.
        foreach (BattleObject bttObj in _buffTargetList)
        {
            fxObj = GameObject.Instantiate(_select_fx_prefab_buff);
            fxParticle = fxObj.GetComponent<ParticleSystem>();
            _buffFxList.Add(fxParticle);

            // 유닛 발밑으로 fx를 이동시킨다
            tileToMove = bttObj.GetCurrentTile();

            fxParticle.transform.position = tileToMove.cachedTransform.position;
        }

        _targetInstBuffCb = cb;
    }

    /// <summary>
    /// The stored callback has to run before Unselect, which sets it to null.
    /// </summary>
    public void Select()
    {
        if (_targetInstBuffCb != null)
            _targetInstBuffCb();

        Unselect();
    }

    /// <summary>
    /// Compares each target's current tile with the given tile and returns on the first match;
    /// returns false when no targets have been gathered.
    /// </summary>
    public bool IsTarget(Tile tile)
    {
        if (_buffTargetList != null)
        {
            foreach (Unit unit in _buffTargetList)
            {
                if (unit.GetCurrentTile().Equals(tile))
                    return true;
            }
        }

        return false;
    }

    public bool TargetDisplayed()
    {
        if (_buffTargetList != null && _buffTargetList.Count > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Destroys every spawned effect, empties both lists, drops the callback and clears the camera
    /// focus; calling it with nothing shown only clears state that is already empty.
    /// </summary>
    public void Unselect()
    {
        if (null != _buffFxList)
        {
            foreach (ParticleSystem fx in _buffFxList)
            {
                GameObject.Destroy(fx.gameObject);
            }
            _buffFxList.Clear();
        }

        if (null != _buffTargetList)
        {
            _buffTargetList.Clear();
        }

        _targetInstBuffCb = null;

        GameManager.Instance._battleCamCtrl._focusedObject = null;
    }
}
