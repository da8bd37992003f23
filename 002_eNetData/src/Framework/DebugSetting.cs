using UnityEngine;

/// <summary>
/// Switches for testing the client outside the battle. All are off unless set on the object.
/// </summary>
public class DebugSetting : MonoBehaviour
{
	private static DebugSetting _instance = null;

	/// <summary>
	/// In the editor, bundles come from the server only when this is on; otherwise from local files.
	/// </summary>
	public bool _loadBundleFromServer = false;

	[SerializeField]
	private bool _ignoreArenaLock = false;

	[SerializeField]
	private bool _userHeroInvincible = false;

	/// <summary>
	/// The DebugSetting in the scene; one with every switch off is made when there is none.
	/// </summary>
	public static DebugSetting Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(DebugSetting)) as DebugSetting;
				if (_instance == null)
				{
					GameObject obj = new GameObject("DebugSetting");
					DontDestroyOnLoad(obj);
					_instance = obj.AddComponent<DebugSetting>();
				}
			}
			return _instance;
		}
	}

	public bool ignoreArenaLock { get { return _ignoreArenaLock; } }
	public bool userHeroInvincible { get { return _userHeroInvincible; } }
}
