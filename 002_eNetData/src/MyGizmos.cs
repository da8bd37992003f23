/*
 * Draws a yellow editor gizmo sphere of _gizmosSize at the object's position.
 */
using UnityEngine;

public class MyGizmos : MonoBehaviour {
    public float _gizmosSize = 0.1f;

    private void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, _gizmosSize);
    }
}
