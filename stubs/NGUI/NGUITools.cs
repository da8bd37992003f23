// Stand-in for NGUI's helpers (NGUITools, NGUIText, RealTime, Localization): the child, sound, camera and text helpers the scripts call.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
	/// <summary>Instantiates the prefab under the parent with a reset local transform and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) t.GetChild(i).gameObject.SetActive(state);
	}

	/// <summary>The topmost object above go.</summary>
	public static GameObject GetRoot(GameObject go)
	{
		return go.transform.root.gameObject;
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null) Object.DestroyImmediate(obj);
	}

	/// <summary>A whole number from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	/// <summary>The first interface camera, else any enabled camera, that draws the layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uc in UICamera.list)
		{
			Camera cam = uc.cachedCamera;
			if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		}
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if (cam.enabled && (cam.cullingMask & mask) != 0) return cam;
		}
		return null;
	}

	/// <summary>Plays the clip on the interface camera's audio source.</summary>
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null) return null;
		Camera cam = UICamera.mainCamera;
		if (cam == null) cam = Camera.main;
		if (cam == null) return null;
		AudioSource source = cam.GetComponent<AudioSource>();
		if (source == null) source = cam.gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = 1f;
		source.Play();
		return source;
	}
}

public static class NGUIText
{
	static readonly Regex symbols = new Regex(@"\[(?:[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8}|-|/?[bius]|/?sub|/?sup|/?c|url=[^\]]*|/url)\]");

	/// <summary>Removes the markup of the text: colours [RRGGBB] and [-], [b], [i], [u], [s], [sub], [sup], [c] and links.</summary>
	public static string StripSymbols(string text)
	{
		return text == null ? null : symbols.Replace(text, "");
	}

	/// <summary>The length of the markup tag that starts at the offset, or 0.</summary>
	public static int SymbolLength(string text, int offset)
	{
		Match m = symbols.Match(text, offset);
		return m.Success && m.Index == offset ? m.Length : 0;
	}
}

/// <summary>Frame time that the game's time scale does not change.</summary>
public static class RealTime
{
	public static float time { get { return Time.unscaledTime; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

/// <summary>
/// The text of the current language: setting language loads the text asset of that name from
/// Resources, one "key = value" per line.
/// </summary>
public static class Localization
{
	static readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	static string mLanguage;

	public static string language
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			mDictionary.Clear();
			TextAsset asset = string.IsNullOrEmpty(value) ? null : Resources.Load(value) as TextAsset;
			if (asset == null) return;
			foreach (string line in asset.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq <= 0) continue;
				mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	/// <summary>The text of the key, or the key itself when the language has none.</summary>
	public static string Get(string key)
	{
		string value;
		return key != null && mDictionary.TryGetValue(key, out value) ? value : key;
	}
}
