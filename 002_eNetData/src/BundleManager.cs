/*
 * Gives the rest of the game access to assets inside the bundles that BundleLoader attached to the
 * bundle table. Inst finds the scene's BundleManager on first use, and Init forwards to the
 * loader. The Load overloads ask the table for an asset by name, optionally by type and bundle
 * URL, and log an error when nothing is found. Assets are reachable only after the loader has
 * filled _bundleTable and set each entry's bundle.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using ns;



/*
	BundleLoader를 사용해서 초기화 처리.

	Bundle 매니저 인스턴스를 호출해서 사용.    BundleManager.Inst --> 인스턴스.

	BundleManager에서 제공하는 Load 함수를 참고해 주시기 바랍니다.
*/

// asset object bundle file utility..
// just serch resource and get :)
public class BundleManager : MonoBehaviour
{
    # region SINGLETON-PATTERN

    [HideInInspector]
    public static BundleManager _instance;

    #endregion

	public BundleTable _bundleTable;
	public BundleLoader _bundleLoader;
	public AtlasMaterialTable _atlasMatTable;

    /// <summary>
    /// The first instance found in the scene is cached; if there is none, an error is logged and
    /// null is returned, and the lookup is retried on the next access.
    /// </summary>
    public static BundleManager Inst
    {
        get
        {
            if (null == _instance)
            {
                _instance = FindObjectOfType(typeof(BundleManager)) as BundleManager;

                if (null == _instance)
                {
					NSDebug.DebugLog("Fail to get Manager Instance");
                }
            }

            return _instance;
        }
    }


	/// <summary>
	/// The callbacks are forwarded only when a loader is assigned and the ratio callback is
	/// non-null, so a message callback passed alone is dropped.
	/// </summary>
	public void SetLoaderProgressCallback(GameCallback_String callback, GameCallback_Float ratio)
	{
		if (_bundleLoader != null && ratio != null)
		{
			_bundleLoader.SetProgressCallBack(callback, ratio);
		}
	}

	// Loader init.
	public void Init(string bundleURL)
	{
		_bundleLoader.Init(bundleURL);
	}

	/// <summary>
	/// Each material gets the Texture asset whose name matches the material's name, so the bundles
	/// must already be loaded.
	/// </summary>
	public void InitAtlasTextures()
	{
		foreach(Material mat in _atlasMatTable._materialList)
		{
			if (mat != null)
			{
				mat.mainTexture = Load(mat.name, typeof(Texture)) as Texture;
			}
		}
		
	}
    // 리소스 사용을 위해 서버에서 가져온 AssetBundle object를 사용.
    public Object Load(string resourceName)
    {
        Object result = null;
        AssetBundle bundle = _bundleTable.FindBundle(resourceName);
		if (bundle != null)
		{
			result = bundle.LoadAsset(resourceName);
		}
		else
		{
			NSDebug.DebugLogError(string.Format("can't find bundle with resource name, {0}", resourceName));
		}
		return result;
    }

	public Object Load(string resourceName, System.Type resType)
	{
		Object result = null;
		result = _bundleTable.LoadWithType(resourceName, resType);
		if (result == null)
		{
			NSDebug.DebugLogError(string.Format("can't find bundle with resource name, {0}", resourceName));
		}
		return result;
	}

	public Object Load(string bundleURL, string resourceName, System.Type resType)
	{
		Object result = null;
		result = _bundleTable.LoadWithType(bundleURL, resourceName, resType);
		if (result == null)
		{
			NSDebug.DebugLogError(string.Format("can't find bundle with resource name, {0}", resourceName));
		}
		return result;
	}

    /// <summary>
    /// Loads the prefab from the battle map bundle and returns a new instance of it, leaving the
    /// loaded asset itself untouched.
    /// </summary>
    public GameObject LoadBattleMapObject(string resourcename)
    {
        GameObject Original =
            Load("bd_battle_map_object.unity3d", resourcename, typeof(GameObject)) as GameObject;

        return (GameObject)Object.Instantiate(Original);
    }

	/// <summary>
	/// Uses the first entry that has a loaded bundle and whose URL contains the scene name; it
	/// loads all of that bundle's assets and then loads the scene additively, and does nothing when
	/// no entry matches.
	/// </summary>
	public IEnumerator LoadScene(string scenename)
	{
		foreach (var bundleinfo in _bundleTable._bundleInfoList)
		{
			if (null != bundleinfo._bundle && bundleinfo._bundleURL.Contains(scenename))
			{
				yield return bundleinfo._bundle.LoadAllAssetsAsync();
				yield return Application.LoadLevelAdditiveAsync(scenename);
				break;
			}
		}
	}

	/// <summary>
	/// Uses the first entry whose URL contains "effect"; when none matches, an empty bundle URL is
	/// passed to LoadWithType.
	/// </summary>
	public Object LoadEffect(string resourceName)
	{
		Object result = null;
		string bundle = string.Empty;

		foreach (var info in _bundleTable._bundleInfoList)
		{
			if (info._bundleURL.Contains("effect"))
			{
				bundle = info._bundleURL;
				break;
			}
		}
		result = _bundleTable.LoadWithType(bundle, resourceName, typeof(GameObject));
		if (result == null)
		{
			NSDebug.DebugLogError(string.Format("can't find bundle with resource name, {0}", resourceName));
		}
		return result;
	}
}
