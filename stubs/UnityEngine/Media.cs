// Stand-in for UnityEngine's WebCamTexture/WebCamDevice, AudioSource/AudioClip, GUI/GUILayout/GUIStyle and SystemInfo
// (Unity engine): two cameras (back, front; a host may set others), no frames; sound plays nothing; the immediate-mode
// GUI draws nothing but keeps, for the host, the buttons, labels and boxes of the last OnGUI pass, and presses a button
// the host names.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct WebCamDevice
	{
		public string name { get; internal set; }
	}

	public partial class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices = { new WebCamDevice { name = "Back Camera" }, new WebCamDevice { name = "Front Camera" } };
		public readonly string deviceName;
		public bool isPlaying { get; private set; }
		public WebCamTexture(string deviceName) { this.deviceName = deviceName; width = height = 16; }
		public void Play() { isPlaying = true; width = 1280; height = 720; }
		public void Stop() => isPlaying = false;
	}

	public partial class AudioClip : Object { }

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { }
	}

	public partial class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }
	public partial class GUIStyleState { public Color textColor; }
	public sealed class GUILayoutOption { }

	public static partial class GUI
	{
		// Host side: what the last pass drew ("button \"close\""...), and the text of the button that returns true once on the next pass.
		public static List<string> Drawn = new List<string>();
		public static string Press;
		static List<string> pass = new List<string>();
		internal static void BeginPass() => pass = new List<string>();
		internal static void EndPass() { Drawn = pass; Press = null; }
		internal static bool Draw(string kind, string text)
		{
			pass.Add(kind + " \"" + text + "\"");
			if (kind != "button" || Press != text) return false;
			Press = null;
			return true;
		}
		public static void DrawTexture(Rect r, Texture t) { }
		public static void Box(Rect r, string text, GUIStyle style) => Draw("box", text);
	}

	public static partial class GUILayout
	{
		public static GUILayoutOption Height(float h) => new GUILayoutOption();
		public static bool Button(string text, params GUILayoutOption[] o) => GUI.Draw("button", text);
		public static void Label(string text, params GUILayoutOption[] o) => GUI.Draw("label", text);
		public static void Box(string text, params GUILayoutOption[] o) => GUI.Draw("box", text);
		public static void BeginArea(Rect r) { }
		public static void EndArea() { }
	}

	public static partial class SystemInfo
	{
		public static bool supportsGyroscope = true;
	}
}
