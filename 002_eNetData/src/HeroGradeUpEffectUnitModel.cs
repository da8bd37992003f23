/*
 * Attached to the grade-up hero model so that its attack_effect, projectile and hit animation
 * events have empty receivers.
 */
using UnityEngine;

public class HeroGradeUpEffectUnitModel : AnimEventListener
{
	/////////////////////////////////  애니메이션 이벤트  /////////////////////////////////
	public void attack_effect(AnimationEvent aniEvent)
	{
	}
	public void projectile(AnimationEvent aniEvent)
	{
	}
	public void hit(AnimationEvent aniEvent)
	{
	}
}
