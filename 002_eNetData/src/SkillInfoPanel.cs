/*
 * Fills the skill tooltip panel for one unit's skill slot: level-prefixed name, description,
 * unlock phase and cooldown. The panel is activated before the null check, so a null skill shows
 * it with whatever text it already held.
 */
using UnityEngine;

public class SkillInfoPanel : BaseInfoPanel
{
    public UISprite _skillSp;
    public UILabel _skillNameLb;
    public UILabel _explanationLb;
    public UILabel _unlockPhaseCntLb;
    public UILabel _cooltimePhaseCntLb;

    public Vector3[] _posList;

    public void SetSkillInfo(Unit unit, SkillInfo skillInfo, int skillSlotIndex)
    {
        this.SetActive(true);

        if (skillInfo == null)
            return;

        int skillLevel = unit._unitVars.GetSkillLevel(skillSlotIndex);

        // Each tooltip value grows linearly with skill level; for example, base 10 plus 2 per
        // level at level 3 gives 16. The description string gets the phase duration and these two
        // values as its three format arguments.
        int lv12value = skillInfo.Tooltip_Value1 + (skillInfo.Tooltip_Value1_Level * skillLevel);
        int lv34value = skillInfo.Tooltip_Value2 + (skillInfo.Tooltip_Value2_Level * skillLevel);

        string skillNameString = StringUtil.GetString(skillInfo.name);
        string explanationString = StringUtil.GetString(skillInfo.Desc, StringUtil.NumberText(skillInfo.phaseDuration),
                                                                        StringUtil.NumberText(lv12value),
                                                                        StringUtil.NumberText(lv34value));

        // The name falls back from the localized string, to nameKor, and then to the BattleParam
        // placeholder.
        if (string.IsNullOrEmpty(skillNameString))
        {
            skillNameString = skillInfo.nameKor;

            if (string.IsNullOrEmpty(skillNameString))
                skillNameString = BattleParam.Inst._etc._skillNameDummy;
        }

        if (string.IsNullOrEmpty(explanationString))
            explanationString = BattleParam.Inst._etc._skillDescDummy;


        _skillNameLb.text = string.Format("Lv.{0} {1}", skillLevel, skillNameString);
        _explanationLb.text = explanationString;
        _unlockPhaseCntLb.text = skillInfo.Phase_Unlock.ToString();
        _cooltimePhaseCntLb.text = skillInfo.Cooldown.ToString();
    }
}
