using System.Collections;
using UnityEngine;

/// <summary>
/// A screen that UIManager keeps by its ID: dialogs in the ID registry, popups in the popup list.
/// Opening plays a short scale-in unless SetOpenEffect(false) was called.
/// </summary>
public class wUIDialog : wUIElement
{
	private const float OpenEffectTime = 0.15f;

	private eUI _id = eUI.None;
	private string _instanceName = null;
	private bool _openEffect = true;

	public wUIDialog(eUI id)
	{
		_id = id;
	}

	public eUI ID { get { return _id; } }

	public void SetOpenEffect(bool enable)
	{
		_openEffect = enable;
	}

	public void SetPosition(float x, float y)
	{
		transform.localPosition = new Vector3(x, y, transform.localPosition.z);
	}

	public void SetInstanceName(string name)
	{
		_instanceName = name;
	}

	public bool CheckInstanceName(string name)
	{
		return string.IsNullOrEmpty(_instanceName) == false && _instanceName == name;
	}

	public override void Open(params object[] parameters)
	{
		SetVisible(true);
		PlayOpenEffect();
		OnOpen(parameters);
		RefreshUI();
	}

	/// <summary>
	/// Open with a result callback that the dialog keeps through OnOpen(cb, parameters).
	/// </summary>
	public void Open2(MessageBoxOkCallback cb, params object[] parameters)
	{
		SetVisible(true);
		PlayOpenEffect();
		OnOpen(cb, parameters);
		RefreshUI();
	}

	public virtual void OnOpen(MessageBoxOkCallback cb, params object[] parameters)
	{
		OnOpen(parameters);
	}

	private void PlayOpenEffect()
	{
		if (_openEffect)
			StartCoroutine(OpenEffect());
	}

	private IEnumerator OpenEffect()
	{
		float elapsed = 0f;
		while (elapsed < OpenEffectTime)
		{
			float scale = Mathf.Lerp(0.8f, 1f, elapsed / OpenEffectTime);
			transform.localScale = new Vector3(scale, scale, 1f);
			yield return null;
			elapsed += Time.unscaledDeltaTime;
		}
		transform.localScale = Vector3.one;
	}
}
