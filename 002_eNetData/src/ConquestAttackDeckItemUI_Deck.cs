/*
 * One slot of the conquest attack deck screen. Setup binds it to the parent deck UI and a slot
 * index. OnRefreshUI reads that slot's hero from the work deck and fills the portrait, level,
 * enchant, grade stars, type icons and ban mark. An empty slot hides both roots, and a click
 * forwards the slot index to the parent.
 */
using UnityEngine;

public class ConquestAttackDeckItemUI_Deck : wUIElement {

	public GameObject _heroRoot;
	public GameObject _overlayRoot;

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
    public GameObject _enchantBack;

    private ConquestAttackDeckUI _parent = null;
	/// <summary>
	/// Stays -1 until Setup; refresh looks up the work deck hero by this index.
	/// </summary>
	private int _slotIndex = -1;

	public void Setup(ConquestAttackDeckUI parent, int slotIndex){
		_parent = parent;
		_slotIndex = slotIndex;
	}

	public void Clear(){
		if( _heroRoot != null ) _heroRoot.SetActive( false );
		if( _overlayRoot != null ) _overlayRoot.SetActive( false );
	}

    public override void OnInitialize()
    {
        base.OnInitialize();
        Clear();
        // The HP area is hidden here, and refresh never shows it again.
        _hpParent.SetActive(false);
    }

    public override void OnShow()
    {
        base.OnShow();

        RefreshUI();
    }

    public override void OnRefreshUI()
    {
        // Clearing first means a null or empty slot ends with both roots hidden.
        Clear();

		HeroSlot slotHero = GameInfo.Instance.Conquest.AttackDeckSetting.WorkDeck.GetInvenHero(_slotIndex);
		if (slotHero == null || slotHero.IsEmpty())
        {
			return;
		}

		if( _heroRoot != null ) _heroRoot.SetActive( true );
		if( _overlayRoot != null ) _overlayRoot.SetActive( true );

        if (null != _level)
        {
            _level.text = string.Format("Lv.{0}", slotHero.Level);
        }

        if (null != _enchant)
        {
            // The enchant number and its backing show only for a positive level; _enchantBack is
            // used whenever _enchant is assigned.
            if (slotHero.EnchantLevel > 0)
            {
                _enchantBack.SetActive(true);
                _enchant.text = string.Format("{0}", slotHero.EnchantLevel);
            }
            else
            {
                _enchant.text = string.Empty;
                _enchantBack.SetActive(false);
            }
        }

        if (null != _grade)
		{
            ClearStar();
            // Grade index 10 or below uses the GradeStar1 sprite and higher indexes use
            // GradeStar2. UpdateGrade then draws stars at the star object's local position, and
            // the text label is blanked.
            if (slotHero.GradeIndex <= 10)
            {
                _gradeStar.GetComponent<UISprite>().spriteName = GradeStar1;
            }
            else
            {
                _gradeStar.GetComponent<UISprite>().spriteName = GradeStar2;
            }
            base.UpdateGrade(_gradeStar, slotHero.Grade, _gradeStar.transform.localPosition.x, _gradeStar.transform.localPosition.y, 30f, false);
            _grade.text = string.Empty;
		}

        if (null != _attribute)
        {
            _attribute.spriteName = slotHero.GetUnitTypeIcon(false);
        }

        if (null != _battleType)
        {
            _battleType.spriteName = slotHero.GetBattleTypeIcon();
        }

        if (null != _portrait)
        {
            UIUtils.SetHeroIllust_Tex(_portrait, slotHero.Portrait);
            float xPos = 0.0f;
            float yPos = 0.0f;
            float zPos = _portrait.transform.localPosition.z;
            // The portrait offset comes from the first two HeroImage_pos values; with fewer than
            // two it sits at x 0, y 0 and keeps its z.
            if (null != slotHero.SlotHeroInfo && null != slotHero.SlotHeroInfo.HeroImage_pos)
            {
                if (2 <= slotHero.SlotHeroInfo.HeroImage_pos.Count)
                {
                    xPos = slotHero.SlotHeroInfo.HeroImage_pos[0];
                    yPos = slotHero.SlotHeroInfo.HeroImage_pos[1];
                }
            }
            _portrait.transform.localPosition = new Vector3(xPos, yPos, zPos);
        }

        // Heroes banned in the current matching get a gray portrait and the ban mark. Others are
        // set back to white with no mark, which clears any state left from a previous hero in this
        // slot.
        if (GameInfo.Instance.Conquest.Matching.IsBanHero(slotHero.HeroID))
        {
            if (null != _portrait)
            {
                _portrait.color = Color.gray;
            }
            if (null != _banMark)
            {
                _banMark.gameObject.SetActive(true);
            }
        }
        else
        {
            if (null != _portrait)
            {
                _portrait.color = Color.white;
            }
            if (null != _banMark)
            {
                _banMark.gameObject.SetActive(false);
            }
        }
    }

	public void OnClick_Me(){
		// Does nothing until Setup has given the slot a parent.
		if( _parent != null ){
			_parent.OnClick_DeckSlot( _slotIndex );
		}
	}
}
