/*
 * ParseValue, ParseString and Next share one cursor, i. Each reader leaves i just past what it
 * read, while Next skips white space and only peeks at the next character. ParseValue calls itself
 * for each item of an object or array, and Parse then requires that only white space follows the
 * first value.
 */
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	// Reads JSON text: objects become JSONClass, arrays JSONArray, strings JSONData, and numbers, true, false and null
	// literal JSONData. Text that is not JSON throws a FormatException naming the place.
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			int i = 0;
			JSONNode node = ParseValue(aJSON, ref i);
			// Anything after the first value throws. In "1 2" the error names the 2.
			if (Next(aJSON, ref i) != '\0')
				throw Error(aJSON, i);
			return node;
		}

		static JSONNode ParseValue(string s, ref int i)
		{
			char c = Next(s, ref i);
			if (c == '{' || c == '[')
			{
				JSONNode node = c == '{' ? (JSONNode)new JSONClass() : new JSONArray();
				char end = c == '{' ? '}' : ']';
				i++;
				if (Next(s, ref i) == end)
				{
					i++;
					return node;
				}
				while (true)
				{
					string key = null;
					if (c == '{')
					{
						if (Next(s, ref i) != '"')
							throw Error(s, i);
						key = ParseString(s, ref i);
						if (Next(s, ref i) != ':')
							throw Error(s, i);
						i++;
					}
					// In an array the key stays null. In an object, a repeated key replaces the
					// earlier item and keeps its place.
					node.Add(key, ParseValue(s, ref i));
					char sep = Next(s, ref i);
					if (sep == end)
					{
						i++;
						return node;
					}
					if (sep != ',')
						throw Error(s, i);
					i++;
				}
			}
			if (c == '"')
				return new JSONData(ParseString(s, ref i));
			int start = i;
			// In "[12,-3]" the words are "12" and "-3", and "1e5" also passes TryParse. An unknown
			// word such as "nul" throws at its start, and so does an empty word, as in "[}".
			while (i < s.Length && (char.IsLetterOrDigit(s[i]) || "+-.".IndexOf(s[i]) >= 0))
				i++;
			string word = s.Substring(start, i - start);
			double number;
			if (word == "null")
				return new JSONData(null, true);
			if (word == "true" || word == "false" || (word.Length > 0 && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number)))
				return new JSONData(word, true);
			throw Error(s, start);
		}

		// i is at the opening quote; it ends past the closing one.
		static string ParseString(string s, ref int i)
		{
			StringBuilder sb = new StringBuilder();
			for (i++; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '"')
				{
					i++;
					return sb.ToString();
				}
				if (c == '\\' && ++i < s.Length)
				{
					c = s[i];
					if (c == 'u' && i + 4 < s.Length)
					{
						sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber));
						i += 4;
						continue;
					}
					int k = "bfnrt".IndexOf(c);
					c = k >= 0 ? "\b\f\n\r\t"[k] : c;
				}
				sb.Append(c);
			}
			throw Error(s, i);
		}

		static char Next(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
				i++;
			return i < s.Length ? s[i] : '\0';
		}

		static System.FormatException Error(string s, int i)
		{
			return new System.FormatException("JSON: unexpected " + (i < s.Length ? "'" + s[i] + "'" : "end") + " at " + i);
		}
	}
}
