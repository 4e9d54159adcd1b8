// Stand-in for the loop the Unity player keeps inside (Unity engine): levels, the frame step, the lifecycle messages found
// by reflection, coroutines, Invoke timers and deferred Destroy; with Time and Debug, which the loop drives.
// The host (player, tests) drives it: RegisterLevel, LoadLevel, Step, OnLog, Exceptions, Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class Inv { public MonoBehaviour owner; public string method; public float at; public int frame; }
		enum Phase { Outside, Fixed, Update, EndOfFrame }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Inv> invokes = new List<Inv>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> levels = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly List<Tuple<AsyncOperation, int, int>> asyncLoads = new List<Tuple<AsyncOperation, int, int>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<MonoBehaviour> deferred;
		static Phase phase;
		static int pendingLevel = -1;
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static Action<string> OnLog = Console.WriteLine;

		public static void Reset()
		{
			foreach (var go in Scene().Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(m => m.destroyed);
			coroutines.Clear(); invokes.Clear(); doomed.Clear(); asyncLoads.Clear(); Exceptions.Clear();
			Time.Reset(); phase = Phase.Outside; pendingLevel = -1; deferred = null;
			Application.loadedLevel = -1; Application.loadedLevelName = "";
		}
		public static void RegisterLevel(int index, string name, Action build) => levels[index] = new KeyValuePair<string, Action>(name, build);
		public static int LevelIndex(string name) => levels.Where(l => l.Value.Key == name).Select(l => l.Key).DefaultIfEmpty(-1).First();
		// From the host: at once (inside a frame, at its end). Scripts' Application.LoadLevel: at the end of the (next) frame.
		public static void LoadLevel(int index) { if (phase != Phase.Outside) pendingLevel = index; else DoLoad(index); }
		public static void RequestLevel(int index) => pendingLevel = index;
		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation { progress = 0.9f };
			asyncLoads.Add(Tuple.Create(op, index, Time.frameCount));
			return op;
		}
		static void DoLoad(int index)
		{
			if (!levels.TryGetValue(index, out var l)) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been registered"); return; }
			foreach (var go in Scene().Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			Application.loadedLevel = index; Application.loadedLevelName = l.Key;
			// As in a scene file, every object is wired before any Awake/OnEnable runs.
			var woken = deferred = new List<MonoBehaviour>();
			try { l.Value(); } catch (Exception e) { Report(e); }
			deferred = null;
			foreach (var m in woken.Distinct()) if (!m.destroyed && m.gameObject.activeInHierarchy) WakeOne(m);
		}

		public static void Step(float dt = 1f / 30)
		{
			Time.Advance(dt);
			try
			{
				phase = Phase.Update;
				for (int n = 0; n < 100; n++)
				{
					var todo = behaviours.Where(m => !m.started && m.awoken && !m.destroyed && m.enabledRaw && m.gameObject.activeInHierarchy).ToList();
					if (todo.Count == 0) break;
					foreach (var m in todo) if (!m.started && m.isActiveAndEnabled && !m.destroyed) { m.started = true; Lifecycle(m, "Start"); }
				}
				phase = Phase.Fixed;
				// As Unity: FixedUpdate runs zero, one or more times a frame, once per fixed step (0.02 s) of game time.
				for (; Time.FixedStep(); Resume()) Each("FixedUpdate");
				phase = Phase.Update;
				Each("Update");
				Resume();
				RunInvokes();
				Each("LateUpdate");
				GUI.BeginPass();
				Each("OnGUI");
				GUI.EndPass();
				phase = Phase.EndOfFrame;
				Resume();
				Input.EndFrame();
				foreach (var d in doomed.ToList())
					if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
				objects.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(m => m.destroyed);
			}
			finally { phase = Phase.Outside; }
			foreach (var a in asyncLoads.ToList())
				if (a.Item3 < Time.frameCount)
				{
					asyncLoads.Remove(a);
					DoLoad(a.Item2);
					a.Item1.progress = 1; a.Item1.isDone = true;
				}
			if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; DoLoad(l); }
		}
		static void Each(string method)
		{
			foreach (var m in behaviours.ToArray())
				if (m.started && !m.destroyed && m.enabledRaw && FindMethod(m.GetType(), method) is MethodInfo mi && m.gameObject.activeInHierarchy) Call(m, mi, null);
		}
		// Sends a message to every live behaviour (the host's OnApplicationFocus/OnApplicationPause).
		public static void SendToAll(string method, object arg = null)
		{
			foreach (var m in behaviours.ToArray())
				if (m.awoken && !m.destroyed && m.gameObject.activeInHierarchy) Lifecycle(m, method, arg);
		}

		public static IEnumerable<GameObject> Scene() => objects.ToArray().Where(g => !g.destroyed && !g.transform.root.gameObject.isTemplate);
		internal static void Wake(GameObject go)
		{
			foreach (var t in go.transform.Walk().ToArray())
				if (t.gameObject.activeInHierarchy) foreach (var c in t.gameObject.comps.ToArray()) if (c is MonoBehaviour m) WakeOne(m);
		}
		internal static void WakeOne(MonoBehaviour m)
		{
			if (deferred != null) { deferred.Add(m); return; }
			if (m.destroyed) return;
			if (!m.awoken) { m.awoken = true; Lifecycle(m, "Awake"); }
			if (m.enabledRaw && !m.destroyed && m.gameObject.activeInHierarchy) Lifecycle(m, "OnEnable");
		}
		// go has just left the active hierarchy: OnDisable for what was enabled, and its coroutines stop.
		internal static void Deactivated(GameObject go)
		{
			foreach (var c in go.comps.ToArray())
				if (c is MonoBehaviour m)
				{
					if (m.awoken && m.enabledRaw) Lifecycle(m, "OnDisable");
					StopCoroutines(k => k.owner == m);
				}
			foreach (var t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) Deactivated(t.gameObject);
		}

		internal static void DestroyLater(Object o, float t) => doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy) Deactivated(go);
				foreach (var t in go.transform.Walk().ToArray())
					foreach (var c in t.gameObject.comps.ToArray()) Gone(c);
				foreach (var t in go.transform.Walk().ToArray()) t.gameObject.destroyed = true;
				go.transform.SetParentRaw(null);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour m && m.awoken && m.enabledRaw && c.gameObject.activeInHierarchy) Lifecycle(m, "OnDisable");
				Gone(c);
				c.gameObject.comps.Remove(c);
			}
			else { o.destroyed = true; o.OnDestroyObject(); }
		}
		static void Gone(Component c)
		{
			if (c is MonoBehaviour m)
			{
				StopCoroutines(k => k.owner == m);
				invokes.RemoveAll(i => i.owner == m);
				if (m.awoken) Lifecycle(m, "OnDestroy");
			}
			c.destroyed = true;
			c.OnDestroyObject();
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			lock (methods)
			{
				if (methods.TryGetValue((type, name), out var mi)) return mi;
				const BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (var t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					mi = t.GetMethods(bf).Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.ContainsGenericParameters)
						.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				return methods[(type, name)] = mi;
			}
		}
		internal static void Lifecycle(MonoBehaviour m, string name, object arg = null)
		{
			// Any message sent through here that returns an IEnumerator is run as a coroutine,
			// Awake and OnEnable included. Unity does this only for Start and some event messages.
			if (FindMethod(m.GetType(), name) is MethodInfo mi && Call(m, mi, arg) is IEnumerator e) StartCoroutine(m, e);
		}
		internal static object Call(object target, MethodInfo mi, object arg)
		{
			try
			{
				var ps = mi.GetParameters();
				return mi.Invoke(target, ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) });
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (Exception e) { Report(e); }
			return null;
		}
		internal static void Report(Exception e) { Exceptions.Add(e); Debug.LogException(e); }
		internal static object Convert(object v, Type t)
		{
			if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(v)) return v;
			if (t.IsEnum) return v is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, v);
			if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
			if (t == typeof(string)) return v.ToString();
			return v;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator e)
		{
			if (e == null) return null;
			if (!m.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = m };
			c.stack.Push(e);
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopCoroutines(Predicate<Coroutine> which)
		{
			foreach (var c in coroutines.Where(x => which(x)).ToList()) { c.done = true; coroutines.Remove(c); }
		}
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				var e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Report(x); more = false; c.stack.Clear(); }
				if (c.done) return;
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); }
					continue;
				}
				var y = e.Current;
				if (y is IEnumerator n) { c.stack.Push(n); continue; }
				c.wait = y; c.frame = Time.frameCount; c.phase = (int)phase;
				if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
		}
		static void Resume()
		{
			foreach (var c in coroutines.ToArray())
				if (!c.done && !c.owner.destroyed && Ready(c)) Advance(c);
		}
		static bool Ready(Coroutine c)
		{
			bool later = Time.frameCount > c.frame;
			switch (c.wait)
			{
				case WaitForEndOfFrame _: return phase == Phase.EndOfFrame && (later || c.phase != (int)Phase.EndOfFrame);
				case WaitForFixedUpdate _: return phase == Phase.Fixed && later;
				case WaitForSeconds _: return phase == Phase.Update && later && Time.time >= c.until - 1e-5f;
			}
			if (phase != Phase.Update) return false;
			switch (c.wait)
			{
				case null: return later;
				case Coroutine k: return k.done;
				case AsyncOperation a: return a.isDone;
				case CustomYieldInstruction y: return !y.keepWaiting;
			}
			return later;
		}

		internal static void AddInvoke(MonoBehaviour m, string method, float time) =>
			invokes.Add(new Inv { owner = m, method = method, at = Time.time + time, frame = Time.frameCount });
		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.time < i.at - 1e-5f || Time.frameCount <= i.frame) continue;
				invokes.Remove(i);
				if (i.owner.destroyed) continue;
				var mi = FindMethod(i.owner.GetType(), i.method);
				if (mi == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.owner, mi, null);
			}
		}
	}

	public static partial class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		static float fixedTime, frameDelta;
		/// <summary>
		/// deltaTime is the step given by the host, with no cap. Unity limits it to
		/// Time.maximumDeltaTime.
		/// </summary>
		internal static void Advance(float dt)
		{
			deltaTime = frameDelta = dt; time += deltaTime;
			frameCount++;
		}
		// One fixed step if one is due (Time.deltaTime is then the fixed step, 0.02 s); else the frame's deltaTime again.
		internal static bool FixedStep()
		{
			// The fixed step is a constant 0.02 s, and there is no cap on steps per frame. So
			// Step(1) runs 50 FixedUpdates, whereas Unity uses Time.fixedDeltaTime and is limited
			// by maximumDeltaTime.
			bool due = fixedTime + 0.02f <= time + 1e-5f;
			if (due) fixedTime += 0.02f;
			deltaTime = due ? 0.02f : frameDelta;
			return due;
		}
		internal static void Reset() { time = deltaTime = fixedTime = 0; frameCount = 0; }
	}

	public static partial class Debug
	{
		public static void Log(object message) => Engine.OnLog?.Invoke(message == null ? "Null" : message.ToString());
		/// <summary>
		/// Warnings and errors reach OnLog only as text with a prefix. Unity keeps them apart by
		/// LogType.
		/// </summary>
		public static void LogWarning(object message) => Log("Warning: " + message);
		public static void LogError(object message) => Log("Error: " + message);
		public static void LogException(Exception e) => LogError(e);
	}
}
