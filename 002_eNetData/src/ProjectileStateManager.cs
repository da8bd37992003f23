/*
 * Creates one component per projectile state on the projectile's GameObject and switches between
 * them. Init builds the FIRE, HIT and FLY components, choosing the FLY class from the projectile's
 * type and fly type, and then enters FIRE. ChangeState exits the old component and enters the new
 * one. States call it from their own OnEnter or Update, so calls can nest.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileStateManager : MonoBehaviour
{
    protected Projectile _projectile;
    List<ProjectileState> _stateCompList; // index is State Id.

    [SerializeField]
    ProjectileStateId _state;
    public ProjectileStateId state
    {
        get { return _state; }
        private set { _state = value; }
    }

    public void Init(Projectile projectile)
    {
        _projectile = projectile;
        _state = ProjectileStateId.INVALID;
        CreateStateComponents();
        ChangeState(ProjectileStateId.FIRE);
    }

    void CreateStateComponents()
    {
        ProjectileState state = null;
        _stateCompList = new List<ProjectileState>();
        // The loop covers ids 0 to 2, so FIRE, HIT and FLY must fall in that range for each to get
        // a component.
        for (int i = 0; i < 3; ++i)
        {
            switch ((ProjectileStateId)i)
            {
                case ProjectileStateId.FIRE:
                    state = gameObject.AddComponent<Projectile_Fire>();
                    
                    break;

                case ProjectileStateId.HIT:
                    state = gameObject.AddComponent<Projectile_Hit>();
                    break;
                case ProjectileStateId.FLY:
                    if (_projectile is Projectile_InvisibleCollision)
                    {
                        Projectile_InvisibleCollision invProj = _projectile as Projectile_InvisibleCollision;

                        if (invProj._flyType == Proj_Inv_Col_FlyType.LINEAR)
                            state = gameObject.AddComponent<ProjectileInvCol_Fly_Linear>();
                        else if (invProj._flyType == Proj_Inv_Col_FlyType.TURN_AROUND)
                            state = gameObject.AddComponent<ProjectileInvCol_Fly_TurnAround>();
                    }
                    else
                    {
                        state = gameObject.AddComponent<Projectile_Fly>();
                    }
                    break;
            }

            _stateCompList.Add(state);
            // Disabled right after creation so that no state's Update runs before the state is
            // entered.
            state.enabled = false;
            state.Init(this, (ProjectileStateId)i, _projectile);  //index parameter is same to state Id.
        }
    }

    public void ChangeState(ProjectileStateId stateId)
    {
        ProjectileStateId oldStateId = _state;
        // _state is updated before OnEnter so that a nested call works. Entering FIRE calls
        // ChangeState(FLY), which sees FIRE as the old state, exits it and enters FLY before the
        // outer call returns.
        _state = stateId;

        ProjectileState oldState = null;
        // Only ids from zero upward index the list, so the first call from Init, whose old id is
        // INVALID, exits nothing provided INVALID is negative.
        if (oldStateId >= 0)
        {
            oldState = _stateCompList[(int)oldStateId];
            oldState.OnExit();
        }

        ProjectileState newState = _stateCompList[(int)_state];
        newState.OnEnter();
    }
}
