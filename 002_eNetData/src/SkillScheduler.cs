/*
 * Creates one child skill object for each filled skill slot of a unit and keeps them in a
 * slot-indexed list. Init must run first, because it sizes the list to every slot with nulls so
 * that empty slots stay null.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;


/// <summary>
/// Unit의 Skill을 관리한다.
/// </summary>
public class SkillScheduler : MonoBehaviour
{
    [SerializeField]
    private List<SkillComponent> _skillList;
    private Unit _unit;

    public void Init(Unit unit)
    {
        _unit = unit;
        _skillList = new List<SkillComponent>();
        // Indexing by slot number below assumes the slot constants start at zero and are
        // consecutive.
        for (int i = BattleCommonDefine.SKILL_SLOT_0; i <= BattleCommonDefine.SKILL_SLOT_5; i++)
        {
            _skillList.Add(null);
        }

        for (int i = BattleCommonDefine.SKILL_SLOT_0; i <= BattleCommonDefine.SKILL_SLOT_5; i++)
        {
            SkillInfo skillInfo = unit._unitVars.GetSkillInfo(i);
            if (skillInfo != null)
            {
                InitSkillObject(skillInfo, i);
            }
        }
    }

    /// <summary>
    /// Each skill gets its own child GameObject named after the skill, parented under this
    /// scheduler.
    /// </summary>
    private void InitSkillObject(SkillInfo skillInfo, int skillSlotIndex)
    {
        SkillComponent newSkillComp = null;
        GameObject skillObject = new GameObject(skillInfo.name);
        skillObject.transform.parent = gameObject.transform;
        newSkillComp = skillObject.AddComponent<SkillComponent>();
        newSkillComp.Init(skillInfo, skillSlotIndex, _unit);
        _skillList[skillSlotIndex] = newSkillComp;
    }

    /// <summary>
    /// There is no bounds check: an index outside the list throws, and an empty slot returns null.
    /// </summary>
    public SkillComponent GetSkillComp(int skillSlotIndex)
    {
        return _skillList[skillSlotIndex];
    }

    /// <summary>
    /// Returns INVALID for an out-of-range index or an empty slot instead of throwing.
    /// </summary>
    public SkillStateId GetSkillState(int skillSlotIndex)
    {
        SkillStateId state = SkillStateId.INVALID;
        if (0 <= skillSlotIndex && skillSlotIndex < _skillList.Count)
        {
            SkillComponent comp = null; 
            comp = _skillList[skillSlotIndex];
            if( comp != null )
            {
                state = _skillList[skillSlotIndex]._stateMgr.state;
            }
        }

        return state;
    }
}
