// Stand-in for NGUI's UICamera and UIAnchor: the interface cameras and the touch and hover state that scripts read; anchors pin an object to a side of the camera's view.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }
	public enum ClickNotification { None, Always, BasedOnDelta }

	/// <summary>The state of one mouse button or finger.</summary>
	public class MouseOrTouch
	{
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	/// <summary>The enabled interface cameras, first enabled first.</summary>
	public static readonly List<UICamera> list = new List<UICamera>();
	public static ControlScheme currentScheme = ControlScheme.Mouse;
	/// <summary>The touch being handled.</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	/// <summary>The world point of the last hit under the pointer.</summary>
	public static Vector3 lastWorldPosition = Vector3.zero;
	/// <summary>The object under the pointer, or null.</summary>
	public static GameObject hoveredObject;

	Camera mCam;

	public Camera cachedCamera
	{
		get
		{
			if (mCam == null) mCam = GetComponent<Camera>();
			return mCam;
		}
	}

	/// <summary>The camera of the first enabled UICamera, or null while there is none.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera uc in list)
			{
				if (uc != null && uc.cachedCamera != null) return uc.cachedCamera;
			}
			return null;
		}
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	public static bool IsHighlighted(GameObject go)
	{
		return go != null && hoveredObject == go;
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	/// <summary>The camera whose view the anchor follows; found by the object's layer when empty.</summary>
	public Camera uiCamera;
	public Side side = Side.Center;

	/// <summary>Keeps the object on its side of the view, at its own depth.</summary>
	void Update()
	{
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		if (uiCamera == null) return;
		float x = 0.5f, y = 0.5f;
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) x = 0f;
		else if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) x = 1f;
		if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) y = 0f;
		else if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) y = 1f;
		Transform t = transform;
		Vector3 world = uiCamera.ViewportToWorldPoint(new Vector3(x, y, 0f));
		Vector3 local = t.parent != null ? t.parent.InverseTransformPoint(world) : world;
		t.localPosition = new Vector3(local.x, local.y, t.localPosition.z);
	}
}
