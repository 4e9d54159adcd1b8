// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): objects the player registers by path, else files under
// Resources.Root (text → TextAsset, .png/.jpg → Texture2D); a missing texture is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		public byte[] bytes { get; private set; }
		public TextAsset(byte[] bytes) { this.bytes = bytes ?? new byte[0]; }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }
		public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
	}

	public static partial class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static string root;
		public static string Root
		{
			get
			{
				if (root != null) return root;
				foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return root = Path.Combine(d.FullName, "src", "Resources");
				return null;
			}
		}
		public static void Register(string path, Object o) { registered[path] = o; }

		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			if (registered.TryGetValue(path, out var o) && o) return Fit(o, type);
			if (Root != null)
				foreach (var ext in new[] { ".png", ".jpg", ".txt", ".xml", ".bytes", ".json", "" })
				{
					var f = Path.Combine(Root, path + ext);
					if (!File.Exists(f)) continue;
					var name = Path.GetFileName(path);
					Object a = ext == ".png" || ext == ".jpg" ? Texture2D.Decode(name, File.ReadAllBytes(f)) : new TextAsset(File.ReadAllBytes(f)) { name = name };
					if (Fit(a, type) is Object r) return r;
				}
			// A texture that is not found comes back as a 4x4 white placeholder here, while
			// Unity's Resources.Load returns null for a missing asset of any type.
			return typeof(Texture).IsAssignableFrom(type) ? Texture2D.Placeholder(Path.GetFileName(path)) : null;
		}
		internal static Object Fit(Object o, Type type)
		{
			if (o == null || type == null || type.IsInstanceOfType(o)) return o;
			if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
			return null;
		}
		/// <summary>
		/// This is empty here and returns nothing, while Unity's unloads assets that nothing
		/// references and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
