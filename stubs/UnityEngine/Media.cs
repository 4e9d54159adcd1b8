// Stand-in for UnityEngine's WebCamTexture/WebCamDevice, AudioSource/AudioClip, GUI/GUILayout/GUIStyle and SystemInfo
// (Unity engine): two cameras (back, front), no frames; sound and immediate-mode GUI draw nothing.
namespace UnityEngine
{
	public struct WebCamDevice
	{
		public string name { get; internal set; }
	}

	public partial class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "Back Camera" }, new WebCamDevice { name = "Front Camera" } };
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
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = clip != null;
	}

	public partial class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }
	public partial class GUIStyleState { public Color textColor; }
	public sealed class GUILayoutOption { }

	public static partial class GUI
	{
		public static void DrawTexture(Rect r, Texture t) { }
		public static void Box(Rect r, string text, GUIStyle style) { }
	}

	public static partial class GUILayout
	{
		public static GUILayoutOption Height(float h) => new GUILayoutOption();
		public static bool Button(string text, params GUILayoutOption[] o) => false;
		public static void Label(string text, params GUILayoutOption[] o) { }
		public static void Box(string text, params GUILayoutOption[] o) { }
		public static void BeginArea(Rect r) { }
		public static void EndArea() { }
	}

	public static partial class SystemInfo
	{
		public static bool supportsGyroscope = true;
	}
}
