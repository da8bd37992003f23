using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers shared by the screens: hero faces and illustrations, sprites from atlas paths, charge
/// timers, click range, render order, layers and tags, UI effects and gauge animation. The scene
/// keeps one component of it, whose Update_UI_Util removes the UI effects whose time is over.
/// </summary>
public class UIUtils : MonoBehaviour
{
	/// <summary>
	/// A press and release further apart than this, in screen pixels, counts as a drag.
	/// </summary>
	private const float ClickRange = 20f;
	private const float FxLifeTime = 2f;
	private const float SliderAnimTime = 0.5f;

	private class TimedFx
	{
		public GameObject fx;
		public float endTime;
	}

	private static List<TimedFx> _timedFx = new List<TimedFx>();

	/// <summary>
	/// Called by the scene every frame; effects already destroyed with their parent are dropped too.
	/// </summary>
	public void Update_UI_Util()
	{
		for (int i = _timedFx.Count - 1; i >= 0; --i)
		{
			TimedFx timed = _timedFx[i];
			if (timed.fx == null || Time.time >= timed.endTime)
			{
				if (timed.fx != null)
					Destroy(timed.fx);
				_timedFx.RemoveAt(i);
			}
		}
	}

	public static void SetHeroFace(UISprite sprite, string heroImage)
	{
		if (sprite == null || string.IsNullOrEmpty(heroImage))
			return;

		AtlasTable table = DbManager.Instance._hero_FaceAtlasTable;
		UIAtlas atlas = table != null ? table.FindAtlas(heroImage) : null;
		if (atlas != null)
			sprite.atlas = atlas;
		sprite.spriteName = heroImage;
	}

	public static void SetHeroIllust_Tex(UITexture texture, string illustName)
	{
		if (texture == null || string.IsNullOrEmpty(illustName))
			return;

		texture.mainTexture = BundleManager.Inst.Load(illustName, typeof(Texture)) as Texture;
	}

	/// <summary>
	/// The atlas is loaded from Resources by its path; when it fails the sprite keeps its atlas.
	/// </summary>
	public static void SetSprite(UISprite sprite, string atlasPath, string spriteName)
	{
		if (sprite == null)
			return;

		if (string.IsNullOrEmpty(atlasPath) == false)
		{
			UIAtlas atlas = Resources.Load(atlasPath, typeof(UIAtlas)) as UIAtlas;
			if (atlas != null)
				sprite.atlas = atlas;
			else
				NSDebug.DebugLogWarning("UIAtlas atlas == null " + atlasPath);
		}
		sprite.spriteName = spriteName;
	}

	/// <summary>
	/// Shows the time left on the named charge timer while the value is below its maximum, and
	/// nothing once it is full or no timer runs.
	/// </summary>
	public static void SetChargeTime(string taskName, int value, int max, UILabel label)
	{
		if (label == null)
			return;

		TimeTask task = value < max ? GameTimer.Instance.FindTask(taskName) : null;
		if (task != null && task.IsRun)
			label.text = TimeUtil.RemainedTimeToString(task.Remained);
		else
			label.text = string.Empty;
	}

	/// <summary>
	/// True while the pointer is still near where it was pressed, so a release there is a click.
	/// </summary>
	public static bool CheckClickRange(Vector3 pressedPosition)
	{
		Vector3 delta = Input.mousePosition - pressedPosition;
		delta.z = 0f;
		return delta.magnitude <= ClickRange;
	}

	public static void ChangeSortingOrder(GameObject obj, int order)
	{
		if (obj == null)
			return;

		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; ++i)
		{
			if (renderers[i] != null)
				renderers[i].sortingOrder = order;
		}
	}

	public static void ChangeLayersRecursively(Transform t, string layerName)
	{
		if (t == null)
			return;

		t.gameObject.layer = LayerMask.NameToLayer(layerName);
		foreach (Transform child in t)
			ChangeLayersRecursively(child, layerName);
	}

	public static void ChangeTagRecursively(Transform t, string tag)
	{
		if (t == null)
			return;

		t.gameObject.tag = tag;
		foreach (Transform child in t)
			ChangeTagRecursively(child, tag);
	}

	/// <summary>
	/// Instantiates the effect under the parent at the given local position, on the parent's layer.
	/// Returns null when the effect is not in the effect table.
	/// </summary>
	public static GameObject CreateUIFx(string fxId, Transform parent, Vector3 localPos)
	{
		GameObject prefab = EffectManager.Instance.GetAsset(fxId) as GameObject;
		if (prefab == null)
			return null;

		GameObject fx = Object.Instantiate(prefab);
		fx.transform.parent = parent;
		fx.transform.localPosition = localPos;
		fx.transform.localScale = Vector3.one;
		if (parent != null)
			ChangeLayersRecursively(fx.transform, LayerMask.LayerToName(parent.gameObject.layer));
		return fx;
	}

	/// <summary>
	/// Plays an effect at the battle UI's center, mirrored when flip is set. Update_UI_Util removes
	/// it after the duration in args, or after a default time; with autoDestroy false and no
	/// duration the effect stays.
	/// </summary>
	public static GameObject PlayFxUI_Eff(string fxId, bool flip, string layerName, bool autoDestroy = true, UI_FX_Args args = null)
	{
		BattleUI battleUI = BattleUI.Instance;
		if (battleUI == null)
			return null;

		GameObject fx = CreateUIFx(fxId, battleUI._centerAnchor, Vector3.zero);
		if (fx == null)
			return null;

		ChangeLayersRecursively(fx.transform, layerName);
		if (flip)
			fx.transform.localScale = new Vector3(-1f, 1f, 1f);

		float lifeTime = (args != null && args._duration > 0f) ? args._duration : (autoDestroy ? FxLifeTime : 0f);
		if (lifeTime > 0f)
		{
			TimedFx timed = new TimedFx();
			timed.fx = fx;
			timed.endTime = Time.time + lifeTime;
			_timedFx.Add(timed);
		}
		return fx;
	}

	/// <summary>
	/// Moves the slider from one value to another over half a second; run it as a coroutine.
	/// </summary>
	public static IEnumerator Animate_SliderUpdate(UISlider slider, float from, float to)
	{
		if (slider == null)
			yield break;

		float elapsed = 0f;
		while (elapsed < SliderAnimTime)
		{
			slider.value = Mathf.Lerp(from, to, elapsed / SliderAnimTime);
			yield return null;
			elapsed += Time.deltaTime;
		}
		slider.value = to;
	}
}
