// Stand-in for the Unity engine: Application, Time, Screen, PlayerPrefs, Debug and the small static services.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		// A Windows player: the scripts then read their bundles from the local data folder.
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static bool isEditor { get { return false; } }
		public static string dataPath { get { return PlayerHost.DataPath; } }
		/// <summary>
		/// This is the same folder as dataPath here. Unity keeps streaming assets in a
		/// StreamingAssets folder of their own under the data folder on desktop players.
		/// </summary>
		public static string streamingAssetsPath { get { return PlayerHost.DataPath; } }
		public static string persistentDataPath { get { return PlayerHost.PersistentDataPath; } }
		/// <summary>
		/// This is settable here and starts at the local-network value. In Unity it is read-only
		/// and follows the device's connection.
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isLoadingLevel { get { return PlayerHost.IsLoadingScene; } }

		public static void Quit() { PlayerHost.QuitRequested = true; }
		/// <summary>
		/// This only logs. Unity opens the link in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static AsyncOperation LoadLevelAsync(string name) { return PlayerHost.RequestScene(name, false, new AsyncOperation()); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return PlayerHost.RequestScene(name, true, new AsyncOperation()); }
	}

	// Game time moves by PlayerHost.FrameTime (times timeScale) each frame; the real clock gives realtimeSinceStartup.
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static float current, delta = 1f / 30f, unscaled = 1f / 30f, unscaledNow;

		public static float time { get { return current; } }
		public static float fixedTime { get { return current; } }
		public static float deltaTime { get { return delta; } }
		public static float unscaledTime { get { return unscaledNow; } }
		public static float unscaledDeltaTime { get { return unscaled; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

		internal static void Advance(float frameTime)
		{
			frameCount++;
			unscaled = frameTime;
			unscaledNow += frameTime;
			delta = frameTime * timeScale;
			current += delta;
		}

		internal static void Reset()
		{
			current = unscaledNow = 0f;
			frameCount = 0;
			timeScale = 1f;
			delta = unscaled = PlayerHost.FrameTime;
		}
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		public static int width { get { return PlayerHost.ScreenWidth; } }
		public static int height { get { return PlayerHost.ScreenHeight; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		/// <summary>
		/// The fullscreen flag is ignored here, while Unity applies it together with the new size.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			PlayerHost.ScreenWidth = width;
			PlayerHost.ScreenHeight = height;
		}
	}

	// Kept as JSON in PlayerPrefs.json under Application.persistentDataPath; Save (and quitting) writes the file.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(PlayerHost.PersistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
						: new Dictionary<string, object>();
				}
				return values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = (long)value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			if (values == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(values, Formatting.Indented));
		}
	}

	// Logs go to the console: messages to standard output, warnings and errors to standard error.
	public static class Debug
	{
		/// <summary>
		/// This is always true here. In Unity it is true only in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		static void Error(string kind, object message) { Console.Error.WriteLine(kind + ": " + (message ?? "Null")); }

		public static void Log(object message) { Console.Out.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { Error("Warning", message); }
		public static void LogError(object message) { Error("Error", message); }
		public static void LogException(Exception exception) { Error("Exception", exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return new StackTrace(1, true).ToString(); }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		public static string deviceName { get { return Environment.MachineName; } }
	}

	public static class QualitySettings
	{
		public static int currentLevel { get; private set; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { currentLevel = index; }
	}

	// Bundles are plain folders: there is no download cache to clean.
	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static int expirationDelay { get; set; } = 150 * 24 * 60 * 60;
		public static bool CleanCache() { return true; }
	}

	public static class Profiler
	{
		public static uint GetMonoHeapSize() { return (uint)GC.GetTotalMemory(false); }
		public static uint GetMonoUsedSize() { return (uint)GC.GetTotalMemory(false); }
		/// <summary>
		/// This is always 0 here. Unity reports the memory the object takes in the editor and in
		/// development builds.
		/// </summary>
		public static uint GetRuntimeMemorySize(Object o) { return 0; }
		public static uint GetTotalAllocatedMemory() { return (uint)GC.GetTotalMemory(false); }
		public static uint GetTotalReservedMemory() { return (uint)Process.GetCurrentProcess().WorkingSet64; }
		public static uint GetTotalUnusedReservedMemory() { return 0; }
	}
}
