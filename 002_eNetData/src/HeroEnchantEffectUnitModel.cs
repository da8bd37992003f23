/*
 * Empty attack, projectile and hit animation-event handlers for the enchant model.
 */
using UnityEngine;

public class HeroEnchantEffectUnitModel : AnimEventListener
{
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
