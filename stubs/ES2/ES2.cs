// Stand-in for ES2 (Easy Save 2 plug-in): a plain file store; each path holds one value as UTF-8 text.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class ES2
{
	static string Full(string path) { return Path.IsPathRooted(path) ? path : Path.Combine(Application.persistentDataPath, path); }

	public static bool Exists(string path) { return File.Exists(Full(path)); }

	public static void Save<T>(T data, string path)
	{
		string f = Full(path), dir = Path.GetDirectoryName(f);
		if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
		File.WriteAllText(f, Convert.ToString(data, CultureInfo.InvariantCulture));
	}

	public static T Load<T>(string path)
	{
		string f = Full(path);
		if (!File.Exists(f)) throw new FileNotFoundException("ES2: no data at " + f);
		return (T)Convert.ChangeType(File.ReadAllText(f), typeof(T), CultureInfo.InvariantCulture);
	}

}
