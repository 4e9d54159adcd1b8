// Stand-in for UnityEngine's renderer side (Unity engine): Renderer/MeshRenderer/SkinnedMeshRenderer, Material, Shader,
// Light, RenderSettings, QualitySettings. Nothing is drawn: they hold what is set on them.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public partial class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, even an unknown one; Unity's Shader.Find returns null
		/// for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public partial class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material m) { name = m.name; shader = m.shader; renderQueue = m.renderQueue; foreach (var kv in m.props) props[kv.Key] = kv.Value; }
		public Material() : this((Shader)null) { }
		T Get<T>(string p) => props.TryGetValue(p, out var v) ? (T)v : default;
		public Color color { get => props.ContainsKey("_Color") ? Get<Color>("_Color") : Color.white; set => props["_Color"] = value; }
		public Texture mainTexture { get => Get<Texture>("_MainTex"); set => props["_MainTex"] = value; }
	}

	public partial class Renderer : Component
	{
		[SerializeField] Material shared;
		bool own;
		public bool enabled = true;
		public Material material
		{
			get { if (!own) { shared = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material(); own = true; } return shared; }
			set { shared = value; own = true; }
		}
	}
	public partial class MeshRenderer : Renderer { }
	public partial class SkinnedMeshRenderer : Renderer { }

	public partial class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1, shadowStrength = 1;
	}

	public static partial class RenderSettings
	{
		public static float ambientIntensity = 1;
	}

	public static partial class QualitySettings
	{
		static int level = 3;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
	}
}
