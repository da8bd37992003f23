/*
 * Adds nothing to the base state: entering enables the component and stores the arguments, and
 * exiting disables it.
 */
using UnityEngine;

/// <summary>
/// 스킬 준비 상태
/// </summary>
public class SkillState_Ready : SkillState
{
    public override void OnEnter(SkillStateArgs args = null)
    {
        base.OnEnter(args);
    }

    public override void OnExit(SkillStateArgs args = null)
    {
        base.OnExit(args);
    }
}
