using System;
using System.Globalization;

/// <summary>
/// Text helpers. GetString reads the downloaded string table (DbManager's GameData_String);
/// GetEmbedString reads the strings shipped with the client (Localization), which are there before
/// any table is loaded, for the start-up, bundle and login steps. Both fill {0}..{3} with the
/// first four arguments as text.
/// </summary>
public static class StringUtil
{
	public static string GetString(string key, params object[] args)
	{
		if (DbManager.Instance == null || DbManager.Instance._data_String == null)
		{
			return key;
		}
		return DbManager.Instance._data_String.GetString(key, Arg(args, 0), Arg(args, 1), Arg(args, 2), Arg(args, 3));
	}

	public static string GetEmbedString(string key, params object[] args)
	{
		string text = Localization.Get(key);
		if (string.IsNullOrEmpty(text))
		{
			return key;
		}
		return Format(text, Arg(args, 0), Arg(args, 1), Arg(args, 2), Arg(args, 3));
	}

	private static string Arg(object[] args, int index)
	{
		if (args == null || index >= args.Length || args[index] == null)
		{
			return null;
		}
		return args[index].ToString();
	}

	/// <summary>
	/// A text without placeholders, or with broken ones, comes back as it is.
	/// </summary>
	public static string Format(string text, string arg0, string arg1, string arg2, string arg3)
	{
		if (string.IsNullOrEmpty(text) || text.IndexOf('{') < 0)
		{
			return text;
		}
		try
		{
			return string.Format(text, arg0 ?? string.Empty, arg1 ?? string.Empty, arg2 ?? string.Empty, arg3 ?? string.Empty);
		}
		catch (FormatException)
		{
			return text;
		}
	}

	/// <summary>
	/// A number with thousands separators and up to two decimals, e.g. 1234567 gives "1,234,567"
	/// and 1234.5 gives "1,234.5". A colour tag such as "[ff5050]" wraps it as "[ff5050]1,234[-]".
	/// </summary>
	public static string NumberText<T>(T value, string color = null)
	{
		string text = string.Format(CultureInfo.InvariantCulture, "{0:#,0.##}", value);
		return string.IsNullOrEmpty(color) ? text : color + text + "[-]";
	}

	/// <summary>
	/// Text that is not a whole number (or is null) gives 0.
	/// </summary>
	public static int ConvertToInt32(string text)
	{
		int value;
		return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public static long ConvertToInt64(string text)
	{
		long value;
		return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0L;
	}

	/// <summary>
	/// True for null, empty or white space only.
	/// </summary>
	public static bool IsBlank(string text)
	{
		return string.IsNullOrWhiteSpace(text);
	}
}
