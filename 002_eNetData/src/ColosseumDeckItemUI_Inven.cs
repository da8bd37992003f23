/*
 * Shows one hero slot in the colosseum deck-setting inventory list. Setup stores an inventory
 * index and redraws the slot. OnRefreshUI first hides everything through Clear, then reads the
 * hero at that index from the game info's hero inventory. If a hero is there, it fills the icons,
 * level, grade, enchant badge and portrait. The used mark lights when the hero is in either
 * colosseum work deck. A click is passed up to the parent ColosseumDeckSettingUI along with the
 * stored index.
 */
using UnityEngine;

public class ColosseumDeckItemUI_Inven : wUIElement
{
    public GameObject _overlayRoot;
    public GameObject _heroRoot;
    public GameObject _usedMark;
    public UISprite _portrait;
    public UISprite _attribute;
	public UISprite _battleType;
	public UISprite _enchantBack;
    public UILabel _level;
    public UILabel _enchant;
    public UILabel _grade;

    /// <summary>
    /// Index into the hero inventory. Setup sets it, and every refresh and click reads it; it stays
    /// 0 until Setup runs.
    /// </summary>
    private int _itemIndex = 0;

    public ColosseumDeckItemUI_Inven() { }

    public void Clear()
    {
        if (_heroRoot != null) _heroRoot.SetActive(false);
        if (_overlayRoot != null) _overlayRoot.SetActive(false);
    }

    public override void OnInitialize()
    {
        base.OnInitialize();

        Clear();
    }

    public override void OnShow()
    {
        base.OnShow();

        RefreshUI();
    }

    public void Setup(UIInfiniteScrollItem scrollItem, int itemIndex)
    {
        _itemIndex = itemIndex;

        RefreshUI();
    }

    public override void OnRefreshUI()
    {
        // Hiding both roots first means a missing or empty hero leaves the slot blank instead of
        // keeping what the previous refresh drew.
        Clear();

        HeroSlot hero = ns.Single<GameInfo>.Instance.HeroInven.GetHeroAt(_itemIndex);
        if (hero == null || hero.IsEmpty()) return;

        if (_heroRoot != null)          _heroRoot.SetActive(true);
        if (_overlayRoot != null)       _overlayRoot.SetActive(true);

        if (_attribute != null)         _attribute.spriteName = hero.GetUnitTypeIcon();
        if (_battleType != null)        _battleType.spriteName = hero.GetBattleTypeIcon();
        if (_level != null)             _level.text = string.Format("Lv.{0}", hero.Level);
        if (_grade != null)             _grade.text = hero.Grade.ToString();

        if (_usedMark != null)
        {
            InventoryDeck defDeck = ns.Single<GameInfo>.Instance.Colosseum.FirstDeckSettingData.WorkDeck;
            InventoryDeck atkDeck = ns.Single<GameInfo>.Instance.Colosseum.SecondDeckSettingData.WorkDeck;

            bool bUsed = false;
            // The first deck is checked before the second, which is checked only if the hero was
            // not already found. A null deck counts as not holding the hero.
            if (defDeck != null) bUsed = defDeck.HasHero(hero.HeroID);
            if (atkDeck != null && !bUsed) bUsed = atkDeck.HasHero(hero.HeroID);

            _usedMark.SetActive(bUsed);
        }

		// An enchant level of 0 or below clears the label and hides its background, so no "0"
		// badge appears.
		if (hero.EnchantLevel > 0)
		{
			if (_enchant != null)
				_enchant.text = string.Format("{0}", hero.EnchantLevel);

			if (_enchantBack != null)
				_enchantBack.gameObject.SetActive(true);
		}
		else
		{
			if (_enchant != null)
				_enchant.text = string.Empty;

			if (_enchantBack != null)
				_enchantBack.gameObject.SetActive(false);
		}

        UIUtils.SetHeroFace(_portrait, hero.HeroImage);
    }

    public void OnClick_Slot()
    {
        ColosseumDeckSettingUI ui = GetComponentInParent<ColosseumDeckSettingUI>();
        if (ui != null)
            ui.OnClick_InvenSlot( _itemIndex);
    }

}
