/*
 * Empty subclass that keeps the base class's no-op behaviour.
 */
using UnityEngine;

public class UnitAnimation_Legacy : UnitAnimation
{
}
