using UnityEngine;

/// <summary>
/// Network wait indicator. Open shows it (blocking touches) without the wait mark; ShowDelay adds
/// the mark once a request has taken long.
/// </summary>
public class NetworkAccess : MonoBehaviour
{
	public GameObject _delay;

	private bool _showDelay = false;

	public void Open()
	{
		SetDelay(false);
		gameObject.SetActive(true);
	}

	public void Close()
	{
		SetDelay(false);
		gameObject.SetActive(false);
	}

	public bool IsOpened()
	{
		return gameObject.activeSelf;
	}

	public bool IsShowDelay()
	{
		return _showDelay;
	}

	public void ShowDelay()
	{
		SetDelay(true);
	}

	private void SetDelay(bool show)
	{
		_showDelay = show;
		if (_delay != null)
			_delay.SetActive(show);
	}
}
