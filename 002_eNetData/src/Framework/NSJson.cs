using Newtonsoft.Json;

/// <summary>
/// JSON text for packets, tables and saved data, handed on to Newtonsoft.Json.
/// </summary>
public static class NSJson
{
	public static string Serialize(object value)
	{
		return JsonConvert.SerializeObject(value);
	}

	public static T Deserialize<T>(string json)
	{
		return JsonConvert.DeserializeObject<T>(json);
	}
}
