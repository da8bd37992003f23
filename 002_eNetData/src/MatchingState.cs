/*
 * Base for matching states: Init stores the owning manager, and OnEnter stores the state arguments
 * for subclasses.
 */
using UnityEngine;

public class MatchingState : MonoBehaviour
{
    protected MatchingStateManager _stateMgr;
    protected MatchingStateArgs _args;

    public virtual void Init(MatchingStateManager stateMgr, MatchingStateId stateId)
    {
        _stateMgr = stateMgr;
    }

    public virtual void OnEnter(MatchingStateArgs args)
    {
        _args = args;
    }

    public virtual void OnExit()
    {
    }
}
