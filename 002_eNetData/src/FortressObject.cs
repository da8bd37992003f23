/*
 * A DestructibleObject subclass that adds no behaviour of its own.
 */
using UnityEngine;

public class FortressObject : DestructibleObject
{
    public FortressObject()
    {
    }
}
