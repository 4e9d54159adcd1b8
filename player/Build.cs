// Player: builder helpers for the scenes and prefabs (what Unity's scene files and inspector held). Use with `using static Build;`.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Static builders that each return the object or component they touched, so calls nest. Sprite,
/// for example, runs Obj, then At, then Add&lt;UISprite&gt;, then Size, in that order.
/// </summary>
public static class Build
{
	/// <summary>
	/// Passing false to SetParent keeps the new object's local position at the origin, so At can
	/// place it relative to the parent. The child copies the parent's layer, so a camera whose
	/// culling mask sees the parent also sees the child. Each listed type is added once per
	/// listing, in order.
	/// </summary>
	public static GameObject Obj(string name, Transform parent, params Type[] comps)
	{
		var go = new GameObject(name);
		if (parent != null) { go.transform.SetParent(parent, false); go.layer = parent.gameObject.layer; }
		foreach (var t in comps) go.AddComponent(t);
		return go;
	}
	/// <summary>
	/// The Unity object's bool test sends a null or destroyed parent on as a null Transform, so the
	/// object is made at the root.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent, params Type[] comps) => Obj(name, parent ? parent.transform : null, comps);
	/// <summary>
	/// This gets the component if one exists and adds it otherwise, so calling it twice never
	/// yields a second T. Sprite, Col and Btn rely on this to reuse a component already on the
	/// object.
	/// </summary>
	public static T Add<T>(GameObject go) where T : Component { var c = go.GetComponent<T>(); return c != null ? c : go.AddComponent<T>(); }
	public static T Add<T>(string name, GameObject parent) where T : Component => Add<T>(Obj(name, parent));
	/// <summary>
	/// The position is local to the parent, in the parent's units; z defaults to 0.
	/// </summary>
	public static GameObject At(GameObject go, float x, float y, float z = 0) { go.transform.localPosition = new Vector3(x, y, z); return go; }
	public static GameObject Off(GameObject go) { go.SetActive(false); return go; }
	public static GameObject Tag(GameObject go, string tag) { go.tag = tag; return go; }
	/// <summary>
	/// Being generic over the widget type lets callers keep the UISprite or UILabel type without a
	/// cast.
	/// </summary>
	public static T Size<T>(T w, int width, int height) where T : UIWidget { w.width = width; w.height = height; return w; }
	/// <summary>
	/// This makes a flat box of depth 0 in the object's local units, reusing a BoxCollider that is
	/// already there. With the defaults it is 100x100.
	/// </summary>
	public static BoxCollider Col(GameObject go, float w = 100, float h = 100) { var c = Add<BoxCollider>(go); c.size = new Vector3(w, h, 0); return c; }

	public static UISprite Sprite(string name, GameObject parent, string sprite, int w = 100, int h = 100, float x = 0, float y = 0)
	{ var s = Size(Add<UISprite>(At(Obj(name, parent), x, y)), w, h); s.spriteName = sprite; return s; }
	public static UILabel Label(string name, GameObject parent, string text = "", float x = 0, float y = 0, int w = 200, int h = 40)
	{ var l = Size(Add<UILabel>(At(Obj(name, parent), x, y)), w, h); l.text = text; return l; }
	public static UITexture Tex(string name, GameObject parent, int w = 100, int h = 100, float x = 0, float y = 0)
		=> Size(Add<UITexture>(At(Obj(name, parent), x, y)), w, h);

	// A clickable button: sprite + collider + UIButton, onClick → target.method (null target: no delegate).
	public static UIButton Btn(string name, GameObject parent, MonoBehaviour target = null, string method = null, float x = 0, float y = 0, int w = 100, int h = 100)
	{
		// The sprite is named after the button itself, so a button called BackBtn draws the sprite
		// "BackBtn".
		var go = Sprite(name, parent, name, w, h, x, y).gameObject;
		// The collider matches the sprite's w x h, so the whole visible area takes the click.
		Col(go, w, h);
		var b = Add<UIButton>(go);
		// With a null target no delegate is added and method is ignored.
		if (target != null) b.onClick.Add(Call(target, method, go));
		return b;
	}
	// A delegate as the inspector sets it; a parameter (the handlers here take a GameObject) gets the sender, the button itself.
	public static EventDelegate Call(MonoBehaviour target, string method, GameObject sender)
	{
		var d = new EventDelegate(target, method);
		// Only the first parameter is filled. A handler with no parameters gets none, and any
		// further parameters keep their defaults.
		if (d.parameters.Length > 0) d.parameters[0].value = sender;
		return d;
	}
	public static UISlider Slider(string name, GameObject parent, MonoBehaviour target = null, string method = null, float value = 0.5f, float x = 0, float y = 0)
	{
		// The track is always 400x20 and drawn with "slider_bg". The collider below is 40 high,
		// twice the sprite, which makes the thin bar easier to hit.
		var go = Sprite(name, parent, "slider_bg", 400, 20, x, y).gameObject;
		Col(go, 400, 40);
		var s = Add<UISlider>(go);
		s.value = value;
		// Unlike Btn, no parameter is filled in, so the method is called with whatever
		// EventDelegate gives it by default.
		if (target != null) s.onChange.Add(new EventDelegate(target, method));
		return s;
	}
	public static TweenPosition TweenPos(GameObject go, Vector3 from, Vector3 to, MonoBehaviour target = null, string method = null)
	{
		var t = Add<TweenPosition>(go);
		// The tween is left disabled, so it stays put until something enables it. from and to are
		// the two positions it moves between.
		t.enabled = false; t.from = from; t.to = to;
		if (target != null) t.onFinished.Add(new EventDelegate(target, method));
		return t;
	}

	// What Unity's serializer gives the project's components when a scene or prefab loads: public and [SerializeField]
	// strings "", arrays and lists empty, [Serializable] classes (and GUIStyle) made and filled in turn; references stay as set.
	public static void Inspector(GameObject root)
	{
		// Passing true includes inactive children. Components whose type comes from the engine's
		// own assembly are skipped, so only the project's scripts get their fields filled.
		foreach (var mb in root.GetComponentsInChildren<MonoBehaviour>(true))
			if (mb.GetType().Assembly != typeof(GameObject).Assembly) Fill(mb, 0);
	}
	/// <summary>
	/// This is true for GUIStyle and for [Serializable] types that are not primitives, enums or
	/// delegates and that come from neither the engine assembly nor the core library.
	/// </summary>
	static bool Custom(Type t) => t == typeof(GUIStyle) || (!t.IsPrimitive && !t.IsEnum && t.IsDefined(typeof(SerializableAttribute), false)
		&& t.Assembly != typeof(GameObject).Assembly && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));
	/// <summary>
	/// These are the element types that arrays and lists get an empty instance for: primitives,
	/// enums, strings, Unity objects, Custom types and engine value types such as Vector3. An array
	/// or list of any other element type is left null.
	/// </summary>
	static bool Ser(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t) || Custom(t)
		|| (t.IsValueType && t.Assembly == typeof(GameObject).Assembly);
	static void Fill(object o, int depth)
	{
		// Nested Custom objects stop after depth 7, eight levels in all. This keeps a type that
		// contains itself from recursing without end.
		if (depth > 7) return;
		// The loop walks each class up the hierarchy with DeclaredOnly, so every field is met
		// once. It stops at MonoBehaviour, which keeps engine fields untouched. For a nested
		// Custom object it ends at object.
		for (var t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Readonly and [NonSerialized] fields are skipped, as are private fields without
				// [SerializeField].
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
				Type ft = f.FieldType; object v = f.GetValue(o);
				// Only null values are replaced, so a value the component's initialiser set is
				// kept. For example, a null public int[] becomes int[0], while a null List<T>
				// whose T fails Ser stays null. A null Custom field gets a new instance, which is
				// then filled one level deeper. GUIStyle is created but not walked into, and
				// reference and number fields are never touched.
				if (ft == typeof(string)) { if (v == null) f.SetValue(o, ""); }
				else if (ft.IsArray) { if (v == null && Ser(ft.GetElementType())) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0)); }
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { if (v == null && Ser(ft.GetGenericArguments()[0])) f.SetValue(o, Activator.CreateInstance(ft)); }
				else if (Custom(ft)) { v = v ?? Activator.CreateInstance(ft); if (ft != typeof(GUIStyle)) Fill(v, depth + 1); f.SetValue(o, v); }
			}
	}
}
