using SimpleJSON;

/// <summary>
/// Reads one value from a JSON object node; a missing node or key reads as the type's default.
/// </summary>
public static class SimpleJsonUtil
{
	public static string GetString(JSONNode node, string key)
	{
		if (node == null || node[key] == null)
		{
			return null;
		}
		return node[key].Value;
	}

	public static int GetInt(JSONNode node, string key)
	{
		if (node == null || node[key] == null)
		{
			return 0;
		}
		return node[key].AsInt;
	}

	public static bool GetBool(JSONNode node, string key)
	{
		if (node == null || node[key] == null)
		{
			return false;
		}
		return node[key].AsBool;
	}
}
