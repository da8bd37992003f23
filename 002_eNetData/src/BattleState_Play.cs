/*
 * Battle state for normal play; entering and leaving only run the base BattleState behaviour.
 */
using UnityEngine;

public class BattleState_Play : BattleState
{
    public BattleState_Play() : base() { }

    public override void OnEnter(BattleStateArgs args = null)
    {
        base.OnEnter(args);
    }

    public override void OnExit()
    {

        base.OnExit();
   }
}
