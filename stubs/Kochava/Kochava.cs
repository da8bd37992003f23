// Stand-in for the Kochava analytics plugin: nothing is sent; the settings and the start are logged.
namespace Kochava
{
	public enum DebugLogLevel { None, Error, Warn, Info, Debug, Trace }

	public static class Tracker
	{
		public static class Config
		{
			public static void SetAppGuid(string appGuid)
			{
				UnityEngine.Debug.Log("Kochava.Tracker.Config.SetAppGuid: " + appGuid);
			}

			public static void SetLogLevel(DebugLogLevel level)
			{
				UnityEngine.Debug.Log("Kochava.Tracker.Config.SetLogLevel: " + level);
			}
		}

		public static void Initialize()
		{
			UnityEngine.Debug.Log("Kochava.Tracker.Initialize");
		}
	}
}
