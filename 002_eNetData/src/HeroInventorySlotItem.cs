/*
 * Shows one inventory hero in a slot and turns pointer presses into either a short-click callback
 * or opening the hero info. SetHero copies the given hero into the slot's own HeroSlot, then
 * UpdateHero fills the portrait, type icons, grade stars, attribute mark and enchant count.
 * ClearSlot empties the slot and hides its parts. OnSlotPressed records the press time and pointer
 * position. Update opens the hero info after a 0.5 s hold, and OnSlotRelease fires the callback
 * when the press lasted at most 0.35 s. Both reset the press state afterwards.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class HeroInventorySlotItem : wUIElement
{
	/// <summary>
	/// Longest press, in seconds, that still counts as a click on release.
	/// </summary>
	const float DOUBLE_CLICK_TIME = 0.35f;

	public UISprite _portrait;			// 초상화
	public UISprite _armyMark;			// 진영
	public UISprite _armyMarkBack;
	public UISprite _slotState;
	public UILabel _level;

	public UISprite _maxLevelUpCountBack;	// 한계돌파
	public UILabel _maxLevelUpCount;

	public UILabel _grageLb;
	public GameObject _gradeBg;

	public UISprite _heroType;			// 옵션(운빨)
	public UISprite _battleType;			// 진형

	/// <summary>
	/// Press state shared by OnSlotPressed, Update and OnSlotRelease.
	/// </summary>
	private float _pressedTime = 0f;
	private bool _isPressedSlot = false;
	private HeroInventorySlotItemClickCallback _clickCallback = null;

	private bool _used = false;
	private bool _playPressSound = false;

	/// <summary>
	/// SetHero fills this instance through Copy instead of replacing the reference, and Clear
	/// empties it.
	/// </summary>
	private HeroSlot _heroSlot = new HeroSlot();
	/// <summary>
	/// Stays -1 until a non-empty SetHero. Clear does not reset it.
	/// </summary>
	private int _invenIndex = -1;

	private Vector3 _pressedPosition = new Vector3();

	public int InvenIndex
	{
		get { return _invenIndex; }
	}

	public HeroSlot Slot
	{
		get { return _heroSlot; }
	}

	public void SetClickCallback(HeroInventorySlotItemClickCallback callback)
	{
		this._clickCallback = callback;
	}

	public void Clear()
	{
		_used = false;
		_isPressedSlot = false;
		_pressedTime = 0f;
		_pressedPosition = Vector3.zero;
		this._heroSlot.Clear();
	}

	public void ClearSlot()
	{
		Clear();
		this._portrait.gameObject.SetActive(false);
		this._armyMark.gameObject.SetActive(false);
		this._armyMarkBack.gameObject.SetActive(false);
		this._slotState.gameObject.SetActive(false);
		this._battleType.gameObject.SetActive(false);
		this._level.gameObject.SetActive(false);
		this._maxLevelUpCountBack.gameObject.SetActive(false);
		this._maxLevelUpCount.gameObject.SetActive(false);
		this._grageLb.gameObject.SetActive(false);
		this._heroType.gameObject.SetActive(false);
		this._battleType.gameObject.SetActive(false);
	}

	public void SetHero(HeroSlot slot, int invenIndex)
	{
		// Empty input clears the slot instead of keeping the previous hero, and the index is not
		// stored.
		if (slot == null || slot.IsEmpty())
		{
			ClearSlot();
			return;
		}
		this._invenIndex = invenIndex;
		this._heroSlot.Copy(slot);

		UpdateHero();
	}

	public virtual void UpdateHero()
	{
		if (this._level != null)
		{
			this._level.text = string.Format("Lv.{0}", this._heroSlot.Level);
			this._level.gameObject.SetActive(true);
		}

		if (this._portrait != null)
		{
			UIUtils.SetHeroFace(this._portrait, this._heroSlot.HeroImage);
			this._portrait.gameObject.SetActive(this._portrait.isValid);
		}

		int grade = _heroSlot.Grade;

		if (_heroType != null)
		{
			this._heroType.spriteName = _heroSlot.GetUnitTypeIcon();
			this._heroType.gameObject.SetActive(this._heroType.isValid);
		}

		if (_battleType != null)
		{
			this._battleType.spriteName = _heroSlot.GetBattleTypeIcon();
			this._battleType.gameObject.SetActive(this._battleType.isValid);
		}

		if (this._grageLb != null)
		{
			ClearStar();
			// A GradeIndex up to 10 uses the first star background, and anything higher uses the
			// second.
			if (_heroSlot.GradeIndex <= 10)
			{
				this._gradeBg.GetComponent<UISprite>().spriteName = GradeStar1;
			}
			else
			{
				this._gradeBg.GetComponent<UISprite>().spriteName = GradeStar2;
			}
			// 빈별 (체크 스프라이트 별)
			UpdateGrade(_gradeBg, grade, this._gradeBg.transform.localPosition.x, this._gradeBg.transform.localPosition.y, 10, true);
			// The label is emptied, so the grade is shown only through the stars.
			this._grageLb.text = string.Empty;

		}

		// The attribute mark and its background are shown or hidden together. Both stay hidden
		// when the mark is missing or its sprite is invalid.
		bool army = false;
		if (_heroSlot != null && !_heroSlot.IsEmpty() && this._armyMark != null)
		{
			this._armyMark.spriteName = _heroSlot.AttributeImage;
			army = this._armyMark.isValid;
		}

		if (this._armyMark != null)
			this._armyMark.gameObject.SetActive(army);

		if (this._armyMarkBack != null)
			this._armyMarkBack.gameObject.SetActive(army);

		SetEnchantCount(_heroSlot);
	}

	public void SetHero(int invenIndex)
	{
		this.SetHero(ns.Single<GameInfo>.Instance.HeroInven.GetHero(invenIndex), invenIndex);
	}

	private void SetEnchantCount(HeroSlot slot)
	{
		if (this._maxLevelUpCount != null)
		{
			// For example, EnchantLevel 3 shows "+3", and 0 hides the count.
			if (slot != null && (slot.IsEmpty() == false) && (slot.EnchantLevel > 0))
			{
				_maxLevelUpCount.text = string.Format("+{0}", slot.EnchantLevel);
				_maxLevelUpCount.gameObject.SetActive(true);
			}
			else
			{
				_maxLevelUpCount.gameObject.SetActive(false);
			}
		}

		// The count background is hidden in every case.
		if (this._maxLevelUpCountBack != null)
			this._maxLevelUpCountBack.gameObject.SetActive(false);
	}

	public void SetUsed(bool isUsed)
	{
		this._used = isUsed;
		UpdateSlotState();
	}

	public bool IsUsed()
	{
		return this._used;
	}

	protected virtual void UpdateSlotState()
	{
		this._slotState.gameObject.SetActive(_used);
	}

	void Update()
	{
		if (!_isPressedSlot || _heroSlot.IsEmpty())
			return;

		var distance = (Time.time - _pressedTime);
		// A hold must last 0.5 s. A release between 0.35 s and 0.5 s triggers neither the click
		// nor the info.
		if (distance < 0.5f)
			return;

		// When the range check fails, the press state is kept, so the check runs again on every
		// frame until release.
		if (!UIUtils.CheckClickRange(_pressedPosition))
			return;

		UIManager.Instance.OpenHeroInfo(this._heroSlot, null);
		// Resetting here makes the info open once per press. A later release then fires no
		// callback.
		_isPressedSlot = false;
		_pressedTime = 0f;
		_pressedPosition = Vector3.zero;
	}

	public void HideHeroInfo()
	{
		ClearStar();

		this._grageLb.gameObject.SetActive(false);
		this._gradeBg.gameObject.SetActive(false);
		this._level.gameObject.SetActive(false);
		this._maxLevelUpCount.gameObject.SetActive(false);
		this._maxLevelUpCountBack.gameObject.SetActive(false);
	}

	public void OnSlotPressed()
	{
		if (_playPressSound)
			SoundManager.Instance.PlayEffectSound("menu_button");

		_isPressedSlot = true;
		_pressedTime = Time.time;
		_pressedPosition = Input.mousePosition;
	}

	public void OnSlotRelease()
	{
		if (_isPressedSlot && !_heroSlot.IsEmpty())
		{
			float distance = Time.time - _pressedTime;
			// For example, a release after 0.3 s calls back with the HeroID, and a release after
			// 0.4 s does nothing.
			if (distance <= DOUBLE_CLICK_TIME && _clickCallback != null)
			{
				if (UIUtils.CheckClickRange(_pressedPosition))
					this._clickCallback(this._heroSlot.HeroID);
			}
		}
		// The reset runs on every release, whether or not a click fired.
		_isPressedSlot = false;
		_pressedTime = 0f;
		_pressedPosition = Vector3.zero;
	}
}
