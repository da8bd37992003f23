using UnityEngine;

/// <summary>
/// Reports the state of the TCP link as the TCP client sees it.
/// </summary>
public class NetworkState : MonoBehaviour
{
	public static NetworkState Instance = null;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// isFinal marks a drop that is reported once, before any retry.
	/// </summary>
	public void SetNetState(eNetState state, bool isFinal)
	{
		NSDebug.Log(string.Format("net state {0}{1}", state, isFinal ? " (final)" : string.Empty), LogCat.NETWORK);
	}
}
