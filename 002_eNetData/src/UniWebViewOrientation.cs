/*
 * Web view orientations: Portrait 0, which is the default, and LandScape 1.
 */
using UnityEngine;

public enum UniWebViewOrientation
{
    Portrait,
    LandScape,
}
