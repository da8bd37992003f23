/*
 * Shows a health bar and floating damage numbers for one battle object, kept over that object on
 * screen. Init hides the two template damage labels and caches the scene and GUI cameras.
 * SetTargetInfo then records the object and picks ally or enemy sprites. Each UpdateUI call shows
 * or hides the widgets depending on whether _target is set, then reprojects the position.
 * UpdateDamageLb runs as a coroutine for each hit: it clones a template label, styles it, waits a
 * configured time, then destroys the clone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleObjectInfoUI : BattleUI_Element
{
	/// <summary>
	/// Set only by SetTargetInfo; PostInit, UpdateHPBar and UpdateDamageLb read it, so
	/// SetTargetInfo must run before PostInit.
	/// </summary>
	public BattleObject targetObject { get; private set; }

	/// <summary>
	/// Only HPbar is written here, in UpdateHPBar; HPbar2 is not touched by this class.
	/// </summary>
	public UISlider HPbar;
	public UISlider HPbar2;
	public UISprite _hpBarForeground;
	public UISprite _hpBar2Foreground;
	public UISprite _hpBarBack;
	/// <summary>
	/// Both labels act as templates: Init disables them and each hit works on a fresh clone, never
	/// on the template itself.
	/// </summary>
	public UILabel _damageLb;
	public UILabel _coopdamageLb;
	public GameObject _Ele_Counter_Object;
	public GameObject _unitTypeDisadvantageFxObj;

	/// <summary>
	/// The world transform followed on screen; whether it is null decides in UpdateUI if the
	/// widgets are shown.
	/// </summary>
	public Transform _target;
	protected Camera _worldCam;
	protected Camera _guiCam;
	/// <summary>
	/// Starts true, so the first UpdateUI with no _target calls Deactivate once.
	/// </summary>
	protected bool _activated = true;
	protected int _hp;
	protected int _maxHp;

	/// <summary>
	/// Captured in SetTargetInfo after any mirroring, and written back onto the coop clone before
	/// it is destroyed.
	/// </summary>
	protected Vector3 _origScale;
	protected Vector3 _origPos;

	/// <summary>
	/// Added after projection, in GUI world units, not in screen pixels.
	/// </summary>
	public float _ui_offset_y;
	public float _ui_offset_x;

	private List<GameObject> _damageLbObjList;
	private List<GameObject> _coopdamageLbObjList;
	/// <summary>
	/// Always the most recent normal clone; a later hit overwrites it, and PlayFx_Damage parents
	/// effects to it.
	/// </summary>
	private GameObject damageLbObj;

	public override void Init(BattleUI battleUI, BUIElementArgs args = null)
	{
		base.Init(battleUI);

		_cachedTransform = GetComponent<Transform>();

		_coopdamageLb.enabled = false;

		_damageLb.enabled = false;
		// The template's animator is turned off so the hidden template never animates;
		// UpdateDamageLb enables the animators on the clones instead.
		Animator damageLbAnim = _damageLb.GetComponent<Animator>();
		if (damageLbAnim != null)
		{
			damageLbAnim.enabled = false;
		}

		_damageLbObjList = new List<GameObject>();
		_coopdamageLbObjList = new List<GameObject>();

		_worldCam = GameManager.Instance._battleMainCam;
		_guiCam = UICamera.mainCamera;

		// The effect starts visible here; SetTargetInfo and Deactivate turn it off, and Activate
		// never turns it back on.
		_unitTypeDisadvantageFxObj = UIUtils.CreateUIFx("ui_hp_light2", _Ele_Counter_Object.transform, new Vector3(0, 0, -10));
		_unitTypeDisadvantageFxObj.transform.localScale = new Vector3(1, 1, 1);
	}

	public override void PostInit ()
	{
		// Dereferences targetObject, so SetTargetInfo must already have run.
		this.UpdateHPBar();
	}

	public virtual void Activate()
	{
		// Passing true also collects widgets on inactive children, so the whole hierarchy is
		// switched.
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widgets)
		{
			// The template damage label is skipped so it stays hidden while the rest of the bar is
			// shown.
			if (widget.Equals(_damageLb))
				continue;

			widget.enabled = true;
		}
		_activated = true;
	}

	public virtual void Deactivate()
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widgets)
		{
			if (widget.Equals (_damageLb))
				continue;

			widget.enabled = false;
		}
		_unitTypeDisadvantageFxObj.SetActive(false);
		_activated = false;
	}

	public void SetPosition()
	{
		if (_target == null)
			return;

		Camera targetCam = _worldCam;

		// When the second camera is active, the object is projected through that camera instead of
		// the main battle camera.
		if (GameManager.Instance._secondCamCtrl.gameObject.activeSelf) {
			targetCam = GameManager.Instance._secondCamCtrl._cam;
		}

		// Converts world to scene-camera viewport, then viewport to GUI world; a target at
		// viewport (0.5, 0.5) lands at the GUI camera's centre before the offsets are added, and z
		// is set to 0 to put it on the UI plane.
		Vector3 pos = _guiCam.ViewportToWorldPoint (targetCam.WorldToViewportPoint (_target.position));
		pos.z = 0;
		pos.y += _ui_offset_y;
		pos.x += _ui_offset_x;
		this._cachedTransform.position = pos;
	}

	public override void UpdateUI()
	{
		// Both checks run each call, so a lost target hides the widgets and a new target shows
		// them again on the next update.
		if (_activated && _target == null)
		{
			this.Deactivate();
		}

		if (!_activated && _target != null)
		{
			this.Activate();
		}

		if (_target == null)
			return;

		SetPosition();
	}

	public virtual void SetTargetInfo(BattleObject bo)
	{
		targetObject = bo;

		_hp = targetObject.hp;
		_maxHp = targetObject.maxHp;

		if (!targetObject.GetIsEnemy())
		{
			_hpBarForeground.spriteName = "ui_hp_user";
			_hpBarBack.spriteName = "ui_hp_back_user";
			_hpBar2Foreground.spriteName = "ui_hp_user";
		}
		else if (targetObject.GetIsEnemy())
		{
			_hpBarForeground.spriteName = "ui_hp_enemy";
			_hpBarBack.spriteName = "ui_hp_back_enemy";
			_hpBar2Foreground.spriteName = "ui_hp_enemy";

			// The enemy template label is mirrored on x (UnitInfoUI excepted); since this
			// multiplies by -1 each call, a second call for an enemy turns 1 back to 1 (1 to -1 to
			// 1).
			if(!(this is UnitInfoUI))
			{
				Vector3 scale = _damageLb.cachedTransform.localScale;
				scale.x *= -1;
				_damageLb.cachedTransform.localScale =  scale;
			}
		}

		_unitTypeDisadvantageFxObj.SetActive(false);

		// Taken after the mirroring, so the stored scale already carries the flipped sign.
		_origScale = _damageLb.cachedTransform.localScale;
		_origPos = _damageLb.cachedTransform.localPosition;
	}

	/// <summary>
	/// Must be started with StartCoroutine; each call owns its own pair of clones, so overlapping
	/// hits each show their own number.
	/// </summary>
	public IEnumerator UpdateDamageLb(int damage, int unitTypeAdvValue, BattleObject attackerObj, bool healing = false, bool critical = false, bool avoid = false, bool immune = false, bool coop = false)
	{
		Color fontColor = BattleParam.Inst._unitTypeDamage._basicColor;

		// Every hit clones both templates, and only the one matching the coop flag is kept.
		GameObject coopdamageLbobj = Object.Instantiate(_coopdamageLb.gameObject) as GameObject;
		coopdamageLbobj.transform.parent = _coopdamageLb.transform.parent;
		coopdamageLbobj.transform.localPosition = _coopdamageLb.transform.localPosition;
		coopdamageLbobj.transform.localScale = _coopdamageLb.transform.localScale;

		_coopdamageLbObjList.Add(coopdamageLbobj);

		UILabel coopdamageLb = coopdamageLbobj.GetComponent<UILabel>();


		GameObject hitDamageLbObj = Object.Instantiate(_damageLb.gameObject);
		// The local hitDamageLbObj keeps this hit's clone; the field only serves effect parenting.
		damageLbObj = hitDamageLbObj;
		damageLbObj.transform.parent = _damageLb.transform.parent;
		damageLbObj.transform.localPosition = _damageLb.transform.localPosition;
		damageLbObj.transform.localScale = _damageLb.transform.localScale;

		_damageLbObjList.Add(damageLbObj);

		UILabel damageLb = damageLbObj.GetComponent<UILabel>();

		damageLb.color = fontColor;
		damageLb.enabled = true;

		// Object.Destroy takes effect at the end of the frame, so the later lines of this frame
		// can still set text and animators on the discarded clone.
		if (coop)
		{
			coopdamageLbobj.SetActive (true);
			Object.Destroy(damageLbObj);
		}
		else
		{
			Object.Destroy(coopdamageLbobj);
		}

		// Type advantage colouring needs the attacker to be a Unit; unit types other than the five
		// listed keep the basic colour.
		if (unitTypeAdvValue > 0)
		{
			NSDebug.Assert(attackerObj is Unit, string.Empty);

			Unit attacker = attackerObj as Unit;
			HeroInfo attackerHeroInfo = attacker._unitVars.GetHeroInfo();

			eUnitType unitType = attackerHeroInfo.GetUnitType();
			if (unitType == eUnitType.FIRE)
			{
				fontColor = BattleParam.Inst._unitTypeDamage._fireColor;
			}
			else if (unitType == eUnitType.WATER)
			{
				fontColor = BattleParam.Inst._unitTypeDamage._waterColor;
			}
			else if (unitType == eUnitType.NATURE)
			{
				fontColor = BattleParam.Inst._unitTypeDamage._natureColor;
			}
			else if (unitType == eUnitType.DARK)
			{
				fontColor = BattleParam.Inst._unitTypeDamage._darkColor;
			}
			else if (unitType == eUnitType.LIGHT)
			{
				fontColor = BattleParam.Inst._unitTypeDamage._lightColor;
			}
		}
		else if (healing)
		{
			fontColor = BattleParam.Inst._unitTypeDamage._healingColor;
			SoundManager.Instance.PlayEffectSound(BattleParam.Inst._unitTypeDamage._healingSoundId, false);
			StartCoroutine(PlayFx_Damage(BattleParam.Inst._unitTypeDamage._healingFxId));
		}

		if (critical)
		{
			StartCoroutine(PlayFx_Damage(BattleParam.Inst._unitTypeDamage._criticalFxId));
		}

		if (avoid)
		{
			StartCoroutine(PlayFx_Damage(BattleParam.Inst._unitTypeDamage._avoidFxId));
		}

		// An avoided hit still creates a label but with alpha 0, so only the avoid effect is
		// visible.
		if (avoid)
		{
			damageLb.alpha = 0F;
		}
		else
		{
			damageLb.alpha = 1F;
		}

		if (immune)
		{
			damageLb.text = "Immune";
		}
		else
		{
			if (coop)
			{
				coopdamageLb.text = damage.ToString();
			}

			damageLb.text = damage.ToString();
		}

		Animator damageLbAnim = damageLb.GetComponent<Animator>();
		Animator coopLbAnim = coopdamageLb.GetComponent<Animator>();
		if (damageLbAnim != null)
		{
			damageLbAnim.enabled = true;

			if (coop)
				coopLbAnim.enabled = true;
			else
				coopLbAnim.enabled = false;

			// The same animator flag is set on both labels, whichever one was kept.
			if (critical)
			{
				damageLbAnim.SetBool("critical", true);
				coopLbAnim.SetBool("critical", true);
			}
			else
			{	
				damageLbAnim.SetBool("normal", true);
				coopLbAnim.SetBool("normal", true);
			}
		}

		// Re-enables the bar widgets, in case Deactivate hid them before this hit.
		Activate();


		string targetObjName = targetObject.gameObject.name;
		NSDebug.Log(string.Format("{0} START DAMAGELB start", targetObjName), LogCat.BATTLE_UI_TEST);

		float duration = BattleParam.Inst._unitTypeDamage._damageLb_duration;
		float elapsed = 0.0f;
		// Adds each frame's deltaTime until the configured duration is reached; a duration of 1.0
		// at 60 fps takes about 60 frames.
		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			yield return null;
		}

		// Entries are removed by reference. The local clone is used because the damageLbObj field
		// can be overwritten by a later hit before this line runs.
		_damageLbObjList.Remove(hitDamageLbObj);
		_coopdamageLbObjList.Remove(coopdamageLbobj);

		NSDebug.Log(string.Format("{0} START DAMAGELB end", targetObjName), LogCat.BATTLE_UI_TEST);
		if (hitDamageLbObj != null)
		{
			Object.Destroy(hitDamageLbObj);
		}

		if (coopdamageLbobj != null)
		{
			// The coop clone is reset to the captured scale and position, then destroyed.
			coopdamageLb.enabled = false;
			coopdamageLb.alpha = 1;
			coopdamageLb.cachedTransform.localScale = _origScale;
			coopdamageLb.cachedTransform.localPosition = _origPos;
			Object.Destroy(coopdamageLbobj);
		}
	}
	private IEnumerator PlayFx_Damage(string fxId)
	{
		// Parents the effect to the latest clone and removes it once its particle system's
		// duration has passed.
		GameObject effObj = UIUtils.CreateUIFx(fxId, damageLbObj.transform, new Vector3(0, 0, 10));

		if (effObj != null)
		{
			var effPs = effObj.GetComponent<ParticleSystem>();
			yield return new WaitForSeconds(effPs.duration);
			Object.Destroy(effObj);
		}
	}

	public void UpdateHPBar()
	{
		float hp = targetObject.hp;
		float maxHp = targetObject.maxHp;
		// Float division gives the bar fraction; hp 250 with maxHp 1000 gives 0.25.
		HPbar.value = hp / maxHp;

		_hp = (int)hp;
		_maxHp = (int)maxHp;
	}
}
