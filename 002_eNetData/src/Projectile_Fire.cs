/*
 * Places the projectile on its owner and moves straight on to FLY, so FIRE lasts no frames.
 */
using UnityEngine;

public class Projectile_Fire : ProjectileState	{
	
	
	public override void OnEnter()	{
		base.OnEnter();
		
		_projectile._controller.SetFirePos(_projectile.GetOwner());
        _stateMgr.ChangeState(ProjectileStateId.FLY);
	}
	
	public override void OnExit()	{
		base.OnExit();
	}
}
