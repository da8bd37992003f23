/*
 * Displays one cell of the guild battle matching screen, in one of two modes. In hero mode it
 * shows an owned HeroSlot with its level, enchant, grade stars and portrait. In ban mode it shows
 * a banned hero looked up by index in the hero table. ShowHeroSlot and ShowBanSlot each set one
 * source and reset the other. OnRefreshUI then clears the cell and draws whichever source is set,
 * preferring the hero.
 */
using UnityEngine;

public class GuildBattleMatchingItemUI : wUIElement
{
	public GameObject _heroRoot;
	public GameObject _overlayRoot;
	public GameObject _detailInfoRoot;

	public UITexture _portrait;
	public UISprite _attribute;
	public UISprite _battleType;
	public UISprite _banMark;
	public UILabel _level;
	public UILabel _enchant;
	public UILabel _grade;
	public GameObject _hpParent;
	public UILabel _hp;
	public UISlider _hpGauge;
	public GameObject _gradeStar;

	HeroSlot _hero;
	/// <summary>
	/// A value of 0 or less means no ban entry is shown.
	/// </summary>
	int _banHeroIndex;


	public void SetEnemy(bool isEnemy)
	{

	}

	public void ShowHeroSlot(HeroSlot hero)
	{
		_hero = hero;
		// Resetting the ban index means a cell reused for a hero will not fall back to showing a
		// ban.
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
		if (_heroRoot != null)
		{
			_heroRoot.SetActive(false);
		}

		if (_overlayRoot != null)
		{
			_overlayRoot.SetActive(false);
		}

		if (_banMark != null)
		{
			_banMark.gameObject.SetActive(false);
		}
	}
	
	public override void OnInitialize()
	{
		base.OnInitialize();
		Clear();
		// The HP widgets are hidden at initialization, and nothing in this class turns them back
		// on.
		this._hpParent.SetActive(false);
	}	
	public override void OnShow()
	{
		base.OnShow();
		RefreshUI();
	}	

	//--------------------------------------------------------------------------------
	public void SetBanMark(bool show)
	{
		if (_banMark != null)
		{
			_banMark.gameObject.SetActive(show);
		}
	}

	void UpdateHeroSlot()
	{
		if (_hero == null || _hero.IsEmpty())
		{			
			return;
		}

		if (_heroRoot != null)
		{
			_heroRoot.SetActive(true);
		}

		if (_overlayRoot != null)
		{
			_overlayRoot.SetActive(true);
		}
		
		if (_detailInfoRoot != null)
		{
			_detailInfoRoot.SetActive(true);
		}

		// level
		if (_level != null)
		{
			_level.text = string.Format("Lv.{0}", _hero.Level);
		}

		if (_enchant != null)
		{			
			// An enchant level of 0 shows an empty label rather than "0".
			if(_hero.EnchantLevel > 0)
			{
				_enchant.text = string.Format("{0}", _hero.EnchantLevel);
			}
			else
			{
				_enchant.text = string.Empty;
			}

		}
					
		if (_grade != null)
		{
			ClearStar();
            // Grade index 10 or lower uses the first star sprite, and anything above uses the
            // second one.
            if (_hero.GradeIndex <= 10)
            {
                _gradeStar.GetComponent<UISprite>().spriteName = GradeStar1;
            }
            else
            {
                _gradeStar.GetComponent<UISprite>().spriteName = GradeStar2;
            }
			UpdateGrade(_gradeStar, _hero.Grade, _gradeStar.transform.localPosition.x, _gradeStar.transform.localPosition.y, 30, false);



			// The stars drawn by UpdateGrade replace the grade label, so its text is cleared.
			_grade.text = string.Empty;
		}

		if (_attribute != null)
		{
			_attribute.spriteName = _hero.GetUnitTypeIcon(false);
		}

		if (_battleType != null)
		{
			_battleType.spriteName = _hero.GetBattleTypeIcon();
		}

		if (_portrait != null)
		{
			UIUtils.SetHeroIllust_Tex(_portrait,_hero.Portrait);
			float x = 0.0f;
			float y = 0.0f;
			float z = _portrait.transform.localPosition.z;
			// The portrait offset comes from the first two HeroImage_pos entries. With fewer
			// entries it falls back to (0, 0). The existing z is kept in both cases.
			if (null != _hero.SlotHeroInfo && null != _hero.SlotHeroInfo.HeroImage_pos && _hero.SlotHeroInfo.HeroImage_pos.Count >= 2)
			{
				x = _hero.SlotHeroInfo.HeroImage_pos[0];
				y = _hero.SlotHeroInfo.HeroImage_pos[1];
			}

			_portrait.transform.localPosition = new Vector3(x, y, z);			
		}		
	}
	
	void UpdateBanSlot()
	{
		if (_banHeroIndex <= 0)
			return;
		
		HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(_banHeroIndex);

		if (heroInfo == null)
			return;
		
		if (_heroRoot != null)
		{
			_heroRoot.SetActive(true);
		}

		if (_overlayRoot != null)
		{			
			_overlayRoot.SetActive(true);
		}
		
		if (_detailInfoRoot != null)
		{			
			// Detail info such as level and grade is hidden for banned heroes, since there is only
			// table data and no owned hero.
			_detailInfoRoot.SetActive(false);
		}
						
		if (_attribute != null)
		{			
			_attribute.spriteName = HeroSlot.GetUnitTypeIcon((eUnitType)heroInfo.unit_type, false);
		}

		if (_battleType != null)
		{			
			ArmyInfo armyInfo = heroInfo.GetArmyInfo(1);
			// The battle type icon comes from the job of army info 1. It falls back to job 0 when
			// that entry is missing.
			eHeroBattleType battleType = (eHeroBattleType)(armyInfo != null ? armyInfo.job : 0);
			_battleType.spriteName = HeroSlot.GetBattleTypeIcon(battleType);
		}
		
		if (_portrait != null)
		{
			UIUtils.SetHeroIllust_Tex(_portrait,heroInfo.image_card1);
			float x = 0.0f;
			float y = 0.0f;
			float z = _portrait.transform.localPosition.z;
			if(null != heroInfo.HeroImage_pos && heroInfo.HeroImage_pos.Count >= 2)
			{
				x = heroInfo.HeroImage_pos[0];
				y = heroInfo.HeroImage_pos[1];
			}
			
			_portrait.transform.localPosition = new Vector3(x, y, z);
		}
	}
	
	public override void OnRefreshUI()
	{
		Clear();

		// A non-empty hero wins over a ban index. Since the Show methods reset the other source,
		// normally only one is set.
		if (_hero != null && !_hero.IsEmpty())
		{
			UpdateHeroSlot();			
			return;
		}

		if (_banHeroIndex > 0)
		{
			UpdateBanSlot();
		}
	}
}
