/*
 * Holds the battle pop-up panels. BattlePopUpPanel is their base: its OnClose raises
 * BattleInputManager's _popUp_closing flag for half a second. Each of its four subclasses closes
 * by calling that OnClose and then hiding itself. They are a battle start screen that fades a
 * black overlay out when hidden, a hero detail panel with stats, skills, buffs and range, a random
 * lose-help page, and a mission panel with a main and an optional sub mission and reward. A
 * separate component switches between the detail panel's two tabs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattlePopUpPanel : BattleUI_Element
{
    public BattlePopUpPanel()
    {

    }

    public virtual void OnClose()
    {
        // The coroutine runs on the BattleUI singleton because subclasses deactivate themselves
        // right after this call. Unity stops coroutines on an object that goes inactive, so
        // running it here would leave the flag raised.
        BattleUI.Instance.StartCoroutine(WaitForPopUpClose());
    }

    IEnumerator WaitForPopUpClose()
    {
        BattleInputManager.Inst._popUp_closing = true;

        // WaitForSeconds follows Time.timeScale, so the half second is scaled game time.
        yield return new WaitForSeconds(0.5f);

        BattleInputManager.Inst._popUp_closing = false;
    }
}

#region 스테이지 시작 팝업
public class BattleStartPanel : BattlePopUpPanel
{
    public UISprite[] _heroSpList_allies;
    public UISprite[] _heroSpList_enemies;

    public UILabel _userNameLb;
    public UILabel _enemyUsernameLb;

    /// <summary>
    /// Holds the black screen's color as found at PreInit. It is restored on every show and after
    /// every fade, so each show starts from the same opacity.
    /// </summary>
    Color _blackScreenOrigColor;

    public override void PreInit(BattleUI battleUI, BattleUI_ID uiId, BUIElementArgs args = null)
    {
        base.PreInit(battleUI, uiId, args);

        // 연출 블랙스크린 초기화
        UISprite blackScreenSp = battleUI._blackScreen.GetComponent<UISprite>();
        _blackScreenOrigColor = blackScreenSp.color;

        // Set here so SetActive and ScreenFadeIn, which both reach the overlay through _battleUI,
        // work once PreInit has run.
        _cachedTransform = transform;
        _battleUI = battleUI;

        SetHeroIllustList();

        // The current scene must be a scBattle; the as-cast yields null otherwise, and the names
        // are read through it.
        scBattle battleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;
        _userNameLb.text = battleScene._battleSceneInfo._userName_ally;
        _enemyUsernameLb.text = battleScene._battleSceneInfo._userName_enemy;
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);

        // Showing resets the overlay to its stored color and turns it on. Hiding starts the fade
        // on _battleUI, because this panel's own object is going inactive and could not keep a
        // coroutine running.
        if (active == true)
        {
            // 연출 블랙스크린 초기화
            _battleUI._blackScreen.GetComponent<UISprite>().color = _blackScreenOrigColor;
            _battleUI._blackScreen.SetActive(true);
        }
        else
        {
            _battleUI.StartCoroutine(ScreenFadeIn());
        }
    }

    void OnClick()
    {
        OnClose();

        // OnClose only raises the input flag; this SetActive(false) is what hides the panel and
        // starts the fade.
        SetActive(false);
    }

    IEnumerator ScreenFadeIn()
    {
        float lerp = 0;

        UISprite blackScreenSp = _battleUI._blackScreen.GetComponent<UISprite>();
        Color origColor = _blackScreenOrigColor;
        Color tempColor = origColor;

        while (lerp <= 1)
        {
            // lerp grows by deltaTime, so the fade lasts about one second. Alpha runs from the
            // stored alpha to 0: a stored 0.8 is about 0.4 halfway through.
            lerp += Time.deltaTime * 1f;

            tempColor.a = Mathf.Lerp(origColor.a, 0, lerp);
            blackScreenSp.color = tempColor;

            yield return null;
        }

        // Restoring the color after hiding leaves the overlay ready at its stored opacity for the
        // next show.
        blackScreenSp.color = origColor;
        _battleUI._blackScreen.SetActive(false);
    }

    void SetHeroIllustList()
    {
    }
}
#endregion

#region 자세한 정보

public class HeroDetailInfoPanel : BattlePopUpPanel
{
    public UILabel _nameLb;
    public UILabel _levelLb;
    public UILabel _gradeLb;
    public GameObject _gradeRoot;
    public UILabel _enchantLb;
    public UILabel _hpLb;
    public UISlider _hpSlider;
    public UILabel _stateLb;

    public UISprite _heroSp;
    public UISprite _attribute;
    public UISprite _battleType;

    public UILabel _state_p_atk_Lb;
    public UILabel _state_p_def_Lb;
    public UILabel _state_s_atk_Lb;
    public UILabel _state_s_def_Lb;
    public UILabel _state_critical_Lb;
    public UILabel _state_avoid_Lb;

    public HeroDetailInfoPanelTab _tab;
    public HeroInfoUI_Range _range;
    public BuffIconPanel _buffIconPanel;

    public List<SkillInfoUI> _skillInfoUIList;

    [HideInInspector] public bool _wasHeroDetailInfoPanel_Opened;

    Unit _unit;

    public override void Init(BattleUI battleUI, BUIElementArgs args = null)
    {
        base.Init(battleUI, args);

        // The buff icon panel is initialized here, before SetHeroInfo later hands it a unit.
        _buffIconPanel.Init(_battleUI);
    }

    string GetAbilityString(int baseValue, int addValue)
    {
        // A zero bonus shows only the base number. Otherwise the bonus follows in green NGUI
        // markup inside parentheses, so (120, 15) gives "120 [00ff00](+15)[-]". A negative bonus
        // gets no added '+'.
        if (addValue == 0)
            return StringUtil.NumberText(baseValue);

        return string.Format("{0} [00ff00]({1}{2})[-]", StringUtil.NumberText(baseValue), addValue >= 0 ? "+" : string.Empty, StringUtil.NumberText(addValue));
    }

    public void SetHeroInfo(Unit unit)
    {
        scBattle battleScene = ns.Single<SceneManager>.Instance.CurrScene as scBattle;
        // In tutorial battles the call returns before the panel is activated, so it never opens
        // there.
        if (battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL)
            return;

        this.SetActive(true);

        _unit = unit;

        HeroInfo heroInfo = unit._unitVars.GetHeroInfo();

        // Every widget except the portrait, skill list, buff panel, range and tab is null-checked,
        // so a prefab may leave those fields unassigned.
        GameData_String gsData = DbManager.Instance._data_String;

        // HP is read as float so the slider ratio is a float division; the label casts back to int
        // for display.
        float hp = unit._unitVars.hp;
        float maxHp = unit._unitVars.maxHp;

        // 영웅 이름
        if(_nameLb != null)
        _nameLb.text = gsData.GetString(heroInfo.name);

        // 레벨
        if (_levelLb != null)
        _levelLb.text = unit._heroSlot.Level.ToString();

        // 성급
        int heroGrade = unit._heroSlot.Grade;
        // Grade and enchant show only when above zero: at zero the grade root is hidden and both
        // labels are emptied.
        if (_gradeRoot != null)
            _gradeRoot.SetActive((heroGrade > 0));
        if (_gradeLb != null)
            _gradeLb.text = heroGrade > 0 ? heroGrade.ToString() : string.Empty;

        // 강화
        int heroEnchant = unit._heroSlot.EnchantLevel;
        if (_enchantLb != null)
            _enchantLb.text = heroEnchant > 0 ? heroEnchant.ToString() : string.Empty;

        // HP 텍스트
        if(_hpLb != null)
        _hpLb.text = string.Format("{0}/{1}", StringUtil.NumberText((int)hp), StringUtil.NumberText((int)maxHp));

        // HP 슬라이더
        if (_hpSlider != null)
        {
            _hpSlider.value = hp / maxHp;

            UISprite fgSp = _hpSlider.foregroundWidget as UISprite;
            fgSp.spriteName = unit.GetIsEnemy() == false ? "ui_hp_user" : "ui_hp_enemy";
        }

        // 상태이상
        if (_stateLb != null)
        _stateLb.text = unit._stageMgr.state == UnitStateId.DEAD ? StringUtil.GetString("Death") : string.Empty;

        if(_attribute != null)
        _attribute.spriteName = unit._heroSlot.GetUnitTypeIcon(false);

        if (_battleType != null)
        _battleType.spriteName = unit._heroSlot.GetBattleTypeIcon();

        //
        // 영웅 초상화
        //
        UIUtils.SetHeroFace(_heroSp, heroInfo.image_face1);

        // 물리 공격력 - 각 능력치 (+강화수치)
        if (_state_p_atk_Lb != null)
        {
            // Each bonus is the slot's stat plus the unit's GetX(true) value minus the slot's
            // hero-only stat. With 150, 20 and 130, the label shows physicalAttack followed by
            // (+40). The five stats below follow the same pattern.
            int p_atk_raise = unit._heroSlot.PhysicalDamage
                            + unit._unitVars.GetPhysicalAttack(true)
                            - unit._heroSlot.PhysicalDamage_Hero;

            _state_p_atk_Lb.text = GetAbilityString(unit._unitVars.physicalAttack, p_atk_raise);
        }

        // 물리 방어력
        if (_state_p_def_Lb != null)
        {
            int p_def_raise = unit._heroSlot.PhysicalDefense
                            + unit._unitVars.GetPhysicalDefense(true)
                            - unit._heroSlot.PhysicalDefense_Hero;

            _state_p_def_Lb.text = GetAbilityString(unit._unitVars.phsycialDefense, p_def_raise);
        }

        // 마법 공격력
        if (_state_s_atk_Lb != null)
        {
            int s_atk_raise = unit._heroSlot.SkillDamage
                            + unit._unitVars.GetMagicalAttack(true)
                            - unit._heroSlot.SkillDamage_Hero;

            _state_s_atk_Lb.text = GetAbilityString(unit._unitVars.magicalAttack, s_atk_raise);
        }

        // 마법 방어력
        if (_state_s_def_Lb != null)
        {
            int s_def_raise = unit._heroSlot.SkillDefense
                            + unit._unitVars.GetMagicalDefense(true)
                            - unit._heroSlot.SkillDefense_Hero;

            _state_s_def_Lb.text = GetAbilityString(unit._unitVars.magicalDefense, s_def_raise);
        }

        // 치명타 확률
        if (_state_critical_Lb != null)
        {
            int critical_raise = unit._heroSlot.Critical
                               + unit._unitVars.GetCritical(true)
                               - unit._heroSlot.Critical_Hero;

            _state_critical_Lb.text = GetAbilityString(unit._unitVars.critical, critical_raise);
        }

        // 회피 확률
        if (_state_avoid_Lb != null)
        {
            int avoid_raise = unit._heroSlot.Evade
                            + unit._unitVars.GetAvoid(true)
                            - unit._heroSlot.Evade_Hero;

            _state_avoid_Lb.text = GetAbilityString(unit._unitVars.avoid, avoid_raise);
        }

        //
        // 스킬 1~4
        //
        SetSkillInfoUI(_skillInfoUIList[0], 0, BattleCommonDefine.SKILL_SLOT_4);
        // Together with the call above, list positions 0 to 3 show skill slots 4, 0, 5 and 1 in
        // that order. _skillInfoUIList therefore needs at least four entries.
        SetSkillInfoUI(_skillInfoUIList[1], 1, BattleCommonDefine.SKILL_SLOT_0);
        SetSkillInfoUI(_skillInfoUIList[2], 2, BattleCommonDefine.SKILL_SLOT_5);
        SetSkillInfoUI(_skillInfoUIList[3], 3, BattleCommonDefine.SKILL_SLOT_1);

        //
        // 버프 아이콘 판넬
        // 
        _buffIconPanel.SetUnit(_unit);

        //
        // 영웅 사거리 UI
        // 
        _range.refresh(unit._heroSlot);

        //
        // 영웅 상세정보 판넬 탭
        // 
        _tab.OnClickDetailInfoTab();
    }

    void SetSkillInfoUI(SkillInfoUI skillInfoUI, int index, int skillSlotIndex)
    {
        // The blind text is hidden first and shown again only for a missing skill or an unmet
        // grade.
        skillInfoUI._blindTextLb.gameObject.SetActive(false);

        SkillInfo skillInfo = _unit._unitVars.GetSkillInfo(skillSlotIndex);

        if (skillInfo == null)
        {
            // This fallback indexes the hero's Skills list by UI position, not by slot index. An
            // empty entry gives index -1, and the DB lookup for that index decides whether
            // anything shows.
            SkillSlot skillSlot = _unit._heroSlot.Skills[index];

            int skillIndex = -1;

            if (skillSlot != null)
                skillIndex = skillSlot.SkillIndex;

            SkillInfo data = DbManager.Instance._data_skill.GetData(skillIndex);

            skillInfo = data;

            if (skillInfo == null)
            {
                // With no skill from either source, every part of the entry is hidden and only the
                // Skill_None2 text shows.
                skillInfoUI._skillNameLb.gameObject.SetActive(false);
                skillInfoUI._skillDescLb.gameObject.SetActive(false);
                skillInfoUI._skillTypeLb.gameObject.SetActive(false);
                skillInfoUI._skillIconSp.gameObject.SetActive(false);

                if(skillInfoUI._skillStatusIcon != null)
                    skillInfoUI._skillStatusIcon.gameObject.SetActive(false);

                skillInfoUI._blindTextLb.gameObject.SetActive(true);

                skillInfoUI._blindTextLb.text = StringUtil.GetString("Skill_None2");

                return;
            }
        }

        int skillLevel = _unit._unitVars.GetSkillLevel(skillSlotIndex);

        // 성급이 안됐으면
        if (_unit._unitVars.GradeNotEnoughForSkill(skillInfo) == true)
        {
            // The grade notice is shown over the entry, but the name, description and type below
            // are still filled in.
            skillInfoUI._blindTextLb.gameObject.SetActive(true);
            skillInfoUI._blindTextLb.text = StringUtil.GetString("Hero_RequireGrade", skillInfo.Grade_Learn.ToString());
        }

        GameData_String gsData = DbManager.Instance._data_String;

        // Uses the same linear level scaling as the tooltip panel.
        int lv12value = skillInfo.Tooltip_Value1 + (skillInfo.Tooltip_Value1_Level * skillLevel);
        int lv34value = skillInfo.Tooltip_Value2 + (skillInfo.Tooltip_Value2_Level * skillLevel);

        string skillDescString = gsData.GetString(skillInfo.Desc, StringUtil.NumberText(skillInfo.phaseDuration),
                                                                  StringUtil.NumberText(lv12value),
                                                                  StringUtil.NumberText(lv34value));

        skillInfoUI._skillNameLb.gameObject.SetActive(true);
        skillInfoUI._skillNameLb.text = string.Format("Lv.{0} {1}", skillLevel, gsData.GetString(skillInfo.name));
        
        skillInfoUI._skillDescLb.gameObject.SetActive(true);
        skillInfoUI._skillDescLb.text = skillDescString;
        
        skillInfoUI._skillTypeLb.gameObject.SetActive(true);

        // PASSIVE
        if (skillInfo.type == SkillType.PASSIVE)
        {
            // Passive skills show a bracketed Passive tag and their icon. Attack and active-buff
            // skills instead show unlock phase and cooldown through Skill_TurnInfo, plus the live
            // status icon.
            skillInfoUI._skillTypeLb.text = string.Format("({0})", StringUtil.GetString("Skill_Passive"));

            skillInfoUI._skillIconSp.gameObject.SetActive(true);
            skillInfoUI._skillIconSp.spriteName = skillInfo.icon;
        }

        // ACTIVE
        else if (skillInfo.type == SkillType.ATTACK ||
                 skillInfo.type == SkillType.ACTIVE_BUFF)
        {
            skillInfoUI._skillTypeLb.text = StringUtil.GetString("Skill_TurnInfo", skillInfo.Phase_Unlock.ToString(),
                                                                                   skillInfo.Cooldown.ToString());

            // Here the status icon is used without a null check, so entries that can hold an
            // active skill need one assigned.
            skillInfoUI._skillStatusIcon.gameObject.SetActive(true);
            skillInfoUI._skillStatusIcon.SetSkillInfo(_unit, skillInfo, skillSlotIndex);
        }
    }

    public override void OnClose()
    {
        // The flag is cleared before base OnClose raises the input-closing flag and the panel
        // hides.
        _wasHeroDetailInfoPanel_Opened = false;

        base.OnClose();
        SetActive(false);
    }

    public void OnClick()
    {
        SoundManager.Instance.PlayEffectSound("CommonButton");

        OnClose();
    }

    public override void UpdateUI()
    {
        if (gameObject.activeSelf == false)
            return;

        // Status icons are optional per entry; null ones are skipped.
        foreach (SkillInfoUI skillInfoUI in _skillInfoUIList)
        {
            if (skillInfoUI._skillStatusIcon != null)
                skillInfoUI._skillStatusIcon.UpdateUI();
        }

        _buffIconPanel.UpdateUI();
    }
}
#endregion

#region 전투 도움말: 패배
public class LoseHelpUI : BattlePopUpPanel
{
    public GameObject[] PageList;

    public override void Init(BattleUI battleUI, BUIElementArgs args = null)
    {
        base.Init(battleUI, args);

        // All pages start hidden; each OpenUI turns on one through SetRandomPage.
        foreach (GameObject page in PageList)
        {
            page.SetActive(false);
        }
    }

    void SetRandomPage()
    {
        int level = ns.Single<GameInfo>.Instance.User.Level;
        // The page comes from a random table entry for the player's level. If there is no entry,
        // no page is turned on but the panel still opens.
        LoseHelpInfo helpInfo = DbManager.Instance._data_LoseHelp.GetRandomInfo(level);
        if (helpInfo == null) return;

        // Page_Number counts from 1, so page 1 shows PageList[0].
        PageList[helpInfo.Page_Number - 1].SetActive(true);
    }

    public void OpenUI()
    {
        SetRandomPage();

        Toggle(true);
    }

    public override void OnClose()
    {
        base.OnClose();
        SetActive(false);
    }

    public void OnClick()
    {
        SoundManager.Instance.PlayEffectSound("CommonButton");

        OnClose();
    }
}
#endregion

#region 상세 정보 판넬 탭

public class HeroDetailInfoPanelTab : MonoBehaviour
{
    public List<GameObject> _tabPages = new List<GameObject>();

    enum eTab
    {
        /// <summary>
        /// The values double as indexes into _tabPages: 0 is detail info and 1 is range info.
        /// </summary>
        DetailInfo,
        RangeInfo
    }

    public void OnClickDetailInfoTab()
    {
        setTab(eTab.DetailInfo);
    }

    public void OnClickRangeInfoTab()
    {
        setTab(eTab.RangeInfo);
    }

    // (한) 특정 탭(탭 패널)을 보여주고 다른 나머지 탭들(탭 패널들)을 안 보여줌
    // (배열 탭 순서 == eTab 값)
    void setTab(eTab tab)
    {
        _tabPages.ForEach(x => x.SetActive(false));
        _tabPages[(int)tab].SetActive(true);
    }
}

#endregion

#region 미션 패널
public class MissionInfoPanel : BattlePopUpPanel
{
    public UILabel _popUpTitleLb;
    public UILabel _missionTitleLb;
    public UILabel _missionClearLb;
    public UILabel _subMissionTitleLb;
    public UILabel _subMissionClearLb;
    public ItemRewardUI _rewardUI;

    public override void PreInit(BattleUI battleUI, BattleUI_ID uiId, BUIElementArgs args = null)
    {
        base.PreInit(battleUI, uiId, args);
    }

    public void Open()
    {
        // Needs an adventure-battle init: battleInit is as-cast to
        // scBattle_InitFromAdventureBattle, and its dungeonInfo is read below.
        SetActive(true);

        scBattle_InitFromAdventureBattle battleDungeonScene = GameManager.Instance._battleScene.battleInit as scBattle_InitFromAdventureBattle;
        scBattleInfo battleInfo = GameManager.Instance._battleScene._battleSceneInfo;

        string popUpTitleString = StringUtil.GetString("Pop_BattleMission_Tatle");
        // Each title is written only when the string table returns text; an empty lookup keeps the
        // text already in the label.
        if (string.IsNullOrEmpty(popUpTitleString) == false)
        {
            _popUpTitleLb.text = popUpTitleString;
        }

        string missionTitleString = StringUtil.GetString("Pop_BattleMission_Clear");
        if (string.IsNullOrEmpty(missionTitleString) == false)
        {
            _missionTitleLb.text = missionTitleString;
        }

        string subMissionTitleString = StringUtil.GetString("Pop_BattleMission_Sub");
        if (string.IsNullOrEmpty(subMissionTitleString) == false)
        {
            _subMissionTitleLb.text = subMissionTitleString;
        }

        // The main mission is looked up by the battle's end condition and formatted with its
        // target value.
        ClearMissionTableInfo mainMission = DbManager.Instance._data_ClearMissionTable.GetData(battleInfo._endCondition);

        if (mainMission != null)
        {
            string mainMissionString = StringUtil.GetString(mainMission.name, battleInfo._endCondition_value.ToString());
            if (string.IsNullOrEmpty(mainMissionString) == false)
            {
                _missionClearLb.text = mainMissionString;
            }
        }

        // 서브 미션 판넬은 채우지 않기.
        if (battleDungeonScene.dungeonInfo.Sub_Mission == 0)
        {
            _subMissionTitleLb.enabled = false;
            _subMissionClearLb.enabled = false;
            _rewardUI.gameObject.SetActive(false);
        }
        else
        {
            // A non-zero Sub_Mission is cast to BattleEndCondition, looked up in the same table as
            // the main mission, and formatted with Sub_Value.
            ClearMissionTableInfo subMission = DbManager.Instance._data_ClearMissionTable.GetData((BattleEndCondition)battleDungeonScene.dungeonInfo.Sub_Mission);

            if (subMission != null)
            {
                string subMissionString = StringUtil.GetString(subMission.name, battleDungeonScene.dungeonInfo.Sub_Value.ToString());
                if (string.IsNullOrEmpty(subMissionString) == false)
                {
                    _subMissionClearLb.text = subMissionString;
                }

                ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(battleDungeonScene.dungeonInfo.Sub_Reward_Index);

                if (itemInfo != null)
                {
                    // The reward gets its item index and count. The slot color is applied only
                    // when a slot sprite is assigned.
                    _rewardUI._itemIndex = battleDungeonScene.dungeonInfo.Sub_Reward_Index;
                    _rewardUI._itemCountLb.text = battleDungeonScene.dungeonInfo.Sub_Reward_Value.ToString();

                    if (_rewardUI._slotSp != null)
                    {
                        _rewardUI._slotSp.color = ItemSlotUtil.GetSlotColor(itemInfo);
                    }

                    // The icon is set only when the item sprite's atlas holds that name; otherwise
                    // the previous sprite stays.
                    UISpriteData atlasSprData = _rewardUI._itemSp.atlas.GetSprite(itemInfo.icon_resouce);

                    if (atlasSprData != null)
                    {
                        _rewardUI._itemSp.spriteName = itemInfo.icon_resouce;
                    }
                }
            }
        }
    }

    public void OnClick()
    {
        SoundManager.Instance.PlayEffectSound("CommonButton");

        OnClose();
    }

    public override void OnClose()
    {
        base.OnClose();
        SetActive(false);
    }
}
#endregion
