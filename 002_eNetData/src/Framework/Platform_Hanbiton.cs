using UnityEngine;

/// <summary>
/// The platform's game guide page, opened from the menu bar. This client has no web view.
/// </summary>
public class Platform_Hanbiton : MonoBehaviour
{
	public void OpenGameGuide()
	{
		NSDebug.DebugLog("Platform game guide: no web view");
	}
}
