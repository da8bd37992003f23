/*
 * Draws one slot of the conquest defense deck editor and passes its clicks back to the editor. The
 * parent tab clones this prefab under each hero position, then calls Clear and Setup with the
 * position index, which binds the slot to that index of the shared work deck. Each refresh wipes
 * the slot, then reads that index's hero from the work deck and fills in level, grade stars,
 * enchant level, attribute, battle type and portrait only when a hero is present. A click goes to
 * the parent, which removes the hero if the slot holds one.
 */
using UnityEngine;

using System;
using System.Linq;

/// <summary>
/// 정복전 방어 덱 편성용 덱 슬롯을 정의한다.
/// </summary>
public class ConquestDefenseDeckUI_DefDeck_DeckItem : wUIElement
{
    public GameObject _heroRoot;
    public GameObject _overlayRoot;
    public UITexture _portrait;
    public UISprite _attribute;             // 속성
    public UISprite _battleType;            // 근거리, 원거리 여부
    public UISprite _enchantLevelBack;      // 인첸트 레벨 백
    public UILabel _enchantLevel;           // 인첸트 레벨
    public UILabel _heroLevel;              // 영웅 레벨
    public UILabel _grade;                  // 성급
    public GameObject _gradeStar;           // 성급 별 표시 버튼

    // ------------------
    // private
    // ------------------
    private ConquestDefenseDeckUI_DefDeck _parent;
    /// <summary>
    /// Stays -1 until Setup runs, and the parent calls Setup right after cloning the slot.
    /// </summary>
    private int _deckSlotIndex = -1;

    // ----------------------------------------------------
    // methods
    // ----------------------------------------------------

    /// <summary>
    /// 슬롯 내용을 비운다
    /// </summary>
    public void Clear()
    {
        // 영웅 및 오버레이 비활성화
        if( _heroRoot != null ) { _heroRoot.SetActive(false); }
        // Both roots hidden is how an empty slot looks, and OnRefreshUI turns them back on only
        // once it finds a hero.
        if( _overlayRoot != null ) { _overlayRoot.SetActive(false); }
    }

    /// <summary>
    /// 설정
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="slotIndex"></param>
    public void Setup(ConquestDefenseDeckUI_DefDeck parent, int slotIndex)
    {
        _parent = parent;
        _deckSlotIndex = slotIndex;
    }

    public override void OnInitialize()
    {
        base.OnInitialize();
        Clear(); // 슬롯 내용 초기화
    }

    public override void OnShow()
    {
        base.OnShow();
        RefreshUI(); // UI 갱신
    }

    /// <summary>
    /// UI 갱신
    /// </summary>
    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        // 내용을 비운다
        Clear();

        // 슬롯 정보를 얻는다
        HeroSlot heroInfo = ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.WorkDeck.GetInvenHero(_deckSlotIndex);
        // A missing or empty hero leaves the slot in the hidden state that Clear produced above.
        if( heroInfo == null || heroInfo.IsEmpty() )
        {
            return;
        }

        // 영웅 및 오버레이 활성화
        if( _heroRoot != null ) { _heroRoot.SetActive(true); }
        if( _overlayRoot != null ) { _overlayRoot.SetActive(true); }

        // 레벨    
        if( _heroLevel != null )
        {
            _heroLevel.text = string.Format("Lv.{0}", heroInfo.Level);
        }

        // 성급
        if( _grade != null )
        {
            ClearStar();
            // Grade index 10 or below picks GradeStar1 and anything higher picks GradeStar2, so 10
            // gives GradeStar1 and 11 gives GradeStar2.
            if(heroInfo.GradeIndex <= 10){
				_gradeStar.GetComponent<UISprite>().spriteName = this.GradeStar1;
			}else{
				_gradeStar.GetComponent<UISprite>().spriteName = this.GradeStar2;
			}
            UpdateGrade(_gradeStar, heroInfo.Grade, _gradeStar.transform.localPosition.x, _gradeStar.transform.localPosition.y, 30f, false);
            // The grade shows only as stars, so the label text is blanked.
            _grade.text = string.Empty;
        }

        if( _enchantLevelBack != null )
        {
            // The enchant background shows only when the enchant level is above zero, so level 0
            // hides it and the label below gets an empty string.
            _enchantLevelBack.gameObject.SetActive(heroInfo.EnchantLevel > 0);
        }

        if( _enchantLevel != null )
        {
            _enchantLevel.text = (heroInfo.EnchantLevel > 0 ? string.Format("{0}", heroInfo.EnchantLevel) : string.Empty);
        }

        // 속성
        if( _attribute != null )
        {
            _attribute.spriteName = heroInfo.GetUnitTypeIcon(false);
        }

        // 근거리, 원거리
        if( _battleType != null )
        {
            _battleType.spriteName = heroInfo.GetBattleTypeIcon();
        }

        // 초상화
        if( _portrait != null )
        {
            UIUtils.SetHeroIllust_Tex(_portrait, heroInfo.Portrait);
            float pos_x = 0;
            float pos_y = 0;
            float pos_z = _portrait.transform.localPosition.z;
            // The offset comes from the hero's image position list, which needs at least two
            // entries (x, then y); otherwise the portrait sits at 0,0. The current z is kept so
            // the draw depth does not change.
            if( heroInfo.SlotHeroInfo != null
                && heroInfo.SlotHeroInfo.HeroImage_pos != null
                && heroInfo.SlotHeroInfo.HeroImage_pos.Count >= 2)
            {
                pos_x = heroInfo.SlotHeroInfo.HeroImage_pos[0];
                pos_y = heroInfo.SlotHeroInfo.HeroImage_pos[1];
            }

            _portrait.transform.localPosition = new Vector3(pos_x, pos_y, pos_z);
        }
    }

    /// <summary>
    /// [button] 클릭
    /// </summary>
    public void OnClick_Me()
    {
        if( _parent != null )
        {
            // The parent unregisters only when this slot holds a hero, so clicking an empty slot
            // does nothing.
            _parent.OnClick_DeckSlot(_deckSlotIndex);
        }
    }
}
