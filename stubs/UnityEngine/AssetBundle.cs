// Stand-in for UnityEngine.AssetBundle, AssetBundleCreateRequest, AssetBundleRequest and Caching (Unity engine), in the
// stand-in's own format: a zip whose entries are the assets (.prefab text → GameObject template, .png/.jpg → Texture2D,
// .mat → Material, anything else → TextAsset), named by the entry's file name without extension.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
namespace UnityEngine
{
	public partial class AssetBundle : Object
	{
		readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();
		/// <summary>
		/// This is the first entry read from the zip. Unity's mainAsset is the one chosen when the
		/// bundle is built.
		/// </summary>
		public Object mainAsset => assets.Count > 0 ? assets[0].Value : null;

		internal static AssetBundle FromBytes(byte[] data)
		{
			if (data == null || data.Length == 0) return null;
			try
			{
				var b = new AssetBundle();
				using var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
				var prefabs = new List<(int, string)>();
				foreach (var e in zip.Entries.Where(e => e.Name != ""))
				{
					var ms = new MemoryStream();
					using (var s = e.Open()) s.CopyTo(ms);
					string name = Path.GetFileNameWithoutExtension(e.Name), ext = Path.GetExtension(e.Name).ToLowerInvariant();
					var text = Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF');
					if (ext == ".prefab") prefabs.Add((b.assets.Count, text));
					Object a = ext == ".prefab" ? null
						: ext == ".png" || ext == ".jpg" ? Texture2D.Decode(name, ms.ToArray()) ?? Texture2D.Placeholder(name)
						: ext == ".mat" ? new Material(Shader.Find(text.Trim())) { name = name } : new TextAsset(ms.ToArray()) { name = name };
					b.assets.Add(new KeyValuePair<string, Object>(name, a));
				}
				foreach (var (i, text) in prefabs) b.assets[i] = new KeyValuePair<string, Object>(b.assets[i].Key, new PrefabReader(b).Build(text, b.assets[i].Key));
				return b;
			}
			catch (InvalidDataException e) { Debug.LogError("AssetBundle: not a bundle: " + e.Message); return null; }
		}
		/// <summary>
		/// The bundle is read synchronously, so the request is already done when it is returned.
		/// Unity's CreateFromMemory loads in the background, and the request finishes on a later
		/// frame.
		/// </summary>
		public static AssetBundleCreateRequest CreateFromMemory(byte[] data) => new AssetBundleCreateRequest(FromBytes(data));

		internal Object Find(string name, Type type = null)
		{
			var bare = Path.GetFileNameWithoutExtension(name ?? "");
			foreach (var kv in assets)
				if ((kv.Key.Equals(name, StringComparison.OrdinalIgnoreCase) || kv.Key.Equals(bare, StringComparison.OrdinalIgnoreCase)) && Resources.Fit(kv.Value, type ?? typeof(Object)) is Object o) return o;
			return null;
		}
		public bool Contains(string name) => Find(name) != null;
		public Object LoadAsset(string name) => Find(name);
		public Object LoadAsset(string name, Type type) => Find(name, type);
		public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest(Find(name), null);
		public AssetBundleRequest LoadAllAssetsAsync(Type type)
		{
			var all = assets.Select(kv => Resources.Fit(kv.Value, type)).Where(o => o != null).ToArray();
			return new AssetBundleRequest(all.FirstOrDefault(), all);
		}
		/// <summary>
		/// Gives the bare names from the zip, lowercased, without folders or extensions. Unity
		/// returns the full lowercased asset paths.
		/// </summary>
		public string[] GetAllAssetNames() => assets.Select(kv => kv.Key.ToLowerInvariant()).ToArray();
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (var kv in assets) Destroy(kv.Value);
			assets.Clear();
		}

		// The .prefab text: `go PATH`, `comp PATH Type`, `set PATH Type member value` (sets run after all objects exist).
		class PrefabReader
		{
			readonly AssetBundle bundle;
			readonly Dictionary<string, GameObject> gos = new Dictionary<string, GameObject>();
			static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
			public PrefabReader(AssetBundle b) { bundle = b; }

			public GameObject Build(string text, string name)
			{
				GameObject root = null;
				var sets = new List<string[]>();
				int n = 0;
				foreach (var raw in text.Split('\n'))
				{
					n++;
					var line = raw.Trim();
					if (line == "" || line.StartsWith("#")) continue;
					var p = line.Split(new[] { ' ', '\t' }, 5, StringSplitOptions.RemoveEmptyEntries);
					if (p[0] == "go")
					{
						int cut = p[1].LastIndexOf('/');
						var go = new GameObject(p[1].Substring(cut + 1));
						if (root == null) GameObject.MakeTemplate(root = go);
						else go.transform.SetParent(Get(p[1].Substring(0, Math.Max(cut, 0)), n).transform, false);
						gos[p[1]] = go;
					}
					else if (p[0] == "comp") { var t = TypeOf(p[2], n); if (Get(p[1], n).GetComponent(t) == null) gos[p[1]].AddComponent(t); }
					else if (p[0] == "set") { if (p.Length < 4) throw Err(n, "set needs PATH Type member value"); sets.Add(p.Append(n.ToString()).ToArray()); }
					else throw Err(n, "unknown statement " + p[0]);
				}
				foreach (var p in sets) Set(p);
				(root ?? throw Err(n, "no go line")).name = name;
				return root;
			}
			static Exception Err(int line, string msg) => new FormatException("prefab line " + line + ": " + msg);
			GameObject Get(string path, int n) => gos.TryGetValue(path, out var g) ? g : throw Err(n, "no go " + path);
			static Type TypeOf(string name, int n)
			{
				lock (types)
				{
					if (types.TryGetValue(name, out var t)) return t;
					t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
						.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
					return types[name] = t ?? throw Err(n, "no component type " + name);
				}
			}
			void Set(string[] p)
			{
				int n = int.Parse(p[p.Length - 1]);
				var go = Get(p[1], n);
				string member = p[3], value = p.Length > 5 ? p[4] : "";
				object target = p[2] == "GameObject" ? go : go.GetComponent(TypeOf(p[2], n));
				if (target == null) throw Err(n, "no " + p[2] + " on " + p[1]);
				if (target is GameObject && member == "active") { go.SetActive(bool.Parse(value)); return; }
				if (target is GameObject && member == "layer" && !int.TryParse(value, out _)) value = LayerMask.NameToLayer(value).ToString();
				for (var t = target.GetType(); t != null; t = t.BaseType)
				{
					const BindingFlags bf = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
					if (t.GetField(member, bf) is FieldInfo f) { f.SetValue(target, Convert(value, f.FieldType, n)); return; }
					if (t.GetProperty(member, bf) is PropertyInfo pr && pr.CanWrite) { pr.SetValue(target, Convert(value, pr.PropertyType, n)); return; }
				}
				throw Err(n, "no member " + member + " on " + p[2]);
			}
			object Convert(string v, Type t, int n)
			{
				var inv = CultureInfo.InvariantCulture;
				if (t == typeof(string)) return v;
				if (t.IsEnum) return Enum.Parse(t, v, true);
				if (t.IsPrimitive) return System.Convert.ChangeType(v, t, inv);
				float[] F() => v.Split(',').Select(s => float.Parse(s, inv)).ToArray();
				if (t == typeof(Vector2)) { var f = F(); return new Vector2(f[0], f[1]); }
				if (t == typeof(Vector3)) { var f = F(); return new Vector3(f[0], f[1], f[2]); }
				if (t == typeof(Vector4)) { var f = F(); return new Vector4(f[0], f[1], f[2], f[3]); }
				if (t == typeof(Color)) { var f = F(); return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1); }
				var el = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
				if (el != null)
				{
					var items = v.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => Convert(s.Trim(), el, n)).ToArray();
					var arr = Array.CreateInstance(el, items.Length);
					Array.Copy(items, arr, items.Length);
					return t.IsArray ? arr : Activator.CreateInstance(t, arr);
				}
				if (typeof(Object).IsAssignableFrom(t))
				{
					if (gos.TryGetValue(v, out var g)) return t == typeof(GameObject) ? g : g.GetComponent(t);
					if (bundle.Find(v, t) is Object a) return a;
					if (!typeof(Component).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) { var o = (Object)Activator.CreateInstance(t); o.name = v; return o; }
					throw Err(n, "no object " + v);
				}
				if (t.GetMethod("Parse", new[] { typeof(string) }) is MethodInfo parse && parse.IsStatic) return parse.Invoke(null, new object[] { v });
				throw Err(n, "cannot set a " + t.Name);
			}
		}
	}

	public partial class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; }
		/// <summary>
		/// This request and AssetBundleRequest start complete, with isDone true and progress 1.
		/// Unity's requests become done only when the load finishes.
		/// </summary>
		public AssetBundleCreateRequest(AssetBundle b) { assetBundle = b; isDone = true; progress = 1; }
	}

	public partial class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; }
		public Object[] allAssets { get; }
		public AssetBundleRequest(Object a, Object[] all) { asset = a; allAssets = all ?? (a != null ? new[] { a } : new Object[0]); isDone = true; progress = 1; }
	}

	public static partial class Caching
	{
		public static bool ready => true;
	}
}
