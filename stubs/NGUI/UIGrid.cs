// Stand-in for NGUI's layout and scrolling parts (UIGrid, UIPanel, UIRoot, UIScrollView, UIDragScrollView): the grid places its children in cells, the scroll view moves its content when dragged.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Alphabetic }

	public Sorting sorting = Sorting.None;
	/// <summary>Cells per row; 0 puts every child on one row.</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	bool mReposition;

	/// <summary>Set to lay the children out at the next Update.</summary>
	public bool repositionNow
	{
		set { if (value) { mReposition = true; enabled = true; } }
	}

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (mReposition) Reposition();
	}

	/// <summary>The active children, in layout order; inactive children take no cell.</summary>
	List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	/// <summary>Puts child n at column n % maxPerLine and row n / maxPerLine, cells growing right and down from the grid's origin.</summary>
	public void Reposition()
	{
		mReposition = false;
		List<Transform> list = GetChildList();
		int x = 0, y = 0;
		foreach (Transform child in list)
		{
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}

	/// <summary>Parents the object under the grid and lays the grid out again at the next Update.</summary>
	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		repositionNow = true;
	}

	/// <summary>Detaches a child so it takes no more cell; false when it is not a child of the grid.</summary>
	public bool RemoveChild(Transform t)
	{
		if (t == null || t.parent != transform) return false;
		t.parent = null;
		repositionNow = true;
		return true;
	}
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] protected float mAlpha = 1f;
	[SerializeField] protected int mDepth = 0;

	public int sortingOrder = 0;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>Nothing is drawn, so there is nothing to rebuild.</summary>
	public void Refresh() { }

	/// <summary>The panel does not clip: a widget is visible when it and the panel are shown and not transparent.</summary>
	public bool IsVisible(UIWidget w)
	{
		if (w == null || mAlpha < 0.001f) return false;
		return w.enabled && w.gameObject.activeInHierarchy && w.alpha >= 0.001f;
	}
}

/// <summary>The root of an interface hierarchy; its scale is set by the scene.</summary>
public class UIRoot : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	/// <summary>How much of the drag goes on as momentum after release, in hundredths.</summary>
	public float momentumAmount = 35f;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	Vector3 mStartPosition;
	Vector3 mMomentum;
	bool mPressed;
	bool mDragStarted;

	/// <summary>The movement still to come after the drag ended; zero when the content is still.</summary>
	public Vector3 currentMomentum
	{
		get { return mMomentum; }
		set { mMomentum = value; }
	}

	void Awake()
	{
		mStartPosition = transform.localPosition;
	}

	/// <summary>Moves the content back to where it started and stops it.</summary>
	public void ResetPosition()
	{
		mMomentum = Vector3.zero;
		transform.localPosition = mStartPosition;
	}

	public void Press(bool pressed)
	{
		if (pressed)
		{
			mPressed = true;
			mDragStarted = false;
			mMomentum = Vector3.zero;
			return;
		}
		if (!mPressed) return;
		mPressed = false;
		if (mDragStarted)
		{
			mDragStarted = false;
			if (onDragFinished != null) onDragFinished();
		}
	}

	/// <summary>Moves the content by the drag delta along the allowed axes, building momentum.</summary>
	public void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		if (!mDragStarted)
		{
			mDragStarted = true;
			if (onDragStarted != null) onDragStarted();
		}
		if (movement == Movement.Horizontal) delta.y = 0f;
		else if (movement == Movement.Vertical) delta.x = 0f;
		Vector3 offset = new Vector3(delta.x, delta.y, 0f);
		transform.localPosition += offset;
		mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
	}

	/// <summary>After release the momentum carries the content on, dying away; onStoppedMoving runs when it is spent.</summary>
	void Update()
	{
		if (mPressed || mMomentum == Vector3.zero) return;
		Vector3 step = mMomentum * (1f - Mathf.Exp(-9f * RealTime.deltaTime));
		mMomentum -= step;
		transform.localPosition += step;
		if (mMomentum.sqrMagnitude < 0.0001f)
		{
			mMomentum = Vector3.zero;
			if (onStoppedMoving != null) onStoppedMoving();
		}
		else if (onMomentumMove != null) onMomentumMove();
	}
}

/// <summary>Passes the presses and drags it is sent on to its scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnPress(bool pressed)
	{
		if (scrollView != null && enabled) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView != null && enabled) scrollView.Drag(delta);
	}
}
