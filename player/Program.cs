// Player: Unity's player on a phone, for the command line and the tests. Sets the platform, folders, server and screen,
// registers the two scenes and the prefabs, loads level 0 and runs frames in real time (30 a second); then turns typed
// lines (a script file or standard input) into what a user or the phone does. `help` lists the commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Player
{
	/// <summary>
	/// This is the fixed step: every Frame advances the engine by exactly 1/30 s whatever the wall
	/// clock does. So Frames(0.1f) is 3 frames and Frames(0.5f) is 15.
	/// </summary>
	public const float Dt = 1f / 30;
	public static bool RealTime = true;
	/// <summary>
	/// Holds the --key value pairs parsed by Start; every Start replaces it with a new dictionary.
	/// </summary>
	public static Dictionary<string, string> Options = new Dictionary<string, string>();
	const string Help = @"commands (NAME: object name or path A/B/C, inactive ones too, NAME#2 the second of that name; ""quotes"" around spaces):
  click NAME | dblclick NAME | press NAME | release NAME | drag NAME DX DY   NGUI events, as a finger on the widget
  touch X Y [X2 Y2]                     tap one finger (or two at once) at screen points (pixels, origin bottom left)
  swipe X1 Y1 X2 Y2 [X3 Y3 X4 Y4]       one finger moves from X1 Y1 to X2 Y2 (second finger X3 Y3 to X4 Y4) in 10 frames
  key KEY                               a key for one frame (Escape = Android back)
  type NAME TEXT                        sets the UIInput's value
  send OBJECT METHOD [ARG]              UnitySendMessage from the native side
  focus true|false                      the app gains/loses focus (OnApplicationFocus)
  wait SECONDS [NAME]                   runs frames for SECONDS (or until NAME is active)
  show NAME                             what a user sees of it: active, text, sprite, alpha, position, texture
  png NAME FILE                         writes the texture the object shows as PNG
  gui [TEXT]                            lists the buttons, labels and boxes of the last OnGUI pass; TEXT presses that button
every other command is followed by 0.1 s of frames; # starts a comment";

	public static void Main(string[] args)
	{
		string script;
		// An ArgumentException from Start, such as an unknown --platform name, ends the process
		// with exit code 2. Any other exception propagates.
		try { script = Start(args); }
		catch (ArgumentException e) { Print("player: " + e.Message); Environment.Exit(2); return; }
		// With no script argument, commands come from standard input until it ends. Each line goes
		// to Exec in turn.
		using (var r = script == null ? Console.In : new StreamReader(script))
			for (string l; (l = r.ReadLine()) != null;) Exec(l);
	}

	// Options: --platform --server --data --album --token --sid --locale (EN|ZH|HK) --screen WxH --dev SCRIPT[,SCRIPT...];
	// returns the script argument.
	public static string Start(params string[] args)
	{
		string script = null;
		Options = new Dictionary<string, string>();
		for (int i = 0; i < args.Length; i++)
			if (args[i].StartsWith("--") && i + 1 < args.Length) Options[args[i].Substring(2)] = args[++i]; else script = args[i];
		string Opt(string k, string d) => Options.TryGetValue(k, out var v) ? v : d;
		// The engine is reset before anything is registered, so a repeated Start begins from an
		// empty engine.
		Engine.Reset();
		// The name is matched ignoring case, so "android" works. An unknown name throws
		// ArgumentException, which Main reports.
		Application.platform = Enum.Parse<RuntimePlatform>(Opt("platform", "Android"), true);
		string data = Path.GetFullPath(Opt("data", Path.Combine(Path.GetTempPath(), "photo-player")));
		Directory.CreateDirectory(data);
		// dataPath, persistentDataPath and the player-prefs file all share one folder. By default
		// that is photo-player under the system temp folder.
		Application.dataPath = Application.persistentDataPath = data;
		PlayerPrefs.FilePath = Path.Combine(data, "playerprefs.txt");
		if (Options.ContainsKey("server")) WWW.ServerBase = Options["server"];
		var wh = Opt("screen", "750x1334").Split('x');
		// --screen is WIDTHxHEIGHT in pixels. A value without an x has no wh[1], and the indexing
		// throws.
		Screen.width = int.Parse(wh[0]); Screen.height = int.Parse(wh[1]);
		// Host is set up before any level loads, so the StateData statics and the activity handler
		// exist when the scene's scripts first run.
		Host.Init(Opt("token", ""), Opt("sid", ""), Opt("album", null), Opt("locale", "EN"));
		Prefabs.Register();
		// --dev takes comma-separated script names. The resulting action is combined after each
		// level's Build, so it runs once that level's objects exist. When dev is null,
		// Scene0.Build + dev is just Scene0.Build.
		Action dev = Options.TryGetValue("dev", out var scripts) ? SceneDev.Dev(scripts) : null;
		Engine.RegisterLevel(0, "NativeScene", Scene0.Build + dev);
		Engine.RegisterLevel(1, "CameraScene", Scene1.Build + dev);
		if (dev != null) Engine.RegisterLevel(SceneDev.Level, "Dev", SceneDev.Build + dev);
		Engine.LoadLevel(dev != null ? SceneDev.Level : 0);
		// These 15 frames let the first level load and run before anything else is sent.
		Frames(0.5f);
		// In dev mode Start stops here and skips the camera-scene path.
		if (dev != null) return script;
		if (Application.platform == RuntimePlatform.Android)
		{
			// The Android app's camera button: scene 0 refreshes the catalogue, then loads the camera scene.
			Host.Send(Scene0.Name, "openCamera", "1");
			// The 20 s are simulated time, at most 600 frames, not wall time.
			if (!Until(() => Application.loadedLevel == 1, 20)) Print("player: the camera scene did not load within 20 s");
			Frames(0.5f);
		}
		return script;
	}

	/// <summary>
	/// Output exists only through Engine.OnLog; with no listener the text is dropped.
	/// </summary>
	public static void Print(string s) => Engine.OnLog?.Invoke(s);

	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double due;
	public static void Frame()
	{
		Host.Deliver();
		if (!RealTime) WWW.WaitInFlight(10000);
		Engine.Step(Dt);
		if (!RealTime) return;
		double now = clock.Elapsed.TotalSeconds;
		// due is the wall-clock moment the next frame may end, one Dt after the previous one. If
		// the loop has fallen more than 0.2 s behind, due is pulled up to now - 0.2. About 6
		// frames then run back to back to catch up, rather than an unbounded burst.
		due = Math.Max(due + Dt, now - 0.2);
		if (due > now) Thread.Sleep(TimeSpan.FromSeconds(due - now));
	}
	/// <summary>
	/// The 1e-4 slack keeps float rounding from adding a frame. For example, t reaches about 0.1
	/// after 3 frames for Frames(0.1f) and stops there.
	/// </summary>
	public static void Frames(float seconds) { for (float t = 0; t < seconds - 1e-4f; t += Dt) Frame(); }
	public static bool Until(Func<bool> cond, float maxSeconds)
	{
		// The condition is checked before each frame, so a condition that is already true costs no
		// frame. maxSeconds counts simulated time at 30 frames a second.
		for (float t = 0; !cond(); t += Dt) { if (t >= maxSeconds) return false; Frame(); }
		return true;
	}

	// NAME#N: the N-th object of that name or path (in creation order), e.g. "ContestItem(Clone)#2".
	public static GameObject Find(string name)
	{
		// A trailing #N, with N a number and the # not first, picks the N-th match. For example,
		// "Item#2" gives name "Item" and n = 2. "#3" alone, "A#x" or "A#0" leave n at 0, so those
		// names are matched whole.
		int n = name.LastIndexOf('#') is int h && h > 0 && int.TryParse(name.Substring(h + 1), out int k) ? k : 0;
		if (n > 0) name = name.Substring(0, name.LastIndexOf('#'));
		// The segments drop the outer slashes, but name keeps a leading "/" so Match can require a
		// root.
		var segs = name.Trim('/').Split('/');
		bool Match(GameObject g)
		{
			var t = g.transform;
			// Segments are compared right to left while walking up the parents. So "A/B" matches
			// any B whose parent is A, at any depth. With a leading "/", A must have no parent.
			for (int i = segs.Length - 1; i >= 0; i--, t = t.parent) if (t == null || t.name != segs[i]) return false;
			return !name.StartsWith("/") || t == null;
		}
		var found = Engine.Scene().Where(Match).ToList();
		// Without #N, an active match is preferred and an inactive one is the fallback. With #N,
		// inactive objects count too, and an N past the end gives null.
		return n > 0 ? found.ElementAtOrDefault(n - 1) : found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
	}
	/// <summary>
	/// The ArgumentException thrown here is caught in Exec and printed. Finger commands pass active
	/// = false, so an inactive target is still found and sent the event.
	/// </summary>
	static GameObject Need(string name, bool active = true)
	{
		var go = Find(name);
		if (go == null) throw new ArgumentException("no object " + name);
		if (active && !go.activeInHierarchy) throw new ArgumentException(name + " is not active");
		return go;
	}
	/// <summary>
	/// Builds the full path from the root, for example "UI Root/TopBar/TopBarContainer/BackBtn".
	/// </summary>
	public static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

	public static void Exec(string line)
	{
		var a = Split(line);
		// Only a first word beginning with # makes a comment line; a # later on the line is an
		// ordinary character.
		if (a.Count == 0 || a[0].StartsWith("#")) return;
		// Numbers parse with the invariant culture, so "0.5" reads the same on any machine.
		float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
		// Words are rejoined with single spaces; text with several spaces in a row needs quotes.
		string Rest(int i) => string.Join(" ", a.Skip(i));
		try
		{
			switch (a[0])
			{
				case "wait":
					// With a NAME, the wait ends on the first frame the object is active, and a
					// timeout is printed instead of thrown.
					if (a.Count > 2) { if (!Until(() => Find(a[2]) is GameObject g && g.activeInHierarchy, F(1))) Print("wait: " + a[2] + " not active after " + a[1] + " s"); }
					else Frames(F(1));
					// wait, show, png, a gui listing, help, unknown commands and caught errors all
					// return before the trailing 0.1 s of frames. Every other command breaks and
					// gets them.
					return;
				case "click": UICamera.Click(Need(a[1], false)); break;
				case "dblclick": UICamera.DoubleClick(Need(a[1], false)); break;
				case "press": UICamera.Press(Need(a[1], false), true); break;
				case "release": UICamera.Press(Need(a[1], false), false); break;
				case "drag": UICamera.Drag(Need(a[1], false), new Vector2(F(2), F(3))); break;
				// Every remaining word must be a number. A bad one throws FormatException, which
				// the catch below reports.
				case "touch": case "swipe": Touch(a[0] == "swipe", a.Skip(1).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray()); break;
				// The key name is matched ignoring case, so "escape" works.
				case "key": Input.PressKey(Enum.Parse<KeyCode>(a[1], true)); break;
				case "type":
					// type needs an active object, and the UIInput may sit on it or on any child.
					var input = Need(a[1]).GetComponentInChildren<UIInput>();
					if (input == null) throw new ArgumentException(a[1] + " has no UIInput");
					input.value = Rest(2);
					break;
				case "send": Host.Send(a[1], a[2], Rest(3)); break;
				case "focus": Engine.SendToAll("OnApplicationFocus", bool.Parse(a[1])); break;
				case "show": Print(Show(Need(a[1], false))); return;
				case "png": Png(Need(a[1], false), a[2]); return;
				// Pressing sets GUI.Press and breaks, so the frames that follow run with it set.
				// Listing returns without frames.
				case "gui": if (a.Count > 1) { GUI.Press = Rest(1); break; } Print(GUI.Drawn.Count == 0 ? "gui: nothing drawn" : string.Join("\n", GUI.Drawn)); return;
				case "help": Print(Help); return;
				default: Print("unknown command: " + line + " (help lists them)"); return;
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
		{
			// Only these three exception types are reported and the line skipped; any other
			// exception propagates out of Exec.
			Print("player: " + line + ": " + e.Message);
			return;
		}
		// This is 3 frames, enough for the command's effects to run.
		Frames(0.1f);
	}

	/// <summary>
	/// Double quotes switch quoting on and off and are dropped. Setting any on a quote makes "" an
	/// empty word. For example, type Name "a  b" gives [type, Name, "a  b"]. An unclosed quote runs
	/// to the end of the line.
	/// </summary>
	static List<string> Split(string line)
	{
		var l = new List<string>();
		var sb = new StringBuilder();
		bool q = false, any = false;
		foreach (char c in line.Trim())
		{
			if (c == '"') { q = !q; any = true; }
			else if (c == ' ' && !q) { if (any) l.Add(sb.ToString()); sb.Clear(); any = false; }
			else { sb.Append(c); any = true; }
		}
		if (any) l.Add(sb.ToString());
		return l;
	}

	// Fingers as (from, to) pairs of points: a tap is Began then Ended in place; a swipe has 10 Moved frames between.
	static void Touch(bool swipe, float[] p)
	{
		// Each finger takes 4 numbers for a swipe and 2 for a tap, and leftover numbers are
		// ignored. "touch 10 20 30" is one finger at (10, 20).
		int n = swipe ? p.Length / 4 : p.Length / 2, steps = swipe ? 10 : 0;
		if (n == 0 || n > 2) throw new ArgumentException("give 1 or 2 fingers");
		Vector2 At(int f, float k) => swipe ? Vector2.Lerp(new Vector2(p[f * 4], p[f * 4 + 1]), new Vector2(p[f * 4 + 2], p[f * 4 + 3]), k) : new Vector2(p[f * 2], p[f * 2 + 1]);
		// There are steps + 2 frames: Began at s = 0, Moved for 1..steps, Ended at steps + 1. That
		// gives 2 frames for a tap and 12 for a swipe.
		for (int s = 0; s <= steps + 1; s++)
		{
			var phase = s == 0 ? TouchPhase.Began : s > steps ? TouchPhase.Ended : TouchPhase.Moved;
			// The fraction is min(s, steps) / max(steps, 1). On a swipe, s = 5 is halfway, and
			// both s = 10 and the Ended frame sit on the end point. On a tap, steps is 0, so the
			// fraction is 0 and the finger stays at its point.
			Input.SetTouches(Enumerable.Range(0, n).Select(f => new UnityEngine.Touch { fingerId = f, position = At(f, Math.Min(s, steps) / (float)Math.Max(steps, 1)), phase = phase, tapCount = 1, deltaTime = Dt }).ToArray());
			Frame();
		}
	}

	public static string Show(GameObject go)
	{
		var s = new StringBuilder(PathOf(go) + ": " + (go.activeInHierarchy ? "active" : "inactive"));
		var w = go.GetComponent<UIWidget>();
		// Colour is printed only when r + g + b is below 2.999, that is, not white. Each channel
		// is truncated to 0..255 in hex, so (1, 0.8, 0) shows as #FFCC00.
		if (w != null) s.Append(w.isVisible ? ", visible" : ", hidden").Append(", alpha " + w.finalAlpha.ToString("0.##", CultureInfo.InvariantCulture))
			.Append(w.color.r + w.color.g + w.color.b < 2.999f ? string.Format(", colour #{0:X2}{1:X2}{2:X2}", (int)(w.color.r * 255), (int)(w.color.g * 255), (int)(w.color.b * 255)) : "");
		else if (go.GetComponent<UIPanel>() is UIPanel pn) s.Append(", alpha " + pn.finalAlpha.ToString("0.##", CultureInfo.InvariantCulture));
		// These component checks are independent, so one object can list text, sprite, input and
		// value together.
		if (go.GetComponent<UILabel>() is UILabel l) s.Append(", text \"" + l.text + "\", size " + l.fontSize);
		if (go.GetComponent<UISprite>() is UISprite sp) s.Append(", sprite \"" + sp.spriteName + "\"");
		if (go.GetComponent<UIInput>() is UIInput i) s.Append(", input \"" + i.value + "\"");
		if (go.GetComponent<UIProgressBar>() is UIProgressBar pb) s.Append(", value " + pb.value.ToString("0.###", CultureInfo.InvariantCulture));
		if (go.GetComponent<Light>() is Light lt) s.Append(string.Format(CultureInfo.InvariantCulture, ", light {0:0.###} colour {1}, ambient {2:0.###}", lt.intensity, lt.color, RenderSettings.ambientIntensity));
		if (go.GetComponent<Camera>() is Camera cm) s.Append(cm.enabled ? ", camera on" : ", camera off");
		if (go.GetComponent<CC_Vintage>() is CC_Vintage fv) s.Append(", filter " + fv.filter);
		if (go.GetComponent<Renderer>() is Renderer rr && rr.material != null) s.Append(", material colour " + rr.material.color);
		var tex = TextureOf(go);
		if (tex != null) s.Append(", texture " + tex.width + "x" + tex.height);
		var p = go.transform.localPosition;
		// Adding 0.0 turns a rounded -0 into 0, so "-0" never appears.
		double R(float v) => Math.Round(v, 2) + 0.0;
		s.Append(string.Format(CultureInfo.InvariantCulture, ", position ({0}, {1}, {2})", R(p.x), R(p.y), R(p.z)));
		// Rotation and scale are printed only when they differ from zero rotation and unit scale.
		if (go.transform.localEulerAngles is var e && e != Vector3.zero) s.Append(string.Format(CultureInfo.InvariantCulture, ", rotation ({0}, {1}, {2})", R(e.x), R(e.y), R(e.z)));
		if (go.transform.localScale is var k && k != Vector3.one) s.Append(string.Format(CultureInfo.InvariantCulture, ", scale ({0}, {1}, {2})", R(k.x), R(k.y), R(k.z)));
		return s.ToString();
	}
	/// <summary>
	/// A UITexture wins over a renderer. The renderer's material texture is used only when there is
	/// no UITexture.
	/// </summary>
	static Texture TextureOf(GameObject go)
	{
		if (go.GetComponent<UITexture>() is UITexture t) return t.mainTexture;
		if (go.GetComponent<Renderer>() is Renderer r && r.material != null) return r.material.mainTexture;
		return null;
	}
	static void Png(GameObject go, string file)
	{
		// Only a Texture2D can be encoded, so any other texture, or none, is reported as showing
		// no texture.
		if (!(TextureOf(go) is Texture2D t)) throw new ArgumentException(go.name + " shows no texture");
		File.WriteAllBytes(file, t.EncodeToPNG());
		Print("png: " + file + " " + t.width + "x" + t.height);
	}
}
