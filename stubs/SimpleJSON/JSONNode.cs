// Stand-in for the SimpleJSON library: a JSON tree (object, array, value) with a parser and a writer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// A node of the tree. A key that is not there reads as null.
	/// </summary>
	public class JSONNode
	{
		public virtual JSONNode this[string key] { get { return null; } set { } }

		public virtual string Value { get { return ""; } }

		public int AsInt
		{
			get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
		}

		public bool AsBool
		{
			// Text that is neither true/false nor a number reads as false here, so "yes" gives
			// false and "0" gives false. The library's AsBool instead reads any non-empty text of
			// that kind as true, so both give true there.
			get { bool v; double d; return bool.TryParse(Value, out v) ? v : double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d != 0; }
		}

		public static implicit operator JSONNode(string s)
		{
			return s == null ? null : new JSONData(s);
		}

		// Compared by reference, so "node[key] != null" tells whether the key is there.
		public static bool operator ==(JSONNode a, object b)
		{
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !ReferenceEquals(a, b);
		}

		public override bool Equals(object obj)
		{
			return ReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal virtual void Write(StringBuilder sb) { }

		/// <summary>
		/// Reads JSON text. Text that is not JSON throws when throwOnError is set and gives null otherwise.
		/// </summary>
		public static JSONNode Parse(string json, bool throwOnError)
		{
			try
			{
				JSONParser parser = new JSONParser(json);
				JSONNode node = parser.ReadValue();
				parser.SkipSpace();
				if (!parser.AtEnd)
				{
					throw new FormatException("JSON: text after the value at " + parser.Position);
				}
				return node;
			}
			catch (Exception)
			{
				if (throwOnError)
				{
					throw;
				}
				return null;
			}
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
						{
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			sb.Append('"');
		}
	}

	/// <summary>A JSON object: keys in the order they were added.</summary>
	public class JSONClass : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> _items = new List<KeyValuePair<string, JSONNode>>();

		int IndexOf(string key)
		{
			for (int i = 0; i < _items.Count; i++)
			{
				if (_items[i].Key == key)
				{
					return i;
				}
			}
			return -1;
		}

		public override JSONNode this[string key]
		{
			// A key that is not there gives plain null here. The library instead returns a
			// placeholder node that compares equal to null and adds the key once something is
			// assigned into it.
			get { int i = IndexOf(key); return i < 0 ? null : _items[i].Value; }
			set { Add(key, value); }
		}

		/// <summary>Replaces the value of a key that is there, else adds the key at the end.</summary>
		public void Add(string key, JSONNode item)
		{
			int i = IndexOf(key);
			if (i >= 0)
			{
				_items[i] = new KeyValuePair<string, JSONNode>(key, item);
			}
			else
			{
				_items.Add(new KeyValuePair<string, JSONNode>(key, item));
			}
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < _items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				WriteString(sb, _items[i].Key);
				sb.Append(':');
				WriteItem(sb, _items[i].Value);
			}
			sb.Append('}');
		}

		internal static void WriteItem(StringBuilder sb, JSONNode item)
		{
			if (ReferenceEquals(item, null))
			{
				sb.Append("null");
			}
			else
			{
				item.Write(sb);
			}
		}
	}

	/// <summary>A JSON array.</summary>
	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> _items = new List<JSONNode>();

		public void Add(JSONNode item)
		{
			_items.Add(item);
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < _items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				JSONClass.WriteItem(sb, _items[i]);
			}
			sb.Append(']');
		}
	}

	/// <summary>A string, number, true/false or null; a number or literal is written back without quotes.</summary>
	public class JSONData : JSONNode
	{
		readonly string _value;
		readonly bool _literal;

		public JSONData(string value)
		{
			_value = value;
		}

		internal JSONData(string literal, bool isLiteral)
		{
			_value = literal;
			_literal = isLiteral;
		}

		public override string Value
		{
			get { return _value; }
		}

		internal override void Write(StringBuilder sb)
		{
			if (_literal)
			{
				sb.Append(_value);
			}
			else
			{
				WriteString(sb, _value);
			}
		}
	}

	class JSONParser
	{
		readonly string _text;
		int _pos;

		public JSONParser(string text)
		{
			_text = text;
		}

		public bool AtEnd { get { return _pos >= _text.Length; } }

		public int Position { get { return _pos; } }

		public void SkipSpace()
		{
			while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos])) _pos++;
		}

		FormatException Error(string what)
		{
			return new FormatException("JSON: " + what + " at " + _pos);
		}

		char Next()
		{
			if (_pos >= _text.Length) throw Error("unexpected end");
			return _text[_pos++];
		}

		public JSONNode ReadValue()
		{
			SkipSpace();
			if (AtEnd) throw Error("no value");
			char c = _text[_pos];
			if (c == '{') return ReadObject();
			if (c == '[') return ReadArray();
			if (c == '"') return new JSONData(ReadString());
			int start = _pos;
			while (_pos < _text.Length && "{}[],:\" \t\r\n".IndexOf(_text[_pos]) < 0) _pos++;
			string word = _text.Substring(start, _pos - start);
			double number;
			if (word == "true" || word == "false" || word == "null"
				|| double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return new JSONData(word, true);
			}
			_pos = start;
			throw Error("unexpected '" + word + "'");
		}

		JSONClass ReadObject()
		{
			JSONClass node = new JSONClass();
			_pos++;
			SkipSpace();
			if (!AtEnd && _text[_pos] == '}') { _pos++; return node; }
			while (true)
			{
				SkipSpace();
				if (AtEnd || _text[_pos] != '"') throw Error("expected a key");
				string key = ReadString();
				SkipSpace();
				if (Next() != ':') throw Error("expected ':'");
				node.Add(key, ReadValue());
				SkipSpace();
				char c = Next();
				if (c == '}') return node;
				if (c != ',') throw Error("expected ',' or '}'");
			}
		}

		JSONArray ReadArray()
		{
			JSONArray node = new JSONArray();
			_pos++;
			SkipSpace();
			if (!AtEnd && _text[_pos] == ']') { _pos++; return node; }
			while (true)
			{
				node.Add(ReadValue());
				SkipSpace();
				char c = Next();
				if (c == ']') return node;
				if (c != ',') throw Error("expected ',' or ']'");
			}
		}

		string ReadString()
		{
			StringBuilder sb = new StringBuilder();
			_pos++;
			while (true)
			{
				char c = Next();
				if (c == '"') return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				c = Next();
				switch (c)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (_pos + 4 > _text.Length) throw Error("short \\u escape");
						sb.Append((char)int.Parse(_text.Substring(_pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
						_pos += 4;
						break;
					default: sb.Append(c); break;
				}
			}
		}
	}
}
