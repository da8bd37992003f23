/*
 * Draws one hero-inventory slot in the conquest attack deck editor. It stores an inventory index,
 * and each refresh looks up that hero in the GameInfo hero inventory and shows its icons, level,
 * grade stars, enchant level and portrait. The used mark shows whether the current work deck
 * already holds the hero, and the ban mark shows whether conquest matching bans it. A click passes
 * the stored index to the ConquestAttackDeckUI found among the parents, which registers or
 * unregisters the hero. The bag component creates these slots and calls OnInitialize before Setup.
 */
using UnityEngine;

public class ConquestAttackDeckItemUI_Inven : wUIElement
{
	public GameObject		_overlayRoot;
	public GameObject		_heroRoot;
	public GameObject		_usedMark;
	public GameObject		_unusableMark;
	public GameObject		_banMark;
	public UISlider			_hpGauge;
	public UISprite			_portrait;
	public UISprite			_attribute;
	public UISprite			_battleType;
	public UISprite			_enchantBack;
	public UILabel			_level;
	public UILabel			_enchant;
	public UILabel			_grade;
	public GameObject		_gradeStar;

	/// <summary>
	/// Index into the hero inventory given by Setup; both the refresh and the click handler use it.
	/// </summary>
	int						_itemIndex;

	public ConquestAttackDeckItemUI_Inven()
    {
	}
	/// <summary>
	/// Hides the hero and overlay roots. OnRefreshUI calls this first, so an empty or missing hero
	/// leaves a blank slot instead of the previous hero's data.
	/// </summary>
	public void Clear()
	{
		//활성상태 초기화
		if (_heroRoot != null) _heroRoot.SetActive(false);
		if (_overlayRoot != null) _overlayRoot.SetActive(false);
	}

	#region virtual

	public override void OnInitialize()
	{
		base.OnInitialize();

		//--------------------------------------------------------
		Clear();
		//--------------------------------------------------------
		//Hp게이지는 숨긴다.
		_hpGauge.gameObject.SetActive(false);
	}

	public override void OnShow()
	{
		base.OnShow();

		RefreshUI();
	}

	#endregion

	// list item virtual
	public void Setup(UIInfiniteScrollItem scrollItem, int itemIndex)
	{
		_itemIndex = itemIndex;

		RefreshUI();
	}

	#region UI Updating
	public override void OnRefreshUI()
	{
		Clear();
		
		HeroSlot heroSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHeroAt(_itemIndex);
		// Empty or missing inventory entries stop here after Clear, so none of the sprites, labels
		// or marks below are touched.
		if ( heroSlot == null || heroSlot.IsEmpty() )	return;

		//--------------------------------------------------------
		//1. 활성상태 갱신
		if (_heroRoot != null) _heroRoot.SetActive(true);
		if (_overlayRoot != null) _overlayRoot.SetActive(true);

		#region 영웅슬롯 보여줄 정보들
		//2. 속성 갱신
		if ( _attribute != null ) _attribute.spriteName = heroSlot.GetUnitTypeIcon(false);

		//3.전투타입 갱신
		if ( _battleType != null ) _battleType.spriteName = heroSlot.GetBattleTypeIcon();

		//4.레벨 갱신
		if ( _level != null ) _level.text = string.Format("Lv.{0}", heroSlot.Level);

		//5.등급 갱신
		if ( _grade != null )
		{
			ClearStar();

			// A grade index of 10 or lower uses the GradeStar1 sprite and higher ones use
			// GradeStar2; for example, 10 picks GradeStar1 and 11 picks GradeStar2.
			if(heroSlot.GradeIndex <= 10){
				_gradeStar.GetComponent<UISprite>().spriteName = GradeStar1;
			}
			else{
				_gradeStar.GetComponent<UISprite>().spriteName = GradeStar2;
			}

			// Star layout starts from the template star's own local x and y with a spacing
			// argument of 10, and the grade label text is then emptied.
			UpdateGrade(_gradeStar, heroSlot.Grade, _gradeStar.transform.localPosition.x, _gradeStar.transform.localPosition.y, 10.0f, true);
			_grade.text = string.Empty;
		}

		#endregion

		//6.사용중 표시 갱신
		if( _usedMark != null )
		{
			var deck = ns.Single<GameInfo>.Instance.Conquest.AttackDeckSetting.WorkDeck;
			bool isSelected = false;
			// With no work deck, the hero counts as unused and the used mark is hidden.
			if ( deck != null )
				isSelected = deck.HasHero(heroSlot.HeroID);
			_usedMark.SetActive(isSelected);
		}

		//7.불가능처리 표시 갱신
		if( _unusableMark != null )
		{
			_unusableMark.SetActive(false);
		}

		//밴 표시 갱신
		if (_banMark != null)
		{
			bool isBanHero = ns.Single<GameInfo>.Instance.Conquest.Matching.IsBanHero(heroSlot.HeroID);
			_banMark.gameObject.SetActive(isBanHero);
		}

		//6. 영웅 강화 단계
		if( heroSlot.EnchantLevel > 0 )
		{
			if( _enchant != null)
				_enchant.text = string.Format("{0}", heroSlot.EnchantLevel );

			if( _enchantBack != null)
				_enchantBack.gameObject.SetActive( true );
		}
		else
		{
			if( _enchant != null)
				_enchant.text = string.Empty;

			if( _enchantBack != null)
				_enchantBack.gameObject.SetActive( false );
		}

		//8.초상화 갱신
		UIUtils.SetHeroFace(_portrait, heroSlot.HeroImage);
	}


	#endregion

	#region Button Callback

	public void OnClick_Slot()
	{
		// The owner popup is searched up the hierarchy at click time; without one, the click is
		// ignored.
		ConquestAttackDeckUI ownerTableView = GetComponentInParent<ConquestAttackDeckUI>();
		if ( ownerTableView != null )
		{
			ownerTableView.OnClick_InvenSlot(_itemIndex);
		}
	}
	#endregion

    //////////////////////////////////////////////////
}
