// Player: the prefabs and assets Resources.Load asks for, as inactive templates registered by path: list items, the
// sticker and bubble objects placed on the photo, the shadow under a character, the basic sticker and bubble atlases
// (their <sprite>_large pictures blank) and the album stand-in "testImage". Each holds only what the code reaches.
using System;
using UnityEngine;
using static Build;

public static class Prefabs
{
	public static readonly string[] Stickers = { "smile", "heart", "star", "crown" }, Bubbles = { "bubble_round", "bubble_cloud", "bubble_shout" };
	static bool done;

	public static void Register()
	{
		if (done) return;
		done = true;

		// List items: a background sprite taking the click, with the pieces the filling code indexes.
		var f = Item("FilterItem", "FilterItem", 110, typeof(FilterItem));
		Sprite("TextBg", f, "filter_text_bg", 110, 30, 0, -40); Label("Label", f, "", 0, -40, 110, 30);

		var s = Item("SerieItem", "SerieUIItem", 600, typeof(SerieUIItemCtr));
		Add<AsyncGetImage>(Tex("Image", s, 600, 140).gameObject);

		// CharacterItem: thumbnail on the root; UISprites in order: progress bar [0] and its fill [1], frame [2], update badge [3].
		var c = Template("CharacterItem", "CharacterUIItem", typeof(AsyncGetImage), typeof(CharacterUIItemCtr));
		Size(Add<UITexture>(c), 200, 200); Col(c, 200, 200);
		Label("Label", c, "点击下载", 0, 0, 180, 40).enabled = false;
		var bar = Sprite("Progress", c, "progress_bg", 180, 16, 0, -80); bar.alpha = 0;
		Add<UIProgressBar>(bar.gameObject).value = 0; Sprite("Fill", bar.gameObject, "progress_fill", 180, 16);
		Sprite("Frame", c, "character_frame", 200, 200);
		Sprite("Update", c, "character_update", 40, 40, 80, 80).enabled = false;

		var pose = Item("PoseItem", "PoseItem", 120, typeof(AnimationItemOnClick));
		Sprite("Icon", pose, "", 110, 110); Add<AsyncGetImage>(Tex("Image", pose, 110, 110).gameObject);
		Sprite("Selected", pose, "item_selected", 120, 120).enabled = false;
		var mood = Item("AnimationItem", "MoodItem", 120, typeof(AnimationItemOnClick));
		Label("Label", mood, "", 0, 0, 110, 40); Sprite("Selected", mood, "item_selected", 120, 120).enabled = false;
		var model = Item("ModelItem", "ModelItem", 120, typeof(UIDragScrollView), typeof(ModelItemOnClick), typeof(UIPlayTween));
		Sprite("Icon", model, "", 110, 110);

		var pu = Item("PasterUIItem", "PasterUIItem", 120, typeof(PasterItemOnClick)); Sprite("Icon", pu, "", 110, 110);
		var bu = Item("BubbleItem", "Untagged", 120, typeof(BunbleItemOnClick)); Sprite("Icon", bu, "", 110, 110);
		var ps = Item("PasterSerieUIItem", "PasterSerieUIItem", 160, typeof(PasterSerieChooseItemCtr)); Label("Label", ps, "", 0, 0, 150, 40);
		// PasterDownloadUIItem: labels [0] caption, [1] name, [2] state; the "new" and "update" badges hidden; a progress slider.
		var pd = Item("PasterDownloadUIItem", "PasterDownloadUIItem", 200, typeof(PasterSerieUIItemCtr));
		Add<AsyncGetImage>(Tex("Image", pd, 180, 180).gameObject);
		Label("Caption", pd, "", 0, 80, 180, 30); Label("Name", pd, "", 0, -70, 180, 30); Label("State", pd, "", 0, -95, 180, 30);
		Sprite("new", pd, "new", 40, 40, 80, 80).enabled = false; Sprite("update", pd, "update", 40, 40, 80, 80).enabled = false;
		var sl = Sprite("Progress", pd, "progress_bg", 180, 16, 0, -40); sl.alpha = 0; Add<UISlider>(sl.gameObject).value = 0;
		var ct = Item("ContestItem", "ContestUIItem", 560, typeof(ContestItemCtr));
		Sprite("Highlight", ct, "contest_highlight", 560, 60); Label("Label", ct, "", 0, 0, 540, 40);

		// On the photo: a holder (tag = not yet confirmed) > the picture (named as the button script expects) > its handles.
		Decoration("Paster", "PasterItem", typeof(PasterItemBtn), false);
		Decoration("Bunble", "BunbleItem", typeof(BunbleItemBtn), true);

		// The shadow under a character: the simple plane (its material's alpha is the intensity) and the real-time one.
		var sh = Template("prefabs/_ShadowController", "Untagged", typeof(ShadowController));
		var sc = sh.GetComponent<ShadowController>();
		sc.shadowPlane_simple = Obj("ShadowPlane_simple", sh, typeof(MeshRenderer));
		sc.shadowPlane_simple.GetComponent<Renderer>().material = new Material(Shader.Find("Unlit/Transparent")) { color = new Color(0, 0, 0, 0.7f) };
		sc.shadowPlane_realTime = Obj("ShadowPlane_realTime", sh, typeof(MeshRenderer)); sc.shadowPlane_realTime.SetActive(false);

		Atlas("paster_basic/pasterAtlas_prefab", Stickers);
		Atlas("bunble_basic/bunbleAtlas_prefab", Bubbles);
		Resources.Register("testImage", Texture2D.Placeholder("testImage"));
	}

	static GameObject Template(string path, string tag, params Type[] comps)
	{
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		GameObject.MakeTemplate(go);
		go.tag = tag;
		foreach (var t in comps) go.AddComponent(t);
		Resources.Register(path, go);
		return go;
	}
	// A square list item: background sprite, collider, tag, its scripts.
	static GameObject Item(string path, string tag, int size, params Type[] comps)
	{
		var go = Template(path, tag);
		Size(Add<UISprite>(go), size, size).spriteName = "item_bg";
		Col(go, size, size);
		foreach (var t in comps) go.AddComponent(t);
		return go;
	}
	// Sticker or bubble: root widget [0] > picture [1] (texture, collider, button script, drag) > Close, Scale, Rotate (+ text).
	static void Decoration(string name, string tag, Type btn, bool text)
	{
		var root = Template(name, tag);
		Size(Add<UIWidget>(root), 300, 300);
		var pic = Tex(name, root, 300, 300).gameObject;
		pic.GetComponent<UITexture>().mainTexture = Texture2D.Placeholder(name);
		Col(pic, 300, 300); pic.AddComponent(btn); Add<UIDragObject>(pic).target = pic.transform;
		foreach (var (h, x, y) in new[] { ("Close", -150, 150), ("Scale", 150, -150), ("Rotate", 150, 150) })
		{
			var go = Sprite(h, pic, "btn_" + h.ToLower(), 60, 60, x, y).gameObject;
			Col(go, 60, 60);
			if (h == "Scale") { var d = Add<UIDragScaleAndRotate>(go); d.target = pic.GetComponent<UIWidget>(); d._allowScale = d._allowRotate = true; }
			else go.AddComponent(btn);
		}
		if (!text) return;
		var label = Label("Label", pic, "", 0, 0, 240, 120);
		var input = Add<UIInput>(label.gameObject); input.label = label;
		Add<TextInputScale>(label.gameObject).parentWidget = pic.GetComponent<UIWidget>();
	}
	// An atlas object listing its sprites, each with a blank "<path folder>/<sprite>_large" picture.
	static void Atlas(string path, string[] sprites)
	{
		var go = Template(path, "Untagged", typeof(UIAtlas));
		go.GetComponent<UIAtlas>().sprites = new System.Collections.Generic.List<string>(sprites);
		string dir = path.Substring(0, path.IndexOf('/') + 1);
		foreach (var s in sprites) Resources.Register(dir + s + "_large", Texture2D.Placeholder(s + "_large"));
	}
}
