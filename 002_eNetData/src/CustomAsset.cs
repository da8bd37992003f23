/*
 * Empty ScriptableObject subtype that adds no fields or behaviour.
 */
using UnityEngine;

public class CustomAsset : ScriptableObject
{
}
