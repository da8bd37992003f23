using System;
using System.Collections.Generic;

/// <summary>
/// One text of the string table.
/// </summary>
[Serializable]
public class StringInfo
{
	public string key;
	public string text;
}

public class GameData_String : GameData
{
	public StringInfo[] _dataList;

	[NonSerialized]
	private Dictionary<string, string> _textByKey = null;

	/// <summary>
	/// The text for the key with {0}..{3} filled from the arguments; the key itself, followed by the
	/// arguments given, when the table has no such text. The first row with a key wins.
	/// </summary>
	public string GetString(string key, string arg0 = null, string arg1 = null, string arg2 = null, string arg3 = null)
	{
		if (_textByKey == null)
		{
			_textByKey = new Dictionary<string, string>();
			foreach (StringInfo info in _dataList)
			{
				if (info.key != null && !_textByKey.ContainsKey(info.key))
				{
					_textByKey.Add(info.key, info.text);
				}
			}
		}

		string text;
		if (key == null || !_textByKey.TryGetValue(key, out text))
		{
			string args = string.Join(", ", new[] { arg0, arg1, arg2, arg3 }).TrimEnd(',', ' ');
			return args.Length > 0 ? key + "(" + args + ")" : key;
		}
		return StringUtil.Format(text, arg0, arg1, arg2, arg3);
	}
}
