/*
 * Loads and caches effect assets. Init loads the EffectTable from the bundle manager and creates
 * the cache, and it must run before GetAsset. GetAsset maps an id through the table to a bundle
 * name, loads that bundle's object once, rebinds its particle shaders, and returns the cached
 * object on later calls. BattleEffect separately whitens the material of every child renderer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleEffect : BattleObject
{
    public void Init()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        foreach (Renderer renderer in renderers)
        {
            // Using material rather than sharedMaterial gives each renderer its own copy, so other
            // objects that use the same material keep their colour.
            renderer.material.color = Color.white;
        }
    }
}

public class EffectManager : MonoBehaviour
{
    [HideInInspector]
    public static EffectManager _instance;
    public EffectTable _effectTable;
    Dictionary<string, UnityEngine.Object> _effectObjTable;

    public static EffectManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._EffectManager;
                if (null == _instance) NSDebug.DebugLog("Fail to get EffectManager Instance");
            }
            return _instance;
        }
    }

    public void Init()
    {
        _effectTable = BundleManager.Inst.Load("EffectTable", typeof(EffectTable)) as EffectTable;
        _effectObjTable = new Dictionary<string, UnityEngine.Object>();
    }

    public UnityEngine.Object GetAsset(string assetId)
    {
        if (string.IsNullOrEmpty(assetId))
        {
            return null;
        }

        EffectInfo assetInfo = _effectTable.GetAssetInfo(assetId);

        if (assetInfo == null)
        {
            return null;
        }

        string bundleName = assetInfo.name;

        // The cache is keyed by bundle name, so different ids that point at the same bundle share
        // one loaded object. A null from LoadEffect is cached too and returned from then on.
        if (!_effectObjTable.ContainsKey(bundleName))
        {
            UnityEngine.Object effectObj = BundleManager._instance.LoadEffect(bundleName);
            ResetEffectShader(effectObj);
            _effectObjTable.Add(bundleName, effectObj);
        }

        return _effectObjTable[bundleName];
    }

    public void LoadEffectsContainingId(string assetId)
    {
        if (string.IsNullOrEmpty(assetId) || _effectTable == null)
        {
            return;
        }

        EffectInfo[] effectInfos = _effectTable._effectList;

        for (int i = 0; i < effectInfos.Length; ++i)
        {
            // Matches by substring: an id of "hit" preloads every entry whose id contains "hit",
            // such as "fx_hit_01".
            if (effectInfos[i].id.Contains(assetId))
            {
                GetAsset(effectInfos[i].id);
            }
        }
    }

    private void ResetEffectShader(UnityEngine.Object effectObj)
    {
        if (effectObj == null)
        {
            return;
        }

        Transform effectTransform = (effectObj as GameObject).transform;

        ParticleSystemRenderer particleSystemRen = effectTransform.GetComponent<ParticleSystemRenderer>();

        if (particleSystemRen != null)
        {
            if (particleSystemRen.sharedMaterial != null)
            {
                // Works on sharedMaterial, so the rebound shader applies to the material asset
                // itself and to every effect instance that uses it.
                particleSystemRen.sharedMaterial.shader = Shader.Find(particleSystemRen.sharedMaterial.shader.name);
            }
        }
            
        for (int i = 0; i < effectTransform.childCount; ++i)
        {
            particleSystemRen = effectTransform.GetChild(i).GetComponent<ParticleSystemRenderer>();

            if (particleSystemRen != null)
            {
                if (particleSystemRen.sharedMaterial != null)
                {
                    particleSystemRen.sharedMaterial.shader = Shader.Find(particleSystemRen.sharedMaterial.shader.name);
                }
            }

            ResetEffectShader(effectTransform.GetChild(i).gameObject);
        }
    }
}
