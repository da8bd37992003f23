/*
 * Shows one unit in the turn strip: its face, job and battle type icons, level, grade, enchant, HP
 * gauge and state markers. TurnUI creates each slot, calls SetUnit and enables or disables
 * _activationSp and _nextDisplay. It also starts the UpdateHpBar and UpdateTurnActivation
 * coroutines and calls UpdateUI every frame, so the markers follow whether the strip is shown. A
 * press calls OnClick_BattleUI on the BattleUI with this slot's game object.
 */
using UnityEngine;
using System.Collections;
using ns;

public class HeroSlotUI : BattleButtonUI {
	public UISprite _heroSp;
	public UILabel _infoLb;
	public UISprite _jobSp;
	public UISprite _battleType;
	public UISprite _activationSp;
	public UISprite _selectSp;
	public UISlider _hpGauge;
	public UISprite _uiGaugeForeground;
	public UISlider _turnCoolTimeGauge;
	public UISprite _deadSp;
	public UILabel _levelLb;
	public UILabel _gradeLb;
	public UILabel _enchantLb;
	public GameObject _enchantRoot;
	public GameObject _nextDispObj;

    public UIWidget _nextDisplay;

	[HideInInspector]
	public Unit _unit;
	/// <summary>
	/// HP that the gauge last showed; UpdateHpBar animates from this value to the current HP.
	/// </summary>
	int _prevUnitHp = 0;

	/// <summary>
	/// TurnUI.OnCharImageClicked clears this flag on every slot except the clicked one.
	/// </summary>
	[HideInInspector]
	public bool _clicked = false;
	TurnUI _turnUI;

	public override void Init(BattleUI battleUI, BUIElementArgs args = null) {
		base.Init(battleUI, args);
		_turnCoolTimeGauge.gameObject.SetActive(false);
		_clicked = false;
		_turnUI = BattleUI.Instance.GetUI(BattleUI_ID.TURN_UI) as TurnUI;
        _nextDisplay = _nextDispObj.GetComponentInChildren<UIWidget>();
	}
	
	/// <summary>
	/// Hooks onPress, so the call happens on press rather than on release.
	/// </summary>
	protected override void InitBunttenEvent() {
		UIEventTrigger uiEventTrigger = base.gameObject.AddComponent<UIEventTrigger>();
		EventDelegate eventDelegate = new EventDelegate();
		eventDelegate.target = _battleUI;
		eventDelegate.methodName = "OnClick_BattleUI";
		eventDelegate.parameters[0] = new EventDelegate.Parameter(gameObject, string.Empty);
		uiEventTrigger.onPress.Add(eventDelegate);
	}

	/// <summary>
	/// Also resets _prevUnitHp, so the next UpdateHpBar sets the gauge to the current HP without
	/// sliding. The level label uses the slot's level when it is above 0, otherwise the hero data's
	/// level. The enchant text and root appear only for an enchant level above 0.
	/// </summary>
	public void SetUnit(Unit unit, bool isLeader = false) {
		_unit = unit;
		_prevUnitHp = _unit._unitVars.hp;
        HeroInfo heroInfo = unit._unitVars.GetHeroInfo();
        UIUtils.SetHeroFace(_heroSp, heroInfo.image_face1);

		_infoLb.text = "1";
		_jobSp.spriteName = unit._heroSlot.GetUnitTypeIcon(false);
		if (_battleType != null) _battleType.spriteName = unit._heroSlot.GetBattleTypeIcon();

		_activationSp.enabled = false;
		_selectSp.enabled = false;
		_deadSp.enabled = false;
        _nextDisplay.enabled = false;

		if (!unit.GetIsEnemy()) {
			_uiGaugeForeground.spriteName = "ui_hp_user";
			_activationSp.spriteName = "31";
		}
		else if (unit.GetIsEnemy()) {
			_uiGaugeForeground.spriteName = "ui_hp_enemy";
			_activationSp.spriteName = "31";
		}

		if (_levelLb != null) _levelLb.text = string.Format("Lv.{0}", _unit._heroSlot.Level > 0 ? _unit._heroSlot.Level : heroInfo.level); 
		if (_gradeLb != null) _gradeLb.text = _unit._heroSlot.Grade.ToString();
		int enchantLevel = _unit._heroSlot.EnchantLevel;
		if (_enchantLb != null) _enchantLb.text = enchantLevel > 0 ? enchantLevel.ToString() : string.Empty;
		if (_enchantRoot != null) _enchantRoot.SetActive(enchantLevel > 0);
	}

	/// <summary>
	/// Slides the gauge over about one second. Example: previous 100, current 40, max 200; at lerp
	/// 0.5 the value is 70 / 200 = 0.35. Mathf.Lerp clamps the last step, which can pass 1, so the
	/// gauge ends at the current HP.
	/// </summary>
	public IEnumerator UpdateHpBar() {
		float lerp = 0f;
		int currHp = _unit._unitVars.hp;

		while(lerp < 1f) {
			lerp += Time.deltaTime;
			_hpGauge.value = Mathf.Lerp(_prevUnitHp, currHp, lerp) / _unit._unitVars.maxHp;
			yield return null;
		}

		_prevUnitHp = currHp;
	}

	/// <summary>
	/// Hides or shows the turn and next markers through alpha, following TurnUI.charImgShow, and
	/// leaves disabled markers alone.
	/// </summary>
	public override void UpdateUI() {
		if (_activationSp.enabled) {
			if (_activationSp.alpha == 1f && _turnUI.charImgShow == false) _activationSp.alpha = 0f;
			if (_activationSp.alpha == 0f && _turnUI.charImgShow == true) _activationSp.alpha = 1f;
		}

        if (_nextDisplay.enabled) {
            if (_nextDisplay.alpha == 1f && _turnUI.charImgShow == false)   _nextDisplay.alpha = 0f;
            if (_nextDisplay.alpha == 0f && _turnUI.charImgShow == true)    _nextDisplay.alpha = 1f;
        }
	}

	/// <summary>
	/// Runs until TurnUI disables _activationSp, which ends the loop.
	/// </summary>
	public IEnumerator UpdateTurnActivation() {
		_activationSp.enabled = true;
        _turnCoolTimeGauge.gameObject.SetActive(false);

		while(_activationSp.enabled) {
			yield return null;
		}
	}

	/// <summary>
	/// Blinks the selection sprite between alpha 0 and 0.5, one full cycle every 2 seconds, until
	/// the sprite is disabled.
	/// </summary>
	public IEnumerator UpdateSelectSp() {
		_selectSp.enabled = true;
		
		while(_selectSp.enabled) {
			_selectSp.alpha = Mathf.PingPong(Time.time * 0.5f, 0.5f);
			yield return null;
		}
	}

	/// <summary>
	/// Passing false revives the slot and shows its turn cooldown gauge again.
	/// </summary>
	public void SetUnitDie(bool die = true) {
		if (die) {
			_turnCoolTimeGauge.gameObject.SetActive(false);
			_deadSp.enabled = true;
		} else {
			_turnCoolTimeGauge.gameObject.SetActive(true);
			_deadSp.enabled = false;
		}
	}

	public override void OnClick_BattleUI(object sender) {
		base.OnClick_BattleUI(sender);
        SoundManager.Instance.PlayEffectSound("select", false);

		HeroDetailInfoPanel panel = BattleUI.Instance.GetUI(BattleUI_ID.HERO_DETAIL_INFO_PANEL) as HeroDetailInfoPanel;
		panel.SetHeroInfo(_unit);
	}

    public override void OnMouseOver_BattleUI(object sender) {
        base.OnMouseOver_BattleUI(sender);
    }

    public override void OnMouseOut_BattleUI(object sender) {
        base.OnMouseOut_BattleUI(sender);
    }
}
