// Stand-in for the platform sign-in service (the Java side of the Android sign-in plugin): it signs in one local account and
// answers on the next frame, as the plugin does, with a message to the plugin's object.
using System.Collections;
using UnityEngine;

public static class ZalvanorSignIn
{
	/// <summary>The local account that every sign-in gives.</summary>
	public static string UserID = "local";

	public static void Register()
	{
		PlayerHost.RegisterJavaMethod("reqZalvanorAuth", args =>
		{
			GameObject plugin = GameObject.Find("zalvanorAndroidPlugin");
			if (plugin != null)
				plugin.GetComponent<MonoBehaviour>().StartCoroutine(Answer(plugin));
		});
	}

	// Success is code 99 followed by user id, bind type, linked id, key and push key.
	static IEnumerator Answer(GameObject plugin)
	{
		yield return null;
		plugin.SendMessage("resAuth", string.Format("99|{0}|1|{0}||", UserID));
	}
}
