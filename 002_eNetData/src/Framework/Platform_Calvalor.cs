using UnityEngine;

/// <summary>
/// The platform's news web page shown at the intro. This client has no web view, so opening the
/// news completes at once and the intro goes on.
/// </summary>
public class Platform_Calvalor : MonoBehaviour
{
	public bool isCompleted_WorkingUpdateSubCallWebpage = true;

	public void OpenNews()
	{
		NSDebug.DebugLog("Platform news page: no web view");
		isCompleted_WorkingUpdateSubCallWebpage = true;
	}
}
