using System;
using UnityEngine;

/// <summary>
/// The game's log. Every call writes through UnityEngine.Debug; Log tags the line with its LogCat.
/// </summary>
public static class NSDebug
{
	public static void Log(string message, LogCat cat = LogCat.DEFAULT)
	{
		Debug.Log(string.Format("[{0}] {1}", cat, message));
	}

	public static void DebugLog(string message)
	{
		Debug.Log(message);
	}

	public static void DebugLogWarning(string message)
	{
		Debug.LogWarning(message);
	}

	public static void DebugLogError(string message)
	{
		Debug.LogError(message);
	}

	/// <summary>
	/// A failed condition is logged as an error and the game goes on; the condition is returned.
	/// </summary>
	public static bool Assert(bool condition, string message = null)
	{
		if (!condition)
		{
			Debug.LogError("Assert failed: " + (message ?? string.Empty));
		}
		return condition;
	}

	/// <summary>
	/// Logs the managed memory in use under LogCat.PROFILING; collect runs a full collection first.
	/// </summary>
	public static void PrintProfiler(bool collect)
	{
		Log(string.Format("managed memory: {0} KB", GC.GetTotalMemory(collect) / 1024), LogCat.PROFILING);
	}
}
