/*
 * Base for projectile state components. Init links a state to its manager, id and projectile.
 * Entering or leaving a state switches the component on or off, so only the active state's Update
 * runs.
 */
using UnityEngine;

public class ProjectileState : MonoBehaviour
{
    protected ProjectileStateManager _stateMgr;
    protected ProjectileStateId _stateId;
    protected Projectile _projectile;

    public void Init(ProjectileStateManager stateMgr, ProjectileStateId stateId,
                     Projectile projectile)
    {
        _stateMgr = stateMgr;
        _stateId = stateId;
        _projectile = projectile;
    }

    public virtual void OnEnter()
    {
        enabled = true;      
    }

    public virtual void OnExit()
    {
        enabled = false;
    }

    void OnEnable()
    {
    }
}
