/*
 * Marks a skill as fired and immediately hands it over to the cooldown state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 스킬이 발동한 상태
/// Active 타입일 때만 진입한다.
/// </summary>
public class SkillState_Activated : SkillState
{
    /// <summary>
    /// Changing state here exits this state and enters COOL_TIME before this call returns, so the
    /// activated state never stays current.
    /// </summary>
    public override void OnEnter(SkillStateArgs args = null)
    {
        base.OnEnter(args);
        _stateMgr.ChangeState(SkillStateId.COOL_TIME);
    }

    public override void OnExit(SkillStateArgs args = null)
    {
        base.OnExit(args);
    }
}

public class SkillStateArgs_Activated : SkillStateArgs
{
    public List<Unit> _targetList;
    public SkillStateArgs_Activated(List<Unit> targetList)
    {
        _targetList = targetList;
    }
}
