/*
 * Idle state for an AI-controlled unit. On entry it does nothing further if the args ask it to, or
 * if the unit is not the one TurnManager reports as controlled. Otherwise it either moves the
 * unit's state machine to THINK or ends the turn, depending on the entry args and the stage
 * manager's action flag.
 */
using UnityEngine;

public class AIUnitState_Idle : UnitState_Idle
{
    public AIUnitState_Idle()
    {
    }

    public override void OnEnter(UnitStateArgs args = null)
    {
        base.OnEnter(args);
        bool isDoNothing = false;
        UnitStateArgs_Idle idleArgs = args as UnitStateArgs_Idle;
        if (idleArgs != null)
        {
            isDoNothing = idleArgs._doNothing;
        }
        Unit controlledUnit = TurnManager.Instance.GetControlledUnit();
        if (controlledUnit == null || !controlledUnit.Equals(_unit) || isDoNothing)
        {
            return;
        }
        WaitOnEnter(args);
    }

    void WaitOnEnter(UnitStateArgs args)
    {
        // The checks run in order, so an initialized controller wins over an end-turn request.
        // Plain UnitStateArgs_Idle fail this cast, so for them only the _actionFinished flag
        // decides.
        AIUnitStateArgs_Idle idleArgs = args as AIUnitStateArgs_Idle;
        if (idleArgs != null && idleArgs._controllerInitialized)
        {
            _stageMgr.ChangeState(UnitStateId.THINK, null, null);
        }
        else if (idleArgs != null && idleArgs._endTurn)
        {
            TurnManager.Instance.EndTurn(false, false);
        }
        else if (_stageMgr._actionFinished == false)
        {
            _stageMgr.ChangeState(UnitStateId.THINK, null, null);
        }
        else
        {
            TurnManager.Instance.EndTurn(false, false);
        }
    }

    public override void OnExit()
    {
        base.OnExit();
    }
}

public class AIUnitStateArgs_Idle : UnitStateArgs_Idle
{
    public AIUnitStateArgs_Idle(bool controllerInitialized = false, bool endTurn = false, bool doNothing = false) : base(controllerInitialized, endTurn, doNothing)
    {

    }
}
