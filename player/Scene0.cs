// Player: scene 0, the native scene, as Unity's scene file held it: the object the Android app sends to (NativeScene with
// the user info and language holders) and the token keypad (TokenCheckInput keys, their label read as the key, "content").
using UnityEngine;
using static Build;

public static class Scene0
{
	public const string Name = "NativeScene";

	public static void Build()
	{
		Obj(Name, (Transform)null, typeof(NativeScene), typeof(TestUserInfoCtr), typeof(LanguageController));

		var root = Obj("UI Root", (Transform)null, typeof(UIRoot), typeof(UIPanel));
		root.layer = Scene1.UI;
		var ur = root.GetComponent<UIRoot>(); ur.scalingStyle = UIRoot.Scaling.Constrained; ur.manualHeight = 1136;
		var cam = Obj("Camera", root, typeof(Camera), typeof(UICamera)).GetComponent<Camera>();
		cam.orthographic = true; cam.orthographicSize = 1; cam.cullingMask = 1 << Scene1.UI; cam.nearClipPlane = -10; cam.farClipPlane = 10;

		// The keypad: digits append, "clear" empties, "确认" takes the token, "跳过" skips with a fixed one; both load scene 1.
		var pad = Obj("TokenPad", root);
		Label("content", pad, "", 0, 400, 500, 60);
		string[] keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "clear", "0", "确认", "跳过" };
		string[] names = { "Key1", "Key2", "Key3", "Key4", "Key5", "Key6", "Key7", "Key8", "Key9", "KeyClear", "Key0", "KeyConfirm", "KeySkip" };
		for (int i = 0; i < keys.Length; i++)
		{
			var k = Btn(names[i], pad, null, null, -180 + i % 3 * 180, 250 - i / 3 * 130, 160, 110).gameObject;
			Add<TokenCheckInput>(k);
			Label("Label", k, keys[i], 0, 0, 150, 60);
		}
	}
}
