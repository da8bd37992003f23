// Stand-in for NGUI's value controls (UIProgressBar, UISlider, UIToggle, UIInput): they keep their value; a toggle runs its change delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;

	[SerializeField] protected float mValue = 1f;

	/// <summary>0 to 1.</summary>
	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	/// <summary>Toggles of one group other than 0 act as radio buttons: turning one on turns the others off.</summary>
	public int group = 0;
	/// <summary>Shown (alpha 1) while the toggle is on, hidden (alpha 0) while off.</summary>
	public UIWidget activeSprite;
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { Set(value); }
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mIsActive = startsActive;
		if (activeSprite != null) activeSprite.alpha = mIsActive ? 1f : 0f;
		// Setting the starting state, as NGUI does, tells the listeners of a toggle that starts on.
		if (mIsActive) EventDelegate.Execute(onChange);
	}

	protected virtual void OnClick()
	{
		if (enabled) value = !value;
	}

	/// <summary>
	/// Sets the state. Before Start it only sets the starting state; after, a change shows or hides
	/// the active sprite, turns the others of the group off and runs onChange.
	/// </summary>
	public void Set(bool state)
	{
		if (!mStarted)
		{
			startsActive = state;
			if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mIsActive == state) return;
		if (state && group != 0)
		{
			foreach (UIToggle other in list.ToArray())
			{
				if (other != this && other.group == group) other.Set(false);
			}
		}
		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		EventDelegate.Execute(onChange);
	}
}

public class UIInput : MonoBehaviour
{
	static UIInput mSelected;

	/// <summary>Shows the text, or defaultText while the text is empty.</summary>
	public UILabel label;
	/// <summary>0 is no limit.</summary>
	public int characterLimit = 0;

	[SerializeField] protected string mValue = "";
	[SerializeField] protected string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (characterLimit > 0 && mValue.Length > characterLimit) mValue = mValue.Substring(0, characterLimit);
			UpdateLabel();
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; UpdateLabel(); }
	}

	/// <summary>True while this input has the keyboard focus.</summary>
	public bool isSelected
	{
		get { return mSelected == this; }
		set
		{
			if (value) mSelected = this;
			else if (mSelected == this) mSelected = null;
		}
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
