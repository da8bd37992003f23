using UnityEngine;

/// <summary>
/// Receives the mouse events that ConquestMapMouseEvent catches on a conquest map object.
/// </summary>
public interface ConquestMapMouseHandler
{
	void map_OnMouseDown(GameObject map);
	void map_OnMouseUp(GameObject map);
	void map_OnMouseDrag(GameObject map);
}
