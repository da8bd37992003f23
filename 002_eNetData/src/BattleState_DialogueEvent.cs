/*
 * Adds nothing beyond the base state's enabling on enter and disabling on exit.
 */
using UnityEngine;

public class BattleState_DialogueEvent : BattleState
{
    public override void OnEnter(BattleStateArgs args = null)
    {
        base.OnEnter(args);
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}
