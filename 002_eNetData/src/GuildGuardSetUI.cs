/*
 * Shows the guild battle stronghold guard slots and manages the unit posted to each slot. Every
 * frame, Update redraws the slot icons from GuildBattleInfoData's stronghold hero indexes and
 * marks the slots whose joining game ID is the current user. Clicking a slot stores its index in
 * Count and starts StartHeroItemUI. That coroutine requests the slot's unit, waits for the reply,
 * and fills the detail panel from GuildBattleSelectUnitData. The reset button starts SetResetBtn
 * for Count, which asks the server to clear the slot and then empties the panel locally. Both
 * coroutines set the shared `_busy` flag and rely on the other popups refreshed through GuildUI.
 */
using System.Collections;
using UnityEngine;
using eNetData.Common;
using System.Collections.Generic;
using ns;

public class GuildGuardSetUI : wUIDialog
{	
    public UILabel _GuildName_Label; // 길드명
    public UILabel _AreaNameLB;
    public UILabel _AreaPointLB;
    public UILabel _UserNameLB;
    public UILabel _UserLevelLB;
    public UILabel _UserBPLB;
    public UIButton _GuardResetBtn;
    public UIButton _GuardSetBtn;
    public UIButton _CloseBtn;
    public GameObject _InGuardpage;
    public GameObject _NotInGuardPage;
    public GuildBattleHeroItem[] _GuildBattleHeroItems;
    public HeroInventoryItemUI[] _DeckSetHeroesItem;

    bool _busy;//핸들러가 응답할때까지 다른 응답데이타를 받지 않음  {false가 default}
    /// <summary>
    /// Index of the slot last matched by OnClick_HeroItemUI; the reset button reuses it.
    /// </summary>
    int Count;
    int UserNameCount;

    /// <summary>
    /// An empty sprite name marks a slot icon as empty.
    /// </summary>
    string NullPlayer = string.Empty;


	public GuildGuardSetUI() : base(eUI.GuildBattleGuard) { 
        
    }

    /// <summary>
    /// setGuardResetBtn enables the reset button by member grade, but the next lines disable it
    /// again. It only becomes usable once a unit with heroes is shown.
    /// </summary>
    void Start()
    {
        setGuardResetBtn();
        _InGuardpage.SetActive(false);
        _GuardResetBtn.isEnabled = false;

    }

    /// <summary>
    /// Slot icons and my-army markers are recomputed every frame, so they follow any change to
    /// GuildBattleInfoData without an explicit refresh.
    /// </summary>
    void Update() 
    {
        setGuardHeroItem();
        CheckMyArmy();
    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen(parameters);        
    }

    public override void OnRefreshUI()
    {
        Guild guildInfo = GameInfo.Instance.MyGuild.GuildInfo;        
        // Produces e.g. "Lv.5 Alpha" for a level 5 guild named Alpha.
        _GuildName_Label.text = string.Format("Lv.{0} {1}", guildInfo.Level, guildInfo.Name);
        CheckMyArmy();
    }

    private void refreshGuildBattlePage()
    {
        // If the guild window is not open, nothing is refreshed.
        var ui = UIManager.Instance.FindPopup<GuildUI>(eUI.Guild);
        if (null != ui)
        {
            ui.refreshGuildBattlePage();
        }
    }

    public void OnClick_GuardSetBtn()
    {        
        // Opens the defense deck editor and closes this popup, so returning here means opening it
        // again.
        UIManager.Instance.OpenGuildBattleGuardDeckSetUI(eHeroDeckType.GuildBattleDefense);
        UIManager.Instance.ClosePopup(this);
    }

    public void OnClick_ResetBtn()
    {
        StartCoroutine(SetResetBtn(Count));
        CheckMyArmy();
    }
        
    /// <summary>
    /// Sends the reset request and then yields frame by frame until the callback clears `wait`.
    /// Only after that does it update the UI.
    /// </summary>
    public IEnumerator SetResetBtn(int count)//( Server.Reqeust  서버 요청)
    {
        if(_busy)                        
            yield return null;        

            _busy = true;            
        bool wait = true;
        GameServer.Instance.Request.request_GuildBattleResetUnit(count,
            (data, state) =>
            {
                if (state != eResType.ERROR_SUCCESS)
                {
                    setGuardHeroItem();
                    return;
                }
                var res = data as RES_GUILD_BATTLE_RESET_UNIT;

                // The slot cleared below is the one the server reports in StrongHoldUnitIndex, not
                // necessarily the index that was passed in.
                count = res.StrongHoldUnitIndex;
                _busy = false;
                wait = false;
                refreshGuildBattlePage();
            });
        while (wait)
        {
            yield return null;
        }

        var GBHoldUnit = GameInfo.Instance.GuildBattle.GuildBattleSelectUnitData.GetStrongHoldUnit;
        _GuildBattleHeroItems[count]._HeroIcon.spriteName = NullPlayer;

        // The local copy of the selected unit loses its heroes, so a later setSelectUnitDeck shows
        // the empty state.
        GBHoldUnit.Heros.Clear();
        _InGuardpage.SetActive(false);
        _NotInGuardPage.SetActive(true);        

        for(int i = 0; i < _DeckSetHeroesItem.Length; i++)            
            _DeckSetHeroesItem[i]._ItemObject.SetActive(false);

        _GuardResetBtn.isEnabled = false;
        // The icon was set to NullPlayer just above, so this check enables the set button after a
        // reset.
        if (_GuildBattleHeroItems[count]._HeroIcon.spriteName == NullPlayer)
            _GuardSetBtn.isEnabled = true;


    }

    /// <summary>
    /// Turns off every selection box and picks the slot whose GameObject string form equals
    /// sender's string form; if several match, the last one wins. If none match, Count keeps its
    /// previous value, and the request only starts when that old slot still matches.
    /// </summary>
    public void OnClick_HeroItemUI(object sender)
    {               
        for (int i = 0; i < _GuildBattleHeroItems.Length; i++)
        {
            _GuildBattleHeroItems[i]._SelectBox.gameObject.SetActive(false);
            
            if (_GuildBattleHeroItems[i].gameObject.ToString() == sender.ToString())
                Count = i;
        }

        if (_GuildBattleHeroItems[Count].gameObject.ToString() == sender.ToString())
            StartCoroutine(StartHeroItemUI(Count));

        Debug.Log(" StongHoldUnitIndex" + GameInfo.Instance.GuildBattle.GuildBattleSelectUnitData.GetRESStrongHoldUnitIndex);
    }
    
    public void OnClick_CloseGuildGuardSetUI()
    {
        UIManager.Instance.ClosePopup(this);       
        refreshGuildBattlePage();
    }

    /// <summary>
    /// Highlights the chosen slot and requests its unit. `_busy` is cleared on any response state,
    /// but the guild page is refreshed only on success. The detail panel is then rebuilt from the
    /// stored selection data.
    /// </summary>
    public IEnumerator StartHeroItemUI(int Count)//( Server.Request 서버요청 )
    {

        if (_busy)
            yield return null;
        Debug.Log(" i " + Count);

        _GuildBattleHeroItems[Count]._SelectBox.gameObject.SetActive(true);
        _busy = true;
        bool wait = true;
        GameServer.Instance.Request.request_GuildBattleSelectUnit(Count,
            (data, state) =>
            {
                if (state == eResType.ERROR_SUCCESS)
                    refreshGuildBattlePage();

                _busy = false;
                wait = false;
            });
        while (wait)
        {
            yield return null;
        }

        
        ClearStar();
        setSelectUnitDeck();        
        setStructureNameAndPT(Count);
    }

    /// <summary>
    /// Fills up to `_DeckSetHeroesItem.Length` hero cards from the selected stronghold unit and
    /// sums their BattleScore into BP. A unit with no heroes switches to the not-in-guard page and
    /// enables setting a guard instead.
    /// </summary>
    private void setSelectUnitDeck()
    {
        var GBHoldUnit = GameInfo.Instance.GuildBattle.GuildBattleSelectUnitData.GetStrongHoldUnit;
        int BP = 0;
        if (GBHoldUnit == null)
            return;

        if (GBHoldUnit.Heros.Count == 0)
        {
            if(_InGuardpage != null)
                _InGuardpage.SetActive(false);
            if(_NotInGuardPage != null)
                _NotInGuardPage.SetActive(true);

            _GuardResetBtn.isEnabled = false;
            _GuardSetBtn.isEnabled = true;

            for (int i = 0; i < _DeckSetHeroesItem.Length; i++)
                _DeckSetHeroesItem[i]._ItemObject.SetActive(false);
            
        }
        else
        {                       
            for (int i = 0; i < _DeckSetHeroesItem.Length; i ++)
            {
                if (GBHoldUnit != null)
                {
                    // Cards past the unit's hero count are hidden. For example, with 2 heroes and
                    // 5 cards, cards 2 to 4 are turned off.
                    if (GBHoldUnit.Heros.Count != 0 && i < GBHoldUnit.Heros.Count)
                    {
                        _GuardSetBtn.isEnabled = false;                        
                        HeroSlot heroInfo = settingHeroSlot(GBHoldUnit, i);
                        _DeckSetHeroesItem[i]._ItemObject.SetActive(true);                        
                        _DeckSetHeroesItem[i]._level.text = string.Format("Lv.{0}", heroInfo.Level);
                                                
                        if (heroInfo.EnchantLevel > 0)                        
                            _DeckSetHeroesItem[i]._enchant.text = string.Format("{0}", GBHoldUnit.Heros[i].Hero.EnchantLevel);                        
                        else                        
                            _DeckSetHeroesItem[i]._enchant.text = string.Empty;

                        // Heroes below their max grade use the first face image; max-grade heroes
                        // use the second.
                        if (heroInfo.Grade < heroInfo.MaxGrade)
                            _DeckSetHeroesItem[i]._heroIcon.spriteName = heroInfo.SlotHeroInfo.image_face1;
                        else
                            _DeckSetHeroesItem[i]._heroIcon.spriteName = heroInfo.SlotHeroInfo.image_face2;

                        _DeckSetHeroesItem[i]._battleType.spriteName = heroInfo.GetBattleTypeIcon();
                        _DeckSetHeroesItem[i]._attribute.spriteName = heroInfo.GetUnitTypeIcon(false);
                        _DeckSetHeroesItem[i]._level.text = heroInfo.Level.ToString();

                        // The star background depends on whether GradeIndex is at most 10.
                        if (heroInfo.GradeIndex <= 10)                        
                            _DeckSetHeroesItem[i]._gradeBack.GetComponent<UISprite>().spriteName = GradeStar1;
                        else                        
                            _DeckSetHeroesItem[i]._gradeBack.GetComponent<UISprite>().spriteName = GradeStar2;
                                                                        
                        UpdateGrade(_DeckSetHeroesItem[i]._gradeBack, heroInfo.Grade, _DeckSetHeroesItem[i]._gradeBack.transform.localPosition.x, _DeckSetHeroesItem[i]._gradeBack.transform.localPosition.y, 15f, false);
                        // BP is the total battle score shown on the in-guard page for this unit.
                        BP += heroInfo.BattleScore;

                        if(_InGuardpage != null)
                            _InGuardpage.SetActive(true);
                        if(_NotInGuardPage != null)
                            _NotInGuardPage.SetActive(false);
                    }
                    else                                            
                        _DeckSetHeroesItem[i]._ItemObject.SetActive(false);                    
                }                
            }            
        }

        // The in-guard page is active only when at least one hero card was filled. In that case
        // the owner's name, level and summed BP are written.
        if(_InGuardpage.activeSelf)
        {
            if(_InGuardpage != null)
                SetInGuardPage(GBHoldUnit, BP);
        }

        // Reset is offered only to guild managers and only when the unit has heroes.
        // setGuardResetBtn then narrows this to member grades 1 and 2.
        if (GameInfo.Instance.MyGuild.IsGuildManagerOfUser() && GBHoldUnit.Heros.Count != 0)
            setGuardResetBtn(true);
        else
            _GuardResetBtn.isEnabled = false;
    }

    /// <summary>
    /// Builds a HeroSlot from hero i's index, level, grade and enchant level, and shows card i as a
    /// side effect.
    /// </summary>
    private HeroSlot settingHeroSlot(GuildBattleStrongHoldUnit GBHoldUnit, int i = 0)
    {
        HeroSlot heroInfo = new HeroSlot();
        heroInfo.Set(GBHoldUnit.Heros[i].Hero.HeroIDX, GBHoldUnit.Heros[i].Hero.Level, GBHoldUnit.Heros[i].Hero.Grade, GBHoldUnit.Heros[i].Hero.EnchantLevel);

        _DeckSetHeroesItem[i]._ItemObject.SetActive(true);
        return heroInfo;
    }

    private void setStructureNameAndPT(int Count)
    {        
        _AreaNameLB.text = _GuildBattleHeroItems[Count]._CheckingName;        
    }

    /// <summary>
    /// Slot icons follow the stronghold hero index list position by position. An index of 0 means
    /// the slot is empty.
    /// </summary>
    private void setGuardHeroItem()
    {
        NullPlayer = string.Empty;
        var _StrongHoldIndex = GameInfo.Instance.GuildBattle.GuildBattleInfoData.getStrongHoldHeroIndexes;
    
        if (_StrongHoldIndex.Count == 0)        
            Debug.Log("서버에서 GuildBattleInfo데이터를 받아오지 못함");
        
        
        for (int i = 0; i < _StrongHoldIndex.Count; i++)
        {
            // For example, indexes [0, 37] leave slot 0 blank and give slot 1 the face of hero 37
            // from the hero table.
            if (_StrongHoldIndex[i] == 0)
            {
                _GuildBattleHeroItems[i]._HeroIcon.spriteName = NullPlayer;
            }
            else
            {
                HeroSlot heroInfo = new HeroSlot();
                heroInfo.Set(DbManager._instance._data_hero.GetHeroInfo(_StrongHoldIndex[i]));

                // Same face rule as the deck cards: image_face1 below max grade, image_face2 at
                // max grade.
                if(heroInfo.Grade < heroInfo.MaxGrade)
                _GuildBattleHeroItems[i]._HeroIcon.spriteName = DbManager._instance._data_hero.GetHeroInfo(_StrongHoldIndex[i]).image_face1;
                else
                    _GuildBattleHeroItems[i]._HeroIcon.spriteName = DbManager._instance._data_hero.GetHeroInfo(_StrongHoldIndex[i]).image_face2;
            }

        }
    }

    /// <summary>
    /// Enables reset only for member grades 2 and 1, which GuildInfoMemberCell labels as master and
    /// sub-master; ItsME does not affect the result.
    /// </summary>
    private void setGuardResetBtn(bool ItsME = false)
    {
        GuildMember MyGradeInfo = GameInfo.Instance.MyGuild.GetMember(GameInfo.Instance.User.GameID);
        if (MyGradeInfo.Grade == 2 || MyGradeInfo.Grade == 1)
            _GuardResetBtn.isEnabled = true;
        else
            _GuardResetBtn.isEnabled = false;
    }

    private void SetInGuardPage(GuildBattleStrongHoldUnit GBHoldUnit, int battleScore)
    {
        _UserNameLB.text = GBHoldUnit.UserName;
        _UserLevelLB.text = GBHoldUnit.UserLevel.ToString();
        _UserBPLB.text = battleScore.ToString();
    }

    public void CheckMyArmy()
    {
        // 유닛 표시
        var i = 0;
        // Join game IDs and slot items are walked in parallel, so ID i belongs to slot i.
        var joinBattleGameId = GameInfo.Instance.GuildBattle.GuildBattleInfoData.getjoinBattleGameIdEnumer;
        if(joinBattleGameId != null && _GuildBattleHeroItems != null)
        {
            foreach(var id in joinBattleGameId)
            {
                // A slot shows the my-army box only when its joined ID equals the current user's
                // game ID.
                if (GameInfo.Instance.User.GameID == joinBattleGameId[i])
                {
                    _GuildBattleHeroItems[i]._MyArmyBox.SetActive(true);
                }
                else
                {
                    _GuildBattleHeroItems[i]._MyArmyBox.SetActive(false);
                }
                i++;
            }
        }
    }
}
