/*
 * Edges a web view transition can use, with None 0 as default.
 */
using UnityEngine;

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
}
