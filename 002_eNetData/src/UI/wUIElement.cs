using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every NGUI screen part. Initialize runs OnInitialize once. SetVisible shows the object
/// (OnShow, then OnPostShow) or hides it (OnHide). Open shows, runs OnOpen with its parameters and
/// refreshes; Close hides and runs OnClose. The owner drives UpdateFrame, which runs OnUpdate only
/// while the element is visible. UpdateGrade lays out a hero's grade stars from a template star.
/// </summary>
public class wUIElement : MonoBehaviour
{
	private bool _initialized = false;
	/// <summary>
	/// Set only through SetVisible: the element was shown and not hidden since.
	/// </summary>
	private bool _visible = false;
	private List<GameObject> _gradeStars = new List<GameObject>();

	/// <summary>
	/// Star sprites of the first and the second grade table set.
	/// </summary>
	public string GradeStar1 { get { return "Icon_Star1_1"; } }
	public string GradeStar2 { get { return "Icon_Star2_1"; } }

	/// <summary>
	/// An element is on screen while its object is active, as a dialog made by Create is from its
	/// prefab before anything shows it.
	/// </summary>
	public bool IsVisible { get { return gameObject.activeSelf; } }

	public virtual void Initialize()
	{
		if (_initialized)
			return;

		_initialized = true;
		OnInitialize();
	}

	/// <summary>
	/// A second SetVisible(true) while shown does nothing, so OnShow may call it safely.
	/// </summary>
	public virtual void SetVisible(bool visible)
	{
		if (visible)
		{
			if (_visible && IsVisible)
				return;

			_visible = true;
			gameObject.SetActive(true);
			OnShow();
			OnPostShow();
		}
		else
		{
			bool wasVisible = _visible;
			_visible = false;
			gameObject.SetActive(false);
			if (wasVisible)
				OnHide();
		}
	}

	public virtual void Open(params object[] parameters)
	{
		SetVisible(true);
		OnOpen(parameters);
		RefreshUI();
	}

	public virtual void Close()
	{
		CloseElement();
	}

	/// <summary>
	/// Runs OnClose only for an element that is open, so closing twice is harmless.
	/// </summary>
	protected void CloseElement()
	{
		if (_visible == false)
			return;

		SetVisible(false);
		OnClose();
	}

	public virtual void RefreshUI()
	{
		OnRefreshUI();
	}

	public void UpdateFrame()
	{
		if (IsVisible)
			OnUpdate();
	}

	/// <summary>
	/// Closes the element if open and destroys its object at the end of the frame.
	/// </summary>
	public void Destroy()
	{
		CloseElement();
		Destroy(gameObject);
	}

	/// <summary>
	/// Puts one copy of the template star per grade beside the template, which stays hidden: the
	/// first at (x, y) and the next every interval to the right, or centred on x when center is
	/// set. The stars of the previous call are removed first.
	/// </summary>
	public void UpdateGrade(GameObject star, int grade, float x, float y, float interval = 30f, bool center = false)
	{
		ClearStar();
		star.SetActive(false);

		float startX = center ? x - (grade - 1) * interval * 0.5f : x;
		for (int i = 0; i < grade; ++i)
		{
			GameObject copy = Instantiate(star);
			copy.transform.parent = star.transform.parent;
			copy.transform.localScale = star.transform.localScale;
			copy.transform.localPosition = new Vector3(startX + i * interval, y, star.transform.localPosition.z);
			copy.SetActive(true);
			_gradeStars.Add(copy);
		}
	}

	public void ClearStar()
	{
		for (int i = 0; i < _gradeStars.Count; ++i)
			Destroy(_gradeStars[i]);
		_gradeStars.Clear();
	}

	public virtual void OnInitialize() {}
	public virtual void OnOpen(params object[] parameters) {}
	public virtual void OnClose() {}
	public virtual void OnShow() {}
	public virtual void OnPostShow() {}
	public virtual void OnHide() {}
	public virtual void OnUpdate() {}
	public virtual void OnRefreshUI() {}
	public virtual void OnCommand(string cmd, string param = null) {}
}
