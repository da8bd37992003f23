// Stand-in for the Partytrack analytics plugin: nothing is sent; the start is logged.
using UnityEngine;

public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
		Debug.Log("Partytrack.start: " + appId + ", " + appKey);
	}
}
