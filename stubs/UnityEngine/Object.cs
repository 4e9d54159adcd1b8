// Stand-in for UnityEngine.Object (Unity engine): names, ids, "destroyed == null", Destroy at end of frame
// (DestroyImmediate at once), Instantiate (deep clone of a GameObject hierarchy with references inside it remapped;
// a script's fields are copied as Unity serializes them: public or [SerializeField], not delegates), FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine
{
	public partial class Object
	{
		static int nextId;
		int id = ++nextId;
		string objName = "";
		internal bool destroyed;
		public virtual string name { get => objName; set => objName = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object b ? this == b : o == null && !this;
		public override int GetHashCode() => id;
		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object o) => Destroy(o, 0);
		public static void Destroy(Object o, float t) { if (Alive(o)) Engine.DestroyLater(o, t); }
		public static void DestroyImmediate(Object o) { if (Alive(o)) Engine.DestroyNow(o); }
		internal virtual void OnDestroyObject() { }

		/// <summary>
		/// This base copy is shallow and keeps the same name, so reference fields stay shared with
		/// the original; Unity's Instantiate gives an independent object whose name ends in
		/// "(Clone)".
		/// </summary>
		protected virtual Object CloneObject() { var c = (Object)MemberwiseClone(); c.id = ++nextId; return c; }
		public static Object Instantiate(Object o) => Clone(o, null);
		public static Object Instantiate(Object o, Vector3 pos, Quaternion rot) => Clone(o, t => { t.position = pos; t.rotation = rot; });
		public static T Instantiate<T>(T o) where T : Object => (T)Clone(o, null);
		static Object Clone(Object o, Action<Transform> place)
		{
			if (!Alive(o)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = o as GameObject ?? (o as Component)?.gameObject;
			if (src == null) return o.CloneObject();
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(src.transform, map);
			var cloner = new Cloner(map);
			foreach (var kv in map.ToList())
				if (kv.Key is Component c && !(c is Transform)) cloner.CopyFields(c, kv.Value);
			var go = root.gameObject;
			go.activeSelf = src.isTemplate || src.activeSelf;
			go.name = src.name + "(Clone)";
			if (place != null) place(root); else { root.localPosition = src.transform.position; root.localRotation = src.transform.rotation; }
			Engine.Wake(go);
			return map[o];
		}
		static Transform CloneTree(Transform t, Dictionary<Object, Object> map)
		{
			var go = new GameObject(t.name) { tag = t.gameObject.tag, layer = t.gameObject.layer };
			go.activeSelf = t.gameObject.activeSelf;
			var nt = go.transform;
			nt.localPosition = t.localPosition; nt.localRotation = t.localRotation; nt.localScale = t.localScale;
			map[t.gameObject] = go; map[t] = nt;
			foreach (var c in t.gameObject.comps)
				if (!(c is Transform)) map[c] = go.AddRaw(c.GetType());
			foreach (Transform ch in t) CloneTree(ch, map).SetParentRaw(nt);
			return nt;
		}
		class Cloner
		{
			readonly Dictionary<Object, Object> map;
			public Cloner(Dictionary<Object, Object> m) { map = m; }
			static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
			static readonly MethodInfo shallow = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			static FieldInfo[] Fields(Type t)
			{
				lock (fields)
				{
					if (fields.TryGetValue(t, out var f)) return f;
					var l = new List<FieldInfo>();
					bool all = typeof(Component).IsAssignableFrom(t) && !typeof(MonoBehaviour).IsAssignableFrom(t); // engine parts keep all their state
					// For scripts, readonly fields and auto-property backing fields (names
					// starting with '<') are copied too, while Unity's serializer skips readonly
					// fields and properties.
					for (var b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(Behaviour) && b != typeof(Component) && b != typeof(object); b = b.BaseType)
						l.AddRange(b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => !x.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(x.FieldType)
							&& (all || x.IsPublic || x.Name[0] == '<' || x.IsDefined(typeof(SerializeField)))));
					return fields[t] = l.ToArray();
				}
			}
			public void CopyFields(object from, object to, int depth = 0)
			{
				if (from is Behaviour b) ((Behaviour)to).enabledRaw = b.enabledRaw;
				foreach (var f in Fields(from.GetType())) f.SetValue(to, Value(f.GetValue(from), depth));
			}
			object Value(object v, int depth)
			{
				if (v == null || v is string || v is Delegate) return v;
				if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
				var t = v.GetType();
				if (t.IsValueType || depth > 6) return v;
				if (v is Array a)
				{
					var na = Array.CreateInstance(t.GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Value(a.GetValue(i), depth + 1), i);
					return na;
				}
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					var nl = (IList)Activator.CreateInstance(t);
					foreach (var e in (IList)v) nl.Add(Value(e, depth + 1));
					return nl;
				}
				if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
				{
					var c = shallow.Invoke(v, null);
					CopyFields(v, c, depth + 1);
					return c;
				}
				// Other references, such as a Dictionary or a class without [Serializable], end up
				// shared by the original and the clone; Unity serializes neither, so its clone
				// keeps its own initial value.
				return v;
			}
		}

		public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type t)
		{
			var l = Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).Where(t.IsInstanceOfType).ToArray();
			var a = (Object[])Array.CreateInstance(t, l.Length);
			Array.Copy(l, a, l.Length);
			return a;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
	}
}
