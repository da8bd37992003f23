/*
 * Fly state for TURN_AROUND invisible-collision projectiles. OnEnter starts a coroutine that waits
 * _flyStartTime seconds and then enables the collider so trigger hits can begin. It then spins the
 * projectile about Y until 400 degrees have turned, notifies the owner's attack state and destroys
 * the projectile. UpdateFly is empty, so nothing moves or polls for collisions per frame.
 */
using System.Collections;
using UnityEngine;

public class ProjectileInvCol_Fly_TurnAround : Projectile_Fly
{
	public override void OnEnter()
    {
        base.OnEnter();        
        StartCoroutine(UpdateTurnAround());
	}
	
	IEnumerator UpdateTurnAround()
    {
        Projectile_InvisibleCollision prjInvCol = _projectile as Projectile_InvisibleCollision;
        yield return new WaitForSeconds(prjInvCol._flyStartTime);
		
		_projectile.GetComponent<Collider>().enabled	= true;
		
		
		Vector3	newRot	= new Vector3(0.0f, 0.0f, 0.0f);
		float	delta		= 0.0f;
		float	totalAngle	= 0.0f;
		// At a _rotationSpeed of 20 degrees per second, the spin takes 400/20 = 20 seconds.
		while (totalAngle < 400.0f)
        {
            delta = Time.deltaTime * prjInvCol._rotationSpeed;
			totalAngle	+= delta;
			
			newRot.y	-= delta;
			// Only Y is set, so any other rotation is cleared on the first frame.
			prjInvCol.cachedTransform.localRotation	= Quaternion.Euler(newRot);
			
			yield return null;
		}
		
		BattleObject prjOwner = _projectile.GetOwner();
        NSDebug.Assert(prjOwner is Unit, string.Empty);
        UnitState_AttackBase attackBase = (prjOwner as Unit)._stageMgr.GetAttackStateCompIfAttackState(true);

        attackBase.On_InvisibleProjectileEnd();
        _projectile.DestroyProjectile();
    }
	
	public override void UpdateFly()
    {
	}
}
