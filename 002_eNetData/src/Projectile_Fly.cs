/*
 * Default flying state. OnEnter starts the arc coroutine for high-angle launches and shows the
 * model. Update then calls UpdateFly on every enabled frame; it moves direct shots, aims Rigidbody
 * shots along their velocity, and switches to HIT on collision. Subclasses replace UpdateFly
 * entirely.
 */
using UnityEngine;

public class Projectile_Fly : ProjectileState {
   
    public override void OnEnter()
    {
        base.OnEnter();
        if (_projectile._launchtype == LaunchType.HighAngle)
        {
            StartCoroutine(_projectile._controller.calculateHighAngle2(_projectile._targetPos));
        }

        if (_projectile._projectileModelObj != null)
            _projectile._projectileModelObj.SetActive(true);
    }

	private void Update()
    {
        UpdateFly();
    }

    public virtual void UpdateFly()
    {
        
        if (_projectile._launchtype == LaunchType.Direct)
        {
            _projectile._controller.MoveToDirection(_projectile._targetPos);
        }
        else if (_projectile._launchtype == LaunchType.HighAngle && _projectile.gameObject.GetComponent<Rigidbody>() != null)
        {
            // Only a projectile given a Rigidbody, as calculateHighAngle does, takes this branch;
            // the coroutine path has no Rigidbody and aims itself.
            _projectile.cachedTransform.forward = _projectile.gameObject.GetComponent<Rigidbody>().velocity;
            NSDebug.Log(_projectile.gameObject.GetComponent<Rigidbody>().velocity.ToString(), LogCat.PROJECTILE_TEST);
        }


        //CHECK COLLISION
        if (_projectile.CheckCollision())
        {
            _projectile._controller.ResetMoveLerpValue();
            _stateMgr.ChangeState(ProjectileStateId.HIT);
        }
    }
 

    public override void OnExit()
    {
        base.OnExit();
    }
}
