// Stand-in for UnityEngine.GameObject, PrimitiveType and SendMessageOptions (Unity engine): components, activation
// (firing the lifecycle through Engine), tags, layers, Find by name or path, SendMessage by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public partial class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool isTemplate;
		bool active = true;
		public Transform transform { get; }
		/// <summary>
		/// Any string is accepted as a tag here. Unity rejects a tag that is not defined in the tag
		/// manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is accepted. Unity's layer must lie in 0..31.
		/// </summary>
		public int layer { get; set; }
		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddRaw(typeof(Transform));
			Engine.objects.Add(this);
		}
		public GameObject gameObject => this;

		// A template (prefab) hierarchy: kept outside the scene, never active, never updated; Instantiate clones it active.
		public static void MakeTemplate(GameObject go) { bool was = go.activeInHierarchy; go.isTemplate = true; if (was) Engine.Deactivated(go); }
		public bool activeSelf { get => active; internal set => active = value; }
		public bool activeInHierarchy
		{
			get
			{
				for (var t = transform; t != null; t = t.parent) if (!t.gameObject.active || t.gameObject.isTemplate || t.gameObject.destroyed) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			if (was && !value) Engine.Deactivated(this);
			else if (!was && activeInHierarchy) Engine.Wake(this);
		}

		internal Component AddRaw(Type t)
		{
			Component.owner = this;
			var c = (Component)Activator.CreateInstance(t, true);
			Component.owner = null;
			comps.Add(c);
			if (c is MonoBehaviour m) Engine.behaviours.Add(m);
			return c;
		}
		public Component AddComponent(Type t)
		{
			// Only the first type of each RequireComponent is added. Unity's attribute can name up
			// to three.
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = AddRaw(t);
			if (c is MonoBehaviour m && activeInHierarchy) Engine.WakeOne(m);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		/// <summary>
		/// Capsule gets a CapsuleCollider and every other shape a BoxCollider, each only if that
		/// type exists in this assembly; no mesh is set. Unity gives a Sphere a SphereCollider, a
		/// Cylinder a CapsuleCollider, and a Plane or Quad a MeshCollider.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			foreach (var n in new[] { "MeshFilter", "MeshRenderer", type == PrimitiveType.Capsule ? "CapsuleCollider" : "BoxCollider" })
				if (typeof(GameObject).Assembly.GetType("UnityEngine." + n) is Type t) go.AddComponent(t);
			return go;
		}

		public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		// Like Unity's, the *InChildren/*InParent searches skip objects that are not active in the hierarchy.
		IEnumerable<T> InChildren<T>(bool inactive) => transform.Walk().Where(x => inactive || x.gameObject.activeInHierarchy).SelectMany(x => x.gameObject.comps.OfType<T>());
		public T GetComponentInChildren<T>() => InChildren<T>(false).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren<T>(includeInactive).ToArray();
		public T GetComponentInParent<T>()
		{
			for (var x = transform; x != null; x = x.parent)
				if (x.gameObject.activeInHierarchy && x.gameObject.GetComponent<T>() is T c) return c;
			return default;
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			var parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			var segs = parts.Where(s => s != "").ToArray();
			foreach (var go in Engine.Scene())
			{
				if (go.name != segs[segs.Length - 1] || !go.activeInHierarchy) continue;
				var t = go.transform;
				int i = segs.Length - 2;
				for (; i >= 0 && t.parent != null && t.parent.name == segs[i]; i--) t = t.parent;
				if (i < 0 && (!rooted || t.parent == null)) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Scene().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Deliver(method, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		internal bool Deliver(string method, object value)
		{
			bool any = false;
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour m && !c.destroyed && Engine.FindMethod(c.GetType(), method) is MethodInfo mi)
				{
					any = true;
					Engine.Call(m, mi, value);
				}
			return any;
		}
	}
}
