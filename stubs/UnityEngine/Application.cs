// Stand-in for UnityEngine.Application, RuntimePlatform, UserAuthorization, PlayerPrefs and the script attributes
// (Unity engine). Platform and folders are set by the host; levels load through Engine; PlayerPrefs live in a text file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum UserAuthorization { WebCam = 1, Microphone = 2 }

	public static partial class Application
	{
		static readonly string tmp = Path.Combine(Path.GetTempPath(), "unity-standin");
		static string Dir(string p) { Directory.CreateDirectory(p); return p; }
		static string data = Path.Combine(tmp, "data"), persistent = Path.Combine(tmp, "persistent");
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static string dataPath { get => Dir(data); set => data = value; }
		public static string persistentDataPath { get => Dir(persistent); set => persistent = value; }
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(int index) => Engine.RequestLevel(index);
		public static void LoadLevel(string name) => Engine.RequestLevel(Engine.LevelIndex(name));
		public static AsyncOperation LoadLevelAsync(int index) => Engine.LoadLevelAsync(index);
		/// <summary>
		/// Authorization is granted at once for any mode here, whereas Unity asks the user on
		/// platforms that need it.
		/// </summary>
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) => new AsyncOperation { isDone = true, progress = 1 };
		public static bool HasUserAuthorization(UserAuthorization mode) => true;
	}

	public static partial class PlayerPrefs
	{
		static string path;
		static Dictionary<string, string> prefs;
		public static string FilePath { get => path ?? Path.Combine(Application.persistentDataPath, "playerprefs.txt"); set { path = value; prefs = null; } }
		static Dictionary<string, string> All()
		{
			if (prefs != null) return prefs;
			prefs = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (var l in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(l => l.Length == 2))
					prefs[Uri.UnescapeDataString(l[0])] = Uri.UnescapeDataString(l[1]);
			return prefs;
		}
		/// <summary>
		/// Every set rewrites the whole file at once, whereas Unity keeps PlayerPrefs in memory
		/// until Save or quit.
		/// </summary>
		static void Put(string key, string v) { All()[key] = v; Save(); }
		public static void Save() => File.WriteAllLines(FilePath, All().Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
		public static bool HasKey(string key) => All().ContainsKey(key);
		public static void SetString(string key, string value) => Put(key, value ?? "");
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => All().TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Put(key, value.ToString());
		public static int GetInt(string key, int defaultValue = 0) => All().TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public readonly Type m_Type0; public RequireComponent(Type t) { m_Type0 = t; } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
