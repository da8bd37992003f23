/*
 * Spawns particle effects into numbered channels, with one dictionary for field effects and one
 * for UI effects. PlayEffect and PlayUIEffect are coroutines that get the prefab from
 * EffectManager, instantiate it and record it under the channel. Unless keepAlive is set, they
 * destroy it after its ParticleSystem's duration. StopEffect and StopUIEffect destroy whatever a
 * channel holds right away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FxManager : MonoBehaviour
{
    [HideInInspector]
    public static FxManager _instance;
    public Dictionary<int, GameObject> _fxObjDict = new Dictionary<int, GameObject>();
    public Dictionary<int, GameObject> _fxObjDict_UI = new Dictionary<int, GameObject>();

    public static FxManager Inst
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._FxManager;
                if (null == _instance) NSDebug.DebugLog("Fail to get FxManager Instance");
            }
            return _instance;
        }
    }

    /// <summary>
    /// Does nothing unless started as a coroutine. The prefab's root needs a ParticleSystem,
    /// because its duration sets how long the effect lives.
    /// </summary>
    public IEnumerator PlayEffect(string eff_id, int channel, Vector3 position, bool keepAlive = false, BattleObject targetToAttach = null)
    {
        UnityEngine.Object assetObj = EffectManager.Instance.GetAsset(eff_id);
        GameObject prefab = assetObj as GameObject;

        if (prefab != null)
        {
            GameObject effObj = UnityEngine.Object.Instantiate(prefab) as GameObject;
            // Only the root object's layer changes; child objects keep the layers they have in the
            // prefab.
            effObj.layer = LayerMask.NameToLayer("FieldFX");

            ParticleSystem effPs = effObj.GetComponent<ParticleSystem>();

            if (targetToAttach != null)
            {
            }
            else
            {
                effObj.transform.position = position;
            }

            // A new effect on a busy channel replaces the entry without destroying the old object,
            // which still runs out its own timer.
            _fxObjDict[channel] = effObj;

            // With keepAlive, the effect is removed only by StopEffect while it still owns the
            // channel.
            if (keepAlive == false)
            {
                yield return new WaitForSeconds(effPs.duration);
                UnityEngine.Object.Destroy(effObj);
                // Clears the channel only if no other effect has taken it in the meantime.
                if (_fxObjDict[channel] == effObj) _fxObjDict[channel] = null;
            }
        }

        yield break;
    }

    public void StopEffect(int channel)
    {
        // The channel must have been used before, because the Dictionary indexer throws
        // KeyNotFoundException for an unknown key.
        if (_fxObjDict[channel] != null)
        {
            GameObject obj = _fxObjDict[channel];
            UnityEngine.Object.Destroy(obj);
            _fxObjDict[channel] = null;
        }
    }

    public IEnumerator PlayUIEffect(string eff_id, int channel, Vector3 position, bool advtuto, bool keepAlive = false)
    {
        UnityEngine.Object assetObj = EffectManager.Instance.GetAsset(eff_id);
        GameObject prefab = assetObj as GameObject;

        if (prefab != null)
        {
            GameObject effObj = UnityEngine.Object.Instantiate(prefab) as GameObject;
            effObj.layer = LayerMask.NameToLayer("GUI");

            ParticleSystem effPs = effObj.GetComponent<ParticleSystem>();

            // advtuto picks the top-right anchor instead of the centre one; the position is set
            // after parenting and is in world space.
            if (advtuto)
            {
                effObj.transform.parent = BattleUI.Instance._topRight;
            }
            else
            {
                effObj.transform.parent = BattleUI.Instance._centerAnchor;
            }

            effObj.transform.position = position;

            _fxObjDict_UI[channel] = effObj;

            if (keepAlive == false)
            {
                yield return new WaitForSeconds(effPs.duration);
                UnityEngine.Object.Destroy(effObj);
                if (_fxObjDict_UI[channel] == effObj) _fxObjDict_UI[channel] = null;
            }
        }

        yield break;
    }

    public void StopUIEffect(int channel)
    {
        if (_fxObjDict_UI[channel] != null)
        {
            GameObject obj = _fxObjDict_UI[channel];
            UnityEngine.Object.Destroy(obj);
            _fxObjDict_UI[channel] = null;
        }
    }
}
