/*
 * Makes a sprite follow the mouse as the drag cursor for hero placement. A single static instance
 * is set in Awake and cleared in OnDestroy. Start caches the transform, a child sprite and that
 * sprite's atlas and name as the default look. Update moves the cursor to the pointer every frame.
 * The static Clear, Set and SetDraggedHero methods change the sprite through the instance and call
 * Update at once, so the cursor is placed on the same frame instead of the next one.
 */
using UnityEngine;

/// <summary>
/// 현재 드래그된 캐릭터
/// </summary>
[RequireComponent(typeof(UISprite))]
public class HeroPosInfoUIHeroCursor : MonoBehaviour
{
	/// <summary>
	/// The static methods reach the cursor only through this field, so they do nothing (Clear, Set)
	/// or need an instance (SetDraggedHero) before Awake has run.
	/// </summary>
	static public HeroPosInfoUIHeroCursor instance;
	
	public Camera uiCamera;

	Transform _trans;
	UISprite _sprite;
	UIAtlas _atlas;
	/// <summary>
	/// The default atlas and sprite name are captured in Start. Clear restores them, and
	/// SetDraggedHero reuses them under the hero icon.
	/// </summary>
	string _spriteName;

	public HeroPosInfoUIIcon icon;

	void Awake ()
	{
		instance = this;
	}

	void OnDestroy () { instance = null; }

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		_trans = transform;
		_sprite = GetComponentInChildren<UISprite>();

		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}

		if (_sprite != null)
		{
			_atlas = _sprite.atlas;
			_spriteName = _sprite.spriteName;

			// NGUI draws higher depth over lower, so a floor of 100 keeps the cursor above widgets
			// with smaller depth values.
			if (_sprite.depth < 100)
			{
				_sprite.depth = 100;
			}
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		Vector3 mousePos = Input.mousePosition;

		if (uiCamera != null)
		{
			// Screen pixels become clamped viewport fractions, so the cursor never leaves the
			// view. For example, mouse x 960 on a 1920-wide screen gives 0.5.
			mousePos.x = Mathf.Clamp01(mousePos.x / Screen.width);
			mousePos.y = Mathf.Clamp01(mousePos.y / Screen.height);
			_trans.position = uiCamera.ViewportToWorldPoint(mousePos);
			if (uiCamera.orthographic)
			{
				// With an orthographic camera the local position is rounded to whole units (10.4
				// becomes 10), which keeps the sprite on whole pixels.
				Vector3 pos = _trans.localPosition;
				pos.x = Mathf.Round(pos.x);
				pos.y = Mathf.Round(pos.y);
				_trans.localPosition = pos;
			}
		}
		else
		{
			// With no camera the position is measured from the screen centre. Mouse (100, 50) on
			// an 800x600 screen gives local position (-300, -250).
			mousePos.x -= Screen.width * 0.5f;
			mousePos.y -= Screen.height * 0.5f;
			mousePos.x = Mathf.Round(mousePos.x);
			mousePos.y = Mathf.Round(mousePos.y);
			_trans.localPosition = mousePos;
		}
	}

	#region 정적 메소드
	
	/// <summary>
	/// Clear this instace
	/// </summary>
	static public void Clear ()
	{
		if (instance != null && instance._sprite != null)
		{
			instance.icon.gameObject.SetActive(false);
			UITooltip.Show(null);
			// Clear hides the hero icon and the tooltip, then puts back the default sprite.
			Set(instance._atlas, instance._spriteName);
		}
	}

	/// <summary>
	/// 드래그된 영웅 등록
	/// </summary>
	static public void SetDraggedHero (HeroPosInfoUIHero draggedHero)
	{
		if (draggedHero != null)
		{
			// The inventory slot is found by the hero's id16 and shown in the icon. The sprite is
			// reset to the default before MakePixelPerfect resizes it.
			HeroSlot slot = ns.Single<GameInfo>.Instance.HeroInven.all_GetHero(draggedHero.baseHero.id16);
			instance.icon.SetHero(slot, 0);
			instance.icon.gameObject.SetActive(true);
			instance._sprite.atlas = instance._atlas;
			instance._sprite.spriteName = instance._spriteName;
			instance._sprite.MakePixelPerfect();
			instance.Update();
		}
	}

	/// <summary>
	/// 스프라이트 핸들러 설정
	/// </summary>
	static public void Set (UIAtlas atlas, string sprite)
	{
		// The UnityEngine.Object bool conversion is false for a destroyed sprite as well as a null
		// one.
		if (instance != null && instance._sprite)
		{
			instance._sprite.atlas = atlas;
			instance._sprite.spriteName = sprite;
			instance._sprite.MakePixelPerfect();
			instance.Update();
		}
	}

	/// <summary>
	/// 스프라이트 핸들러 설정
	/// 툴팁 설정까지 추가
	/// </summary>
	static public void Set (UIAtlas atlas, string sprite, string tip)
	{
		if (instance != null && instance._sprite)
		{
			instance._sprite.atlas = atlas;
			instance._sprite.spriteName = sprite;
			instance._sprite.MakePixelPerfect();
			instance.Update();
			// The tooltip is shown only after the sprite is set and the cursor has been moved.
			UITooltip.Show(tip);
		}
	}
	#endregion
}
