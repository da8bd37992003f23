// Stand-in for the GCM push plugin: no push service is reached, so registration never completes; each call is logged.
using UnityEngine;

public static class GCM
{
	public static void Initialize()
	{
		Debug.Log("GCM.Initialize");
	}

	public static bool IsRegistered()
	{
		return false;
	}

	public static void Register(params string[] senderIds)
	{
		Debug.Log("GCM.Register: " + string.Join(", ", senderIds));
	}

	public static void Unregister()
	{
		Debug.Log("GCM.Unregister");
	}

	/// <summary>Empty while not registered.</summary>
	public static string GetRegistrationId()
	{
		return "";
	}

	public static void ShowToast(string message)
	{
		Debug.Log("GCM.ShowToast: " + message);
	}
}
