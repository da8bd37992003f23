/*
 * Fills one slot of a conquest matching list, either with an owned hero from a HeroSlot or with a
 * banned hero looked up by index in the hero database. ShowHeroSlot and ShowBanSlot each set one
 * source, reset the other and make the element visible. On refresh, the element clears all its
 * roots and then fills in whichever source is set. Ban slots hide the detail root and set only the
 * attribute, the battle type and the portrait.
 */
using UnityEngine;


public class ConquestMatchingItemUI : wUIElement
{
	public GameObject _heroRoot = null;

	public GameObject _overlayRoot = null;

	public GameObject _detailInfoRoot = null;

	public UITexture _portrait = null;

	public UISprite _attribute = null;

	public UISprite _battleType = null;

	public UISprite _banMark = null;

	public UILabel _level = null;

	public UILabel _enchant = null;

	public UILabel _grade = null;

	public GameObject _hpParent = null;

	public UILabel _hp = null;

	public UISlider _hpGauge = null;

	public GameObject _gradeStar = null;

	public GameObject _enchantBack = null;

	/// <summary>
	/// A non-empty _hero takes precedence, and _banHeroIndex is used only when it is positive. An
	/// index of 0 means no ban slot.
	/// </summary>
	private HeroSlot _hero = null;

	private int _banHeroIndex = 0;

	public void SetEnemy(bool isEnemy)
	{
	}

	public void ShowHeroSlot(HeroSlot hero)
	{
		_hero = hero;
		_banHeroIndex = 0;
		SetVisible(true);
	}

	public void ShowBanSlot(int heroIndex)
	{
		_hero = null;
		_banHeroIndex = heroIndex;
		SetVisible(true);
	}

	public void Clear()
	{
		if (this._heroRoot != null)
		{
			this._heroRoot.SetActive(false);
		}
		if (this._overlayRoot != null)
		{
			this._overlayRoot.SetActive(false);
		}
		if (this._banMark != null)
		{
			this._banMark.gameObject.SetActive(false);
		}
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		// Every root starts hidden. The HP area is hidden here and is never shown by this class.
		this.Clear();
		this._hpParent.SetActive(false);
	}

	public override void OnShow()
	{
		base.OnShow();
		this.RefreshUI();
	}

	public void SetBanMark(bool show)
	{
		if (this._banMark != null)
		{
			this._banMark.gameObject.SetActive(show);
		}
	}

	private void UpdateHeroSlot()
	{
		if (this._hero == null || this._hero.IsEmpty())
		{
			return;
		}
		if (this._heroRoot != null)
		{
			this._heroRoot.SetActive(true);
		}
		if (this._overlayRoot != null)
		{
			this._overlayRoot.SetActive(true);
		}
		if (this._detailInfoRoot != null)
		{
			this._detailInfoRoot.SetActive(true);
		}
		if (this._level != null)
		{
			this._level.text = string.Format("Lv.{0}", this._hero.Level);
		}
		if (this._enchant != null)
		{
			// An enchant level of 0 hides the enchant backing and blanks the label, while a level
			// of 3 shows "3".
			if (this._hero.EnchantLevel > 0)
			{
				this._enchantBack.SetActive(true);
				this._enchant.text = string.Format("{0}", this._hero.EnchantLevel);
			}
			else
			{
				this._enchant.text = string.Empty;
				this._enchantBack.SetActive(false);
			}
		}
		if (this._grade != null)
		{
			this.ClearStar();
			// A GradeIndex up to 10 uses the first star sprite and anything above uses the second.
			// UpdateGrade then lays out the stars starting from the star object's local position,
			// and the grade text is blanked.
			if (this._hero.GradeIndex <= 10)
			{
				this._gradeStar.GetComponent<UISprite>().spriteName = this.GradeStar1;
			}
			else
			{
				this._gradeStar.GetComponent<UISprite>().spriteName = this.GradeStar2;
			}
			base.UpdateGrade(this._gradeStar, this._hero.Grade, this._gradeStar.transform.localPosition.x, this._gradeStar.transform.localPosition.y, 30f, false);
			this._grade.text = string.Empty;
		}
		if (this._attribute != null)
		{
			this._attribute.spriteName = this._hero.GetUnitTypeIcon(false);
		}
		if (this._battleType != null)
		{
			this._battleType.spriteName = this._hero.GetBattleTypeIcon();
		}
		if (this._portrait != null)
		{
			UIUtils.SetHeroIllust_Tex(this._portrait, this._hero.Portrait);
			float portraitX = 0f;
			float portraitY = 0f;
			float z = this._portrait.transform.localPosition.z;
			// The portrait offset comes from the first two HeroImage_pos entries. With fewer than
			// two entries or no slot info, it resets to (0,0) and keeps z.
			if (this._hero.SlotHeroInfo != null && this._hero.SlotHeroInfo.HeroImage_pos != null && this._hero.SlotHeroInfo.HeroImage_pos.Count >= 2)
			{
				portraitX = this._hero.SlotHeroInfo.HeroImage_pos[0];
				portraitY = this._hero.SlotHeroInfo.HeroImage_pos[1];
			}
			this._portrait.transform.localPosition = new Vector3(portraitX, portraitY, z);
		}
	}

	private void UpdateBanSlot()
	{
		if (this._banHeroIndex <= 0)
		{
			return;
		}
		HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(this._banHeroIndex);
		if (heroInfo == null)
		{
			return;
		}
		if (this._heroRoot != null)
		{
			this._heroRoot.SetActive(true);
		}
		if (this._overlayRoot != null)
		{
			this._overlayRoot.SetActive(true);
		}
		if (this._detailInfoRoot != null)
		{
			this._detailInfoRoot.SetActive(false);
		}
		if (this._attribute != null)
		{
			this._attribute.spriteName = HeroSlot.GetUnitTypeIcon((eUnitType)heroInfo.unit_type, false);
		}
		if (this._battleType != null)
		{
			// The battle type uses the job from army info 1, and falls back to type value 0 when
			// that info is missing.
			ArmyInfo armyInfo = heroInfo.GetArmyInfo(1);
			eHeroBattleType egType = (eHeroBattleType)((armyInfo != null) ? armyInfo.job : 0);
			this._battleType.spriteName = HeroSlot.GetBattleTypeIcon(egType);
		}
		if (this._portrait != null)
		{
			UIUtils.SetHeroIllust_Tex(this._portrait, heroInfo.image_card1);
			float portraitX = 0f;
			float portraitY = 0f;
			float z = this._portrait.transform.localPosition.z;
			if (heroInfo.HeroImage_pos != null && heroInfo.HeroImage_pos.Count >= 2)
			{
				portraitX = heroInfo.HeroImage_pos[0];
				portraitY = heroInfo.HeroImage_pos[1];
			}
			this._portrait.transform.localPosition = new Vector3(portraitX, portraitY, z);
		}
	}

	public override void OnRefreshUI()
	{
		this.Clear();
		// A hero slot takes priority over a ban index. When neither is set, the slot stays
		// cleared.
		if (this._hero != null && !this._hero.IsEmpty())
		{
			this.UpdateHeroSlot();
		}
		else if (this._banHeroIndex > 0)
		{
			this.UpdateBanSlot();
		}
	}
}
