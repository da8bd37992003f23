/*
 * Forwards Unity mouse down, up and drag events on this object's collider to the registered
 * handler, passing along its own GameObject. Events that arrive before SetMouseHandler is called
 * are dropped.
 */
using UnityEngine;

/// <summary>
/// BINDING핸들 : 점령전 탭핸들
/// </summary>
public class ConquestMapMouseEvent : MonoBehaviour
{
	private ConquestMapMouseHandler _handler = null;

	public void SetMouseHandler(ConquestMapMouseHandler handler)
	{
		_handler = handler;
	}

	private void OnMouseDown() 
	{ 
		if(_handler != null)
		{
			_handler.map_OnMouseDown(gameObject);
		}
	}

    private void OnMouseUp() 
	{ 
		if(_handler != null)
		{
			_handler.map_OnMouseUp(gameObject);
		}
	}

	private void OnMouseDrag() 
	{ 
		if(_handler != null)
		{
			_handler.map_OnMouseDrag(gameObject);
		}
	}
}
