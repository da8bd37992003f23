using UnityEngine;

using System;
using System.Linq;

/// <summary>
/// 정복전 방어덱 인벤토리 히어로 표시용 아이템 칸
/// </summary>
public class ConquestDefenseDeckUI_DefDeck_InvenItem : wUIElement
{
    // ------------------
    // components
    // ------------------
    public GameObject _overlayRoot;         // 히어로가 참조된 경우 활성화
    /// <summary>
    /// The inventory cell is hidden again on every refresh and shown only when its index holds a
    /// hero.
    /// </summary>
    public GameObject _heroRoot;            // 히어로가 참조된 경우 활성화
    public GameObject _usedMark;            // 덱에 사용 중 표시 버튼
    public UISprite _portrait;              // 초상화
    public UISprite _attribute;             // 속성
    public UISprite _battleType;            // 근거리, 원거리 여부
    public UISprite _enchantBack;           // 인첸트 레벨 배경
    public UILabel _level;                  // 레벨
    public UILabel _enchant;                // 인첸트 레벨
    public UILabel _grade;                  // 성급
    public GameObject _gradeStar;           // 성급 별 표시 버튼

    // ------------------
    // private
    // ------------------
    private int _itemIndex;

    // ----------------------------------------------------
    // methods
    // ----------------------------------------------------

    /// <summary>
    /// 슬롯 내용을 비운다
    /// </summary>
    public void Clear()
    {
        // 영웅 비활성화
        if( _heroRoot != null ) { _heroRoot.SetActive(false); }

        // 오버레이 비활성화
        if( _overlayRoot != null) { _overlayRoot.SetActive(false); }
    }

    /// <summary>
    /// 셋업
    /// </summary>
    /// <param name="scrollItem"></param>
    /// <param name="itemIndex"></param>
    public void Setup(UIInfiniteScrollItem scrollItem, int itemIndex)
    {
        // The infinite scroll reuses cells, so the index is taken again on each Setup and the cell
        // is redrawn.
        _itemIndex = itemIndex;

        RefreshUI();  // UI 갱신
    }

    public override void OnInitialize()
    {
        base.OnInitialize();
        Clear(); // 슬롯 초기화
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
        // 슬롯 내용 초기화
        Clear();

        // 슬롯 정보 얻기
        HeroSlot heroInfo = ns.Single<GameInfo>.Instance.HeroInven.GetHeroAt(_itemIndex);
        if( heroInfo == null || heroInfo.IsEmpty() )
        {
            return;
        }

        // 영웅 UI 표시
        if( _heroRoot != null ) { _heroRoot.SetActive(true); }

        // 오버레이 활성화
        if( _overlayRoot != null ) { _overlayRoot.SetActive(true); }

        // 속성
        if( _attribute != null )
        {
            _attribute.spriteName = heroInfo.GetUnitTypeIcon(false);
        }

        // 근거리, 원거리 여부
        if( _battleType != null )
        {
            _battleType.spriteName = heroInfo.GetBattleTypeIcon();
        }

        // 레벨
        if( _level != null )
        {
            _level.text = string.Format("Lv.{0}", heroInfo.Level);
        }

        // 성급
        if( _grade != null )
        {
            ClearStar();
            // Same sprite threshold as the deck slot, but stars here are spaced 10 apart and the
            // last argument is true, for the smaller cell.
            if(heroInfo.GradeIndex <= 10){
				_gradeStar.GetComponent<UISprite>().spriteName = this.GradeStar1;
			}else{
				_gradeStar.GetComponent<UISprite>().spriteName = this.GradeStar2;
			}
            UpdateGrade(_gradeStar, heroInfo.Grade, _gradeStar.transform.localPosition.x, _gradeStar.transform.localPosition.y, 10f, true);
            _grade.text = string.Empty;
        }

        // 덱 사용 중 표시
        if( _usedMark != null )
        {
            InventoryDeck deckInfo = ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.WorkDeck;
            bool used = false;
            if( deckInfo != null )
            {
                // Shows whether this hero is already in the unsaved work deck; it is cleared when
                // no work deck exists.
                used = deckInfo.HasHero(heroInfo.HeroID);
            }
            _usedMark.SetActive(used);
        }

        // 인첸트 레벨
        if( heroInfo.EnchantLevel > 0 )
        {
            if( _enchant != null )
            {
                _enchant.text = string.Format("{0}", heroInfo.EnchantLevel);
            }

            if( _enchantBack != null )
            {
                _enchantBack.gameObject.SetActive(true);
            }
        }
        else
        {
            if( _enchant != null )
            {
                _enchant.text = string.Empty;
            }

            if( _enchantBack != null )
            {
                _enchantBack.gameObject.SetActive(false);
            }
        }

        // 초상화
        UIUtils.SetHeroFace(_portrait, heroInfo.HeroImage);
    }

    /// <summary>
    /// [button] 클릭
    /// </summary>
    public void OnClick_Me()
    {
        // The parent is found up the hierarchy at click time, since cells built by the scroll view
        // are never handed a parent reference.
        ConquestDefenseDeckUI_DefDeck parent = GetComponentInParent<ConquestDefenseDeckUI_DefDeck>();
        if( parent != null )
        {
            parent.OnClick_InvenSlot(_itemIndex);
        }
    }
}
