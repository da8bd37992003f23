/*
 * Loads all asset bundles, spawns one map object prefab named in the map object table, then
 * rebinds every child renderer's material shaders by name.
 */
using System.Collections;
using UnityEngine;

public class BattleMapTest : MonoBehaviour
{
    public BattleMapTest()
    {
    }

	void Awake()
	{
        StartCoroutine(Init());
	}

    IEnumerator Init()
    {
        BundleManager.Inst.Init(string.Empty);
        // Polls once per frame; the loads below run only after every bundle is ready.
        while (!BundleManager.Inst._bundleLoader._allBundleLoaded)
            yield return null;

        GameData_MapObject mapObjTable = BundleManager.Inst.Load("GameData_MapObject", typeof(GameData_MapObject)) as GameData_MapObject;
        MapObjectInfo info = mapObjTable.GetMapObject("spider_obj08(2x2)");
        GameObject mapObjPre = BundleManager.Inst.Load("bd_battle_map_object.unity3d", info.MapObjPreName, typeof(GameObject)) as GameObject;
        GameObject mapObj = Instantiate(mapObjPre) as GameObject;
        foreach (var r in mapObj.GetComponentsInChildren<Renderer>())
        {
            foreach (var m in r.sharedMaterials)
            {
                // Shared materials are edited, so every object using them gets the shader that
                // Shader.Find returns for that name.
                m.shader = Shader.Find(m.shader.name);
            }
        }
    }
}
