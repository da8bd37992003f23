/*
 * Drives a deck-building dialog where the player picks heroes for an adventure dungeon, a regular
 * arena or a fair-mode arena, then saves the deck and starts the battle. Callers set it up with
 * SetDungeonInfo, SetFieldInfo and SetTroopInfo, and OnOpen rebuilds the view through ResetUI. The
 * working deck lives in the shared TroopOrganizationInfo singleton, while the hero inventory
 * scroll view reads the shared _itemData and reports clicks back through ItemCustomNotifyCallback.
 * Clicking an inventory or deck slot adds or removes a hero in the working deck, and each change
 * redraws the slots, battle scores and buff icons. Starting a battle checks the restrictions and
 * copies an unsaved working deck into the stored deck. It then either asks the server to enter the
 * dungeon or runs the arena match check before opening the matching UI.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


using eNetData.Common;

public class TroopOrganizationUI : wUIDialog
{
    /// <summary>
    /// Lists the inventory heroes. SetUpHeroInvenScrollView gives it _itemData and its item count,
    /// and each deck change tells it to refresh through its custom event.
    /// </summary>
    public UIInfiniteScrollView heroInvenScrollView;

    // UI shorcuts
    public UILabel _myBattleTitle;
    public UILabel _myBattleScore;
    public UILabel _enemyBattleTitle;
    public UILabel _enemyBattleScore;
    public UILabel _lbVS_Label;
    public UISprite _sprVS_Line;
    public UIButton _battleStartButton;
    public UIButton _battleStartRepeatButton;
    public UIButton _friendlyMatchRegistHostButton;
    public UIButton _friendlyMatchStartButton;
    public UIButton _openFriendlyMatchPanelButton;
    public GameObject _saveDeckButton;
    public GameObject _HeroPosButton;

    public UISprite _sprFightingPower_MyBack;
    public UISprite _sprFightingPower_EnemyBack;

    public UISprite _sprFightingPower_MyIcon;
    public UISprite _sprFightingPower_EnemyIcon;

    /// <summary>
    /// UI slots for the working deck, where index i shows deck slot i. The array length sets how
    /// many deck positions SetWorkDeckUI and BattleStart walk.
    /// </summary>
    public HeroSlotImage_Long[] _heroSlots;

    /// <summary>
    /// Selects the deck mode for almost every branch below. If it is still None when the dialog
    /// opens, ResetUI logs an error and falls back to Adventure.
    /// </summary>
    public eHeroDeckType _troopType = eHeroDeckType.None;

    /// <summary>
    /// Cached in OnInitialize from the TroopOrganizationInfo singleton. It holds the editable
    /// WorkDeck and the saved or unsaved state that close, save and battle start read.
    /// </summary>
    private TroopOrganizationInfo _TroopInfo;

    private DungeonTableInfo _dungeonInfo;

    private FieldTableInfo _fieldInfo;

    /// <summary>
    /// One shared object handed to the scroll view. The setters below write the dungeon, field and
    /// deck type into it, and SetUpHeroInvenScrollView fills in its level-sorted hero list.
    /// </summary>
    private TroopOrganizationUIHeroInvenItem.ItemData _itemData = new TroopOrganizationUIHeroInvenItem.ItemData();

    public bool _isFriendlyMatch = false;

    /// <summary>
    /// The generic Compare puts higher levels first. For x at level 30 and y at level 10 it returns
    /// 10.CompareTo(30), a negative value, so x sorts ahead.
    /// </summary>
    public class SortDisc_Level : IComparer, IComparer<HeroSlot>
    {
        public int Compare(HeroSlot x, HeroSlot y)
        {
            return y.Data.Level.CompareTo(x.Data.Level);
        }

        public int Compare(object x, object y)
        {
            return Compare((HeroSlot)y, (HeroSlot)x);
        }
    }

	public SetBuffIconController setBuffIcons = null;

    /// <summary>
    /// Admission cost label and icon, filled in only in Adventure mode by SetEnterValue and
    /// SetAdmissionType.
    /// </summary>
    public UILabel labelEnterValue = null;
    public UISprite sprAdmissionTypeIcon = null;

    public GameObject _fairModeTooltip;

    public GameObject _objFriendlyMatchPanel;

    /// <summary>
    /// Totals of the player's hero battle scores and the enemy's fighting power. Battle start asks
    /// for confirmation when the player's total is lower, and each total keeps its last value when
    /// a recount finds no heroes or monsters.
    /// </summary>
    private int _iPlayerBattleScore;
    private int _iEnemyBattleScore;

    public GameObject _objSetRepeatBattleCountPanel;
    public UIInput _inputSetRepeatBattleCount;

    /// <summary>
    /// Hides the repeat-battle button in the default branch of SetTroopInfo. Both SetDungeonInfo
    /// and SetTroopInfo write it, so whichever of them runs last decides its value.
    /// </summary>
    private bool _isDayOfWeekArea;

    public TroopOrganizationUI() : base(eUI.TroopOrganization)
    {
    }

    public void SetVisible_SetRepeatBattleCountPanel(bool value)
    {
        if (_objSetRepeatBattleCountPanel != null)
        {
            _objSetRepeatBattleCountPanel.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Opens the repeat-count panel only after the dungeon with clear index 3 has been cleared.
    /// Otherwise it shows an error box, and confirming that box closes the whole dialog through
    /// CloseUI.
    /// </summary>
    public void OnClick_ShowSetRepeatBattleCountPanel()
    {
        bool clear_1_3 = ns.Single<GameInfo>.Instance.Adventure.GetDungeonClearInfo(3);
        if (clear_1_3 == true)
        {
            SetVisible_SetRepeatBattleCountPanel(true);
        }
        else
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Error"), "在反覆戰鬥的 [1AE12B]冒險 1-3 區域[-] 殲敵完成時，即可使用。", () =>
            {
                CloseUI();
            });
        }
    }

    public void OnClick_HideSetRepeatBattleCountPanel()
    {
        SetVisible_SetRepeatBattleCountPanel(false);
    }

    /// <summary>
    /// Raises the typed count by one and caps it at 999, so "998" becomes "999" and "999" stays
    /// "999". Text that does not parse as an integer is left unchanged.
    /// </summary>
    public void OnClick_SetRepeatCountUP()
    {
        if (_inputSetRepeatBattleCount == null)
        {
            NSDebug.DebugLog("_inputSetRepeatBattleCount == null");
            return;
        }

        string repeat_value = _inputSetRepeatBattleCount.value;
        int value = 0;
        bool result = int.TryParse(repeat_value, out value);
        if (result == true)
        {
            value++;
            if (value > 999)
            {
                value = 999;
            }

            _inputSetRepeatBattleCount.value = value.ToString();
        }
        else
        {
            //Nothing to do.
        }
    }

    /// <summary>
    /// Lowers the typed count by one with a floor of 0, so "1" becomes "0" and "0" stays "0". A
    /// negative entry such as "-5" first drops to -6 and is then clamped to 0.
    /// </summary>
    public void OnClick_SetRepeatCountDown()
    {
        if (_inputSetRepeatBattleCount == null)
        {
            NSDebug.DebugLog("_inputSetRepeatBattleCount == null");
            return;
        }

        string repeat_value = _inputSetRepeatBattleCount.value;
        int value = 0;
        bool result = int.TryParse(repeat_value, out value);
        if (result == true)
        {
            value--;
            if (value < 0)
            {
                value = 0;
            }

            _inputSetRepeatBattleCount.value = value.ToString();
        }
        else
        {
            //Nothing to do.
        }
    }

    public void OnClick_SetRepeatCountMax()
    {
        if (_inputSetRepeatBattleCount == null)
        {
            NSDebug.DebugLog("_inputSetRepeatBattleCount == null");
            return;
        }

        // Jumps straight to the same 999 ceiling that the up button enforces.
        _inputSetRepeatBattleCount.value = "999";
    }

    public void OnChange_RepeatCount()
    {
        string repeat_value = _inputSetRepeatBattleCount.value;
        int value = 0;
        bool result = int.TryParse(repeat_value, out value);
        if (result == true)
        {

        }
        else
        {
            //Nothing to do.
        }
    }

    public TroopOrganizationInfo TroopInfo
    {
        get { return _TroopInfo; }
    }

    /// <summary>
    /// Stores the dungeon for this dialog and mirrors it into _itemData so inventory items can
    /// check it. Call it before OnOpen, because ResetUI and the adventure checks read _dungeonInfo.
    /// </summary>
    public void SetDungeonInfo(DungeonTableInfo info, bool isDayOfWeekArea_ = false)
    {
        _isDayOfWeekArea = isDayOfWeekArea_;
        _dungeonInfo = info;

        _itemData.dungeonInfo = info;
    }

    public void SetFieldInfo(FieldTableInfo field_info)
    {
        _fieldInfo = field_info;

        _itemData.fieldInfo = field_info;
    }

    /// <summary>
    /// True when either the field or the dungeon is missing. The adventure-only setup helpers,
    /// Update and EnterDungeon return early on it, so arena modes without dungeon data skip them.
    /// </summary>
    private bool IsNull_Info()
    {
        return (_fieldInfo == null || _dungeonInfo == null);
    }

    public override void OnInitialize()
    {
        base.OnInitialize();

        // SetTroopInfo and every deck operation dereference _TroopInfo, so they depend on this
        // line having run first.
        _TroopInfo = TroopOrganizationInfo.Instance;
    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        ResetUI();
    }

    /// <summary>
    /// Rebuilds the whole dialog in this order: adventure header widgets, the troop-type fallback,
    /// the busy flag, the inventory list and deck view, the fair tooltip, and the click callback on
    /// each deck slot. It runs both on open and on the HeroInfo command.
    /// </summary>
    private void ResetUI()
    {
        SetEnterValue();
        SetAdmissionType();
        SetBattleRepeatButton();
        SetVisible_SetRepeatBattleCountPanel(false);
        
        //Invalid Troop Type.
        if (_troopType == eHeroDeckType.None)
        {
            NSDebug.DebugLogError("_troopType == eHeroDeckType.None");
            _troopType = eHeroDeckType.Adventure;
        }

        // Clearing the busy flag lets a save be requested again after the dialog is reopened or
        // rebuilt.
        _isBusy = false;
        SetupInventoryItems();
        SetFairTooltip();

        for (int i = 0; i < _heroSlots.Length; i++)
        {
            _heroSlots[i].SetClickCallback(OnClick_DeckSlot);
        }
    }

    public void SetFairTooltip()
    {
        if (_fairModeTooltip != null && _troopType == eHeroDeckType.ArenaFair)
        {
            _fairModeTooltip.SetActive(true);
        }
        else if (_fairModeTooltip != null && _troopType != eHeroDeckType.ArenaFair)
        {
            _fairModeTooltip.SetActive(false);
        }
    }

    /// <summary>
    /// Commands are ignored while the dialog is hidden. "HeroInfo" rebuilds the view, and "CloseUI"
    /// closes the popup directly without the unsaved-deck prompt that OnClick_Close shows.
    /// </summary>
    public override void OnCommand(string cmd, string param)
    {
        base.OnCommand(cmd, param);

        if (IsVisible == false)
        {
            return;
        }

        if (cmd == "HeroInfo")
        {
            ResetUI();
        }
        else if (cmd == "CloseUI")
        {
            UIManager.Instance.ClosePopup(this);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// 던전 입장 제한 히어로인지 확인
    /// </summary>
    /// <returns></returns>
    private bool IsLimitationHero(int heroID)
    {
        // Returns true when heroID appears in the dungeon's Limitation_Hero list. Callers screen
        // out a hero ID of 0 themselves.
        foreach(int hero_index in _dungeonInfo.Limitation_Hero)
        {
            if(hero_index == heroID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 던전 입장 제한 히어로인지 확인
    /// </summary>
    /// <returns></returns>
    private bool IsLimitationHeroByWorkDeck()
    {
        //에러 방어코드
        if (_TroopInfo.WorkDeck == null)
        {
            return false;
        }

        // Returns true as soon as any slot holds a restricted hero. Slots with no inventory hero,
        // or with hero ID 0, are skipped.
        for (int i = 0; i < _TroopInfo.WorkDeck.Count; ++i)
        {
            HeroSlot hero_slot = _TroopInfo.WorkDeck.GetInvenHero(i);
            if(hero_slot == null)
            {
                continue;
            }

            if (hero_slot.HeroID != 0 && IsLimitationHero(hero_slot.HeroID))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// CheckArenaTicket uses this, not _troopType, to decide whether fair or regular arena rules
    /// apply, and the value is passed on to the matching UI.
    /// </summary>
    public eArenaMode _arenaMode = eArenaMode.ARENA_PVP;


    public void SetArenaMode(eArenaMode mode)
    {
        _arenaMode = mode;
    }

    /// <summary>
    /// Loads the deck for the given type into TroopOrganizationInfo and shows or hides the score,
    /// VS and button widgets for each mode. Arena shows only the player's power, ArenaFair hides
    /// both power displays and turns on fair mode, and every other type shows both sides. In the
    /// two arena cases a friendly match replaces the normal start button with the host, start and
    /// friendly-panel buttons.
    /// </summary>
    public void SetTroopInfo(eHeroDeckType type, bool isFriendlyMatch = false)
    {
        _isDayOfWeekArea = isFriendlyMatch;

        _itemData.trooptype = type;
        _troopType = type;

        _TroopInfo.SetupDeck(type);
        _isFriendlyMatch = isFriendlyMatch;

        switch(_troopType)
        {
            case eHeroDeckType.Arena:
            {
                if (_enemyBattleScore != null)
                    _enemyBattleScore.gameObject.SetActive(false);

                if (_lbVS_Label != null)
                    _lbVS_Label.gameObject.SetActive(false);

                if (_sprVS_Line != null)
                    _sprVS_Line.gameObject.SetActive(false);

                if (_enemyBattleTitle != null)
                    _enemyBattleTitle.gameObject.SetActive(false);

                if (_HeroPosButton != null)
                    _HeroPosButton.SetActive(true);

                if (_sprFightingPower_MyBack != null)
                    _sprFightingPower_MyBack.gameObject.SetActive(true);

                if (_sprFightingPower_EnemyBack != null)
                    _sprFightingPower_EnemyBack.gameObject.SetActive(false);

                if (_sprFightingPower_MyIcon != null)
                    _sprFightingPower_MyIcon.gameObject.SetActive(true);

                if (_sprFightingPower_EnemyIcon != null)
                    _sprFightingPower_EnemyIcon.gameObject.SetActive(false);

                if (_battleStartButton != null)
                    _battleStartButton.gameObject.SetActive(!_isFriendlyMatch);

                if (_battleStartRepeatButton != null)
                    _battleStartRepeatButton.gameObject.SetActive(false);

                if (_friendlyMatchRegistHostButton != null)
                    _friendlyMatchRegistHostButton.gameObject.SetActive(_isFriendlyMatch);

                if (_friendlyMatchStartButton != null)
                    _friendlyMatchStartButton.gameObject.SetActive(_isFriendlyMatch);

                if (_openFriendlyMatchPanelButton != null)
                    _openFriendlyMatchPanelButton.gameObject.SetActive(_isFriendlyMatch);
            }
            break;
            case eHeroDeckType.ArenaFair:
            {
                if (_enemyBattleScore != null)
                    _enemyBattleScore.gameObject.SetActive(false);

                if (_lbVS_Label != null)
                    _lbVS_Label.gameObject.SetActive(false);

                if (_sprVS_Line != null)
                    _sprVS_Line.gameObject.SetActive(false);

                if (_enemyBattleTitle != null)
                    _enemyBattleTitle.gameObject.SetActive(false);

                if (_myBattleTitle != null)
                    _myBattleTitle.gameObject.SetActive(false);

                if (_myBattleScore != null)
                    _myBattleScore.gameObject.SetActive(false);

                if (_HeroPosButton != null)
                    _HeroPosButton.SetActive(true);

                // Turns on fair mode in the shared deck info for this deck session.
                if (_TroopInfo != null)
                    _TroopInfo.isfairMode = true;

                if (_sprFightingPower_MyBack != null)
                    _sprFightingPower_MyBack.gameObject.SetActive(false);

                if (_sprFightingPower_EnemyBack != null)
                    _sprFightingPower_EnemyBack.gameObject.SetActive(false);

                if (_sprFightingPower_MyIcon != null)
                    _sprFightingPower_MyIcon.gameObject.SetActive(false);

                if (_sprFightingPower_EnemyIcon != null)
                    _sprFightingPower_EnemyIcon.gameObject.SetActive(false);

                if (_battleStartButton != null)
                    _battleStartButton.gameObject.SetActive(!_isFriendlyMatch);

                if (_battleStartRepeatButton != null)
                    _battleStartRepeatButton.gameObject.SetActive(false);

                if (_friendlyMatchRegistHostButton != null)
                    _friendlyMatchRegistHostButton.gameObject.SetActive(_isFriendlyMatch);

                if (_friendlyMatchStartButton != null)
                    _friendlyMatchStartButton.gameObject.SetActive(_isFriendlyMatch);

                if (_openFriendlyMatchPanelButton != null)
                    _openFriendlyMatchPanelButton.gameObject.SetActive(_isFriendlyMatch);
            }
            break;
            default:
            {
                if (_HeroPosButton != null)
                    _HeroPosButton.SetActive(true);

                if (_sprFightingPower_MyBack != null)
                    _sprFightingPower_MyBack.gameObject.SetActive(true);

                if (_sprFightingPower_EnemyBack != null)
                    _sprFightingPower_EnemyBack.gameObject.SetActive(true);

                if (_sprFightingPower_MyIcon != null)
                    _sprFightingPower_MyIcon.gameObject.SetActive(true);

                if (_sprFightingPower_EnemyIcon != null)
                    _sprFightingPower_EnemyIcon.gameObject.SetActive(true);

                // In the default branch the repeat button is hidden for day-of-week areas and
                // shown in every other case.
                if (_battleStartRepeatButton != null)
                {
                    if(_isDayOfWeekArea)
                    {
                        _battleStartRepeatButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        _battleStartRepeatButton.gameObject.SetActive(true);
                    }
                }

                if (_friendlyMatchRegistHostButton != null)
                    _friendlyMatchRegistHostButton.gameObject.SetActive(false);

                if (_friendlyMatchStartButton != null)
                    _friendlyMatchStartButton.gameObject.SetActive(false);

                if (_openFriendlyMatchPanelButton != null)
                    _openFriendlyMatchPanelButton.gameObject.SetActive(false);
            }
            break;
        }
    }

    /// <summary>
    /// Handles events raised by inventory items. For OnClick, value_obj is the clicked hero's ID
    /// and goes to OnClick_InventorySlot; clicking a restricted hero shows a warning box instead. A
    /// missing localized string is replaced with a single space so the box still opens.
    /// </summary>
    public void ItemCustomNotifyCallback(object event_type_obj, object value_obj)
    {
        TroopOrganizationUIHeroInven.EventType event_type = 
            (TroopOrganizationUIHeroInven.EventType)event_type_obj;
        switch (event_type)
        {
            case TroopOrganizationUIHeroInven.EventType.OnClick:
            {
                OnClick_InventorySlot((int)value_obj);
            }
            break;
            case TroopOrganizationUIHeroInven.EventType.OnClick_LimitationHeroSlot:
            {
                string str = StringUtil.GetString("Sys_Warnig_Entrance_LimitationHero");

                string strMsg = str;
                if (string.IsNullOrEmpty(strMsg) == true)
                {
                    NSDebug.DebugLogError("string strMsg = null");
                    strMsg = " ";
                }

                UIManager.Instance.OpenMessageBox1(string.Empty, strMsg, () =>
                {
                });
            }
            break;
        }
    }

    private void SetupInventoryItems()
    {
        // The list is built before RefreshUI so that the deck view and the inventory are drawn
        // from the same state.
        SetUpHeroInvenScrollView();
        RefreshUI();
    }

    /// <summary>
    /// Takes the item count from the raw hero source: the fair-arena list in ArenaFair, otherwise
    /// the owned inventory. The items themselves come from the level-sorted copy stored in
    /// _itemData. The notify callback is added to the scroll view on every call.
    /// </summary>
    void SetUpHeroInvenScrollView()
    {
        List<HeroSlot> heroList = null;
        if (_troopType == eHeroDeckType.ArenaFair)
        {
            heroList = ns.Single<GameInfo>.Instance.Arena.ArenaFairHeroList;
        }
        else
        {
            heroList = ns.Single<GameInfo>.Instance.HeroInven.GetHeroList();
        }

        /// 보유중인 히어로를 레벨 순으로 정렬
        _itemData.heroSlotList = GetHeroList_OrderByLevelDisc();

        heroInvenScrollView.SetItemData(_itemData);
        heroInvenScrollView.SetItemCount(heroList.Count, false);
        heroInvenScrollView.AddCustomEvent(ItemCustomNotifyCallback);
    }

    /// <summary>
    /// Fills an inventory item with a hero and its index and marks it as not in use. A null item is
    /// ignored.
    /// </summary>
    private void SetSlotItem(HeroSlot slot, HeroInventorySlotItem item, int invenIndex)
    {
        if (item != null)
        {
            item.SetHero(slot, invenIndex);
            item.SetUsed(false);
        }
    }

    /// <summary>
    /// Sums BattleScore over the deck's non-empty heroes and writes the formatted total into the
    /// given label; heroes scoring 1200 and 800 give 2000. The label is cleared first. If no hero
    /// is found it stays empty and _iPlayerBattleScore keeps its previous value.
    /// </summary>
    private void SetStat(InventoryDeck deck, ref UILabel score)
    {
        int nTotalScore = 0;
        int nHaveHeroCount = 0;
        score.text = string.Empty;

        if(deck != null)
        {
            for (int i = 0; i < deck.Count; ++i)
            {
                HeroSlot hero = deck.GetInvenHero(i);
                if (hero != null && !hero.IsEmpty())
                {
                    nHaveHeroCount++;
                    nTotalScore += hero.BattleScore;
                }
            }
        }

        if (nHaveHeroCount > 0)
        {
            score.text = StringUtil.NumberText<int>(nTotalScore);
            _iPlayerBattleScore = nTotalScore;
        }
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        // A refresh redraws only the deck side. The inventory list is refreshed separately through
        // its custom OnRefresh event.
        SetWorkDeckUI();
    }

    /// <summary>
    /// Draws each deck UI slot from the working deck, then updates the player score, the set-buff
    /// icons and the enemy score in that order.
    /// </summary>
    private void SetWorkDeckUI()
    {
        InventoryDeck workDeck = _TroopInfo.WorkDeck;
        HeroSlot heroSlot = null;

        for (int i = 0; i < _heroSlots.Length; ++i)
        {
            if (workDeck != null)
            {
                heroSlot = workDeck.GetInvenHero(i);
                // GetInvenHero returned nothing for this slot, so a temporary HeroSlot is built
                // from the stored hero ID to give the slot image something to show.
                if (heroSlot == null)
                {
                    int heroID = 0;
                    heroSlot = new HeroSlot();

                    heroID = workDeck.GetSlot(i).HeroID;
                    heroSlot.Set(heroID);
                }
            }
            else
            {
                heroSlot = null;
            }

            // Setup receives true only in ArenaFair.
            if (_troopType == eHeroDeckType.ArenaFair)
            {
                _heroSlots[i].Setup(heroSlot, true);
            }
            else
            {
                _heroSlots[i].Setup(heroSlot, false);
            }
            _heroSlots[i].SetEnemy(false);

            _heroSlots[i].SetParent(eUI.TroopOrganization);

            if (heroSlot != null && _troopType == eHeroDeckType.ArenaFair)
            {
                _heroSlots[i].HideGrowInfo();
            }

            // Restricted heroes are marked only in Adventure, and only for a real hero ID.
            if (heroSlot != null && _troopType == eHeroDeckType.Adventure)
            {
                if (IsLimitationHero(heroSlot.HeroID)  && heroSlot.HeroID != 0)
                {
                    _heroSlots[i].SetActive_SprLimitation(true);
                }
                else
                {
                    _heroSlots[i].SetActive_SprLimitation(false);
                }
            }

            // Slots beyond the dungeon's hero limit are shown as locked; Check_ClearMission4
            // decides which ones.
            if (_troopType == eHeroDeckType.Adventure  && _dungeonInfo != null)
            {
                _heroSlots[i].SetActive_sprLock(Check_ClearMission4(i));
            }
        }

        SetStat(workDeck, ref _myBattleScore);

        // In every mode except ArenaFair the set-buff icons are computed from the deck; in
        // ArenaFair all of them are hidden.
        if (_troopType != eHeroDeckType.ArenaFair)
        {
            setBuffIcons.Setup(workDeck);
        }
        else
        {
            setBuffIcons.HideAllIcon();
        }

        SetEnemyBattleScore();
    }

    /// <summary>
    /// Locks a slot only when the dungeon's clear condition is ALL_KILL_WITH_N_HEROES and the slot
    /// index is at least Clear_Value. With Clear_Value 3, slots 0 to 2 are open and slot 3 and
    /// above are locked. Any other clear condition locks nothing.
    /// </summary>
    private bool Check_ClearMission4(int index)
    {
        if(_dungeonInfo.Clear_Mission == BattleEndCondition.ALL_KILL_WITH_N_HEROES)
        {
            if (_dungeonInfo.Clear_Value <= index)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Adds up the monster table's fighting power for every non-null enemy-side NPC in the current
    /// dungeon's area data, so two monsters at 500 and 700 give 1200. With no dungeon, no area data
    /// or no monsters, the label and _iEnemyBattleScore keep their previous values.
    /// </summary>
    private void SetEnemyBattleScore()
    {
        int nTotalScore = 0;
        int nHaveHeroCount = 0;
        if (_dungeonInfo != null)
        {
            AdventureAreaData data = ns.Single<GameInfo>.Instance.Adventure.GetDungeonData(_dungeonInfo.Index);
            if (data != null)
            {
                GameData_MonsterTable monsterTable = null;

                monsterTable = DbManager.Instance._data_MonsterTable;

                List<MonsterInfo> monsterList = data.GetNpcList(gPOINT.ENEMY);
                if (monsterList != null)
                {
                    for (int i = 0; i < monsterList.Count; ++i)
                    {
                        MonsterInfo monster = monsterList[i];
                        if (monster == null)
                        {
                            continue;
                        }
                        nHaveHeroCount++;

                        if (monsterTable != null)
                        {
                            nTotalScore += monsterTable.GetFightingPower(monster.Index);
                        }
                        else
                        {
                            NSDebug.DebugLog("_monsterTable == null");
                        }
                    }
                }
            }
        }

        if (nHaveHeroCount > 0 && _enemyBattleScore != null)
        {
            _enemyBattleScore.text = StringUtil.NumberText<int>(nTotalScore);
        }

        if (nHaveHeroCount > 0)
        {
            _iEnemyBattleScore = nTotalScore;
        }
    }

    /// <summary>
    /// Returns false with an empty message when the deck or hero is missing, so the caller shows
    /// nothing. A negative deckIndex means GetEmptySlot found no free slot, and a hero already in
    /// the deck is refused.
    /// </summary>
    bool CheckAddDeck(InventoryDeck deck, int deckIndex, HeroSlot invenSlot, out string err)
    {
        err = string.Empty;
        //덱검사
        if (deck == null || invenSlot == null)
        {
            return false;
        }
        //빈슬롯
        if (deckIndex < 0)
        {
            err = StringUtil.GetString("HeroDeck_NoEmptySlot");
            return false;
        }
        //동일 히어로가 덱에 있는지 검사
        if (deck.HasHero(invenSlot.HeroID))
        {
            err = StringUtil.GetString("HeroDeck_ExistSameHero");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Maps a clicked UI slot back to its deck index by reference equality. Returns -1 for null or
    /// for a slot that is not in _heroSlots.
    /// </summary>
    private int FindSlot(HeroSlotImage_Long uiSlot)
    {
        if (uiSlot != null)
        {
            for (int i = 0; i < _heroSlots.Length; i++)
            {
                if (_heroSlots[i] == uiSlot)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Puts a hero into deck slot index. IDs of 0 or less are ignored, and in Adventure a locked
    /// slot rejects the hero silently. After the deck changes, the view is refreshed and the
    /// inventory list receives OnRefresh so its items reflect the new deck.
    /// </summary>
    private void RegisterHero(int heroID, int index)
    {
        if (heroID > 0)
        {
            if (_troopType == eHeroDeckType.Adventure && _dungeonInfo != null)
            {
                if (Check_ClearMission4(index))
                {
                    return;
                }
            }

            SoundManager.Instance.PlayEffectSound("select", false);

            _TroopInfo.WorkDeck.SetSlot(heroID, index);
            RefreshUI();

            TroopOrganizationUIHeroInven.EventType e =
                TroopOrganizationUIHeroInven.EventType.OnRefresh;
            heroInvenScrollView.GetCustomEvent().Invoke(e, null);
        }
    }

    /// <summary>
    /// Clears deck slot index only if it holds a hero. It then refreshes the deck view and the
    /// inventory list and turns off that slot's restriction mark.
    /// </summary>
    private void UnregisterHero(int index)
    {
        InventoryDeckData slot = _TroopInfo.WorkDeck.GetSlot(index);
        if(null != slot && !slot.IsEmpty())
        {
            SoundManager.Instance.PlayEffectSound("select", false);

            _TroopInfo.WorkDeck.ClearHero(index);
            RefreshUI();

			TroopOrganizationUIHeroInven.EventType e =
				TroopOrganizationUIHeroInven.EventType.OnRefresh;
			heroInvenScrollView.GetCustomEvent().Invoke(e, null);
			
            _heroSlots[index].SetActive_SprLimitation(false);
        }
    }

    /// <summary>
    /// Clicking a filled deck slot removes its hero from the working deck.
    /// </summary>
    public void OnClick_DeckSlot(HeroSlotImage_Long slot)
    {
        int index = FindSlot(slot);
        UnregisterHero(index);
        
        if (_heroSlots[index] == null)
        {
            return;
        }

        if (_heroSlots[index] != null && _troopType == eHeroDeckType.Adventure && IsLimitationHero(_heroSlots[index].GetHeroID()))
        {
            _heroSlots[index].SetActive_SprLimitation(false);
        }
    }

    /// <summary>
    /// Toggles a hero: one already in the working deck is removed, and any other is placed in the
    /// first empty slot. In ArenaFair, where the list comes from the fair-arena heroes, a hero
    /// missing from the owned inventory is still accepted by building a HeroSlot from its ID.
    /// </summary>
    public void OnClick_InventorySlot(int HeroID)
    {
        //슬롯이 비어 있거나 없으면
        HeroSlot slot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(HeroID);
        if(null == slot || slot.IsEmpty())
        {
            if (_troopType == eHeroDeckType.ArenaFair)
            {
                slot = new HeroSlot();
                slot.Set(HeroID);
            }
            else
            {
                return;
            }
        }

        //슬롯이 비어 있지 않으면: 출전 편성에서 제외
        InventoryDeck curDeck = _TroopInfo.WorkDeck;
        int inDeckIndex = curDeck.FindSlot(slot.HeroID);
        if (inDeckIndex >= 0)
        {
            UnregisterHero(inDeckIndex);
            return;
        }

        //덱에 빈 슬롯에 등록
        string err;
        int deckIndex = curDeck.GetEmptySlot();
        if (CheckAddDeck(curDeck, deckIndex, slot, out err) == true)
        {
            RegisterHero(slot.HeroID, deckIndex);
        }
        else if (err.Length > 0)
        {
            UIManager.Instance.ErrorMessage(err);
        }
    }

	/// <summary>
	/// Asks for confirmation when the working deck has unsaved changes. Confirming closes the
	/// dialog without saving, and cancelling keeps it open.
	/// </summary>
	public void OnClick_Close()
    {
        bool saved = _TroopInfo.IsSaved();
        if (saved == false)
        {
            UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), StringUtil.GetString("HeroDeck_NotSavedDeckCloseAsk"), () =>
			{
				CloseUI();
            }, 
            () =>
            {
                return;
            }); 
        }
        else
        {
            CloseUI();
        }
    }

    /// <summary>
    /// In Adventure the dungeon info UI for the current dungeon is opened before this popup closes.
    /// </summary>
    private void CloseUI()
    {        
        if (_troopType == eHeroDeckType.Adventure)
        {
            UIManager.Instance.OpenDungeonInofUI(_dungeonInfo.Index, false);
        }
        
        UIManager.Instance.ClosePopup(this);
    }

    /// <summary>
    /// Polled every frame in Adventure once both field and dungeon are set. When the tutorial
    /// reports that its hero-position or battle-start touch action has finished, the matching
    /// button action runs here.
    /// </summary>
    private void Update()
    {
        if (_troopType == eHeroDeckType.Adventure)
        {
            if (IsNull_Info())
            {
                return;
            }

            if (Tutorial.IsTouchActionFinished(
                TutorialAction.eEventTouchType.AdventureDeckUI_HeroPosBtTouch))
            {
                OpenPositionUI();
            }

            if(Tutorial.IsTouchActionFinished(
                TutorialAction.eEventTouchType.AdventureDeckUI_BattleStartBtTouch))
            {
                OnClick_BattleStart();
            }
        }
    }

    public void OpenPositionUI()
    {
        UIManager.Instance.OpenHeroPosInfoUI(_troopType);
    }

    /// <summary>
    /// Refuses a null deck and a deck with no heroes, with a localized message for each case.
    /// </summary>
    private bool CheckSaveDeck(InventoryDeck deck, int deckIndex, out string err)
    {
        err = null;
        if (deck == null)
        {
            err = StringUtil.GetString("HeroDeck_NoDeckInfo");
            return false;
        }
        //빈덱 저장 불가능.
        if (TroopOrganizationInfo.Instance.GetWorkDeckCount() <= 0)
        {
            err = StringUtil.GetString("Sys_Warning_NotHero");
            return false;
        }
        return true;
    }

	/// <summary>
	/// In Adventure the repeat-battle state is reset first, and a deck weaker than the enemy asks
	/// for confirmation before BattleStart. Other deck types start without the score check.
	/// </summary>
	public void OnClick_BattleStart()
	{
		switch (_troopType)
		{
			case eHeroDeckType.Adventure:
				{
                    ns.Single<GameInfo>.Instance.Adventure.ResetRepeatBattle();

					if (_iPlayerBattleScore < _iEnemyBattleScore)
					{
						UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), StringUtil.GetString("Battle_StrongEnemyAsk"), () =>
						{
							BattleStart();
						},
						() =>
						{
                            return;
						});
					}
					else
					{
						BattleStart();
					}
				}
				break;
			default:
				BattleStart();
				break;
		}
	}

    /// <summary>
    /// Always passes false, whatever its own argument, so a button press always applies the count
    /// from the input.
    /// </summary>
    public void OnClick_BattleRepeat(bool isRepeating = false)
    {
        BattleRepeat(false);
    }

    /// <summary>
    /// Works only in Adventure; other deck types do nothing. It turns on repeat battle and reads
    /// the typed count, which is stored in ForeachRepeatBattleCount only when it parses and
    /// isRepeating is false. When the deck is weaker than the enemy, confirmation is asked only
    /// while RepeatBattleCount is 1; otherwise the battle starts without asking.
    /// </summary>
    public void BattleRepeat(bool isRepeating)
    {
        switch (_troopType)
        {
            case eHeroDeckType.Adventure:
                {
                    ns.Single<GameInfo>.Instance.Adventure.IsRepeatBattle = true;

                    string repeat_value = string.Empty;
                    if(_inputSetRepeatBattleCount != null)
                    {
                        repeat_value = _inputSetRepeatBattleCount.value;
                    }
                    int value = 0;
                    bool result = int.TryParse(repeat_value, out value);

                    if (_iPlayerBattleScore < _iEnemyBattleScore)
                    {
                        if (ns.Single<GameInfo>.Instance.Adventure.RepeatBattleCount == 1)
                        {
                            UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), StringUtil.GetString("Battle_StrongEnemyAsk"), () =>
                            {
                                if (result == true && isRepeating == false)
                                {
                                    ns.Single<GameInfo>.Instance.Adventure.ForeachRepeatBattleCount = value;
                                }
                                BattleStart();
                            },
                            () =>
                            {
                                return;
                            });
                        }
                        else
                        {
                            if(result == true && isRepeating == false)
                            {
                                ns.Single<GameInfo>.Instance.Adventure.ForeachRepeatBattleCount = value;
                            }
                            BattleStart();
                        }
                    }
                    else
                    {
                        if (result == true && isRepeating == false)
                        {
                            ns.Single<GameInfo>.Instance.Adventure.ForeachRepeatBattleCount = value;
                        }
                        BattleStart();
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs the checks and the save in a fixed order: restricted heroes, heroes in locked slots,
    /// saving the working deck when it is unsaved or empty, the position check on the stored deck,
    /// and then the mode-specific start. A failed check shows a message and returns before any
    /// server request is made.
    /// </summary>
    public void BattleStart()
    {
        if (_troopType == eHeroDeckType.Adventure && IsLimitationHeroByWorkDeck())
        {
            string str = StringUtil.GetString("Sys_Warning_Entrance_LimitationHero");

            string strMsg = str;
            if (string.IsNullOrEmpty(strMsg) == true)
            {
                NSDebug.DebugLogError("string strMsg = null");
                strMsg = " ";
            }
            // Every failure path in the start flow resets the repeat-battle state before it shows
            // its message.
            ns.Single<GameInfo>.Instance.Adventure.ResetRepeatBattle();

            UIManager.Instance.OpenMessageBox1(string.Empty, strMsg, () =>
            {
            });
            return;
        }

        if (_troopType == eHeroDeckType.Adventure && _dungeonInfo != null)
        {
            for (int i = 0; i < _heroSlots.Length; i++)
            {
                if (Check_ClearMission4(i))
                {
                    InventoryDeckData data = _TroopInfo.WorkDeck.GetSlot(i);
                    if (data != null && !data.IsEmpty())
                    {
                        string currStage = "5";
                        if (_dungeonInfo.Clear_Mission == BattleEndCondition.ALL_KILL_WITH_N_HEROES)
                        {
                            // The warning shows Clear_Value, the dungeon's hero limit.
                            currStage = _dungeonInfo.Clear_Value.ToString();
                        }

                        string waringStr = StringUtil.GetString("waring_ClearMission4", currStage);

                        string strMsg = waringStr;
                        if (string.IsNullOrEmpty(strMsg) == true)
                        {
                            NSDebug.DebugLogError("string strMsg = null");
                            strMsg = " ";
                        }
                        ns.Single<GameInfo>.Instance.Adventure.ResetRepeatBattle();

                        UIManager.Instance.OpenMessageBox1(string.Empty, strMsg, () =>
                        {
                        });
                        return;
                    }
                }
            }
        }

        //저장
        InventoryDeck userDeck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(_troopType, 0);

        //변경된 정보만 저장
        bool saved = _TroopInfo.IsSaved();
        // An empty working deck also enters this branch, so CheckSaveDeck can reject it with the
        // no-hero message. A saved, non-empty deck skips straight to the start.
        if (saved == false || TroopOrganizationInfo.Instance.GetWorkDeckCount() <= 0)
        {
            string err;
            InventoryDeck workingDeck = _TroopInfo.WorkDeck;
            if (CheckSaveDeck(workingDeck, 0, out err))
            {
                // On this path the deck is copied into the stored deck and marked saved locally;
                // no save request is sent to the server here, unlike RequestAdventureDeckSave.
                userDeck.Copy(workingDeck);
                _TroopInfo.Save();

                if (_troopType == eHeroDeckType.Adventure)
                {
                    ns.Single<GameInfo>.Instance.HeroInven.UpdateDungeonTabHeroes(true);
                    UIManager.Instance.SendCommand(eUI.HeroInventory, "UpdateDungeonHeroes", null);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(err) == false)
                {
                    ns.Single<GameInfo>.Instance.Adventure.ResetRepeatBattle();

                    UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
                }
                return;
            }
        }

        //배치 전투력 체크.
        HeroPosInfoUIHeroBase.DuplicationCheck_HeroPos(userDeck);

        //전투 시작
        if (_troopType == eHeroDeckType.Adventure)
        {
            EnterDungeon();
        }
        else if (_troopType == eHeroDeckType.Arena)
        {
            // Friendly matches go straight to matching; otherwise the arena match check runs
            // first. saved holds the state from before this call's save, so false means the deck
            // was just changed.
            if(GameGlobal.Inst.GetIsFriendlyMatch())
            {
                StartMatching();
            }
            else
            {
               CheckArenaTicket(saved);
            }
        }
        else if (_troopType == eHeroDeckType.ArenaFair)
        {
            if (GameGlobal.Inst.GetIsFriendlyMatch())
            {
                StartMatching();
            }
            else
            {
                CheckArenaTicket(saved);
            }
        }
    }

    /// <summary>
    /// Reads fair or regular mode from _arenaMode. Unless the debug lock override is set, the
    /// matching open-time event must be active. The stored deck is attached to the request only
    /// when isSaveDeck is false, otherwise null is sent. Result code 100 opens matching, 0 reports
    /// an invalid time, and any other code is shown in the error message; a failed request state
    /// shows nothing.
    /// </summary>
    private void CheckArenaTicket(bool isSaveDeck)
    {
        bool isFair = _arenaMode == eArenaMode.ARENA_FAIR_RANK ? true : false;

        if (DebugSetting.Instance.ignoreArenaLock == false)
        {
            if(!isFair && !TimeEventTimer.Instance.IsActive(eTimeEvent.ARENA_OPEN))
            {
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Arena_DontEnter"), StringUtil.GetString("Arena_InvalidTime"), null);
				return;
            }
            if(isFair && !TimeEventTimer.Instance.IsActive(eTimeEvent.ARENAFAIR_OPEN))
            {
                UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Arena_DontEnter"), StringUtil.GetString("ArenaPair_InvalidTime"), null);
                return;
            }
         }

        InventoryDeck deck = null;
        if (isSaveDeck == false)
        {
            if (isFair)
            {
                deck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.ArenaFair, 0);
            }
            else
            {
                deck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(eHeroDeckType.Arena, 0);
            }
        }

        GameServer.Instance.Request.request_ArenaMatchCheck(isFair, deck, (object data, eResType state) =>
        {
            if (state == eResType.ERROR_SUCCESS)
            {
                RES_ARENA_MATCH_CHECK result = data as RES_ARENA_MATCH_CHECK;
                if (result != null)
                {
                    if (result.ResCode == 100)
                    {
                        StartMatching();
                    }
                    else
                    {
                        // With the debug override, any code other than 100 still proceeds to
                        // matching.
                        if (DebugSetting.Instance.ignoreArenaLock == true)
                        {
                            StartMatching();
                            return;
                        }

                        string codeMessage = null;
                        if (result.ResCode == 0)
                        {
                            codeMessage = StringUtil.GetString("Arena_InvalidTime");
                        }
                        else
                        {
                            codeMessage = StringUtil.GetString("Arena_MatchErrorCode", StringUtil.NumberText(result.ResCode));
                        }

						UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), codeMessage, null);
                    }
                }
            }
        });
    }

    private void StartMatching()
    {
        TerritoryUIManager.Instance.arenaMatchingUI.Open(_arenaMode);
    }

	/// <summary>
	/// Runs its checks in this order: field and dungeon present, at least five free item slots, the
	/// daily clear limit, then the admission cost. The first failure stops the entry.
	/// </summary>
	private void EnterDungeon()
    {

        if(IsNull_Info())
        {
            return;
        }

        // 아이템 슬롯 부족할시
        if (CheckItemInventorySlot() == false)
        {
            return;
        }

        //일일 수행 회수 제한 체크
        if (CheckClearLimitationCount() == false)
        {
            return;
        }

        if (Check_AdmissionValue(_dungeonInfo) == false)
        {
            return;
        }

        Req_EnterDungeon();
    }

    /// <summary>
    /// Handles only the Stamina admission type. It returns true when the user has Admission_Value
    /// stamina; otherwise it resets repeat battle and offers the stamina tab of the cash shop. Any
    /// other admission type returns false.
    /// </summary>
    public static bool Check_AdmissionValue(DungeonTableInfo dungeonInfo_)
    {
        ///스테미나가 있으면 return true.
        bool bReturn = false;
        eDetailItemType eItemType = (eDetailItemType)dungeonInfo_.Admission_Type;
        switch (eItemType)
        {
            case eDetailItemType.Stamina:
                {
                    UserInfo User = ns.Single<GameInfo>.Instance.User;
                    if (User == null)
                    {
                        NSDebug.DebugLog("UserInfo user == null");
                    }

                    if (User.HasStamina(dungeonInfo_.Admission_Value) == true)
                    {
                        bReturn = true;
                        NSDebug.DebugLog("스테미너 충분 : " + User.Stamina.ToString());
                    }
                    else
                    {
                        string str = StringUtil.GetString("Sys_AdmissionValue_Shortage");

                        string strMsg = string.Format("{0}", str);
                        if (string.IsNullOrEmpty(strMsg) == true)
                        {
                            NSDebug.DebugLogError("string strMsg = null");
                            strMsg = " ";
                        }
                        ns.Single<GameInfo>.Instance.Adventure.ResetRepeatBattle();

                        UIManager.Instance.OpenMessageBox2(string.Empty, strMsg, () =>
                        {
                            UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_STAMINA);
                        },
                        () =>
                        {
                            return;
                        });
                    }
                }
                break;
        }
        return bReturn;
    }

    /// <summary>
    /// A Day_Clear_Count of 0 means there is no limit. Otherwise entry is allowed while the limit
    /// is above the dungeon state's ClearCount, which is taken as 0 when no state exists. With a
    /// limit of 3, counts 0 to 2 pass and 3 is refused.
    /// </summary>
    private bool CheckClearLimitationCount()
    {

        int nLimitClearCount = _dungeonInfo.Day_Clear_Count;

        //클리어 제한이 없으면 바로 return.
        if (nLimitClearCount == 0)
        {
            return true;
        }

        DungeonState dungeon_info = ns.Single<GameInfo>.Instance.Adventure.GetDungeonState(_fieldInfo.FieldType, _dungeonInfo.Index);
        int nClearCount = 0;
        if (dungeon_info != null)
        {
            nClearCount = dungeon_info.ClearCount;
        }
        if(nLimitClearCount > nClearCount)
        {
            return true;
        }
        else
        {
            string str = StringUtil.GetString("Sys_Warning_Clear_Count");

            string strMsg = str;
            if (string.IsNullOrEmpty(strMsg) == true)
            {
                NSDebug.DebugLogError("string strMsg = null");
                strMsg = " ";
            }
            ns.Single<GameInfo>.Instance.Adventure.ResetRepeatBattle();

            UIManager.Instance.OpenMessageBox1(string.Empty, strMsg, () =>
            {
            });

            return false;
        }
    }

    /// <summary>
    /// Free slots are SlotSize minus ItemCount. With 100 slots and 96 items only 4 are free, so the
    /// check fails.
    /// </summary>
    private static bool hasItemInventorySlot()
    {
        int iCurrInvenCount = ns.Single<GameInfo>.Instance.ItemInven.ItemCount;
        int iInvenSlotSize  = ns.Single<GameInfo>.Instance.ItemInven.SlotSize;
        //최대 획득 개수 5개
        if (iInvenSlotSize - iCurrInvenCount >= 5)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Public static wrapper around hasItemInventorySlot. When fewer than five slots are free it
    /// resets repeat battle and shows the inventory-full message.
    /// </summary>
    public static bool CheckItemInventorySlot()
    {
        if (hasItemInventorySlot() == false)
        {
            string str = StringUtil.GetString("Sys_Warning_InventoryFull");

            string strMsg = str;
            if (string.IsNullOrEmpty(strMsg) == true)
            {
                NSDebug.DebugLogError("string strMsg = null");
                strMsg = " ";
            }
            ns.Single<GameInfo>.Instance.Adventure.ResetRepeatBattle();

            UIManager.Instance.OpenMessageBox1(string.Empty, strMsg, () =>
            {
            });
            return false;
        }
        return true;
    }

    /// <summary>
    /// First asks the adventure state whether the dungeon is available. It then disables the start
    /// button so the request cannot be sent twice while pending, and re-enables it only if the
    /// request fails.
    /// </summary>
    private void Req_EnterDungeon()
    {
		string strErrMsg = null;
		if(ns.Single<GameInfo>.Instance.Adventure.AvailableDungeon(_fieldInfo, _dungeonInfo, out strErrMsg) == false)
		{
            if (string.IsNullOrEmpty(strErrMsg) == false)
            {
                ns.Single<GameInfo>.Instance.Adventure.ResetRepeatBattle();

                UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), strErrMsg, null);
            }
			return;
		}

		if (_battleStartButton != null)
		{
			_battleStartButton.isEnabled = false;
		}

		// The mission state's field type is set before the request is sent.
		ns.Single<GameInfo>.Instance.Missiont.FieldType = _fieldInfo.FieldType;
		GameServer.Instance.Request.request_EnterDungeon(_dungeonInfo.Index, _fieldInfo.Index, _fieldInfo.FieldType, (object data, eResType state) =>
		{
            if(state == eResType.ERROR_SUCCESS)
            {
                RES_ENTER_DUNGEON tmp = data as RES_ENTER_DUNGEON;
                
                string battleKey = string.Empty;
                if (string.IsNullOrEmpty(tmp.BattleKey) == false)
                {
                    battleKey = tmp.BattleKey;
                }
                // Builds the start data for the battle scene: the deck index from the troop type,
                // the dungeon and field, the repeat settings, the battle key (empty when the
                // server sent none), the territory count and the guild buffs.
                SD_AdventureBattleStart sd = new SD_AdventureBattleStart();

                sd.myDeckIndex = (int)_troopType;
                sd.dungeonIndex = _dungeonInfo.Index;

                sd.FieldId = _fieldInfo.Index;
                sd.FieldType = _fieldInfo.FieldType;
                sd.IsRepeatBattle = ns.Single<GameInfo>.Instance.Adventure.IsRepeatBattle;
                sd.RepeatBattleCount = ns.Single<GameInfo>.Instance.Adventure.RepeatBattleCount;
                sd.battleKey = battleKey;
                sd._myTerritoryCount = ns.Single<GameInfo>.Instance.Conquest.Territory.AreaCount;
                sd._myGuildBuff = ns.Single<GameInfo>.Instance.MyGuild.BuffList;

                // The player's set skills come from the stored deck, which BattleStart has already
                // synced with the working deck. The enemy's set skills come from the dungeon's
                // Hero_ID1.
                InventoryDeck workDeck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(_troopType, 0);
                ns.Single<GameInfo>.Instance.Skill.GetSetSkill(workDeck, ref sd.mySetSkillList);

                if (_dungeonInfo != null)
                {
                    ns.Single<GameInfo>.Instance.Skill.GetSetSkill(_dungeonInfo.Hero_ID1, ref sd.enemySetSkillList);
                }

                SceneBase scene = ns.Single<SceneManager>.Instance.CurrScene;
                if (scene != null)
                {
                    scene.ChangeScene(eScene.Battle, sd);
                }
            }
            else if (_battleStartButton != null)
            {
                _battleStartButton.isEnabled = true;
            }
        });
    }

    /// <summary>
    /// Returns a new list sorted by level with the highest first, leaving the source list
    /// untouched. The source is the fair-arena hero list in ArenaFair and the owned inventory
    /// otherwise. Returns null when the inventory list it checks, or the source, is null.
    /// </summary>
    private List<HeroSlot> GetHeroList_OrderByLevelDisc()
    {
        if (_troopType != eHeroDeckType.ArenaFair && ns.Single<GameInfo>.Instance.HeroInven.GetHeroList() == null)
        {
            return null;
        }

        if (_troopType == eHeroDeckType.ArenaFair && ns.Single<GameInfo>.Instance.HeroInven.GetAllHeroList() == null)
        {
            return null;
        }

        List<HeroSlot> heroList = null;

        if (_troopType != eHeroDeckType.ArenaFair)
        {
            heroList = ns.Single<GameInfo>.Instance.HeroInven.GetHeroList();
        }
        else if (_troopType == eHeroDeckType.ArenaFair)
        {
            heroList = ns.Single<GameInfo>.Instance.Arena.ArenaFairHeroList;
        }

        if (heroList == null)
        {
            return null;
        }

        List<HeroSlot> result = new List<HeroSlot>(heroList);
        result.Sort(new SortDisc_Level());
        return result;
    }

    /// <summary>
    /// Checks in this order: the deck has unsaved changes, a working deck exists, it is not empty,
    /// and no save is in flight. Each refusal gives its own localized message.
    /// </summary>
    bool AvailableSave(out string err)
    {
        err = null;

        bool saved = _TroopInfo.IsSaved();
        if (saved == true)
        {
            err = StringUtil.GetString("HeroDeck_NoChangedHero");
            return false;
        }

        InventoryDeck workDeck = _TroopInfo.WorkDeck;
        if (workDeck == null)
        {
            err = StringUtil.GetString("HeroDeck_NoDeckInfo");
            return false;
        }

        if (workDeck.IsEmpty() == true)
        {
            err = StringUtil.GetString("HeroDeck_Empty");
            return false;
        }

        if (_isBusy == true)
        {
            err = StringUtil.GetString("Busy");
            return false;
        }

        return true;
    }

	/// <summary>
	/// Sends the save through a coroutine; a refused save shows its message only when there is one.
	/// </summary>
	public void OnClick_Save()
	{
		string err;
		if (AvailableSave(out err) == true)
		{
			StartCoroutine(RequestAdventureDeckSave());
		}
		else if (string.IsNullOrEmpty(err) == false)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
		}
	}

    /// <summary>
    /// Set while a save runs and cleared when it finishes. AvailableSave refuses a second save in
    /// the meantime.
    /// </summary>
    private bool _isBusy = false;
	/// <summary>
	/// Coroutine that rechecks AvailableSave and marks the dialog busy. Outside ArenaFair it sends
	/// the working deck to the server and, on success, copies it into the stored deck and marks it
	/// saved; _isBusy is cleared in the callback whatever the result, and the coroutine ends right
	/// after sending. ArenaFair decks are saved locally with no server request.
	/// </summary>
	public IEnumerator RequestAdventureDeckSave()
	{
        string err;
        if (AvailableSave(out err) == false)
        {
            yield break;
        }

        _isBusy = true;

        InventoryDeck workDeck = _TroopInfo.WorkDeck;
		if(_troopType != eHeroDeckType.ArenaFair)
		{
            GameServer.Instance.Request.request_SaveHeroDeck(workDeck, _troopType, (object data, eResType state) =>
            {
                if (state == eResType.ERROR_SUCCESS)
                {
                    if (CheckSaveDeck(workDeck, 0, out err) == true)
                    {
                        InventoryDeck userDeck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(_troopType, 0);
                        userDeck.Copy(workDeck);
                        _TroopInfo.Save();

                        if (_troopType == eHeroDeckType.Adventure)
                        {
                            ns.Single<GameInfo>.Instance.HeroInven.UpdateDungeonTabHeroes(true);
                            UIManager.Instance.SendCommand(eUI.HeroInventory, "UpdateDungeonHeroes", null);
                        }
						
                        UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("HeroDeck_Saved"), null);
                    }
                    else if (string.IsNullOrEmpty(err) == false)
                    {
                        UIManager.Instance.ErrorMessage(err);
                    }
                }
                else
                {
                    // 실패. 
                }

                _isBusy = false;
            });
            yield break;
		}
		else
		{
			InventoryDeck userDeck = ns.Single<GameInfo>.Instance.HeroDeck.GetDeck(_troopType, 0);
			userDeck.Copy(workDeck);
			_TroopInfo.Save();

			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("HeroDeck_Saved"), null);
		}
        _isBusy = false;
    }
    	
	/// <summary>
	/// Shows the dungeon's admission cost in Adventure and hides the label in other modes. When the
	/// field or dungeon info is missing, the label is left as it was.
	/// </summary>
	private void SetEnterValue()
	{
        if (IsNull_Info())
        {
            return;
        }

		if (labelEnterValue != null)
		{
			if(_troopType == eHeroDeckType.Adventure)
			{
				labelEnterValue.text = StringUtil.NumberText<int>(_dungeonInfo.Admission_Value);
				labelEnterValue.gameObject.SetActive(true);
			}
			else
			{
				labelEnterValue.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows the icon for the dungeon's admission type in Adventure and hides it in other modes.
	/// When the field or dungeon info is missing, the icon is left as it was.
	/// </summary>
	private void SetAdmissionType()
	{

        if (IsNull_Info())
        {
            return;
        }

        int type = _dungeonInfo.Admission_Type;
        string admissionSpriteName = ns.Single<GameInfo>.Instance.Adventure.GetSpriteNameByAdmissionType(type);

        if (sprAdmissionTypeIcon != null)
        {
            if(_troopType == eHeroDeckType.Adventure)
            {
                sprAdmissionTypeIcon.spriteName = admissionSpriteName;
                sprAdmissionTypeIcon.gameObject.SetActive(true);
            }
            else
            {
                sprAdmissionTypeIcon.gameObject.SetActive(false);
            }
        }
	}

    /// <summary>
    /// Enables the repeat button only when a state exists for this dungeon and its Point is above
    /// 0. With no state, the button is disabled.
    /// </summary>
    private void SetBattleRepeatButton()
    {
        if (IsNull_Info())
        {
            return;
        }

        if (_battleStartRepeatButton == null)
        {
            return;
        }

        DungeonState dungeon_info = ns.Single<GameInfo>.Instance.Adventure.GetDungeonState(_fieldInfo.FieldType, _dungeonInfo.Index);
        if (dungeon_info != null)
        {
            if (dungeon_info.Point > 0)
            {
                _battleStartRepeatButton.isEnabled = true;
            }
            else
            {
                _battleStartRepeatButton.isEnabled = false;
            }
        }
        else
        {
            _battleStartRepeatButton.isEnabled = false;
        }
    }

    public void OpenFriendlyMatchUI()
    {
        UIManager.Instance.OpenArenaFriendlyMatchUI();
    }
}
