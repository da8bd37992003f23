using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using eNetData.Common;

/// <summary>
/// 정복전 덱 편성 UI - 방어 덱 탭
/// </summary>
public class ConquestDefenseDeckUI_DefDeck : wUIElement
{
    /// <summary>
    /// 인벤토리(보유 중 영웅) 일람표시용 스크롤뷰
    /// </summary>
    public UIInfiniteScrollView _scrollView;

    /// <summary>
    /// 전투력 레이블
    /// </summary>
    public UILabel _battleScore;

    /// <summary>
    /// 덱에 편성된 영웅들
    /// </summary>
    public GameObject[] _heroPos;

    /// <summary>
    /// 버프 효과 표시용 인스턴스(SetBuffIconController)
    /// </summary>
    public SetBuffIconController _setBuffIcons;
    // ------------------
    // private
    // ------------------
    private GameObject _itemPrefab;
    /// <summary>
    /// Set while a save request is in flight; CanClose and AvailableSave refuse while it is true,
    /// so only one save can be pending at a time.
    /// </summary>
    private bool _busy = false;
    /// <summary>
    /// Holds one entry per _heroPos element, in the same order, so a deck slot index doubles as an
    /// index here; entries are null where the root or the component was missing.
    /// </summary>
    private List<ConquestDefenseDeckUI_DefDeck_DeckItem> _heroes = new List<ConquestDefenseDeckUI_DefDeck_DeckItem>();

    // ----------------------------------------------------
    // methods
    // ----------------------------------------------------

    /// <summary>
    /// 창을 닫을 수 있는 지를 판정한다
    /// </summary>
    /// <param name="err"></param>
    /// <returns></returns>
    public bool CanClose(out string err)
    {
        err = null;
        // The window must stay open until the server reply clears _busy, because the save callback
        // touches shared deck state.
        if( _busy )
        {
            err = StringUtil.GetString("Busy");
            return false;
        }
        return true;
    }

    public override void OnInitialize()
    {
        base.OnInitialize();

        _heroes.Clear();

        // The prefab is loaded once and kept, so repeated initialization does not reload it.
        if( _itemPrefab == null )
        {
            _itemPrefab = Resources.Load("Prefabs/NGUI_Prefabs/ConquestDefenseDeckUI_DefDeck_DeckItem") as GameObject;
        }

        if( _heroPos != null )
        {
            for( int i = 0; i < _heroPos.Length; ++i )
            {
                ConquestDefenseDeckUI_DefDeck_DeckItem item = null;
                GameObject root = _heroPos[i];
                if( root != null )
                {
                    GameObject clone = GameObject.Instantiate(_itemPrefab) as GameObject;
                    // Reset scale and position after reparenting so the clone sits exactly on the
                    // slot anchor whatever the anchor's own transform is.
                    clone.transform.parent = root.transform;
                    clone.transform.localScale = Vector3.one;
                    clone.transform.localPosition = Vector3.zero;
                    item = clone.GetComponent<ConquestDefenseDeckUI_DefDeck_DeckItem>();
                    if( item != null )
                    {
                        item.Clear();
                        // Passing i ties the item to the deck slot with the same index; clicks on
                        // it report that index back through OnClick_DeckSlot.
                        item.Setup(this, i);
                    }
                }
                // A null is still added when a slot could not be built, keeping _heroes aligned
                // with _heroPos; users of this list must check for null.
                _heroes.Add(item);
            }
        } // end _heroPos
    }

    public override void OnShow()
    {
        base.OnShow();

        // 상태 초기화
        _busy = false;

        // 버프 효과 아이콘 표시
        _setBuffIcons.gameObject.SetActive(true);

        // 현재 편집중인 덱 정보 설정
        ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.SetupWorkDeck();

        // The work deck has to be set up before refreshing, because the deck items and the totals
        // read WorkDeck.
        RefreshUI();

        // 인벤토리의 영웅 목록 갱신
        if( _scrollView != null )
        {
            int heroCount = ns.Single<GameInfo>.Instance.HeroInven.HeroCount;
            // The scroll view gets one row per owned hero; each row looks its hero up by its own
            // index.
            _scrollView.SetItemCount(heroCount, false);
        }
    }

    public override void OnHide()
    {
        base.OnHide();

        _setBuffIcons.gameObject.SetActive(false);

        // 정지 방어
        StopCoroutine("RequestDefenseDeckSave");
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        // 덱 정보 갱신
        UpdateDeckHeroes();

        // 덱 정보(버프, 전투력 등)을 갱신한다
        UpdateInfo();
    }

    /// <summary>
    /// 즉시 갱신
    /// 덱 정보와 인벤 히어로 정보를 갱신한다.
    /// </summary>
    public void RefreshAll()
    {
        // 덱 정보 갱신
        RefreshUI();

        // 인벤토리의 영웅 목록 갱신
        UpdateInvenHeroes();
    }

    /// <summary>
    /// 인벤토리 히어로 정보를 갱신한다
    /// </summary>
    private void UpdateInvenHeroes()
    {
        if( _scrollView != null )
        {
            _scrollView.SendCustomEvent("refresh", null);
        }
    }

    /// <summary>
    /// 방어 덱 상태를 갱신한다
    /// </summary>
    private void UpdateDeckHeroes()
    {
        for( int i = 0; i < _heroes.Count; ++i )
        {
            ConquestDefenseDeckUI_DefDeck_DeckItem item = _heroes[i];
            if( item != null )
            {
                item.RefreshUI();
            }
        }
    }

    /// <summary>
    /// 덱 정보(버프, 전투력 등)을 갱신한다
    /// </summary>
    private void UpdateInfo()
    {
        InventoryDeck deckInfo = ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.WorkDeck;

        // 세트 버프 갱신
        if( _setBuffIcons != null )
        {
            // Called even when deckInfo is null, so the buff controller has to handle a missing
            // deck itself.
            _setBuffIcons.Setup(deckInfo);
        }

        // 전투력 갱신
        if( deckInfo != null && _battleScore != null )
        {
            int battleScore = 0;
            // Combat power is the plain sum over filled slots; for example heroes with 1200, 800
            // and one empty slot show 2000.
            for( int i = 0; i < deckInfo.Count; ++i )
            {
                HeroSlot heroInfo = deckInfo.GetInvenHero(i);
                if( heroInfo != null && !heroInfo.IsEmpty() )
                {
                    battleScore += heroInfo.BattleScore;
                }
            }
            _battleScore.text = StringUtil.NumberText(battleScore);
        }
    }

    /// <summary>
    /// 덱 등록가능 여부 판정
    /// </summary>
    /// <param name="invenIndex"></param>
    /// <param name="invenHero"></param>
    /// <param name="deckSlot"></param>
    /// <param name="deckSlotIndex"></param>
    /// <param name="err"></param>
    /// <returns></returns>
    public bool AvailableRegisterDeck(int invenIndex,
        out HeroSlot invenHero,         // 검색된 인벤토리 히어로 정보
        out InventoryDeckData deckSlot, // 등록대상 덱 슬롯
        out int deckSlotIndex,          // 등록대상 덱 슬롯의 인덱스
        out string err)
    {
        err = null;
        invenHero = null;
        deckSlot = null;
        deckSlotIndex = -1;

        // 덱 정보
        InventoryDeck deckInfo = ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.WorkDeck;
        if( deckInfo == null )
        {
            err = StringUtil.GetString("HeroDeck_NoDeckInfo");
            return false;
        }

        // 벤토리 정보
        HeroSlot heroInfo = ns.Single<GameInfo>.Instance.HeroInven.GetHeroAt(invenIndex);
        // Index past the roster or an empty inventory cell both count as no hero to register.
        if( heroInfo == null || heroInfo.IsEmpty() )
        {
            err = StringUtil.GetString("Conquest_NoRegisterHeroInfo");
            return false;
        }

        // 중복등록 여부 검사
        if( deckInfo.HasHero(heroInfo.HeroID) )
        {
            err = StringUtil.GetString("Conquest_RegisterExistHero");
            return false;
        }

        // 빈 슬롯 번호 검색
        int slot = deckInfo.GetEmptySlot();
        if( slot < 0 )
        {
            err = StringUtil.GetString("HeroDeck_NoEmptySlot");
            return false;
        }

        // 덱 슬롯
        InventoryDeckData deckSlotInfo = deckInfo.GetSlot(slot);
        // Uses the same message as a full deck, so the player cannot tell a missing slot from a
        // full one.
        if( deckSlotInfo == null )
        {
            err = StringUtil.GetString("HeroDeck_NoEmptySlot");
            return false;
        }

        invenHero = heroInfo;
        deckSlot = deckSlotInfo;
        deckSlotIndex = slot;
        return true;
    }

    /// <summary>
    /// 덱으로 히어로를 옮김
    /// </summary>
    /// <param name="invenIndex"></param>
    private void RegisterDeck(int invenIndex)
    {
        string err = null;
        HeroSlot invenHero;
        InventoryDeckData deckSlot;
        int deckSlotIndex;

        if( !AvailableRegisterDeck(invenIndex, out invenHero, out deckSlot, out deckSlotIndex, out err) )
        {
            if( !string.IsNullOrEmpty(err) )
            {
                // 에러 메시지 표시
                UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
            }
            return;
        }

        // AvailableRegisterDeck sets both outputs whenever it succeeds; this check only guards
        // later changes to it.
        if( invenHero == null || deckSlot == null )
        {
            return;
        }

        // Only the work deck changes here; nothing reaches the server until the player saves.
        deckSlot.HeroID = invenHero.HeroID;

        // 갱신
        if( 0 <= deckSlotIndex && deckSlotIndex < _heroes.Count )
        {
            // Assumes the entry at this index is not null.
            _heroes[deckSlotIndex].RefreshUI();
        }

        // 덱 정보 갱신
        UpdateInfo();

        // 인벤토리 갱신
        UpdateInvenHeroes();

        // 선택 효과음 출력
        SoundManager.Instance.PlayEffectSound("select", false);
    }

    /// <summary>
    /// 덱에서 제거
    /// </summary>
    /// <param name="slotIndex"></param>
    private void UnregisterDeck(int slotIndex)
    {
        InventoryDeck deckInfo = ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.WorkDeck;
        if( deckInfo == null )
        {
            return;
        }

        // FindSlot may return an index with no slot; GetSlot then gives null and the deck is left
        // as it was, but the UI still refreshes.
        InventoryDeckData deckSlotInfo = deckInfo.GetSlot(slotIndex);
        if( deckSlotInfo != null )
        {
            deckSlotInfo.ClearHero();
        }

        // 갱신
        if( 0 <= slotIndex && slotIndex < _heroes.Count )
        {
            // Clear only hides the slot visuals and leaves its index link, so the item can be
            // filled again later.
            _heroes[slotIndex].Clear();
        }

        // 덱 정보 갱신
        UpdateInfo();

        // 인벤토리 갱신
        UpdateInvenHeroes();

        // 선택 효과음 출력
        SoundManager.Instance.PlayEffectSound("select", false);
    }

    /// <summary>
    /// 인벤토리 영웅 슬롯 클릭처리
    /// </summary>
    /// <param name="invenIndex"></param>
    public void OnClick_InvenSlot(int invenIndex)
    {
        // 덱 정보
        InventoryDeck deckInfo = ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.WorkDeck;
        if( deckInfo == null )
        {
            return;
        }

        HeroSlot heroInfo = ns.Single<GameInfo>.Instance.HeroInven.GetHeroAt(invenIndex);
        if( heroInfo == null || heroInfo.IsEmpty() )
        {
            return;
        }
        
        // 등록가능 여부 확인(선행조건 불충족 시 다이얼로그 창 표시)
        // 성공 시 덱에 등록함
        if( !deckInfo.HasHero(heroInfo.HeroID) )
        {
            RegisterDeck(invenIndex);
        }
        else
        {
            int slot = deckInfo.FindSlot(heroInfo.HeroID);
            UnregisterDeck(slot);
        }
    }

    /// <summary>
    /// 덱 슬롯 클릭 처리
    /// </summary>
    /// <param name="slotIndex"></param>
    public void OnClick_DeckSlot(int slotIndex)
    {
        InventoryDeck deckInfo = ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.WorkDeck;
        if( deckInfo == null )
        {
            return;
        }

        InventoryDeckData deckSlotInfo = deckInfo.GetSlot(slotIndex);
        // A click on an empty deck slot does nothing.
        if( deckSlotInfo != null && !deckSlotInfo.IsEmpty() )
        {
            UnregisterDeck(slotIndex);
        }
    }

    /// <summary>
    /// 저장 가능 여부 판정
    /// </summary>
    /// <param name="err"></param>
    /// <returns></returns>
    private bool AvailableSave(out string err)
    {
        err = null;

        // IsSaved means no changes since the last save succeeded, so saving again is refused.
        if( ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.IsSaved() )
        {
            err = StringUtil.GetString("HeroDeck_NoChangedHero");
            return false;
        }

        InventoryDeck defenseDeck = ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.WorkDeck;
        if( defenseDeck == null )
        {
            err = StringUtil.GetString("HeroDeck_NoDeckInfo");
            return false;
        }

        if( defenseDeck.IsEmpty() )
        {
            err = StringUtil.GetString("HeroDeck_Empty");
            return false;
        }
        
        if( _busy )
        {
            err = StringUtil.GetString("Busy");
            return false;
        }

        return true;
    }

    /// <summary>
    /// 방어 덱 서버에 저장
    /// </summary>
    /// <returns></returns>
    public IEnumerator RequestDefenseDeckSave()
    {
        // 저장가능 여부 판정
        string err;
        // Checked again here, because the coroutine can be started on its own, not only through
        // OnClick_Save.
        if( !AvailableSave(out err) )
        {
            yield break;
        }

        // Set before the request goes out and cleared only in the callback, so the window stays
        // locked until the server answers.
        _busy = true;
        InventoryDeck workDeck = ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.WorkDeck;

        // 덱 정보 저장을 요청한다
        GameServer.Instance.Request.request_SaveHeroDeck(
            workDeck,
            eHeroDeckType.ConquestDefense, (data, state) =>
        {
            // The deck is marked saved only on success; on any error _busy is still cleared so the
            // player can try again, and no message is shown.
            if( state == eResType.ERROR_SUCCESS )
            {
                // 덱 저장 성공 플래그 설정
                ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.Save();

                // 알림 창
                UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Conquest_DefenseDeck_SaveSuccess"), null);
            } // end success

            _busy = false;
        });
    }

    /// <summary>
    /// [저장] 버튼 클릭
    /// </summary>
    public void OnClick_Save()
    {
        HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(ns.Single<GameInfo>.Instance.Conquest.DefenseDeckSetting.WorkDeck);
        string err = null;
        if( AvailableSave(out err) )
        {
            // 저장
            StartCoroutine(RequestDefenseDeckSave());
        }
        else
        {
            if( !string.IsNullOrEmpty(err) )
            {
                // 에러 메시지 표시
                UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
            }
        }
    }
}
