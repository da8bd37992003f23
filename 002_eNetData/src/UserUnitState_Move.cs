/*
 * When the move state is left, tells the control UI to get ready to attack, then runs the base
 * exit.
 */
using UnityEngine;

public class UserUnitState_Move : UnitState_Move
{
    public override void OnEnter(UnitStateArgs args = null)
    {
        base.OnEnter(args);
    }

    public override void OnExit()
    {
        // 이동 동작 중지시 AUTO 버튼 ON
        ControlUI conUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
        conUI.ReadyToAttack();

        base.OnExit();
    }
}
