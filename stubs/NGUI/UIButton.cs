// Stand-in for NGUI's buttons and triggers (UIButton, UIButtonMessage, UIEventTrigger): they take the click and press messages sent to their object and run their delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	/// <summary>The button whose onClick list is running.</summary>
	public static UIButton current;

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public string hoverSprite;
	public string pressedSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] protected string mNormalSprite;
	protected Color mDefaultColor;
	protected State mState = State.Normal;
	bool mInitDone;
	UIWidget mWidget;
	readonly ClickTimer mClickTimer = new ClickTimer();

	void OnInit()
	{
		mInitDone = true;
		mWidget = GetComponent<UIWidget>();
		mDefaultColor = mWidget != null ? mWidget.color : Color.white;
		UISprite sp = mWidget as UISprite;
		if (string.IsNullOrEmpty(mNormalSprite) && sp != null) mNormalSprite = sp.spriteName;
	}

	/// <summary>The colour of the normal state, taken from the widget at first use.</summary>
	public Color defaultColor
	{
		get { if (!mInitDone) OnInit(); return mDefaultColor; }
		set { if (!mInitDone) OnInit(); mDefaultColor = value; }
	}

	/// <summary>The sprite of the normal state; shown at once while the button is in that state.</summary>
	public string normalSprite
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite; }
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	/// <summary>Enabled with an enabled collider (or none); setting it switches the collider, or the component when there is none.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled);
		}
	}

	/// <summary>Turns on or off the check that drops a click coming too soon after the last one.</summary>
	public void CheckClickTime(bool check)
	{
		mClickTimer.check = check;
	}

	public void SetState(State s)
	{
		if (!mInitDone) OnInit();
		mState = s;
		switch (s)
		{
			case State.Hover: SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite); break;
			case State.Pressed: SetSprite(string.IsNullOrEmpty(pressedSprite) ? mNormalSprite : pressedSprite); break;
			default: SetSprite(mNormalSprite); break;
		}
		UpdateColor(true);
	}

	/// <summary>Puts the colour of the current state on the target widget.</summary>
	public void UpdateColor(bool instant)
	{
		if (!mInitDone) OnInit();
		if (mWidget == null) return;
		switch (mState)
		{
			case State.Hover: mWidget.color = hover; break;
			case State.Pressed: mWidget.color = pressed; break;
			case State.Disabled: mWidget.color = disabledColor; break;
			default: mWidget.color = mDefaultColor; break;
		}
	}

	void SetSprite(string name)
	{
		UISprite sp = mWidget as UISprite;
		if (sp != null && !string.IsNullOrEmpty(name)) sp.spriteName = name;
	}

	protected virtual void OnEnable()
	{
		if (!mInitDone) OnInit();
		SetState(isEnabled ? State.Normal : State.Disabled);
	}

	protected virtual void OnHover(bool isOver)
	{
		if (isEnabled) SetState(isOver ? State.Hover : State.Normal);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal);
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled || !mClickTimer.Pass()) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

/// <summary>
/// The click-time check of the buttons: while on (the default), an event that comes within
/// Cooltime seconds of the last one it let through is dropped, so a double tap acts once.
/// </summary>
class ClickTimer
{
	public const float Cooltime = 0.3f;
	public bool check = true;
	float mLast = float.NegativeInfinity;

	public bool Pass()
	{
		if (!check) return true;
		float now = RealTime.time;
		if (now - mLast < Cooltime) return false;
		mLast = now;
		return true;
	}
}

/// <summary>On click, sends functionName to the target object (this object when empty), with this object as the argument.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	protected virtual void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Runs a delegate list for each event it is sent.</summary>
public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>();
	public List<EventDelegate> onDragOut = new List<EventDelegate>();

	readonly ClickTimer mClickTimer = new ClickTimer();

	/// <summary>Turns on or off the check that drops a press or click coming too soon after the last one.</summary>
	public void CheckClickTime(bool check)
	{
		mClickTimer.check = check;
	}

	protected virtual void OnPress(bool pressed)
	{
		if (pressed)
		{
			if (mClickTimer.Pass()) EventDelegate.Execute(onPress);
		}
		else EventDelegate.Execute(onRelease);
	}

	protected virtual void OnClick()
	{
		EventDelegate.Execute(onClick);
	}

	protected virtual void OnDragOver(GameObject go)
	{
		EventDelegate.Execute(onDragOver);
	}

	protected virtual void OnDragOut(GameObject go)
	{
		EventDelegate.Execute(onDragOut);
	}
}
