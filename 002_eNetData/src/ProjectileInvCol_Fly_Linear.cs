/*
 * Fly state for LINEAR invisible-collision projectiles. Each frame it steps toward _targetPos,
 * runs the projectile's collision test, which applies hits itself, and counts flight time. After
 * _flyTime it tells the owner's attack state the projectile ended and destroys it. The state
 * manager only creates it for Projectile_InvisibleCollision, so the cast below holds.
 */
using UnityEngine;

public class ProjectileInvCol_Fly_Linear : Projectile_Fly	{
	private	float	_flyElapsed;
	
	
	
	public override void OnEnter()
    {
        base.OnEnter();
		
		// Reset on every entry so the time limit counts from when flying begins.
		_flyElapsed	= 0.0f;
		
	}

	public override void UpdateFly()
    {
        _projectile._controller.MoveToDirection(_projectile._targetPos);

        if (_projectile.CheckCollision())
        {
            ProcessHit_NonTarget();
        }

        CheckFlyTime();
	}
	
	
	void CheckFlyTime()
	{
		_flyElapsed	+= Time.deltaTime;
		
		Projectile_InvisibleCollision	prjInvCol	= _projectile as Projectile_InvisibleCollision;
		if (_flyElapsed > prjInvCol._flyTime)
        {
            BattleObject prjOwner = _projectile.GetOwner();
            NSDebug.Assert(prjOwner is Unit, string.Empty);
            UnitState_AttackBase attackBase = (prjOwner as Unit)._stageMgr.GetAttackStateCompIfAttackState(true);

            attackBase.On_InvisibleProjectileEnd();
            _projectile.DestroyProjectile();
        }
	}
	
	
	void ProcessHit_NonTarget()
    {
		
    }
}
