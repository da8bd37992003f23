/*
 * Carries the attacked unit into the attack states, which read it back from their args.
 */
using UnityEngine;

public class UnitStateArgs_UnitAttack : UnitStateArgs_AttackBase
{
    public Unit _target;

    public UnitStateArgs_UnitAttack(Unit target)
    {
        _target = target;
    }
}
