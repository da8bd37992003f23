/*
 * Runs the hero detail dialog. Open records the calling dialog and keeps its own copy of an
 * optional hero list. ChangeHero rebinds every page and the exp panel to one HeroSlot, and
 * OnRefreshUI fills the header, grade stars, four equipment slots, alarm badges, the active page
 * and the prev/next arrows from that slot. Summon, grade-up and enchant each pair a Check method
 * with a coroutine. The Check method tests ownership, caps, gold and materials against inventory
 * and table data, and the coroutine sends one server request whose callback refreshes this dialog
 * and any open inventory popups. A shared _busy flag holds off further requests and hero switching
 * until that callback runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using eNetData;

public class HeroInfoUI : wUIDialog
{
    /// <summary>
    /// Pages are addressed by _pageIndex, and the OnClick_Show handlers select indexes 0 to 3. Null
    /// entries are skipped wherever pages are used.
    /// </summary>
    public HeroInfoUI_Page[] _pages = null;

    /// <summary>
    /// SetupPages initializes this panel, gives it the hero and opens it on every hero change, and
    /// OnClick_OpenExpupUI opens it again on demand.
    /// </summary>
    public HeroInfoUI_ExpUp _expUPUI = null;

    /// <summary>
    /// SetPage matches each button's array index against the page index, so the buttons must be in
    /// the same order as _pages.
    /// </summary>
    public UIButton[] _pageButtons = null;
    public UIButton _detailViewButton = null;
    public UIButton _masterHeroButton = null;
    public UIButton _prevHeroButton = null;
    public UIButton _nextHeroButton = null;

    public UITexture _heroPortrait = null;
    public UISprite _heroBack = null;
    public UISprite _heroEnchantBack = null;
    public UISprite _heroAttribute = null;
    public UISprite _battleTypeIcon = null;
    /// <summary>
    /// OnRefreshUI dereferences this object without a null check whenever _heroGrade is assigned,
    /// so both must be set together.
    /// </summary>
    public GameObject _heroGradeStar = null;
    public UILabel _heroName = null;
    public UILabel _heroLevel = null;
    public UILabel _heroGrade = null;
    public UILabel _heroEnchant = null;
    public UILabel _heroExp = null;
    public UISlider _heroExpGauge = null;

    /// <summary>
    /// These five arrays are parallel and indexed by equipment slot 0 to 3. The OnPress_EquipItem
    /// handlers read _hasItemIcons directly instead of through the bounds-checked getter, so it
    /// must hold at least four entries.
    /// </summary>
    public UISprite[] _hasItemIcons = null;
    public UISprite[] _hasItemSlots = null;
    public UISprite[] _hasItemLocks = null;
    public UILabel[] _hasItemAmounts = null;
    public UILabel[] _hasItemEnchants = null;

    /// <summary>
    /// ReflashAlarm toggles these badges without null checks, so all three must be assigned in the
    /// scene.
    /// </summary>
    public GameObject _heroAlarm = null;
    public GameObject _skillAlarm = null;
    public GameObject _HistoryAlarm = null;

    /// <summary>
    /// Open copies the caller's list into this one, so adding to or removing from the caller's list
    /// afterwards does not change navigation.
    /// </summary>
    private List<HeroSlot> _heroList = new List<HeroSlot>();
    /// <summary>
    /// Holds the position of _heroSlot in _heroList, or -1 when the hero is not in the list. With
    /// -1 and three heroes, HasNextHero checks index 0 and returns true, so Next jumps to the first
    /// hero while Prev stays disabled.
    /// </summary>
    private int _heroListIndex = -1;

    /// <summary>
    /// Holds the hero on screen; refreshes, equip handlers, master-hero change and the grade-up
    /// request all read this field.
    /// </summary>
    private HeroSlot _heroSlot = null;

    private int _pageIndex = 0;
    /// <summary>
    /// Set just before a server request is sent and cleared in its callback whatever the result.
    /// While it is set, the request coroutines exit at once and prev/next navigation shows a busy
    /// message instead.
    /// </summary>
    private bool _busy = false;

    /// <summary>
    /// Holds the dialog that OnClose notifies; eUI.None means no notification is sent.
    /// </summary>
    private eUI _parent = eUI.None;    

    public HeroInfoUI() : base(eUI.HeroInfo)
    {
    }

    /// <summary>
    /// _parent is written before the slot check, so an empty or null slot still replaces it even
    /// though the dialog is not opened.
    /// </summary>
    public void Open(eUI parent, HeroSlot slot, List<HeroSlot> heroList = null)
    {
        _parent = parent;

        if (slot == null || slot.IsEmpty() == true)
        {
            return;
        }

        _busy = false;
        // Resetting the page to 0 here makes ChangeHero's ChangePage(_pageIndex) show the first
        // page on every open, while later hero switches keep whichever page is current.
        _pageIndex = 0;
        _heroListIndex = -1;
        _heroSlot = slot;

        _heroList.Clear();

        if (heroList != null && heroList.Count > 0)
        {
            _heroList.AddRange(heroList);
        }

        // SetupHeroList must run after the list is filled, because it shows or hides the arrows
        // based on the list count; ChangeHero then searches the list again for the index.
        SetupHeroList();

        ChangeHero(slot);

        Open();
    }

    /// <summary>
    /// base.OnClose runs before the coroutine stops and the parent notification.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();

        StopCoroutine("RequestHeroSummon");
        StopCoroutine("RequestHeroGradeUp");
        StopCoroutine("RequestHeroEnchant");

        // The command carries the ID of the hero shown last, which can differ from the hero passed
        // to Open after prev/next navigation.
        if (_parent != eUI.None )
        {
            UIManager.Instance.SendCommand(_parent, "HeroInfo", _heroSlot.HeroID.ToString());
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Tutorial checks and page ticking happen only while the dialog is visible.
        if (IsVisible == false)
        {
            return;
        }

        // Each finished tutorial touch triggers the same handler as the real button, so tutorial
        // steps go through the normal checks and popups.
        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroInfoUI_HeroEnchantBtnTouch)) OnClick_HeroEnchant();
        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroInfoUI_SkillTapTouch)) OnClick_ShowSkillPage();
        if(Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroInfoUI_Close)) OnClick_Close();

        // Only the current page gets UpdateFrame, so hidden pages do no per-frame work.
        HeroInfoUI_Page cur_page = GetCurrentPage();

        if (cur_page != null)
        {
            cur_page.UpdateFrame();
        }
    }

    /// <summary>
    /// This getter and the four below it return null for a missing array or an out-of-range index.
    /// That lets the refresh loops run over four slots without checking how many widgets the scene
    /// actually has.
    /// </summary>
    private UISprite GetItemIcon(int index)
    {
        if (_hasItemIcons != null && 0 <= index && index < _hasItemIcons.Length)
        {
            return _hasItemIcons[index];
        }

        return null;
    }

    private UISprite GetItemLock(int index)
    {
        if (_hasItemLocks != null && 0 <= index && index < _hasItemLocks.Length)
        {
            return _hasItemLocks[index];
        }

        return null;
    }

    private UISprite GetItemSlot(int index)
    {
        if (_hasItemSlots != null && 0 <= index && index < _hasItemSlots.Length)
        {
            return _hasItemSlots[index];
        }

        return null;
    }


    private UILabel GetItemAmount(int index)
    {
        if (_hasItemAmounts != null && 0 <= index && index < _hasItemAmounts.Length)
        {
            return _hasItemAmounts[index];
        }

        return null;
    }

    private UILabel GetItemEnchant(int index)
    {
        if (_hasItemEnchants != null && 0 <= index && index < _hasItemEnchants.Length)
        {
            return _hasItemEnchants[index];
        }

        return null;
    }

    public override void OnRefreshUI()
    {
        if (_heroSlot == null || _heroSlot.IsEmpty() == true)
        {
            return;
        }

        // Ownership decides whether the grade label uses the hero's own grade or the table's first
        // grade below.
        bool hasHero = ns.Single<GameInfo>.Instance.HeroInven.HasHero(_heroSlot.HeroID);

        if (_masterHeroButton != null)
        {
            // A hero with HeroKey 0 or below cannot be made master, matching the guard in
            // OnClick_ChangeMasterHero.
            _masterHeroButton.isEnabled = _heroSlot.HeroKey > 0;
        }

        if (_heroName != null)
        {
            _heroName.text = _heroSlot.HeroName;
        }

        if (_heroLevel != null)
        {
            _heroLevel.text = string.Format("Lv.{0}", _heroSlot.Level);
        }

        if (_battleTypeIcon != null)
        {
            _battleTypeIcon.spriteName = _heroSlot.GetBattleTypeIcon();
        }

        if (_heroAttribute != null)
        {
            _heroAttribute.spriteName = _heroSlot.GetUnitTypeIcon();
        }

        if(_heroBack != null)
        {
            _heroBack.color = _heroSlot.GetUnitTypeBackgroundColor();
        }

        if (_heroEnchant != null)
        {
            // At enchant level 0 the label is emptied and its background is hidden, so only
            // enchanted heroes show a badge.
            if (_heroSlot.EnchantLevel > 0)
            {
                _heroEnchant.text = string.Format("{0}", _heroSlot.EnchantLevel);
            }
            else 
            {
                _heroEnchant.text = "";
            }
        }

        if(_heroEnchantBack != null)
        {
            _heroEnchantBack.gameObject.SetActive(_heroSlot.EnchantLevel > 0);
        }

        float expRatio = 0.0f;
        long exp = _heroSlot.Exp;
        long maxExp = _heroSlot.MaxExp;

        // With MaxExp at 0 or below the ratio stays 0 and no division happens. With Exp 150 and
        // MaxExp 200 the gauge gets 0.75, and Exp 250 against 200 is clamped to 1, while the label
        // still shows the raw 250/200.
        if (_heroSlot.MaxExp > 0)
        {
            expRatio = Mathf.Clamp((float)exp / (float)maxExp, 0.0f, 1.0f);
        }

        if (_heroExpGauge != null)
        {
            _heroExpGauge.value = expRatio;
        }

        if (_heroExp != null)
        {
            _heroExp.text = string.Format("{0}/{1}", exp, maxExp);
        }

        if (_heroPortrait != null)
        {
            UIUtils.SetHeroIllust_Tex(_heroPortrait, _heroSlot.Portrait );
            
        }

        if (_heroGrade != null)
        {
            // An unowned hero keeps cur at 0, and so does an owned hero whose Grade is 0. Both
            // then fall back to the first grade of the hero's GradeIndex.
            int cur = 0;

            if (hasHero == true)
            {
                cur = _heroSlot.Grade;

            }

                // debug 용 보정
                if (cur == 0)
                {
                    cur = DbManager.Instance._data_Hero_Grade.GetFirstGrade(_heroSlot.GradeIndex);
                }


            ClearStar();

            // 등급 1부터 10 까지 특별한 별
            if (_heroSlot.GradeIndex <= 10)
            {
                _heroGradeStar.GetComponent<UISprite>().spriteName = GradeStar1;
            }
            else
            {
                _heroGradeStar.GetComponent<UISprite>().spriteName = GradeStar2;
            }

            UpdateGrade(_heroGradeStar, cur, 125.0f, 170.0f, 50.0f);
            _heroGrade.text = cur.ToString();
        }

        // hide all slot
        if (_hasItemIcons != null)
        {
            for (int i = 0; i < _hasItemIcons.Length; i++)
            {
                if (_hasItemIcons[i] != null)
                {
                    _hasItemIcons[i].gameObject.SetActive(false);
                }
            }
        }

        if (_hasItemLocks != null)
        {
            for (int i = 0; i < _hasItemLocks.Length; i++)
            {
                if (_hasItemLocks[i] != null)
                {
                    _hasItemLocks[i].gameObject.SetActive(false);
                }
            }
        }
        if (_hasItemSlots != null)
        {
            for (int i = 0; i < _hasItemSlots.Length; i++)
            {
                if (_hasItemSlots[i] != null)
                {
                    _hasItemSlots[i].gameObject.SetActive(false);
                }
            }
        }

        if (_hasItemAmounts != null)
        {
            for (int i = 0; i < _hasItemAmounts.Length; i++)
            {
                if (_hasItemAmounts[i] != null)
                {
                    _hasItemAmounts[i].text = string.Empty;
                }
            }
        }


        if (_hasItemEnchants != null)
        {
            for (int i = 0; i < _hasItemEnchants.Length; i++)
            {
                if (_hasItemEnchants[i] != null)
                {
                    _hasItemEnchants[i].text = string.Empty;
                }
            }
        }

        // Slots at or beyond EquipSlotCount show a lock. With EquipSlotCount 2, locks appear on
        // slots 2 and 3, and only slots 0 and 1 can show items.
        int slotCount = _heroSlot.EquipSlotCount;

        for (int i = 0; i < 4; i++)
        {
            UISprite itemLock = GetItemLock(i);

            if (itemLock != null && i >= slotCount)
            {
                itemLock.gameObject.SetActive(true);
            }
        }

        // Only unlocked slots holding a non-empty item with table data are shown. Any other slot
        // stays hidden from the clearing step above.
        for (int i = 0; i < 4 && i < slotCount; i++)
        {
            ItemSlot item = GetEquipItem(i);

            if (item == null) continue;

            ItemInfo data = item.GetItemInfo();

            if (data == null) continue;

            UISprite itemSlot = GetItemSlot(i);
            if (itemSlot != null)
            {
                itemSlot.gameObject.SetActive(true);
                itemSlot.color = item.GetSlotColor();
            
            }

            UISprite itemIcon = GetItemIcon(i);

            if (itemIcon != null)
            {
                itemIcon.spriteName = data.icon_resouce;
                // The icon is shown only if the assigned sprite name is valid for the sprite, so
                // an unknown icon name leaves the slot frame without an icon.
                itemIcon.gameObject.SetActive(itemIcon.isValid);
            }

            UILabel itemAmount = GetItemAmount(i);

            if (itemAmount != null)
            {
                itemAmount.text = item.AmountText;
            }

            UILabel itemEnchant = GetItemEnchant(i);

            if (itemEnchant != null)
            {
                itemEnchant.text = item.EnchantLevelText;
            }
        }

        // Alarms, the current page and the prev/next enabled states are refreshed last, after the
        // header and slots.
        ReflashAlarm();

        UpdateCurrentPage();

        UpdateHeroListButton();
    }

    private HeroSlot GetHeroInList(int index)
    {
        // Returns null for an index outside the list, including -1.
        if (0 <= index && index < _heroList.Count)
        {
            return _heroList[index];
        }

        return null;
    }

    private void SetupHeroList()
    {
        // Finds the first list entry with the same HeroID, skipping null and empty entries, and
        // leaves -1 when none matches.
        _heroListIndex = -1;

        if (_heroSlot != null)
        {
            if (_heroSlot.IsEmpty() == false)
            {
                for (int i = 0; i < _heroList.Count; ++i)
                {
                    HeroSlot temp = GetHeroInList(i);

                    if (temp == null) continue;
                    if (temp.IsEmpty() == true) continue;
                    if (temp.HeroID != _heroSlot.HeroID) continue;

                    _heroListIndex = i;
                    break;
                }
            }
        }

        // 리스트의 인덱스가 1이상이면 좌우 버튼 보여주기. 아니면 숨기기
        bool hasOtherHeroes = _heroList.Count > 1;

        if(_prevHeroButton != null)
        {
            _prevHeroButton.gameObject.SetActive(hasOtherHeroes);
        }

        if (_nextHeroButton != null)
        {
            _nextHeroButton.gameObject.SetActive(hasOtherHeroes);
        }

        UpdateHeroListButton();
    }

    /// <summary>
    /// A hero not found in the list is still shown, with the index set to -1. Pages are rebound
    /// before ChangePage, so the kept page index is revealed for the new hero, and RefreshUI is
    /// called last.
    /// </summary>
    public void ChangeHero(HeroSlot hero)
    {
        if (hero == null || hero.IsEmpty() == true)
        {
            return;
        }

        int indexInList = -1;

        for (int i = 0; i < _heroList.Count; ++i)
        {
            HeroSlot temp = _heroList[i];

            if (temp == null) continue;
            if (temp.IsEmpty() == true) continue;
            if (temp.HeroID != hero.HeroID) continue;

            indexInList = i;
            break;
        }

        _heroSlot = hero;
        _heroListIndex = indexInList;

        SetupPages(_heroSlot);
        ChangePage(_pageIndex);

        RefreshUI();
    }

    private bool HasPrevHero()
    {
        // At index 0, prevIndex is -1 and the check fails, which disables the Prev button on the
        // first hero.
        int prevIndex = _heroListIndex - 1;

        return 0 <= prevIndex && prevIndex < _heroList.Count;
    }

    private bool HasNextHero()
    {
        int nextIndex = _heroListIndex + 1;

        return 0 <= nextIndex && nextIndex < _heroList.Count;
    }

    private void UpdateHeroListButton()
    {
        if (_prevHeroButton != null)
        {
            _prevHeroButton.isEnabled = HasPrevHero();
        }

        if (_nextHeroButton != null)
        {
            _nextHeroButton.isEnabled = HasNextHero();
        }
    }

    private HeroInfoUI_Page GetPage(int index)
    {
        if (_pages != null && 0 <= index && index < _pages.Length)
        {
            return _pages[index];
        }

        return null;
    }

    private HeroInfoUI_Page GetCurrentPage()
    {
        return GetPage(_pageIndex);
    }

    private void UpdateCurrentPage()
    {
        HeroInfoUI_Page page = GetCurrentPage();

        if (page != null)
        {
            page.RefreshUI();
        }
    }

    private void SetPage(int index)
    {
        _pageIndex = index;

        if (_pageButtons != null)
        {
            for (int i = 0; i < _pageButtons.Length; ++i)
            {
                if (_pageButtons[i] != null)
                {
                    // The switch has only a default branch, so every button follows the same rule:
                    // one sprite name for the button whose index equals the selected page, another
                    // for the rest.
                    switch (i)
                    {
                        default: _pageButtons[i].normalSprite = (i == index) ? "btn_015" : "btn_017"; break;
                    }
                }
            }
        }
    }

    public void ReflashAlarm()
    {
        // The hero badge reflects grade-up or enchant eligibility, the skill badge reflects skill
        // level-up, and the history badge reflects unread history.
        bool heroEvent = IsHeroEventForAlarm(_heroSlot);
        bool SkillEvent = IsSkillEventForAlarm(_heroSlot);
        bool HistoryEvent = IsHistoryEventForAlarm(_heroSlot);

        _heroAlarm.SetActive(heroEvent);
        _skillAlarm.SetActive(SkillEvent);
        _HistoryAlarm.SetActive(HistoryEvent);

        // UpdateHeroInventory is broadcast only when neither the hero nor the skill alarm is on;
        // the history alarm is not part of this condition.
        if (heroEvent == false && SkillEvent == false)
        {
            ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateHeroInventory, null);
        }
    }
    /// <summary>
    /// The old page must be hidden before SetPage, because GetCurrentPage reads _pageIndex. When
    /// the index is unchanged, nothing is hidden and the same page is shown and refreshed again.
    /// </summary>
    private void ChangePage(int index)
    {
        int prevPageIndex = _pageIndex;
        int curPageIndex = index;

        if (prevPageIndex != curPageIndex)
        {
            HeroInfoUI_Page page = GetCurrentPage();

            if (page != null)
            {
                page.SetVisible(false);
            }
        }

        SetPage(index);

        HeroInfoUI_Page cur_page = GetCurrentPage();

        if (cur_page != null)
        {
            cur_page.SetVisible(true);
            cur_page.RefreshUI();
        }
    }

    /// <summary>
    /// Reads _heroSlot without a null check, so it is called only after a hero has been set.
    /// Out-of-range indexes and empty slots both return null.
    /// </summary>
    private ItemSlot GetEquipItem(int index)
    {
        ItemSlot[] items = _heroSlot.EquipItems;

        if (items != null && (0 <= index && index < items.Length))
        {
            ItemSlot itemSlot = items[index];

            if (itemSlot != null && itemSlot.IsEmpty() == false)
            {
                return itemSlot;
            }
        }

        return null;
    }

    public bool IsHeroEventForAlarm(HeroSlot hero)
    {
        // The error text from the checks is thrown away here; only eligibility matters for the
        // badge.
        string err = string.Empty;

        if (CheckHeroGradeUp(hero, out err) == true)
        {
            return true;
        }
        else if (CheckHeroEnchant(hero, out err) == true)
        {
            return true;
        }

        return false;
    }

    public bool IsSkillEventForAlarm(HeroSlot hero)
    {
        if (ns.Single<GameInfo>.Instance.Alarm.IsPossibleSkillLevelUp(hero))
        {
            return true;
        }

        return false;
    }

    public bool IsHistoryEventForAlarm(HeroSlot hero)
    {
        if (ns.Single<GameInfo>.Instance.Alarm.IsPossibleReadHistory(hero))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Pages receive the hero before Initialize, while the exp panel is initialized first and then
    /// given the hero. Every page ends hidden, leaving ChangePage to reveal one.
    /// </summary>
    private void SetupPages(HeroSlot slot)
    {
        if (_pages == null)
        {
            return;
        }

        for (int i = 0; i < _pages.Length; ++i)
        {
            if (_pages[i] != null)
            {
                _pages[i].SetHero(slot);
                _pages[i].Initialize();
                _pages[i].SetVisible(false);
            }
        }

        if (_expUPUI != null)
        {
            _expUPUI.Initialize();
            _expUPUI.SetHero(slot);
            _expUPUI.OpenUI();
        }
    }

    /// <summary>
    /// A null or empty hero fails with an empty error, so the click handler shows no message. A
    /// hero that is already owned fails with a SummonAlready message.
    /// </summary>
    private bool CheckHeroSummon(HeroSlot hero, out string err)
    {
        err = string.Empty;

        if (hero == null || hero.IsEmpty() == true)
        {
            return false;
        }
        else if (ns.Single<GameInfo>.Instance.HeroInven.HasHero(hero.HeroID) == true)
        {
            err = StringUtil.GetString("HeroSummon_SummonAlready");
            return false;
        }

        long itemCount = 0L;
        long soulCount = 0L;

        // The requirement is the soul stone count for the grade after the hero's current one. If
        // the table requires 30 and inventory holds 25 of the hero's piece item, the check fails
        // with NoSoulStone.
        int nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(hero.SlotHeroInfo.grade_index, hero.Grade);

        //이건 최초 env 인덱스 템 수량
        if (hero.SlotHeroInfo.hero_piece_item > 0)
        {
            ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(hero.SlotHeroInfo.hero_piece_item, out itemCount); 
        }

        // 이건 최초 소환 템 수량
        if (hero.SlotHeroInfo.grade_index > 0)
        {
            soulCount = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(hero.SlotHeroInfo.grade_index, nextGrade);
        }

        if (itemCount < soulCount)
        {
            err = StringUtil.GetString("HeroSummon_NoSoulStone");
            return false;
        }

        return true;
    }

    /// <summary>
    /// The body has no yield return, so StartCoroutine runs it through to the request call at once;
    /// the rest happens in the server callback.
    /// </summary>
    public IEnumerator RequestHeroSummon(HeroSlot hero)
    {
        if (_busy == true)
        {
            yield break;
        }

        string err = null;

        if (CheckHeroSummon(hero, out err) == false)
        {
            yield break;
        }

        _busy = true;


        GameServer.Instance.Request.request_UseHeroPiece(hero.HeroID, delegate (object data, eNetData.Common.eResType state)
        {
            if (state == eNetData.Common.eResType.ERROR_SUCCESS)
            {
                RefreshUI();

                HeroSlot slot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(hero.HeroID);
                if (slot != null)
                {
                    UIManager.Instance.OpenHeroSummonEffect(slot);
                }

                HeroInventoryUI heroPopup = UIManager.Instance.FindPopup(eUI.HeroInventory) as HeroInventoryUI;

                if (heroPopup != null)
                {
                    heroPopup.RebuildItems(true);
                }

                ItemInventoryUI itemPopup = UIManager.Instance.FindPopup(eUI.ItemInventory) as ItemInventoryUI;

                if (itemPopup != null)
                {
                    itemPopup.RebuildItems();
                }
            }
            _busy = false;
        });
    }

    /// <summary>
    /// Requires an owned hero below MaxGrade, then compares piece item count with the soul stones
    /// for the next grade, in the same way as CheckHeroSummon.
    /// </summary>
    private bool CheckHeroGradeUp(HeroSlot hero, out string err)
    {
        err = string.Empty;

        if (hero == null || hero.IsEmpty() == true)
        {
            return false;
        }
        else if (ns.Single<GameInfo>.Instance.HeroInven.HasHero(hero.HeroID) == false)
        {
            err = StringUtil.GetString("HeroGradeUp_NotSummoned");
            return false;
        }
        else if (hero.Grade >= hero.MaxGrade)
        {
            err = StringUtil.GetString("HeroGradeUp_MaxGrade");
            return false;
        }

        long itemCount = 0L;
        long soulCount = 0L;

        int nextGrade = DbManager.Instance._data_Hero_Grade.GetNextGrade(hero.SlotHeroInfo.grade_index, hero.Grade);

        //이건 최초 env 인덱스 템 수량
        if (hero.SlotHeroInfo.hero_piece_item > 0)
        {
            ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(hero.SlotHeroInfo.hero_piece_item, out itemCount);
        }

        // 이건 최초 소환 템 수량
        if (hero.SlotHeroInfo.grade_index > 0)
        {
            soulCount = DbManager.Instance._data_Hero_Grade.GetRequiredSoulStone(hero.SlotHeroInfo.grade_index, nextGrade);
        }

        if (itemCount < soulCount)
        {
            err = StringUtil.GetString("HeroGradeUp_NoSoulStone");
            return false;
        }

        return true;
    }

    /// <summary>
    /// The check, snapshot and request all use _heroSlot, the hero on screen. When the check fails,
    /// the item summon prompt is offered instead of an error message.
    /// </summary>
    public IEnumerator RequestHeroGradeUp(HeroSlot hero)
    {
        if (_busy == true)
        {
            yield break;
        }

        string err = null;

        if (CheckHeroGradeUp(_heroSlot, out err) == false)
        {
            openItemSummonUI();
            yield break;
        }

        _busy = true;

        // The snapshot keeps the pre-request state so the grade-up effect can be given both the
        // old hero and the refreshed slot from the inventory.
        HeroSlot oldHero = new HeroSlot();
        HeroSlot.Copy(_heroSlot, oldHero);

        GameServer.Instance.Request.request_UseHeroPiece(_heroSlot.HeroID, delegate (object data, eNetData.Common.eResType state)
        {
            if (state == eNetData.Common.eResType.ERROR_SUCCESS)
            {
                ns.Single<GameInfo>.Instance.Missiont.event_GoalRequiered(eNetData.Common.eGoalType.PROMOTIONHERO, 1);
                ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eNetData.Common.eGoalType.PROMOTIONHERO, 1);
                RefreshUI();

                HeroSlot slot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(_heroSlot.HeroID);

                if (slot != null)
                {
                    eNetData.Common.RES_USE_HERO_PEICES res_data = data as eNetData.Common.RES_USE_HERO_PEICES;
                    // The effect is flagged as a grade change when the response reports either a
                    // summon or a successful next-grade step.
                    bool grade_up = res_data.isSummon || res_data.isSuccessNextGradeUp;
                    UIManager.Instance.OpenHeroGradeUpEffect(oldHero, slot, grade_up);
                }

                HeroInventoryUI heroPopup = UIManager.Instance.FindPopup(eUI.HeroInventory) as HeroInventoryUI;

                if (heroPopup != null)
                {
                    heroPopup.RebuildItems(true);
                }

                ItemInventoryUI itemPopup = UIManager.Instance.FindPopup(eUI.ItemInventory) as ItemInventoryUI;

                if (itemPopup != null)
                {
                    itemPopup.RebuildItems();
                }

                ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateHeroInfoAlram, null);
            }
            _busy = false;
        });
    }

    private void openItemSummonUI()
    {
        StructureInfo info = null;

        // The item summon structure's unlock level is compared with the user's level. Below it an
        // error box shows the required level; at or above it a confirmation box offers to go
        // there. Without table data nothing is shown.
        info = DbManager.Instance._data_TerritoryG.GetStructureInfo((int)StruntureType.BD_ITEMSUMMON);

        bool IsOpen = false;

        if (info != null)
        {
            IsOpen = info.UserLevel <= ns.Single<GameInfo>.Instance.User.Level;

            if (IsOpen == true)
            {
                UIManager.Instance.CreateMessageBox2(StringUtil.GetString("Notification"), StringUtil.GetString("Trade_UI_Alert_Lack_Shop"), new MessageBoxOkCallback(okOpenItemSummonUI));
                
            }
            else
            {
                UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Error"), StringUtil.GetString("Mission_UnlockUserLevel", info.UserLevel.ToString()));
            }
        }
    }

    /// <summary>
    /// Opens the item summon screen and then closes this dialog and the hero inventory popup.
    /// </summary>
    private void okOpenItemSummonUI()
    {
        UIManager.Instance.OpenItemSummonUI();
        UIManager.Instance.CloseDialog(ID);
        UIManager.Instance.ClosePopup(eUI.HeroInventory);
    }

    public bool CheckHeroEnchant(HeroSlot hero, out string err)
    {
        err = string.Empty;

        if (hero == null || hero.IsEmpty() == true)
        {
            return false;
        }
        else if (ns.Single<GameInfo>.Instance.HeroInven.HasHero(hero.HeroID) == false)
        {
            err = StringUtil.GetString("HeroEnchant_NotSummoned");
            return false;
        }
        else if (hero.EnchantLevel >= 10)
        {
            err = StringUtil.GetString("HeroEnchant_MaxEnchant");
            return false;
        }

        HERO_EnchantInfo enchantInfo = DbManager.Instance._data_Hero_Enchant.GetData(hero.SlotHeroInfo.enchant_index, hero.EnchantLevel+1);

        if (enchantInfo == null)
        {
            err = StringUtil.GetString("HeroEnchant_NotEnchantHero");
            return false;
        }

        if (ns.Single<GameInfo>.Instance.User.HasGold(enchantInfo.require_gold) == false)
        {
            err = StringUtil.GetString("HeroEnchant_NoCost");
            return false;
        }

        ItemInfo item1 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id1);
        ItemInfo item2 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id2);
        ItemInfo item3 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id3);
        ItemInfo item4 = DbManager.Instance._data_Item_List.GetData(enchantInfo.item_id4);

        // The four material slots are checked in order, skipping any whose item is unknown or
        // whose count is 0 or less. If a row needs 3 of an item and the inventory holds 2, the
        // check fails with NoMaterial.
        ItemInfo[] items = new ItemInfo[] { item1, item2, item3, item4 };
        int[] itemCounts = new int[] { enchantInfo.item_value1, enchantInfo.item_value2, enchantInfo.item_value3, enchantInfo.item_value4 };

        for (int i = 0; i < items.Length; i++)
        {
            ItemInfo itemInfo = items[i];
            int itemCount = itemCounts[i];

            if (itemInfo == null || itemCount <= 0)
            {
                continue;
            }

            long amount = 0L;
            ns.Single<GameInfo>.Instance.ItemInven.GetAmount_ByItemIndex(itemInfo.index, out amount);

            if (amount < itemCount)
            {
                err = StringUtil.GetString("HeroEnchant_NoMaterial");
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Same flow as the summon request, with the hero snapshot taken before the request so the
    /// enchant effect can show the old and new state side by side.
    /// </summary>
    public IEnumerator RequestHeroEnchant(HeroSlot hero)
    {
        if (_busy == true)
        {
            yield break;
        }

        string err = null;

        if (CheckHeroEnchant(hero, out err) == false)
        {
            yield break;
        }

        _busy = true;

        HeroSlot oldHero = new HeroSlot();
        HeroSlot.Copy(hero, oldHero);

        GameServer.Instance.Request.request_EnchantHero(hero.HeroID, delegate(object data, eNetData.Common.eResType state)
        {
            if (state == eNetData.Common.eResType.ERROR_SUCCESS)
            {
                ns.Single<GameInfo>.Instance.Missiont.event_GoalRequiered(eNetData.Common.eGoalType.ENCHANTHERO, 1);
                ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eNetData.Common.eGoalType.ENCHANTHERO, 1);
                RefreshUI();

                HeroSlot slot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(hero.HeroID);

                UIManager.Instance.OpenHeroEnchantEffect(oldHero, slot);

                HeroInventoryUI heroPopup = UIManager.Instance.FindPopup(eUI.HeroInventory) as HeroInventoryUI;

                if (heroPopup != null)
                {
                    heroPopup.RebuildItems(true);
                }

                ItemInventoryUI itemPopup = UIManager.Instance.FindPopup(eUI.ItemInventory) as ItemInventoryUI;

                if (itemPopup != null)
                {
                    itemPopup.RebuildItems();
                }

                // The tutorial is told the enchant confirmation finished, with true on success and
                // false on failure, so a waiting tutorial step can move on either way.
                Tutorial.SetNetworkProcess(TutorialAction.eEventTouchType.HeroEnchantUI_OK, true, true);
                ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateHeroInfoAlram, null);
            }
            else
            {
                Tutorial.SetNetworkProcess(TutorialAction.eEventTouchType.HeroEnchantUI_OK, true, false);
            }
            _busy = false;
        });
    }

    /// <summary>
    /// These handlers fix the page order: 0 hero, 1 skill, 2 action, 3 history.
    /// </summary>
    public void OnClick_ShowHeroPage()
    {
        ChangePage(0);
    }

    public void OnClick_ShowSkillPage()
    {
        ChangePage(1);
    }

    public void OnClick_ShowActionPage()
    {
        ChangePage(2);
    }

    public void OnClick_ShowHistoryPage()
    {
        ChangePage(3);
    }

    /// <summary>
    /// A passing check only opens the HeroEnchant popup; the request starts when that popup calls
    /// requestHeroEnchantCallBack. A failure with empty error text, as for an empty hero, shows
    /// nothing.
    /// </summary>
    public void OnClick_HeroEnchant()
    {
        string err;

        bool canEnchant = CheckHeroEnchant(_heroSlot, out err);

        if (canEnchant == true)
        {
            HeroEnchantUI inst =  UIManager.Instance.OpenPopup<HeroEnchantUI>(eUI.HeroEnchant, false, _heroSlot.HeroID);

            if (null != inst)
            {
                inst.setRequestCallBack(requestHeroEnchantCallBack);
            }
        }
        else if (string.IsNullOrEmpty(err) == false)
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
        }
    }

    public void requestHeroEnchantCallBack(HeroSlot heroSlot)
    {
        StartCoroutine(RequestHeroEnchant(heroSlot));
    }

    /// <summary>
    /// Summon needs no confirmation popup: a passing check starts the request coroutine directly.
    /// </summary>
    public void OnClick_HeroSummon()
    {
        string err;

        bool canSummon = CheckHeroSummon(_heroSlot, out err);

        if (canSummon == true)
        {
            StartCoroutine(RequestHeroSummon(_heroSlot));
        }
        else if (string.IsNullOrEmpty(err) == false)
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
        }
    }

    /// <summary>
    /// The grade-up popup opens without a local check; the check runs in RequestHeroGradeUp when
    /// the popup calls back, and a failure there leads to the item summon prompt.
    /// </summary>
    public void OnClick_HeroGradeUp()
    {
        HeroGradeUpUI inst = UIManager.Instance.OpenPopup<HeroGradeUpUI>(eUI.HeroGradeUp, false, _heroSlot.HeroID);

        if (null != inst)
        {
            inst.setRequestCallBack(requestHeroGradeUpCallBack);
        }
    }

    public void requestHeroGradeUpCallBack(HeroSlot heroSlot)
    {
        StartCoroutine(RequestHeroGradeUp(heroSlot));
    }

    /// <summary>
    /// The select sound and tooltip appear only when the slot holds an item; the tooltip is placed
    /// at the matching icon's position and size.
    /// </summary>
    public void OnPress_EquipItem1()
    {
        ItemSlot item = GetEquipItem(0);

        if (item == null) return;

        SoundManager.Instance.PlayEffectSound("select");
        UIManager.Instance.ShowItemTooltip(item, _hasItemIcons[0].transform.position, _hasItemIcons[0].localSize);
    }

    public void OnPress_EquipItem2()
    {
        ItemSlot item = GetEquipItem(1);

        if (item == null) return;

        SoundManager.Instance.PlayEffectSound("select");
        UIManager.Instance.ShowItemTooltip(item, _hasItemIcons[1].transform.position, _hasItemIcons[1].localSize);
    }

    public void OnPress_EquipItem3()
    {
        ItemSlot item = GetEquipItem(2);

        if (item == null) return;

        SoundManager.Instance.PlayEffectSound("select");
        UIManager.Instance.ShowItemTooltip(item, _hasItemIcons[2].transform.position, _hasItemIcons[2].localSize);
    }

    public void OnPress_EquipItem4()
    {
        ItemSlot item = GetEquipItem(3);

        if (item == null) return;

        SoundManager.Instance.PlayEffectSound("select");
        UIManager.Instance.ShowItemTooltip(item, _hasItemIcons[3].transform.position, _hasItemIcons[3].localSize);
    }

    /// <summary>
    /// The equipment popup opens only for an owned hero and an unlocked slot, and only if one is
    /// not already open. An empty slot passes a null item along with the equip type for that slot
    /// index.
    /// </summary>
    private void OpenEquipUI(int slotIndex)
    {
        if (_heroSlot == null || _heroSlot.IsEmpty() == true)
        {
            return;
        }

        if (ns.Single<GameInfo>.Instance.HeroInven.HasHero(_heroSlot.HeroID) == false)
        {
            return;
        }

        if (slotIndex >= _heroSlot.EquipSlotCount)
        {
            return;
        }

        wUIDialog instance = UIManager.Instance.FindPopup(eUI.ItemEquipment);

        if (instance != null)
        {
            return;
        }

        instance = UIManager.Instance.CreatePopup(eUI.ItemEquipment);

        if (instance == null)
        {
            return;
        }

        ItemEquipmentUI ui = instance as ItemEquipmentUI;

        if (ui == null)
        {
            return;
        }

        ItemSlot item = GetEquipItem(slotIndex);
        ui.Open(_heroSlot, item, ItemSlot.GetEquipType(slotIndex));
        
    }

    public void OnClick_EquipItem1()
    {
        OpenEquipUI(0);
    }

    public void OnClick_EquipItem2()
    {
        OpenEquipUI(1);
    }

    public void OnClick_EquipItem3()
    {
        OpenEquipUI(2);
    }

    public void OnClick_EquipItem4()
    {
        OpenEquipUI(3);
    }

    public void OnClick_OpenItemUI()
    {
    }

    /// <summary>
    /// Does nothing for an invalid ID or key, or when the hero is already the master. Otherwise the
    /// server result is shown as a success or failure line message.
    /// </summary>
    public void OnClick_ChangeMasterHero()
    {
        if (_heroSlot == null)
        {
            return;
        }

        int heroID = _heroSlot.HeroID;
        long heroKey = _heroSlot.HeroKey;

        if (heroID <= 0 || heroKey <= 0)
        {
            return;
        }

        if (ns.Single<GameInfo>.Instance.HeroInven.MasterHeroID == heroID)
        {
            return;
        }

        GameServer.Instance.Request.request_ChangeMasterHero(heroKey, heroID, delegate(object data, eNetData.Common.eResType resType)
        {
            string message = (resType == eNetData.Common.eResType.ERROR_SUCCESS)
                            ? StringUtil.GetString("Hero_MasterHeroSuccess")
                            : StringUtil.GetString("Hero_MasterHeroFail");

            UIManager.Instance.LineMessage(message, 5.0f);
        });
    }

    /// <summary>
    /// While a request is pending, switching heroes is refused with a busy message, so the
    /// callback's refresh lands on the hero the request was for.
    /// </summary>
    public void OnClick_PrevHero()
    {
        if (_busy == true)
        {
            UIManager.Instance.LineMessage(StringUtil.GetString("Busy"));
            return;
        }

        if (HasPrevHero() == true)
        {
            ChangeHero(GetHeroInList(_heroListIndex - 1));
        }
    }

    public void OnClick_NextHero()
    {
        if (_busy == true)
        {
            UIManager.Instance.LineMessage(StringUtil.GetString("Busy"));
            return;
        }

        if (HasNextHero() == true)
        {
            ChangeHero(GetHeroInList(_heroListIndex + 1));
        }
    }

    public void OnClick_Close()
    {
        // Closing also broadcasts UpdateHeroInventory, in addition to the parent command sent from
        // OnClose.
        UIManager.Instance.CloseDialog(ID);

        ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateHeroInventory, null);
    }

    public void OnClick_OpenExpupUI()
    {
        // Reopens the exp panel that SetupPages already bound to the current hero.
        if (_expUPUI != null)
        {
            _expUPUI.OpenUI();
        }
    }
}
