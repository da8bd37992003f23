/*
 * Base class for battle states. The manager calls Init once with the state's id. OnEnter then
 * enables the component and keeps the args for subclasses, and OnExit disables it, so a state gets
 * per-frame updates only while it is active.
 */
using UnityEngine;

public class BattleStateArgs
{
}

public class BattleState : MonoBehaviour
{
    protected BattleStateManager _stageMgr;
    protected BattleStateId _stateId;
    protected BattleStateArgs _args;

    public void Init(BattleStateManager stageMgr, BattleStateId stateId)
    {
        _stageMgr = stageMgr;
        _stateId = stateId;
    }

    public virtual void OnEnter(BattleStateArgs args = null)
    {
        enabled = true;

        _args = args;

        NSDebug.Log("battleState [OnEnter] : " + _stateId.ToString(), LogCat.BATTLE_STATE_TEST);
    }

    public virtual void OnExit()
    {
        NSDebug.Log("battleState [OnExit] : " + _stateId.ToString(), LogCat.BATTLE_STATE_TEST);

        enabled = false;
    }
}
