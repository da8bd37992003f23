/*
 * Sets up the battle scene's look from the loaded map info. Init is a coroutine that waits until
 * the map's environment object exists in the scene and adopts it. It then applies shaders,
 * background colour, light, ambient light, border line and the optional water layer in turn.
 * Instance is resolved lazily from BattleFacade.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BattleSceneEnvironment : MonoBehaviour
{
    [HideInInspector]
    public static BattleSceneEnvironment _instance;
    public GameObject _waterLayerPrefab;
    public GameObject _2D_BG_prebab;
    public GameObject _2D_BG_prebab_normal;
    public Light _mainLight;
    public GameObject _waterLayerObj;
    public GameObject _borderLineObj;

    [HideInInspector]
    public GameObject _envObj;

    public string _envObjName;

    public static BattleSceneEnvironment Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._BattleSceneEnvironment;
                if (null == _instance) NSDebug.DebugLog("Fail to get BattleSceneEnvironment Instance");
            }
            return _instance;
        }
    }

    public IEnumerator Init()
    {
        // BattleMapLoader must already hold its map info when this runs.
        BattleMapInfo mapInfo = BattleMapLoader.Instance._battleMapInfo;
        string envObjPrefab = mapInfo._environmentPrefab;
        _envObjName = envObjPrefab;

        if (!string.IsNullOrEmpty(envObjPrefab))
        {
            // Polls once per frame until GameObject.Find returns an object with exactly the
            // prefab's name; an empty name skips the wait and leaves _envObj as it was.
            while (_envObj == null)
            {
                _envObj = GameObject.Find(envObjPrefab);
                yield return null;
            }

            _envObj.transform.parent = this.transform;
        }

        if (_envObj != null) SetShaderRecursive(_envObj.transform);
        SetBackgroundColor(mapInfo._backgroundColor);
        SetLight(mapInfo._lightIntensity, mapInfo._lightColor, mapInfo._shadowColor);
        SetAmbientColor(mapInfo);
        SetBorderLine(mapInfo);
        SetWaterLayer(mapInfo);
        Set_2D_Background();

        yield break;
    }

    void SetShaderRecursive(Transform childTransform)
    {
        Renderer renderer = childTransform.GetComponent<Renderer>();

        if (renderer != null)
        {
            for (int i = 0; i < renderer.materials.Length; ++i)
            {
                // Replaces each material's shader with the one Shader.Find returns under the same
                // name. Reading materials gives this renderer its own material copies, so shared
                // assets are left as they were.
                renderer.materials[i].shader = Shader.Find(renderer.materials[i].shader.name);
            }
        }

        for (int i = 0; i < childTransform.childCount; ++i)
        {
            SetShaderRecursive(childTransform.GetChild(i));
        }
    }

    void SetBackgroundColor(Color bgColor)
    {
        Camera.main.backgroundColor = bgColor;
    }

    void SetLight(float intensity, Color color, Color shadowColor)
    {
        // Works on whichever single Light FindObjectOfType returns; a light already at zero
        // intensity is switched off rather than relit.
        Light light = UnityEngine.Object.FindObjectOfType<Light>();

        if (light != null)
        {
            if (light.intensity == 0.0f)
            {
                light.gameObject.SetActive(false);
            }
            else
            {
                light.intensity = 1f;
                light.color = color;
            }
        }

        // The shadow colour goes to a global shader property, so every shader that reads
        // _ShadowColor sees it.
        Shader.SetGlobalColor("_ShadowColor", shadowColor);
    }

    private void SetAmbientColor(BattleMapInfo mapInfo)
    {
        RenderSettings.ambientLight = mapInfo._ambientColor;
        RenderSettings.ambientIntensity = mapInfo._ambientIntensity;
    }

    void SetBorderLine(BattleMapInfo mapInfo)
    {
        _borderLineObj.SetActive(false);
    }

    void SetWaterLayer(BattleMapInfo mapInfo)
    {
        if (mapInfo._onWaterLayer == false)
        {
            return;
        }

        _waterLayerObj = UnityEngine.Object.Instantiate(_waterLayerPrefab) as GameObject;
        _waterLayerObj.transform.parent = this.transform;
        // Setting the parent keeps the world position, so the prefab's own local position is
        // copied back to place the water layer relative to this object.
        _waterLayerObj.transform.localPosition = _waterLayerPrefab.transform.localPosition;
    }

    void Set_2D_Background()
    {
    }

    public void ToggleMainLight(bool show, Color color, float intensity = 1.2f)
    {
        _mainLight.gameObject.SetActive(show);
        _mainLight.enabled = show;

        // Colour and intensity apply only when showing; intensity defaults to 1.2.
        if (show == true)
        {
            _mainLight.color = color;
            _mainLight.intensity = intensity;
        }
    }
}
