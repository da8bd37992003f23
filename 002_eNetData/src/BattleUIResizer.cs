/*
 * Declares a memberless component flagged to also run in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BattleUIResizer : MonoBehaviour {
}
