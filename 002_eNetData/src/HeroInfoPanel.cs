/*
 * Defines the base for battle info panels and the hero panel shown for a selected unit.
 * BaseInfoPanel.SetInfo only activates the panel. HeroInfoPanel.SetInfo calls it, remembers the
 * unit, and fills the portrait, class icon, name, attack, HP text and slider, level, and the slot
 * 0 skill with its status icon. Hovering opens the target skill panel for the stored unit's slot 0
 * skill, and leaving hides it, so SetInfo must run before any hover.
 */
using UnityEngine;

public class BaseInfoPanel : BattleUI_Element
{
    const int HERO  = 0;
    const int TILE  = 2;
    const int SKILL = 2;

    public BaseInfoPanel()
    {

    }

    public virtual void SetInfo(BattleObject battleObj)
    {
        this.SetActive(true);
    }
}

public class HeroInfoPanel : BaseInfoPanel
{
    public UISprite _heroSp;
    public UILabel _heroNameLb;
    public UISprite _jobSp;

    public UILabel _hpLb;
    public UILabel _atkLb;
    public UILabel _levelLb;

    public UISlider _hpSlider;
    public UISprite _hpSliderForeground;

    public SkillStatusIcon _skillStatusIcon;
    public UILabel _skillNameLb;
    public UILabel _skillDescLb;

    Unit _unit;

    public override void Init(BattleUI battleUI, BUIElementArgs args = null)
    {
        base.Init(battleUI, args);

        _skillStatusIcon.Init(_battleUI);

        return;
    }

    public override void SetInfo(BattleObject battleObj)
    {
        base.SetInfo(battleObj);

        // The argument must be a Unit: the as-cast yields null for anything else, and the
        // following lines read through it.
        Unit unit = battleObj as Unit;
        _unit = unit;

        UnitVars unitVars = unit._unitVars;
        HeroInfo heroInfo = unitVars.GetHeroInfo();
        UnitTypeInfo unitTypeInfo = DbManager.Instance._data_UnitType.GetUnitTypeInfo(heroInfo.unit_type);

        _jobSp.spriteName = unitTypeInfo.icon;
        UIUtils.SetHeroFace(_heroSp, heroInfo.image_face1);

        _heroNameLb.text = StringUtil.GetString(heroInfo.name);
        _atkLb.text = unitVars.physicalAttack.ToString();
        _hpLb.text = string.Format("{0} / {1}", unitVars.hp.ToString(), unitVars.maxHp.ToString());

        // A hero slot level above zero wins; otherwise the hero table's base level is shown.
        if (_unit._heroSlot.Level > 0)
            _levelLb.text = _unit._heroSlot.Level.ToString();
        else
            _levelLb.text = heroInfo.level.ToString();

        // 체력 슬라이더 갱신
        if (unitVars.maxHp > 0)
            _hpSlider.value = (float)((float)unitVars.hp / (float)unitVars.maxHp);
        else
            _hpSlider.value = 0;

        // Own units get the ui_hp_user bar sprite; enemies get ui_hp_enemy.
        if (unit.GetIsEnemy() == false)
            _hpSliderForeground.spriteName = "ui_hp_user";
        else if (unit.GetIsEnemy() == true)
            _hpSliderForeground.spriteName = "ui_hp_enemy";

        SkillInfo skillinfo = unit._unitVars.GetSkillInfo(BattleCommonDefine.SKILL_SLOT_0);

        // 스킬 상태 아이콘
        _skillStatusIcon.SetSkillInfo(unit, skillinfo, BattleCommonDefine.SKILL_SLOT_0);

        string skillName = string.Empty;
        string skillDesc = string.Empty;

        // An empty localized name or description falls back to the BattleParam placeholders. A
        // missing skill shows the Skill_None string with an empty description.
        if (skillinfo != null)
        {
            skillName = StringUtil.GetString(skillinfo.name);
            skillDesc = StringUtil.GetString(skillinfo.Desc);

            if (string.IsNullOrEmpty(skillName))
                skillName = BattleParam.Inst._etc._skillNameDummy;

            if (string.IsNullOrEmpty(skillDesc))
                skillDesc = BattleParam.Inst._etc._skillDescDummy;
        }
        else
        {
            skillName = StringUtil.GetString("Skill_None");
            skillDesc = string.Empty;
        }

        _skillNameLb.text = skillName;
        _skillDescLb.text = skillDesc;

    }

    public override void UpdateUI()
    {
        // An inactive panel skips the status icon refresh.
        if (gameObject.activeSelf == false)
            return;

        _skillStatusIcon.UpdateUI();
    }

    #region On UI

    public override void OnMouseOver_BattleUI(object sender)
    {
        base.OnMouseOver_BattleUI(sender);

        SkillInfoPanel skillInfoPanel = _battleUI.GetUI(BattleUI_ID.SKILL_INFO_PANEL_FOR_TARGET) as SkillInfoPanel;
        SkillInfo skillInfo = _unit._unitVars.GetSkillInfo(BattleCommonDefine.SKILL_SLOT_0);

        // Only slot 0 is shown, matching SetInfo. A null skill leaves the target panel as it was.
        if (skillInfo != null)
            skillInfoPanel.SetSkillInfo(_unit, skillInfo, BattleCommonDefine.SKILL_SLOT_0);
    }

    public override void OnMouseOut_BattleUI(object sender)
    {
        SkillInfoPanel skillInfoPanel = _battleUI.GetUI(BattleUI_ID.SKILL_INFO_PANEL_FOR_TARGET) as SkillInfoPanel;
        skillInfoPanel.SetActive(false);
    }

    #endregion
}
