using UnityEngine;

/// <summary>
/// One row of the bundle table: the bundle's file name (or address part), its version, and the
/// bundle once BundleLoader has loaded it.
/// </summary>
[System.Serializable]
public class BundleInfo
{
	public string _bundleURL;
	public int _version;

	[System.NonSerialized]
	public AssetBundle _bundle = null;

	public void LogInfo()
	{
		NSDebug.Log(string.Format("BundleInfo url : {0}, version : {1}, loaded : {2}", _bundleURL, _version, _bundle != null), LogCat.BUNDLE_TEST);
	}
}
