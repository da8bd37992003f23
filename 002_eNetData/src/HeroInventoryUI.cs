/*
 * Runs the hero inventory dialog: it sizes an infinite scroll list to the current tab's hero count
 * and switches tabs and sort order on GameInfo.HeroInven. After each change it calls RebuildItems,
 * then RefreshUI, which redraws the tab buttons and the sort label and sends "refresh" to the
 * visible rows. Cards call UseHeroPiece, which either starts the hero-piece request at once for a
 * summon or opens the grade-up popup with requestUseHeroPiece as its callback. _busy stops a new
 * request from starting until the server answers.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class HeroInventoryUI : wUIDialog
{
    public HeroInventoryUI_Sort _sortUI;
    public UIInfiniteScrollView _scrollView;
    public UIButton _tabAllHeroes;
    public UIButton _tabHasHeroes;
    public UIButton _tabDungeonHeroes;
    public UILabel _sortButtonLabel;

    //서버에 요청중이 아닌지를 파악하기 위해 사용
    private bool _busy;

    public HeroInventoryUI() : base(eUI.HeroInventory) { }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        // Reset on every open so a request left unanswered earlier does not block the dialog.
        _busy = false;

        if (_sortUI != null)
        {
            _sortUI.SetVisible(false);
        }

        // Opening always scrolls back to the first hero.
        RebuildItems(true);

        RefreshUI();

        ShopPackageUI.TryOpen_HeroInventory();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public override void OnUpdate()
    {
        // Tutorial steps can close the dialog or switch to the all-heroes tab on their own.
        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroInventoryUI_Close))
            OnClick_Close();
        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroInventoryUI_AllHeroesTabTouch))
            OnClick_AllHeroesTab();
    }

    public override void OnCommand(string cmd, string param)
    {
        // Commands are ignored while the dialog is hidden.
        if (IsVisible == false)
        {
            return;
        }

        if (cmd == "UpdateDungeonHeroes")
        {
            // Dungeon hero updates only matter while the dungeon tab is showing.
            if (ns.Single<GameInfo>.Instance.HeroInven.CurrentTab != eHeroInventoryTab.DungeonHero)
            {
                return;
            }

            RebuildItems(true);

            RefreshUI();
        }
    }

    void CloseMe()
    {
        UIManager.Instance.ClosePopup(this);
    }

    public void RebuildItems(bool gotoFirst = true)
    {
        int iHeroCount = ns.Single<GameInfo>.Instance.HeroInven.GetCurrentTabHeroCount();

        // gotoFirst true resets the scroll position; false keeps it, as after a summon or
        // grade-up.
        _scrollView.SetItemCount(iHeroCount, keepContentPosition: !gotoFirst);
    }

    public System.Collections.IEnumerator RequestUseHeroPiece(HeroSlot hero)
    {
        // A call made while a request is pending ends at once without sending anything.
        if (_busy || hero == null || hero.IsEmpty())
        {
            yield break;
        }

        _busy = true;

        // Ownership and a copy of the slot are taken before the request, so the callback can tell
        // a summon from a grade-up and show the before state.
        var hasHero = ns.Single<GameInfo>.Instance.HeroInven.HasHero(hero.HeroID);
        HeroSlot oldHero = new HeroSlot();
        HeroSlot.Copy(hero, oldHero);
        // The coroutine ends right after sending; the callback runs when the response arrives.
        GameServer.Instance.Request.request_UseHeroPiece(hero.HeroID, delegate (object data, eNetData.Common.eResType state)
        {
            if (state == eNetData.Common.eResType.ERROR_SUCCESS)
            {
                HeroSlot heroSlot = ns.Single<GameInfo>.Instance.HeroInven.GetHero(hero.HeroID);
                if (heroSlot != null)
                {
                    // A hero not owned before the request was just summoned; an owned one was
                    // promoted.
                    if (false == hasHero)
                    {
                        //추가
                        UIManager.Instance.OpenHeroSummonEffect(heroSlot);
                    }
                    else
                    {
                        //승급
                        ns.Single<GameInfo>.Instance.Missiont.event_GoalRequiered(eNetData.Common.eGoalType.PROMOTIONHERO, 1);
                        // Each promotion reports one PROMOTIONHERO goal to both mission trackers.
                        ns.Single<GameInfo>.Instance.MissionAchi.event_GoalRequiered(eNetData.Common.eGoalType.PROMOTIONHERO, 1);
                        var response = data as eNetData.Common.RES_USE_HERO_PEICES;
                        // The effect is told it is a summon when the response flags either
                        // isSummon or isSuccessNextGradeUp.
                        var isSummon = response.isSummon || response.isSuccessNextGradeUp;

                        UIManager.Instance.OpenHeroGradeUpEffect(oldHero, heroSlot, isSummon);
                    }
                }



                // Keeps the scroll position so the list does not jump after the change.
                RebuildItems(false);
                Tutorial.SetNetworkProcess(TutorialAction.eEventTouchType.HeroInventoryUI_1SlotSummonTouch);
            }
            // Cleared on success and failure alike, so a failed request leaves the dialog usable.
            _busy = false;
        });
    }

    public void UseHeroPiece(int heroIndex, bool isSummon)
    {
        // heroIndex is the card's position in the current tab.
        HeroSlot hero = ns.Single<GameInfo>.Instance.HeroInven.GetHeroAtCurrentTab(heroIndex);
        if (_busy == true
            || hero == null
            || hero.IsEmpty())
        {
            return;
        }

        if (isSummon)
        {
            // A summon skips the popup.
            requestUseHeroPiece(hero);
        }
        else
        {
            HeroGradeUpUI heroGradeUpUI = UIManager.Instance.OpenPopup<HeroGradeUpUI>(eUI.HeroGradeUp, false, hero.HeroID);
            if (null != heroGradeUpUI)
            {
                // The grade-up popup calls back into requestUseHeroPiece, so the request goes out
                // only if the popup triggers it.
                heroGradeUpUI.setRequestCallBack(requestUseHeroPiece);
            }
        }
    }

    public void requestUseHeroPiece(HeroSlot heroSlot)
    {
        StartCoroutine(RequestUseHeroPiece(heroSlot));
    }

    public void OnSort(eHeroSortType sortType)
    {
        eHeroSortType curSortType = ns.Single<GameInfo>.Instance.HeroInven.SortType;
        // Choosing the sort already in use does nothing.
        if (sortType != curSortType)
        {
            ns.Single<GameInfo>.Instance.HeroInven.Sort(sortType);

            RebuildItems(true);

            RefreshUI();
        }
    }

    private string GetSortButtonText()
    {
        eHeroSortType sortType = ns.Single<GameInfo>.Instance.HeroInven.SortType;
        switch (sortType)
        {
            case eHeroSortType.Level: return StringUtil.GetString("HeroInven_Sort_Level");
            case eHeroSortType.Attribute: return StringUtil.GetString("HeroInven_Sort_Attribute");
            case eHeroSortType.BattleType: return StringUtil.GetString("HeroInven_Sort_BattleType");
            case eHeroSortType.Enchant: return StringUtil.GetString("HeroInven_Sort_Enchant");
        }
        // Sort types without a case show an empty label.
        return string.Empty;
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        if (_sortButtonLabel != null)
        {
            _sortButtonLabel.text = GetSortButtonText();
        }

        eHeroInventoryTab currentTab = ns.Single<GameInfo>.Instance.HeroInven.CurrentTab;
        if (_tabAllHeroes != null)
        {
            // The current tab gets "btn_015" as its normal sprite, the others get "btn_017".
            _tabAllHeroes.normalSprite = (currentTab == eHeroInventoryTab.AllHero) ? "btn_015" : "btn_017";
        }

        if (_tabHasHeroes != null)
        {
            _tabHasHeroes.normalSprite = (currentTab == eHeroInventoryTab.HasHero) ? "btn_015" : "btn_017";
        }

        if (_tabDungeonHeroes != null)
        {
            _tabDungeonHeroes.normalSprite = (currentTab == eHeroInventoryTab.DungeonHero) ? "btn_015" : "btn_017";
        }

        // Redraws the cards already on screen; count changes go through RebuildItems.
        _scrollView.SendCustomEvent("refresh");
    }

    #region UI Event

    public void OnClick_Close()
    {
        // Alarm state is checked and the territory alarm message is sent before the dialog closes.
        ns.Single<GameInfo>.Instance.Alarm.IsHeroEvent();

        ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateTerritoryAlarm);
        CloseMe();
    }

    public void OnClick_Sort()
    {
        if (_sortUI != null)
        {
            _sortUI.SetVisible(true);
        }
    }

    public void OnClick_SetBuff()
    {
        UIManager.Instance.OpenPopup(eUI.SetBuff, false);
    }

    public void OnClick_AllHeroesTab()
    {
        eHeroInventoryTab currentTab = ns.Single<GameInfo>.Instance.HeroInven.CurrentTab;
        // Re-selecting the current tab does nothing; switching resets the scroll to the top.
        if (currentTab == eHeroInventoryTab.AllHero)
        {
            return;
        }

        ns.Single<GameInfo>.Instance.HeroInven.CurrentTab = eHeroInventoryTab.AllHero;

        RebuildItems(true);

        RefreshUI();
    }

    public void OnClick_HasHeroesTab()
    {
        eHeroInventoryTab currentTab = ns.Single<GameInfo>.Instance.HeroInven.CurrentTab;
        if (currentTab == eHeroInventoryTab.HasHero)
        {
            return;
        }

        ns.Single<GameInfo>.Instance.HeroInven.CurrentTab = eHeroInventoryTab.HasHero;

        RebuildItems(true);

        RefreshUI();
    }

    public void OnClick_DungeonHeroesTab()
    {
        eHeroInventoryTab currentTab = ns.Single<GameInfo>.Instance.HeroInven.CurrentTab;
        if (currentTab == eHeroInventoryTab.DungeonHero)
        {
            return;
        }

        ns.Single<GameInfo>.Instance.HeroInven.CurrentTab = eHeroInventoryTab.DungeonHero;

        RebuildItems(true);

        RefreshUI();
    }
    #endregion UI Event

}
