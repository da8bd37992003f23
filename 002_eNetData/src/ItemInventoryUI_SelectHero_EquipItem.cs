/*
 * One row in the hero selection list for equipping an item. It draws the hero at its index in the
 * hero inventory: portrait, type icons, name, level, grade stars and enchant level. It also shows
 * its equipment slots as unlocked or locked and puts each equipped item's icon and color at that
 * item's equip index. A click, or the matching tutorial touch on the first row, passes the hero to
 * the parent selector's EquipItem.
 */
using UnityEngine;

public class ItemInventoryUI_SelectHero_EquipItem : wUIElement
{
    public UISprite _heroPortrait;
    public UISprite _heroAttribute;
    public UISprite _heroBattleType;
    public UILabel _heroName;
    public UILabel _heroLevel;
    public UILabel _heroGrade;
    public UILabel _enchantLevelValue;
    public GameObject _Grade_Back;
    public UISprite[] _slotImage;
    public UISprite[] _itemImage;
    /// <summary>
    /// Index into the hero inventory; Setup assigns it and it is also used by the click handler.
    /// </summary>
    public int _itemIndex;

    private void Update()
    {
        // Only the row at index 0 responds to this tutorial touch; it is polled every frame.
        if (_itemIndex == 0 && Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.ItemEquipUI_1SlotHeroTouch) == true)
        {
            OnClick_Me();
        }
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();
        
        HeroSlot hero = ns.Single<GameInfo>.Instance.HeroInven.GetHeroAt(_itemIndex);
        // Indices with no hero deactivate the whole row object.
        if (hero == null || hero.IsEmpty())
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        
        if (_heroPortrait != null)
        {
            UIUtils.SetHeroFace(_heroPortrait, hero.HeroImage);
        }

        if (_heroAttribute != null)
        {
            _heroAttribute.spriteName = hero.GetUnitTypeIcon(false);
        }

        if (_heroBattleType != null)
        {
            _heroBattleType.spriteName = hero.GetBattleTypeIcon();
        }

        if (_heroName != null)
        {
            _heroName.text = hero.HeroName;
        }

        if (_heroLevel != null)
        {
            _heroLevel.text = string.Format("Lv.{0}", hero.Level);
        }

        if (_Grade_Back != null)
        {
			// GradeIndex 10 or below uses GradeStar1; anything higher uses GradeStar2.
			if(hero.GradeIndex <= 10)
			{
				_Grade_Back.GetComponent<UISprite>().spriteName = GradeStar1;
			}
			else
			{
				_Grade_Back.GetComponent<UISprite>().spriteName = GradeStar2;
			}
			UpdateGrade(_Grade_Back, hero.Grade, _Grade_Back.transform.localPosition.x, _Grade_Back.transform.localPosition.y, 10);
        }

        if (_enchantLevelValue != null)
        {
            // An enchant level of zero shows an empty label rather than "0".
            if (hero.EnchantLevel > 0)
            {
                _enchantLevelValue.text = string.Format("{0}", hero.EnchantLevel);
            }
            else
            {
                _enchantLevelValue.text = string.Empty;
            }
        }

        int equipEnableCount = hero.EquipSlotCount;
        if (_slotImage != null)
        {
            for (int i = 0; i < _slotImage.Length; i++)
            {
                if (_slotImage[i] != null)
                {
                    // The first EquipSlotCount slots show as unlocked; with 2 unlocked and 4
                    // images, slots 0 and 1 are unlocked and slots 2 and 3 show the locked sprite
                    // in white.
                    if (i < equipEnableCount)
                    {
                        _slotImage[i].spriteName = ItemSlot.GetSlotImage();
                        _slotImage[i].color = ItemSlotUtil.GetDefaultSlotColor();
                    }
                    else
                    {
                        _slotImage[i].spriteName = ItemSlot.GetLockedSlotImage();
                        _slotImage[i].color = Color.white;
                    }
                }
            }
        }
        
        if (_itemImage != null)
        {
            // All item icons are hidden first; only slots that hold an item are turned back on
            // below.
            for (int i = 0; i < _itemImage.Length; i++)
            {
                if (_itemImage[i] != null)
                {
                    _itemImage[i].gameObject.SetActive(false);
                }
            }
        }

        ItemSlot[] equipItems = hero.EquipItems;
        if (equipItems != null)
        {
            for (int i = 0; i < equipItems.Length; i++)
            {
                ItemSlot itemSlot1 = equipItems[i];
                if (itemSlot1 == null || itemSlot1.IsEmpty())
                {
                    continue;
                }

                UISprite slotImage = GetSlotImage(itemSlot1);
                if (slotImage != null)
                {
                    // The unlocked sprite is applied again only when the item's position in
                    // EquipItems is under the unlocked count; the color always takes the item's
                    // own slot color.
                    if (i < equipEnableCount)
                    {
                        slotImage.spriteName = ItemSlot.GetSlotImage();
                    }
                    slotImage.color = itemSlot1.GetSlotColor();
                }
                
                UISprite itemImage = GetItemImage(itemSlot1);
                // An equip index outside the _itemImage range returns null and no icon is drawn.
                if (itemImage != null)
                {
                    itemImage.spriteName = itemSlot1.GetItemInfo().icon_resouce;
                    itemImage.gameObject.SetActive(itemImage.isValid);
                }
            }
        }
    }
    
    /// <summary>
    /// Maps an item to the slot image at its equip index, or null when the item is empty or the
    /// index is outside the array.
    /// </summary>
    public UISprite GetSlotImage(ItemSlot item)
    {
        if (item != null && !item.IsEmpty() && _slotImage != null)
        {
            int equipIndex = item.GetEquipIndex();
            if (0 <= equipIndex && equipIndex < _slotImage.Length)
            {
                return _slotImage[equipIndex];
            }
        }
        return null;
    }

    public UISprite GetItemImage(ItemSlot item)
    {
        if (item != null && !item.IsEmpty() && _itemImage != null)
        {
            int equipIndex = item.GetEquipIndex();
            if (0 <= equipIndex && equipIndex < _itemImage.Length)
            {
                return _itemImage[equipIndex];
            }
        }
        return null;
    }

    /// <summary>
    /// The scroll item argument is not used; only the index is stored before the row is redrawn.
    /// </summary>
    public void Setup(UIInfiniteScrollItem scrollItem, int itemIndex)
    {
        _itemIndex = itemIndex;
        RefreshUI();
    }
    
    public void OnClick_Me()
    {
        HeroSlot hero = ns.Single<GameInfo>.Instance.HeroInven.GetHeroAt(_itemIndex);
        if (hero == null || hero.IsEmpty())
        {
            return;
        }

        // The click needs a selector among the row's ancestors; without one nothing happens and no
        // sound plays.
        ItemInventoryUI_SelectHero_Equip selectHero = GetComponentInParent<ItemInventoryUI_SelectHero_Equip>();
        if (selectHero == null)
        {
            return;
        }

        SoundManager.Instance.PlayEffectSound("select");
        selectHero.EquipItem(hero);
    }
}
