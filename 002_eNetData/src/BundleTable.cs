/*
 * Finds and loads assets from a serializable list of bundle entries. Every lookup walks
 * _bundleInfoList in order and skips entries whose bundle is null, so among bundles holding a name
 * the earliest entry wins.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BundleTable {
	public string _subFolder;
	public List<BundleInfo> _bundleInfoList;

	public BundleTable() {
	}

	public AssetBundle FindBundle(string resourceName) {
		AssetBundle res = null;
		foreach (BundleInfo s in _bundleInfoList) {
			// The first bundle that contains the name is returned, even if a later bundle holds
			// the same name.
			if (s._bundle != null && s._bundle.Contains (resourceName)) {
				res = s._bundle;
				break;
			}
		}

		return res;
	}

	public Object LoadWithType(string resourceName, System.Type resType) {
		NSDebug.Log ("BundleTable->LoadWithType()-----" + resourceName, LogCat.BUNDLE_TEST);
		NSDebug.Log ("_bundleInfoList count : " + _bundleInfoList.Count, LogCat.BUNDLE_TEST);
		Object res = null;
		foreach (BundleInfo s in _bundleInfoList) {
			if (s._bundle != null && s._bundle.Contains (resourceName)) {
				res = s._bundle.LoadAsset (resourceName, resType);
				// If a bundle lists the name but LoadAsset gives null for this type, the entry is
				// logged and the scan goes on to later bundles.
				if(res == null) s.LogInfo();
				if (res != null) break;
			}
		}

		return res;
	}

	public Object LoadWithType(string bundleURL, string resourceName, System.Type resType) {
		NSDebug.Log ("BundleTable->LoadWithType()-----" + resourceName, LogCat.BUNDLE_TEST);
		NSDebug.Log ("_bundleInfoList count : " + _bundleInfoList.Count, LogCat.BUNDLE_TEST);
		Object res = null;
		foreach (BundleInfo s in _bundleInfoList) {
			// Only entries whose _bundleURL equals bundleURL exactly are tried, and a null load is
			// not logged here.
			if (s._bundle != null && s._bundleURL == bundleURL && s._bundle.Contains (resourceName)) {
				res = s._bundle.LoadAsset (resourceName, resType);
				if (res != null) break;
			}
		}

		return res;
	}
}
