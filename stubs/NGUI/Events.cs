// Stand-in for NGUI's event side (NGUI UI plug-in): EventDelegate, UICamera (with the host's entry points Click, DoubleClick,
// Press, Drag), UIEventListener, UIEventTrigger, UIButton, UIPlayTween, UIToggledObjects.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();
	// A parameter value: a fixed value.
	[Serializable]
	public class Parameter
	{
		public object value;
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	Callback mCallback;
	MethodInfo mMethod;
	public bool oneShot;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	MethodInfo Method
	{
		get
		{
			const BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = mTarget?.GetType(); mMethod == null && t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(bf)) if (m.Name == mMethodName && !m.ContainsGenericParameters) { mMethod = m; break; }
			return mMethod;
		}
	}
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				mParameters = new Parameter[Method != null ? Method.GetParameters().Length : 0];
				for (int i = 0; i < mParameters.Length; i++) mParameters[i] = new Parameter();
			}
			return mParameters;
		}
	}

	public bool Execute()
	{
		if (mCallback != null)
		{
			if (mCallback.Target is Object o && o == null) return false;
			mCallback();
			return true;
		}
		if (mTarget == null) return false;
		if (Method == null) { Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName); return false; }
		var ps = Method.GetParameters();
		var args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			object v = i < parameters.Length ? parameters[i].value : null;
			var t = ps[i].ParameterType;
			args[i] = v == null ? (t.IsValueType ? Activator.CreateInstance(t) : null) : t.IsInstanceOfType(v) ? v : Convert.ChangeType(v, t);
		}
		try { Method.Invoke(mTarget, args); }
		catch (TargetInvocationException e) { throw e.InnerException; }
		return true;
	}

	// Runs every delegate of the list; one-shot ones are removed after running.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray())
		{
			if (d == null) continue;
			// Unlike NGUI, which catches and logs an exception from a delegate and goes on, here
			// the exception leaves Execute. Later delegates in the list do not run, and a one-shot
			// delegate that threw stays in the list.
			d.Execute();
			if (d.oneShot) list.Remove(d);
		}
	}
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		var d = new EventDelegate(callback) { oneShot = oneShot };
		foreach (var e in list) if (e != null && e.Equals(d)) return e;
		list.Add(d);
		return d;
	}
	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot = false)
	{
		foreach (var e in list) if (e != null && e.Equals(ev)) return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	public override bool Equals(object obj)
	{
		if (obj is not EventDelegate d) return false;
		if (ReferenceEquals(d, this)) return true;
		if (mCallback != null) return mCallback.Equals(d.mCallback);
		return d.mCallback == null && ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName;
	}
	public override int GetHashCode() => mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode();
}

// Sits on the UI camera. Events go to the object under the finger: it must be active, have an enabled collider and be
// visible (its widget enabled with a final alpha above 0.001; with no widget, the rect above it not faded out).
// The host delivers them with Click, DoubleClick, Press and Drag (one NGUI event each).
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject pressed;
		public bool dragStarted;
	}
	public static List<UICamera> list = new List<UICamera>();
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static Camera currentCamera
	{
		get { foreach (var c in list) if (c != null && c.enabled) return c.GetComponent<Camera>(); return null; }
	}
	public static Ray currentRay
	{
		get { var c = currentCamera; return c != null ? c.ScreenPointToRay(currentTouch.pos) : new Ray(currentTouch.pos, new Vector3(0f, 0f, 1f)); }
	}
	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
	// The world move of a point at worldPos when the finger moves by screenDelta pixels.
	public static Vector3 WorldDelta(Vector3 worldPos, Vector2 screenDelta)
	{
		var c = currentCamera;
		if (c == null) return screenDelta;
		Vector3 s = c.WorldToScreenPoint(worldPos);
		return c.ScreenToWorldPoint(s + (Vector3)screenDelta) - c.ScreenToWorldPoint(s);
	}

	public static bool CanReceive(GameObject go, out string why)
	{
		var col = go != null ? go.GetComponent<Collider>() : null;
		var w = go != null ? go.GetComponent<UIWidget>() : null;
		var r = w == null && go != null ? go.GetComponentInParent<UIRect>() : null;
		why = go == null ? "no object" : !go.activeInHierarchy ? "inactive" : col == null ? "no collider" : !col.enabled ? "collider disabled"
			: w != null && !w.isVisible || r != null && r.finalAlpha < 0.001f ? "hidden" : null;
		return why == null;
	}
	static bool Begin(GameObject go, string ev)
	{
		if (!CanReceive(go, out string why)) { Debug.LogWarning("UICamera: " + ev + " not delivered to " + (go != null ? go.name : "null") + " (" + why + ")"); return false; }
		if (currentTouch.pressed == null)
		{
			var c = currentCamera;
			// Unlike NGUI, where the touch position comes from the finger, here an event that
			// starts with nothing held puts currentTouch.pos on the object's own screen point.
			// currentRay then passes through the object's pivot.
			currentTouch.pos = c != null ? (Vector2)c.WorldToScreenPoint(go.transform.position) : Vector2.zero;
		}
		return true;
	}
	static void Notify(GameObject go, string ev, object arg) => go.SendMessage(ev, arg, SendMessageOptions.DontRequireReceiver);

	public static bool Click(GameObject go) { if (!Begin(go, "OnClick")) return false; Notify(go, "OnClick", null); return true; }
	public static bool DoubleClick(GameObject go) { if (!Begin(go, "OnDoubleClick")) return false; Notify(go, "OnDoubleClick", null); return true; }
	public static bool Press(GameObject go, bool pressed)
	{
		if (pressed)
		{
			currentTouch.pressed = null;
			if (!Begin(go, "OnPress")) return false;
			currentTouch.pressed = go;
			Notify(go, "OnPress", true);
			return true;
		}
		if (go == null) return false;
		if (currentTouch.dragStarted) Notify(go, "OnDragEnd", null);
		currentTouch.pressed = null;
		currentTouch.dragStarted = false;
		Notify(go, "OnPress", false);
		return true;
	}
	// Moves the finger by delta screen pixels: OnDragStart on the first move, OnDrag, and OnDragEnd at once unless pressed.
	public static bool Drag(GameObject go, Vector2 delta)
	{
		bool held = currentTouch.pressed == go && go != null;
		if (!held && !Begin(go, "OnDrag")) return false;
		if (!held) currentTouch.dragStarted = false;
		if (!currentTouch.dragStarted) { currentTouch.dragStarted = true; Notify(go, "OnDragStart", null); }
		currentTouch.pos += delta;
		Notify(go, "OnDrag", delta);
		if (!held) { Notify(go, "OnDragEnd", null); currentTouch.dragStarted = false; }
		return true;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	/// <summary>
	/// NGUI's listener also has delegates for drag, select, scroll, key, drop and more. This stub
	/// forwards only click, double click, press and hover.
	/// </summary>
	public VoidDelegate onClick, onDoubleClick;
	public BoolDelegate onPress, onHover;
	public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	void OnClick() => onClick?.Invoke(gameObject);
	void OnDoubleClick() => onDoubleClick?.Invoke(gameObject);
	void OnPress(bool b) => onPress?.Invoke(gameObject, b);
	void OnHover(bool b) => onHover?.Invoke(gameObject, b);
}

public class UIEventTrigger : MonoBehaviour
{
	/// <summary>
	/// NGUI's trigger also has lists for hover, select, deselect and drag. This stub runs only
	/// press, release, click and double click.
	/// </summary>
	public List<EventDelegate> onPress = new List<EventDelegate>(), onRelease = new List<EventDelegate>(), onClick = new List<EventDelegate>(),
		onDoubleClick = new List<EventDelegate>();
	void OnPress(bool pressed) => EventDelegate.Execute(pressed ? onPress : onRelease);
	void OnClick() => EventDelegate.Execute(onClick);
	void OnDoubleClick() => EventDelegate.Execute(onDoubleClick);
}

// Colours of the tween target's widget follow the state: normal, pressed, disabled; its sprite is the normal one.
public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color pressed = new Color(0.72f, 0.64f, 0.48f), disabledColor = new Color(0.5f, 0.5f, 0.5f);
	public float duration = 0.2f;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	Color mDefaultColor;
	[SerializeField] string mNormalSprite;
	bool mInit, mPressed;

	UIWidget Target => (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
	void Init()
	{
		if (mInit) return;
		mInit = true;
		var w = Target;
		mDefaultColor = w != null ? w.color : Color.white;
		if (mNormalSprite == null && w is UISprite s) mNormalSprite = s.spriteName;
	}
	public Color defaultColor { get { Init(); return mDefaultColor; } set { Init(); mDefaultColor = value; Apply(0f); } }
	public string normalSprite { get { Init(); return mNormalSprite; } set { Init(); mNormalSprite = value; Apply(0f); } }
	public bool isEnabled { get { var c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); } }
	void Apply(float time)
	{
		Init();
		var w = Target;
		if (w == null) return;
		TweenColor.Begin(w.gameObject, time, !isEnabled ? disabledColor : mPressed ? pressed : mDefaultColor);
		if (w is UISprite s && !string.IsNullOrEmpty(mNormalSprite)) s.spriteName = mNormalSprite;
	}
	void OnPress(bool isPressed) { if (!isEnabled) return; mPressed = isPressed; Apply(duration); }
	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

// Plays the target's tweens forward when clicked (NGUI's default trigger and direction).
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	void OnClick()
	{
		// NGUI plays only the tweens whose group matches tweenGroup, and it can include children.
		// This stub plays every UITweener on the target object itself.
		if (enabled) foreach (var t in (tweenTarget != null ? tweenTarget : gameObject).GetComponents<UITweener>()) t.PlayForward();
	}
}

public class UIToggledObjects : MonoBehaviour
{
	public void Set(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}
