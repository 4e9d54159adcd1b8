// Stand-in for NGUI's Localization and NGUIDebug (NGUI UI plug-in). The text asset "Localization" (Resources) is CSV:
// a header `KEY,Language1,Language2,...` and one line per key; fields may be quoted ("" for a quote); `\n` in a value is a line break.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> mDict;
	static string[] mLanguages = new string[0];
	static string mLanguage;

	static bool Load()
	{
		if (mDict != null) return true;
		var asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return false;
		var rows = Csv(asset.text);
		mDict = new Dictionary<string, string[]>();
		if (rows.Count == 0) return true;
		mLanguages = rows[0].Skip(1).Select(l => l.Trim()).ToArray();
		foreach (var r in rows.Skip(1)) if (r[0].Length > 0) mDict[r[0]] = r.Skip(1).ToArray();
		if (mLanguage == null && mLanguages.Length > 0) mLanguage = mLanguages[0];
		return true;
	}
	// The first language of the file until one is set.
	public static string language { get { Load(); return mLanguage ?? ""; } set => mLanguage = value; }
	// The text for the key in the current language; the key itself when there is none.
	public static string Get(string key)
	{
		if (key == null || !Load()) return key;
		int i = Array.IndexOf(mLanguages, mLanguage);
		return i >= 0 && mDict.TryGetValue(key, out var v) && i < v.Length && v[i].Length > 0 ? v[i].Replace("\\n", "\n") : key;
	}

	static List<List<string>> Csv(string s)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var f = new StringBuilder();
		bool quoted = false;
		void EndRow() { row.Add(f.ToString()); f.Clear(); if (row.Count > 1 || row[0].Length > 0) rows.Add(row); row = new List<string>(); }
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (quoted)
			{
				if (c != '"') f.Append(c);
				else if (i + 1 < s.Length && s[i + 1] == '"') { f.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(f.ToString()); f.Clear(); }
			else if (c == '\n') EndRow();
			else if (c != '\r') f.Append(c);
		}
		EndRow();
		return rows;
	}
}

public static class NGUIDebug
{
	public static void Log(params object[] objs) => Debug.Log(string.Join(", ", objs));
}
