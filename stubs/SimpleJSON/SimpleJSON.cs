// Stand-in for SimpleJSON, the JSON reader and writer that the game's scripts use: own code with only the
// members that they call. Values are kept as text; keys and values may also stand without quotes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SimpleJSON {

	public static class JSON {

		public static JSONNode Parse(string text)
		{
			int i = 0;
			return Read(text, ref i);
		}

		static JSONNode Read(string s, ref int i)
		{
			var node = new JSONNode();
			SkipSpace(s, ref i);
			if (i >= s.Length || (s[i] != '{' && s[i] != '['))
			{
				node.data = Token(s, ref i);
				return node;
			}
			bool isObject = s[i++] == '{';
			if (isObject) node.fields = new Dictionary<string, JSONNode>(); else node.items = new List<JSONNode>();
			for (SkipSpace(s, ref i); i < s.Length && s[i] != '}' && s[i] != ']'; SkipSpace(s, ref i))
			{
				if (isObject)
				{
					string key = Token(s, ref i);
					SkipSpace(s, ref i);
					i++;
					node[key] = Read(s, ref i);
				}
				else node[-1] = Read(s, ref i);
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == ',') i++;
			}
			i++;
			return node;
		}

		static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}

		static string Token(string s, ref int i)
		{
			var sb = new StringBuilder();
			if (i < s.Length && s[i] == '"')
			{
				for (i++; i < s.Length && s[i] != '"'; i++)
				{
					char c = s[i];
					if (c == '\\')
					{
						c = s[++i];
						if (c == 'u') sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 4), 16));
						else sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c == 'b' ? '\b' : c == 'f' ? '\f' : c);
						if (c == 'u') i += 4;
					}
					else sb.Append(c);
				}
				i++;
				return sb.ToString();
			}
			while (i < s.Length && ",:]}".IndexOf(s[i]) < 0) sb.Append(s[i++]);
			return sb.ToString().Trim();
		}
	}

	/// <summary>
	/// An object, an array or a value. A missing key or index reads as an empty node, whose string is null.
	/// </summary>
	public class JSONNode {
		internal string data;
		internal List<JSONNode> items;
		internal Dictionary<string, JSONNode> fields;

		public JSONNode this[string key]
		{
			get
			{
				JSONNode node = null;
				fields?.TryGetValue(key, out node);
				return node ?? new JSONNode();
			}
			set
			{
				if (fields == null) fields = new Dictionary<string, JSONNode>();
				fields[key] = value;
			}
		}

		/// <summary>
		/// Setting index -1 appends.
		/// </summary>
		public JSONNode this[int index]
		{
			get { return items != null && index >= 0 && index < items.Count ? items[index] : new JSONNode(); }
			set
			{
				if (items == null) items = new List<JSONNode>();
				if (index < 0) items.Add(value); else items[index] = value;
			}
		}

		public string Value { get { return data ?? string.Empty; } }

		/// <summary>
		/// Gives the node itself whatever it holds, where SimpleJSON gives null for a node that is
		/// not an array.
		/// </summary>
		public JSONNode AsArray { get { return this; } }

		public int Count { get { return items?.Count ?? fields?.Count ?? 0; } }

		public int AsInt { get { int.TryParse(data, out int value); return value; } }

		public bool AsBool { get { bool.TryParse(data, out bool value); return value; } }

		public static implicit operator JSONNode(string value)
		{
			return new JSONNode { data = value };
		}

		public static implicit operator string(JSONNode node)
		{
			return node?.data;
		}

		public override string ToString()
		{
			if (fields != null) return "{" + string.Join(",", fields.Select(f => Quote(f.Key) + ":" + f.Value.ToString())) + "}";
			if (items != null) return "[" + string.Join(",", items) + "]";
			return Quote(data);
		}

		static string Quote(string s)
		{
			return "\"" + (s ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t") + "\"";
		}
	}
}
