/*
 * Pans background layers horizontally by finger drag, with an inertial glide after release and a
 * scripted auto scroll toward either side. TerritoryMainDrag reads input each frame and forwards
 * it to every Terittory_DragLayer. Each layer moves its own transform by the pointer delta scaled
 * by its screen rate, and clamps the result between bounds derived from its child colliders.
 * During an auto drag, manual input is ignored until the first layer reaches a bound. The callback
 * then fires half a second later.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class Terittory_DragLayer
{
	/// <summary>
	/// None means manual input drives the layer; Left and Right move it by the scripted speed
	/// curve.
	/// </summary>
	public enum eAutoDrag
	{
		None,
		Left,
		Right,
	}
	/// <summary>
	/// Cycle: None, then Start on press, then Dragging once the pointer moves, then End on release
	/// while the layer glides, then back to None once the glide dies out.
	/// </summary>
	enum eDragType
	{
		Start,
		Dragging,
		End,
		None,
	}
	public GameObject _layers;

	eDragType _dragType = eDragType.None;
	Transform _layerTransform;
	/// <summary>
	/// Updated every dragged frame, so each move uses only the delta since the previous frame.
	/// </summary>
	Vector3 _oldMousePos = Vector3.zero;
	/// <summary>
	/// The last frame's drag offset, reused as the starting glide velocity after release.
	/// </summary>
	Vector3 _moveDelta = Vector3.zero;
	Vector2 _screenRate = Vector2.zero;	
	float _leftBound;
	float _rightBound;

	eAutoDrag _autoDrag;
	float _autoDragV0;
	float _autoDragA;
	float _autoDragE;
	float _autoDragElapsedTime;

	public eAutoDrag autoDrag { get { return _autoDrag; } }

	/// <summary>
	/// The bounds are computed from the layer's current position before initLayerPos moves it to
	/// the right bound; swapping the order would shift both bounds.
	/// </summary>
	public void initialize(float dragWidth)
	{
		_layerTransform = _layers.transform;
		float bgWidth = getColliderWidth("BgSize");
		setScreenRate(bgWidth, dragWidth);
		setBound(bgWidth);
		initLayerPos();
	}

	void initLayerPos()
	{
		Vector3 newPos = _layerTransform.position;
		newPos.x = _rightBound;
		_layerTransform.position = newPos;
	}

	public void setAutoDrag(eAutoDrag autoDrag, float v0, float a, float e)
	{
		_autoDrag = autoDrag;
		_autoDragV0 = v0;
		_autoDragA = a;
		_autoDragE = e;
		_autoDragElapsedTime = 0.0f;
	}

	void setScreenRate(float bgWidth, float dragWidth)
	{
		// The rate grows with how much wider the background is than the drag area. For example,
		// bgWidth 3400 and dragWidth 1700 give 1 + (1700 / 1700) * 4 = 5.
		_screenRate.x = (1.0f + (((bgWidth - dragWidth) / dragWidth) * 4.0f));
		_screenRate.y = 0f;
	}

	// 비례수식으로 가로 바운드 값 계산.
	void setBound(float bgWidth)
	{
		// Example: bgWidth 3400 at lossy scale 0.01 gives a half width of 17, and a LayerSize
		// width of 200 gives 1. At x = 0 the bounds are therefore -16 and 16.
		float halfWidth = getHalfWidth(bgWidth);
		// 맨 끝까지 안가고 플레이어 손가락 크기 고려해서 이정도에서 끌기 종료.
		float playerFingerHalfHeight = getHalfWidth(getColliderWidth("LayerSize"));		
		float curPosX = _layerTransform.position.x;
		_leftBound = curPosX - halfWidth + playerFingerHalfHeight;
		_rightBound = curPosX + halfWidth - playerFingerHalfHeight;;
	}

	// 지정한 이름으로 자식이 있는지 체크하여 있으면 그 col 의 가로 사이즈 값을 얻어냄.
	float getColliderWidth(string name)
	{
		// A missing child or BoxCollider2D is logged and yields a width of 0.
		Transform child = _layerTransform.FindChild(name);
		if (null == child)
		{
			NSDebug.DebugLogError(string.Format("Failed find territoryMainDrag collider object {0}", name));
			return 0.0f;
		}
		BoxCollider2D col = child.GetComponent<BoxCollider2D>();
		if (null == col)
		{
			NSDebug.DebugLogError(string.Format("Failed find territoryMainDrag collider component {0}", name));
			return 0.0f;
		}
		return col.size.x;
	}

	float getHalfWidth(float bgWidth)
	{
		float halfWidth = bgWidth * 0.5f;
		halfWidth *= _layerTransform.lossyScale.x;
		return halfWidth;
	}

	bool isDragType(eDragType dragType)
	{
		return _dragType == dragType ? true : false;
	}

	void setDragType(eDragType dragType)
	{
		_dragType = dragType;
	}
	
	public void Update(float moveSensitivity)
	{
		if (eAutoDrag.None != _autoDrag)
			return;

		// A press alone never moves the layer; it changes to Dragging only once the mouse axes
		// report movement.
		if (isDragType(eDragType.Start))
		{
			float deltaX = Input.GetAxis("Mouse X");
			float deltaY = Input.GetAxis("Mouse Y");
			if (0.0f != deltaX || 0.0f != deltaY)
			{
				setDragType(eDragType.Dragging);
			}
		}
		else if (isDragType(eDragType.Dragging))
		{
			DoDragMap(moveSensitivity);
		}
	}

	public bool IsDragging()
	{
		return isDragType(eDragType.Dragging);
	}

	public void BeginDragMap()
	{
		// Repeated calls while already in Start keep the original anchor position.
		if (isDragType(eDragType.Start))
			return;
		setDragType(eDragType.Start);
		_oldMousePos = Input.mousePosition;
	}
	
	public void EndDragMap()
	{
		setDragType(eDragType.End);
	}
	
	public void Clear()
	{
		setDragType(eDragType.None);
	}

	void DoDragMap(float moveSensitivity)
	{
		if (!isDragType(eDragType.Dragging))
			return;
		

		// 마우스 위치를 기준으로, 얼만큼 움직이리 결정
		Vector3 newMousePos = Input.mousePosition;
		Vector3 deltaMove = newMousePos - _oldMousePos;
		deltaMove.x *= _screenRate.x;
		deltaMove.x *= _layerTransform.lossyScale.x;
		deltaMove.x *= moveSensitivity;
		// The vertical component is dropped, so layers only pan along x.
		deltaMove.y = 0.0f;

		// 최종 움직일 기준
		Vector3 newLayerPos = _layerTransform.position + deltaMove;

		// 움직이는 부분 바운딩 체크
		checkBound(ref newLayerPos);
		_layerTransform.position = newLayerPos;
		_moveDelta = deltaMove;

		_oldMousePos = newMousePos;
	}

	public void updateAutoDrag()
	{
		if (eAutoDrag.None == _autoDrag)
			return;
		_autoDragElapsedTime += Time.deltaTime;

		// Speed follows (v0 + a * t) ^ e. With the defaults 100, 5000 and 1, at t = 0.1 s the
		// speed is 600 per second, then scaled by the screen rate and lossy scale.
		float speed = _autoDragV0 + (_autoDragA * _autoDragElapsedTime);
		speed = Mathf.Pow(speed, _autoDragE);
		float length = speed * Time.deltaTime;

		Vector3 moveDelta = new Vector3(length, 0.0f, 0.0f);
		if (eAutoDrag.Right == _autoDrag)
			moveDelta.x *= -1.0f;
		moveDelta.x *= _screenRate.x;
		moveDelta.x *= _layerTransform.lossyScale.x;
		
		Vector3 nextLayerPos = _layerTransform.position + moveDelta;
		// Hitting a bound clamps the position and switches this layer back to manual mode.
		if (checkBound(ref nextLayerPos))
		{
			setAutoDrag(eAutoDrag.None, 0, 0, 0);
		}
		_layerTransform.position = nextLayerPos;
	}

	/// <summary>
	/// Clamps x into [_leftBound, _rightBound] and returns true only when clamping happened.
	/// </summary>
	bool checkBound(ref Vector3 layerPos)
	{
		// New position X
		if (layerPos.x < _leftBound)
		{
			layerPos.x = _leftBound;
			return true;
		}
		else if (layerPos.x > _rightBound)
		{
			layerPos.x = _rightBound;
			return true;
		}
		return false;
	}

	public void updateSmoothEndMove(float smoothAttenuation)
	{
		if (!isDragType(eDragType.End))
			return;

		if (isMoveDone())
		{
			setDragType(eDragType.None);
			return;
		}

		Vector3 nextPos = _layerTransform.position + _moveDelta;
		checkBound(ref nextPos);
		_layerTransform.position = nextPos;

		// With 0.8 attenuation, an x delta of 0.1 falls to 0.1 * 0.8^21 ≈ 0.00092 after 21 frames.
		// Its square is then below the stop threshold.
		_moveDelta = _moveDelta * smoothAttenuation;
	}

	bool isMoveDone()
	{
		float sqrLength = Vector3.SqrMagnitude(_moveDelta);
		return (0.000001f >= sqrLength ) ? true : false;
	}
}

[Serializable]
public class TerritoryLayerAutoDragParam
{
	/// <summary>
	/// TerritoryMainDrag.Update checks this value to route every frame into the auto drag path.
	/// </summary>
	public Terittory_DragLayer.eAutoDrag autoDrag { get; set; }
	// 튜닝 값
	public float _v0 = 100.0f;
	public float _a = 5000.0f;
	public float _e = 1.0f;
	public Action _callback;
}

public class TerritoryMainDrag : MonoBehaviour 
{
	public List<Terittory_DragLayer> _layers = new List<Terittory_DragLayer>();

	public float _dragWidth = 1700.0f;

	public float _smoothAttenuation = 0.8f;
	public float _moveSensitivity = 1.0f;

	void Start()
	{
		_layers.ForEach(p => p.initialize(_dragWidth));
	}

	bool _mouseDown = false;
	
	public TerritoryLayerAutoDragParam _layerAutoDrag = new TerritoryLayerAutoDragParam();
	/// <summary>
	/// All layers start with the same tuning values; the callback is kept until the auto drag
	/// finishes.
	/// </summary>
	public void setAutoDrag(bool left, Action callback)
	{
		_layerAutoDrag._callback = callback;
		_layerAutoDrag.autoDrag = left ? Terittory_DragLayer.eAutoDrag.Left : Terittory_DragLayer.eAutoDrag.Right;
		_layers.ForEach(p=>p.setAutoDrag(_layerAutoDrag.autoDrag, _layerAutoDrag._v0, _layerAutoDrag._a, _layerAutoDrag._e));
	}
	
	void Update()
	{
		// An auto drag takes over the frame completely, so touches are ignored until it ends.
		if (Terittory_DragLayer.eAutoDrag.None != _layerAutoDrag.autoDrag)
		{
			updateLayerAutoDrag();
			return;
		}
		
		// Over the UI, a release ends the drag and clears it at once, so no glide follows.
		if (NGUIUtils.IsHit("TerritoryMainUI"))
		{
			if (Input.GetMouseButtonUp(0))
			{
				OnMouseUp();
				_layers.ForEach(p=>p.Clear());
			}
			return ;
		}

		// A press both marks the button as down and tries to begin a drag in the same frame.
		if (Input.GetMouseButtonDown(0))
		{
			OnMouseDown();
			OnMouseDrag();
		}
		else if (Input.GetMouseButtonUp(0))	
		{
			OnMouseUp();				
		}

		if (_mouseDown)
		{
			_layers.ForEach(p=>p.Update(_moveSensitivity));
		}

		// Runs every frame, whether or not the button is down; only layers in End actually move.
		_layers.ForEach(p=>p.updateSmoothEndMove(_smoothAttenuation));
	}
	
	void updateLayerAutoDrag()
	{
		_layers.ForEach(p=>p.updateAutoDrag());
		// The first layer alone decides when the auto drag is over, so the list must not be empty.
		// Every layer is then stopped together.
		if (Terittory_DragLayer.eAutoDrag.None == _layers[0].autoDrag)
		{
			_layerAutoDrag.autoDrag = Terittory_DragLayer.eAutoDrag.None;
			_layers.ForEach(p=>p.setAutoDrag(Terittory_DragLayer.eAutoDrag.None, 0, 0, 0));
			StartCoroutine(coLayerAutoDragCallback());
		}
	}
	
	IEnumerator coLayerAutoDragCallback()
	{
		// The completion callback runs 0.5 seconds after the layers stop.
		yield return new WaitForSeconds(0.5f);
		if (null != _layerAutoDrag._callback)
			_layerAutoDrag._callback();
	}
	
	void OnMouseDown()
	{
		_mouseDown = true;
	}

	void OnMouseUp()
	{
		_mouseDown = false;
		_layers.ForEach(p=>p.EndDragMap());
	}

	void OnMouseDrag()
	{
		bool isValidBeginDrag = true;
		// A drag begins only when exactly one touch is reported; otherwise layers that are not
		// dragging are moved to End.
		if (1 != Input.touchCount)
		{
			_layers.ForEach(layer =>
				{
					if (!layer.IsDragging())
						layer.EndDragMap();
				} );
			isValidBeginDrag = false;
		}
		if (isValidBeginDrag)
		{
			_layers.ForEach(layer =>
				{
					if (!layer.IsDragging())
						layer.BeginDragMap();
				} );
		}
	}
		
}
