/*
 * Renders one hero card from the hero at _itemIndex in the current inventory tab: portrait,
 * attribute and battle type icons, level, enchant, grade stars and soul-stone progress, tinted
 * gray when the hero is not owned. OnRefreshUI uses the item and grade tables to decide whether
 * the card offers a summon or a grade-up. Its buttons hand the slot index to the parent
 * HeroInventoryUI, which makes the request. Update polls tutorial touch steps each frame to open
 * hero info or to summon on the tutorial's behalf, using the needSummon flag left by the last
 * refresh.
 */
using UnityEngine;

public class HeroInventoryItemUI : wUIElement
{
    //프리팹으로 쓰이는 UI 
    public UISprite _heroIcon;
    public UISprite _attribute;
    public UISprite _battleType;
    public UISprite _levelBack;
    public GameObject _gradeBack;
    public UISprite _enchantBack;
    public UISprite _soulStoneIcon;
    public UILabel _level;
    public UILabel _grade;
    public UILabel _enchant;
    public UILabel _soulStoneValue;
    public UIButton _gradeUpButton;
    public UIButton _summonButton;
    public GameObject _soulStoneInfo;
    public GameObject _heroInfoAlarm;
    public GameObject _summonAlarm;
    public GameObject _ItemObject;
    /// <summary>
    /// Position in the current tab's hero list, not a hero ID; every lookup here goes through
    /// GetCurrentTabHeroAt.
    /// </summary>
    private int _itemIndex;
    /// <summary>
    /// Set by OnRefreshUI for an unowned hero whose pieces cover the cost; Update reads it to run
    /// the tutorial's summon step.
    /// </summary>
    private bool needSummon;
    /// <summary>
    /// Set by HeroInventoryItemBagUI.MakeItem; grade stars are drawn only when true.
    /// </summary>
    public bool makeStar = false;

    /// <summary>
    /// X start and spacing passed to UpdateGrade for the star row.
    /// </summary>
    float StartPosStar = 45;
    float InterValStar = 13;

    //잠겨있는 히어로 
    private static Color _gray = new Color(0.2f, 0.2f, 0.2f, 1.0f);
    //저금헤있는 히어로
    private static Color _white = Color.white;

    public void Setup(UIInfiniteScrollItem scrollItem, int itemIndex)
    {
        // scrollItem is not kept, only the index; the redraw reads everything else from GameInfo.
        _itemIndex = itemIndex;

        RefreshUI();
    }

    void Update()
    {
        // The tutorial summon touch triggers a summon only on a card whose last refresh set
        // needSummon.
        if (needSummon && Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroInventoryUI_1SlotSummonTouch))
            OnClick_Summon();

        // Each tutorial slot touch opens hero info only on the card at the matching index: slot
        // touch 1 goes to index 0, 2 to 1, 3 to 2 and 4 to 3.
        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroInventoryUI_1SlotTouch, isNeedUITouch: false) && _itemIndex == 0)
        {
            HeroSlot hero = ns.Single<GameInfo>.Instance.HeroInven.GetCurrentTabHeroAt(_itemIndex);
            if (hero != null)
                UIManager.Instance.OpenHeroInfo(hero);
        }

        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroInventoryUI_2SlotTouch, isNeedUITouch: false) && _itemIndex == 1)
        {
            HeroSlot hero = ns.Single<GameInfo>.Instance.HeroInven.GetCurrentTabHeroAt(_itemIndex);
            if (hero != null)
                UIManager.Instance.OpenHeroInfo(hero);
        }

        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroInventoryUI_4SlotTouch, isNeedUITouch: false) && _itemIndex == 3)
        {
            HeroSlot hero = ns.Single<GameInfo>.Instance.HeroInven.GetCurrentTabHeroAt(_itemIndex);
            if (hero != null)
                UIManager.Instance.OpenHeroInfo(hero);
        }

        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroInventoryUI_3SlotTouch, isNeedUITouch: false) && _itemIndex == 2)
        {
            HeroSlot hero = ns.Single<GameInfo>.Instance.HeroInven.GetCurrentTabHeroAt(_itemIndex);
            if (hero != null)
                UIManager.Instance.OpenHeroInfo(hero);
        }

    }

    public override void OnRefreshUI()
    {
        HeroSlot heroSlot = ns.Single<GameInfo>.Instance.HeroInven.GetCurrentTabHeroAt(_itemIndex);
        // A null or empty slot returns before anything is touched, so the card keeps whatever it
        // showed last.
        if (heroSlot == null || heroSlot.IsEmpty())
        {
            return;
        }

        bool hasHero = ns.Single<GameInfo>.Instance.HeroInven.HasHero(heroSlot.HeroID);

        if (_levelBack != null) _levelBack.gameObject.SetActive(hasHero);
        if (_level != null)
        {
            _level.gameObject.SetActive(hasHero);
            _level.text = string.Format("Lv.{0}", heroSlot.Level);
        }
        _attribute.spriteName = heroSlot.GetUnitTypeIcon(false);
        // Owned heroes draw in white, unowned ones in dark gray.
        _attribute.color = (hasHero ? _white : _gray);
        _battleType.spriteName = heroSlot.GetBattleTypeIcon();
        _battleType.color = (hasHero ? _white : _gray);

        UIUtils.SetHeroFace(_heroIcon, heroSlot.HeroImage);
        if (_soulStoneIcon != null && heroSlot.SlotHeroInfo != null)
        {
            var itemInfo = DbManager.Instance._data_Item_List.GetData(heroSlot.SlotHeroInfo.hero_piece_item);
            if (itemInfo != null)
            {
                _soulStoneIcon.spriteName = itemInfo.icon_resouce;
                // The icon stays hidden if the sprite name from the item table is not valid.
                _soulStoneIcon.gameObject.SetActive(_soulStoneIcon.isValid);
            }
            else
            {
                _soulStoneIcon.gameObject.SetActive(false);
            }
        }

        long iHeroPieceAmount = 0;
        long iRequiredSoulStone = 0;

        if (null != heroSlot.SlotHeroInfo)
        {
            if (heroSlot.SlotHeroInfo.hero_piece_item > 0)
            {
                // The piece count stays 0 when the hero has no piece item.
                ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(heroSlot.SlotHeroInfo.hero_piece_item, out iHeroPieceAmount);
            }

            // The cost is the soul stones for the grade after the current one; a grade_index of 0
            // leaves it at 0, which later hides both buttons.
            var gradeUpHeroGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(heroSlot.SlotHeroInfo.grade_index, heroSlot.Grade);
            if (heroSlot.SlotHeroInfo.grade_index > 0)
            {
                iRequiredSoulStone = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(heroSlot.SlotHeroInfo.grade_index, gradeUpHeroGrade);
            }
        }

        // Reset on every refresh so a stale true cannot reach Update.
        needSummon = false;
        var gradeUp = false;
        if (hasHero)
        {
            if (_heroIcon != null)
            {
                _heroIcon.color = _white;
            }

            // Grade-up needs an owned hero below MaxGrade and enough pieces: 60 pieces against a
            // cost of 50 qualifies, 30 does not.
            if (heroSlot.Grade < heroSlot.MaxGrade && iRequiredSoulStone > 0 && iHeroPieceAmount >= iRequiredSoulStone)
            {
                gradeUp = true;
            }
        }
        else
        {
            if (_heroIcon != null)
            {
                _heroIcon.color = _gray;
            }

            // Unowned heroes use the same piece test to offer summoning; MaxGrade is not checked
            // here.
            if (iRequiredSoulStone > 0 && iHeroPieceAmount >= iRequiredSoulStone)
            {
                needSummon = true;
            }
        }

        _summonButton.gameObject.SetActive(needSummon);
        _gradeUpButton.gameObject.SetActive(gradeUp);
        if (_summonAlarm != null)
        {
            _summonAlarm.SetActive(gradeUp || needSummon);
        }

        var isPossibleSkillLevelUp = ns.Single<GameInfo>.Instance.Alarm.IsPossibleSkillLevelUp(heroSlot);
        var isPossibleEnchant = ns.Single<GameInfo>.Instance.Alarm.IsPossibleEnchant(heroSlot);
        var isPossibleReadHistory = ns.Single<GameInfo>.Instance.Alarm.IsPossibleReadHistory(heroSlot);
        if (_heroInfoAlarm != null)
        {
            // The info alarm lights only for owned heroes, for a grade-up, enchant, skill level-up
            // or history read.
            _heroInfoAlarm.SetActive(hasHero && (gradeUp || isPossibleEnchant || isPossibleSkillLevelUp || isPossibleReadHistory));
        }

        // Progress text such as "30/50" shows only when neither button is offered and the grade
        // can still rise.
        if (needSummon == false && gradeUp == false && heroSlot.Grade < heroSlot.MaxGrade)
        {
            _soulStoneValue.text = string.Format("{0}/{1}", StringUtil.NumberText(iHeroPieceAmount), StringUtil.NumberText(iRequiredSoulStone));
            _soulStoneInfo.SetActive(true);
        }
        else
        {
            _soulStoneInfo.SetActive(false);
        }

        // The enchant badge shows only for owned heroes with an enchant level above 0.
        if (hasHero == true && heroSlot.EnchantLevel > 0)
        {
            _enchant.text = string.Format("{0}", heroSlot.EnchantLevel);
            _enchantBack.gameObject.SetActive(true);
        }
        else
        {
            _enchant.text = string.Empty;
            _enchantBack.gameObject.SetActive(false);
        }

        // 3) Grade
        if (_grade != null)
        {
            int grade = 0;
            // Owned heroes show their current grade; unowned ones show the table's first grade for
            // their grade_index.
            if (hasHero)
            {
                grade = heroSlot.Grade;
            }
            else
            {
                grade = DbManager.Instance._data_Hero_Grade.GetFirstGrade(heroSlot.SlotHeroInfo.grade_index);
            }
            if (makeStar == true)
            {
                // A grade_index up to 10 uses the GradeStar1 sprite, higher ones use GradeStar2.
                if (heroSlot.SlotHeroInfo.grade_index <= 10)
                    _gradeBack.GetComponent<UISprite>().spriteName = GradeStar1;
                else
                    _gradeBack.GetComponent<UISprite>().spriteName = GradeStar2;
                UpdateGrade(_gradeBack, grade, StartPosStar, 65, InterValStar);
            }
        }
    }

    public void OnClick_GradeUp()
    {
        // Both buttons do nothing unless the card sits under a HeroInventoryUI.
        var heroInventoryUI = GetComponentInParent<HeroInventoryUI>();
        if (heroInventoryUI != null)
        {
            // Passing false routes through the grade-up popup; OnClick_Summon passes true to send
            // the request at once.
            heroInventoryUI.UseHeroPiece(_itemIndex, false);
        }
    }

    public void OnClick_Summon()
    {
        var heroInventoryUI = GetComponentInParent<HeroInventoryUI>();
        if (heroInventoryUI != null)
        {
            heroInventoryUI.UseHeroPiece(_itemIndex, true);
        }
    }

    public void OnClick_Self()
    {
        HeroSlot hero = ns.Single<GameInfo>.Instance.HeroInven.GetCurrentTabHeroAt(_itemIndex);
        if (hero != null)
        {
            // Passes the whole current tab list along with the chosen hero.
            var heroes = ns.Single<GameInfo>.Instance.HeroInven.GetCurrentTabHeroes();
            UIManager.Instance.OpenHeroInfo(hero, heroes);
            // The sound plays only when a hero was found.
            SoundManager.Instance.PlayEffectSound("select");
        }
    }
}
