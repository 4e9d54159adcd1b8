// Player: scene 1, the camera scene, as Unity's scene file and inspector held it: every object, component, name, tag,
// layer and link that src/ uses there. UI in NGUI units: UIRoot height 1136 (about 640 wide on 750x1334); the top bar
// is 88 high, the capture square 640x640 below it (centre y 160), the tool area 408 high (centre y -364).
using UnityEngine;
using static Build;

/// <summary>
/// Everything is built under three roots: Main Camera, World and UI Root. Each is switched off
/// while built and turned on only at the end, once Inspector has filled its scripts' fields.
/// </summary>
public static class Scene1
{
	/// <summary>
	/// Layer 5 holds the UI, and layer 13 holds the selection arrow. Build names layers 8 to 12 for
	/// the characters.
	/// </summary>
	internal const int UI = 5, Jiantou = 13;
	/// <summary>
	/// Bottom and View anchor the bar groups and the photo area, so moving one moves every panel
	/// built under it.
	/// </summary>
	static readonly Vector3 Bottom = new Vector3(0, -364), View = new Vector3(0, 160);

	public static void Build()
	{
		// i = 0 names layer 8 "character1", and i = 4 names layer 12 "character5".
		for (int i = 0; i < 5; i++) LayerMask.SetName(8 + i, "character" + (i + 1));
		LayerMask.SetName(Jiantou, "jiantou");

		// 3D: the main camera with one camera per character layer and the arrow's layer (SwitchCharacterCameras), the light.
		var cam = Off(Obj("Main Camera", (Transform)null, typeof(Camera), typeof(CC_Vintage), typeof(CC_Levels), typeof(CC_BrightnessContrastGamma), typeof(FilterInfor)));
		// Tagged MainCamera, the tag Unity's Camera.main looks for.
		Tag(cam, "MainCamera");
		// The mask removes the UI layer, bits 8 to 12 (0x1F << 8) for the characters, and the
		// arrow layer. The main camera draws everything else, and each removed 3D layer gets its
		// own camera below.
		var c3 = cam.GetComponent<Camera>(); c3.cullingMask = ~(1 << UI | 0x1F << 8 | 1 << Jiantou); c3.nearClipPlane = 0.1f;
		for (int i = 0; i <= 5; i++)
		{
			// The cameras are children of the main camera, so they move with it.
			var cc = Add<Camera>(Obj(i < 5 ? "CharacterCamera" + (i + 1) : "JiantouCamera", cam));
			// i = 0..4 draw layers 8 to 12, and i = 5 draws layer 13. Depths 1 to 6 order them.
			// Clearing only depth keeps the picture already drawn, so each layer's models are
			// drawn over the layers before it.
			cc.cullingMask = 1 << (i < 5 ? 8 + i : Jiantou); cc.depth = i + 1; cc.clearFlags = CameraClearFlags.Depth; cc.nearClipPlane = 0.1f;
		}
		var world = Off(Obj("World", (Transform)null));
		// SunCenter is handed to the light controller near the end of Build.
		var sun = At(Obj("SunCenter", world), 0, 0, 2);
		var light = At(Obj("Directional Light", world, typeof(Light)), 0, 3, -1);
		var las = Add<LightAndShadowController>(light);
		// The effect and its arrow are on the arrow layer, so only JiantouCamera draws them.
		var effect = Obj("SelectEffect", world, typeof(CEffectObject)); effect.layer = Jiantou;
		Obj("Arrow", effect, typeof(MeshRenderer)).layer = Jiantou;
		var chr = Obj("CharacterController", world, typeof(CCharacterController), typeof(TapEvent));
		var cch = chr.GetComponent<CCharacterController>();
		chr.GetComponent<EvenTouch_new>().MainLight = light;
		Obj("CCharacterAssetLoader", world, typeof(CCharacterAssetLoader));

		// The photo: live camera picture, album picture, and the captured background (goes under the main camera in Awake).
		var camCtr = Obj("CameraController", world, typeof(CCameraController));
		var ccc = camCtr.GetComponent<CCameraController>();
		var devCam = Obj("deviceCamera", camCtr, typeof(Camera));
		// Depth -1 puts the device camera ahead of the other 3D cameras, and culling mask 0 means
		// it draws no scene layers.
		var dc = devCam.GetComponent<Camera>(); dc.orthographic = true; dc.orthographicSize = 1; dc.depth = -1; dc.cullingMask = 0;
		At(Obj("WebCamQuad", devCam, typeof(MeshRenderer), typeof(WebCam)), 0, 0.248f, 1);
		var album = Obj("AlbumPhoto", camCtr); At(Obj("AlbumQuad", album, typeof(MeshRenderer)), 0, 0, 5);
		var captured = At(Obj("CapturedBG", camCtr, typeof(MeshRenderer), typeof(SliderControllerRotate), typeof(SliderControllerScale), typeof(SliderRotate90)), 0, 0.5f, 5);
		var rot = captured.GetComponent<SliderControllerRotate>();
		// The rotate-background setup runs from value 45 to -45, matched by z rotations from 45 to
		// -45 degrees.
		rot.controllType = "rotateBg"; rot.valueFrom = 45; rot.valueTo = -45; rot.rotationFrom = new Vector3(0, 0, 45); rot.rotationTo = new Vector3(0, 0, -45);
		// Turned off the middle, the picture grows (to 1.732 at either end) so it still covers the square.
		var sca = captured.GetComponent<SliderControllerScale>(); sca.controllType = "rotateBg"; sca.valueFrom = 1; sca.valueTo = 1.732f; sca.scaleFrom = Vector3.one; sca.scaleTo = new Vector3(1.732f, 1.732f, 1);
		// Links the camera controller to the live, album and captured picture holders built above.
		ccc.deviceImageContainer = devCam; ccc.albumPhotoContainer = album; ccc.capturedContainer = captured;

		// NGUI root and its camera, out of the 3D camera's way.
		var root = Off(Obj("UI Root", (Transform)null, typeof(UIRoot), typeof(UIPanel)));
		// The root sits far from the 3D scene at (1000, 1000). Scale 2/1136 makes the 1136 NGUI
		// units of height span 2 world units, which matches the UI camera's orthographicSize of 1.
		root.layer = UI; root.transform.position = new Vector3(1000, 1000, 0); root.transform.localScale = Vector3.one * (2f / 1136);
		var ur = root.GetComponent<UIRoot>(); ur.scalingStyle = UIRoot.Scaling.Constrained; ur.manualHeight = 1136;
		var uiCam = Obj("uiCamera", root, typeof(Camera), typeof(UICamera));
		// Depth 10 draws the UI after every 3D camera. It culls everything except layer 5 and
		// clears only depth, so the photo stays behind the widgets. Near -10 and far 10 bracket
		// the flat UI.
		var uc = uiCam.GetComponent<Camera>(); uc.orthographic = true; uc.orthographicSize = 1; uc.depth = 10; uc.cullingMask = 1 << UI; uc.clearFlags = CameraClearFlags.Depth; uc.nearClipPlane = -10; uc.farClipPlane = 10;

		// Singletons without a face.
		var mg = Obj("Managers", root);
		Obj("UIStateCtr", mg, typeof(UIStateCtr)); Obj("AndroidReturnKey", mg, typeof(AndroidReturnKey)); Obj("TestUserInfoCtr", mg, typeof(TestUserInfoCtr));
		Obj("FilesCheckCtr", mg, typeof(FilesCheckCtr)); Obj("PasterAssetController", mg, typeof(PasterAssetController));
		var col = Add<ColorCtr>("ColorCtr", mg);
		// The highlight colour (1, 0.8, 0) prints as #FFCC00 in show.
		col._hightLightBtnColor = new Color(1f, 0.8f, 0f); col._unhightLightBtnColor = Color.white; col._hightLightTextColor = new Color(1f, 0.8f, 0f);
		col._unhightLightTextColor = new Color(0.6f, 0.6f, 0.6f); col._unseletFilterTextBgColor = new Color(0f, 0f, 0f, 0.5f); col._whitColor = Color.white;
		Add<TouchCtrlUI>("TouchCtrlUI", mg).relativeCam = uc;
		// The object is named UICtr because Host sends the album's ImagePathMessage to that name.
		var ui = Add<MainUICtr>("UICtr", root);

		// The photo area: the picture being edited (the eraser works on it), stickers, watermark, grid, hints, magnifier.
		var view = At(Obj("ViewArea", root), View.x, View.y);
		// 640x640 fills the capture square.
		var surf = Tex("EditTexSurface", view, 640, 640).gameObject;
		// Dragging the surface starts off.
		Add<UIDragObject>(surf).enabled = false; Add<InputCtrl>(surf).relativeCamera = uc;
		Add<EditTexCtr>(surf)._editTexSurface = surf.GetComponent<UITexture>();
		var eraser = Add<EraserTool>(surf); eraser.mainTexture = surf; eraser._uiCamera = uc;
		// An empty 640x640 widget the size of the square.
		Size(Add<UIWidget>(Obj("PlaceHolder", view)), 640, 640);
		// The watermark sits inside the square's lower right: its right edge is at 290 and its
		// bottom at -310, within the ±320 square.
		Add<WaterMarkController>(Tex("WaterMark", view, 100, 40, 240, -290).gameObject);
		ui._gridMask = Tex("GridMask", view, 640, 640); ui._gridMask.alpha = 0;
		// The magnifier panel sits in the square's upper left and starts disabled.
		var big = Obj("BiggerView", view, typeof(UIPanel)); At(big, -220, 220); eraser._biggerView = big.GetComponent<UIPanel>(); eraser._biggerView.enabled = false;
		// orthographicSize 0.2 against the UI camera's 1 makes a five-times zoom of the UI layer.
		// The camera starts disabled.
		var bc = Add<Camera>(Obj("BiggerCam", big)); bc.orthographic = true; bc.orthographicSize = 0.2f; bc.cullingMask = 1 << UI; bc.enabled = false; eraser._biggerCam = bc;
		eraser._brushTarget = Sprite("BrushTarget", big, "brush", 70, 70);
		Add<HandHintController>(Sprite("HandHint", view, "hand", 120, 120, 0, -100).gameObject);
		Add<HandHintController>(Sprite("EraseHint", view, "hand", 120, 120, 0, 0).gameObject);
		Add<CaptureSplash>(Sprite("CaptureSplash", view, "white", 640, 640).gameObject);
		var atlas = Add<UIAtlas>("UIAtlas", mg);
		// The atlas lists two sprites with their sizes, gesture_01 at 120x60 and gesture_05 at
		// 100x30.
		atlas.spriteList.Add(new UISpriteData { name = "gesture_01", width = 120, height = 60 }); atlas.spriteList.Add(new UISpriteData { name = "gesture_05", width = 100, height = 30 });
		// The hinter starts on gesture_01 at alpha 0, with its label 60 below.
		var gh = Sprite("GestureHinter", view, "gesture_01", 160, 80, 0, 200); gh.atlas = atlas; gh.alpha = 0; Label("Label", gh.gameObject, "", 0, -60, 300, 40); Add<GestureHinter>(gh.gameObject);

		// Top bar: Back, Next and the capture hints; TopBarContainer slides out and back between steps.
		var top = At(Obj("TopBar", root), 0, 524);
		var tbc = Sprite("TopBarContainer", top, "topbar", 640, 88).gameObject;
		ui._backBtn = Btn("BackBtn", tbc, null, null, -270, 0, 88, 88);
		ui._nextBtn = Btn("NextBtn", tbc, null, null, 270, 0, 88, 88);
		ui._title = Label("Title", tbc);
		ui._unphotoedTop = Label("UnphotoedTop", tbc, "", 0, -70, 400, 40);
		// PhotoedTop starts transparent, with UnphotoedTop visible in the same spot.
		ui._photoedTop = Label("PhotoedTop", tbc, "", 0, -70, 400, 40); ui._photoedTop.alpha = 0;
		// Call fills the handler's first parameter with this button if it has one.
		ui.btn_gestureHelp = Btn("QuestBtn_gesture", top, ui, "WhenHelpBtnOnClick", 270, -130, 60, 60);

		// Capture bar.
		var bar = At(Obj("CaptureBar", root), Bottom.x, Bottom.y);
		// Buttons are placed relative to the capture bar's centre, Bottom.
		ui._captureBtn = Btn("CaptureBtn", bar, null, null, 0, -60, 150, 150);
		ui._callAlbumBtn = Btn("AlbumBtn", bar, null, null, -220, -60, 90, 90);
		ui._callModelBtn = Btn("CallModelBtn", bar, null, null, -250, 130, 90, 90).gameObject;
		ui._flashBtn = Btn("FlashBtn", bar, null, null, 220, -60, 90, 90);
		ui._directionBtn = Btn("DirectionBtn", bar, null, null, 220, 40, 90, 90);
		ui._maskBtn = Btn("GridBtn", bar, null, null, -220, 40, 90, 90);
		ui._filterBtn = Btn("CallFilterBtn", bar, null, null, 120, 40, 90, 90);
		ccc.sliderRotateBg = Slider("SliderRotateBg", bar, null, null, 0.5f, -40, 40).gameObject;
		ccc.btnRotate90 = Btn("BtnRotate90", bar, null, null, 0, 60, 60, 60).gameObject;
		var sel = Sprite("selectCharacterContainer", bar, "selectbar", 640, 100, 0, 130).gameObject; Col(sel, 640, 100);
		ui._callModelBtnBear = sel; ui.SelectCharacterCtr = sel;
		// Six slots at x = -250 + i * 100, from -250 to 250.
		for (int i = 0; i < 6; i++)
		{
			var slot = Sprite("SelectCharacterBtn" + i, sel, "slot", 90, 90, -250 + i * 100, 0).gameObject; Col(slot, 90, 90);
			// Each slot's picture starts disabled.
			Tex("Picture", slot, 80, 80).enabled = false;
			Add<BtnSelectAddedCharacter>(slot);
		}
		// The panel's centre is -364 - 408 = -772. Its top edge, -772 + 204, is -568, the screen's
		// bottom, so the panel starts just out of view.
		var cfc = Sprite("CaptureFilterCtr", bar, "panel", 640, 408, 0, -408); ui._filterCtr = cfc; FilterList(cfc.gameObject);
		ui._filterConfirmBtn = Btn("FilterConfirmBtn", cfc.gameObject, null, null, 270, 170, 80, 60);
		ui._filterCancelBtn = Btn("FilterCancelBtn", cfc.gameObject, null, null, -270, 170, 80, 60);

		// Model bar: animation and light segments, the edit bar (clone, delete, reset, top) and the hold buttons.
		var zone = At(Obj("ModelCtrZone", root, typeof(UIPanel)), Bottom.x, Bottom.y);
		// The zone's panel starts disabled.
		ui._modelCtrZone = zone.GetComponent<UIPanel>(); ui._modelCtrZone.enabled = false;
		var mc = Sprite("ModelCtr", zone, "panel", 640, 408, 0, -408); ui._modelCtr = mc;
		// The tween moves the model bar from -408, out of view, up to 0 in the tool area. It calls
		// WhenModelCtrAnimationFinished when done.
		TweenPos(mc.gameObject, new Vector3(0, -408), Vector3.zero, ui, "WhenModelCtrAnimationFinished");
		ui._hideModelCtrBtn = Btn("ModelBarHide", mc.gameObject, null, null, 0, 180, 100, 40).gameObject;
		ui._surfaceCaptureBtn = Btn("SurfaceCaptureBtn", mc.gameObject, null, null, 250, 260, 90, 90);
		// Only the sprite is disabled; the collider and UIButton stay.
		ui._surfaceCaptureBtn.GetComponent<UISprite>().enabled = false;
		var look = Btn("LookCameraBtn", mc.gameObject, null, null, -250, 260, 120, 50).gameObject; Label("Label", look, "", 0, 0, 120, 40);
		ui._lookCameraBtn = look;
		// The mark starts under the animation segment at x -160.
		Sprite("ModelSegMark", mc.gameObject, "segmark", 120, 6, -160, 115);
		var anim = Obj("AnimationContent", mc.gameObject); Add<UIWidget>(anim);
		// The light content starts transparent, behind the default animation content.
		var lightC = Obj("LightContent", mc.gameObject); ui._lightCtr = Add<UIWidget>(lightC); ui._lightCtr.alpha = 0;
		// The animation segment is marked as the default one.
		Seg("SegAnimation", mc.gameObject, "ModelSegItem", anim, -160, 140)._isDefault = true;
		Seg("SegLight", mc.gameObject, "ModelSegItem", lightC, 160, 140);
		var alc = Add<AnimationListCtr>("AnimationListCtr", anim);
		alc._poseGrid = Grid("PoseScroll", anim, 0, 50, 130); alc._moodGrid = Grid("MoodScroll", anim, 0, -60, 130);
		var adj = At(Obj("AdjustBar", anim), 0, -150);
		// The names must equal public fields of CCharacterController: GetField returns null for
		// any other name, and the SetValue call then throws.
		string[] holds = { "btn_rotate_x_add", "btn_rotate_x_sub", "btn_rotate_y_add", "btn_rotate_y_sub", "btn_rotate_z_add", "btn_rotate_z_sub", "btn_scale_add", "btn_scale_sub", "btn_move_up", "btn_move_down", "btn_move_left", "btn_move_right" };
		for (int i = 0; i < holds.Length; i++)
			typeof(CCharacterController).GetField(holds[i]).SetValue(cch, Btn(holds[i], adj, null, null, -297 + i * 54, 0, 50, 50).gameObject);
		var mcz = Obj("MCZCtr", root, typeof(MCZCtr)).GetComponent<MCZCtr>();
		var meb = Btn("ModelEditBar", mc.gameObject, null, null, 270, 140, 80, 60).gameObject; mcz.ModelEditBar = meb;
		// At x -800 the edit grid lies well past the bar's -320 left edge.
		var meg = At(Obj("ModelEditGrid", meb), -800, 0); mcz.modelEditGrid = meg;
		cch.btn_clone = Btn("btn_clone", meg, null, null, 0, 0, 80, 60).gameObject; cch.btn_delete = Btn("btn_delete", meg, null, null, 90, 0, 80, 60).gameObject;
		cch.btn_reset = Btn("btn_reset", meg, null, null, 180, 0, 80, 60).gameObject; cch.btn_set_top = Btn("btn_set_top", meg, null, null, 270, 0, 80, 60).gameObject;

		// Light: the presets (names as in the catalogue's light_preset_list), the custom panel with its two pickers.
		var presets = Obj("LightPresets", lightC, typeof(SetPresetXML));
		// The labels are localised once, here, in the language current when the scene is built.
		foreach (var (n, x) in new[] { ("Light_inhouse", -200f), ("Light_outdoor", -70f), ("Light_night", 70f) })
		{ var g = Seg(n, presets, "LightSegItem", null, x, 40).gameObject; Add<LightPresetCtr>(g); Label("Label", g, Localization.Get(n), 0, 0, 110, 40); }
		// The custom preset has no LightPresetCtr and no label.
		Seg("Light_custom", presets, "LightSegItem", null, 200, 40);
		las.sliderLightAndEnvironmentAdjust = Slider("LightAndEnvironmentAdjust", lightC, null, null, 0.5f, 0, -80).gameObject;
		// The custom light panel hangs off the capture bar, not the model bar, and starts below
		// the screen like the other panels.
		var lcu = Sprite("LightCustom", bar, "panel", 640, 408, 0, -408); ui._lightCustom = lcu;
		ui._lightCustomConfirmBtn = Btn("LightCustomConfirm", lcu.gameObject, null, null, 270, 170, 80, 60);
		Btn("LightCustomCancel", lcu.gameObject, ui, "WhenLightCustomBtnOnClick", -270, 170, 80, 60);
		var lcol = Obj("LightColorContent", lcu.gameObject); Add<UIWidget>(lcol);
		// The shadow page starts transparent behind the colour page.
		var shc = Obj("ShadowContent", lcu.gameObject); Add<UIWidget>(shc).alpha = 0;
		LabelSeg("LightCustomSeg1", lcu.gameObject, lcol, -120); LabelSeg("LightCustomSeg2", lcu.gameObject, shc, 120);
		// One picker is rectangular, the other polar.
		las.colorPicker = Picker("ColorPicker", lcol, false, out _);
		las.sliderLightBrightness_custom = Slider("LightBrightness", lcol, null, null, 0.2f, 0, -60).gameObject;
		las.sliderEnvironmentIntensity = Slider("EnvironmentIntensity", lcol, null, null, 0.5f, 0, -120).gameObject;
		las.shadowPicker = Picker("ShadowPicker", shc, true, out las.shadowPickerThumb);
		las.sliderShadowIntensity = Slider("ShadowIntensity", shc, null, null, 0.7f, 0, -40).gameObject;
		las.sliderShadowIntensityThumb = Sprite("Thumb", las.sliderShadowIntensity, "thumb", 30, 30);
		// With three steps the slider snaps to 0, 0.5 and 1, one for each label at -180, 0 and
		// 180. Starting at 1 selects the right-hand label, LabelClear.
		var lev = Slider("ShadowLevel", shc, null, null, 1, 0, -90); lev.numberOfSteps = 3; las.sliderShadowLevel = lev.gameObject;
		Label("LabelClose", las.sliderShadowLevel, "", -180, -30, 80); Label("LabelBlur", las.sliderShadowLevel, "", 0, -30, 80); Label("LabelClear", las.sliderShadowLevel, "", 180, -30, 80);
		las.sliderShadowHeight = Slider("ShadowHeight", shc, null, null, 0, 0, -140).gameObject;
		las.sliderShadowHeightThumb = Sprite("Thumb", las.sliderShadowHeight, "thumb", 30, 30);
		// Both buttons call the light controller, whose methods get the button when they take a
		// parameter.
		Btn("ShadowReset", shc, las, "ResetCurrentShadow", -200, -180, 100, 40); Btn("ShadowClose", shc, las, "CloseCurrentShadow", 200, -180, 100, 40);
		las.SunCenter = sun.transform;

		// Series and character choice (MCZ): series half at x=w/2 shows the series, at -w/2 the characters; hidden below.
		mcz.w = 640; mcz.h = 1136;
		// At 1280 wide, the widget holds two 640 halves. Placed at (320, -1136), one screen height
		// down, it starts out of view. SerieZone at local -320 lands at x 0, the screen's centre.
		var mw = Add<UIWidget>(At(Obj("MCZ", root), 320, -1136)); mw.width = 1280; mw.height = 1136; mcz._mcz = mw;
		// The pop-up slides up by exactly 1136 to y 0 and then calls PopUpMCZFinished.
		TweenPos(mw.gameObject, new Vector3(320, -1136), new Vector3(320, 0), mcz, "PopUpMCZFinished");
		mcz._sZone = Add<UIWidget>(At(Obj("SerieZone", mw.gameObject), -320, 0)); mcz._cZone = Add<UIWidget>(At(Obj("CharacterZone", mw.gameObject), 320, 0));
		GameObject sz = mcz._sZone.gameObject, cz = mcz._cZone.gameObject;
		// Both title bars sit at y 524, like the main top bar.
		mcz._sTop = Tex("SerieTop", sz, 640, 88, 0, 524); mcz._cTop = Tex("CharacterTop", cz, 640, 88, 0, 524);
		mcz._mczCloseBtn = Btn("MCZCloseBtn", sz, null, null, 270, 524, 88, 88);
		mcz._mczBackBtn = Btn("MCZBackBtn", cz, null, null, -270, 524, 88, 88);
		mcz._mczSerieWebBtn = Btn("MCZSerieWebBtn", cz, null, null, 270, 524, 88, 88);
		var stz = Add<UIWidget>(At(Obj("SerieTypeSelectZone", sz), 0, 440)); stz.width = 640; stz.height = 60; mcz.SerieTypeSelectZone = stz;
		// The type buttons are labels with colliders at -200, 0 and 200. The yellow line starts
		// under the first one.
		mcz.btn_like = TypeBtn("BtnLike", stz.gameObject, -200); mcz.btn_hot = TypeBtn("BtnHot", stz.gameObject, 0); mcz.btn_new = TypeBtn("BtnNew", stz.gameObject, 200);
		mcz.yellowLine = Sprite("YellowLine", stz.gameObject, "line", 160, 4, -200, -30).gameObject;
		// perLine -1 makes a single vertical column of 150 cells clipped to 640x900. The scroll
		// view is the grid's parent, because Grid returns the UIGrid inside it.
		mcz._sGrid = Grid("SerieScroll", sz, 0, -40, 150, 640, 900, -1); mcz._sScroll = mcz._sGrid.transform.parent.GetComponent<UIScrollView>();
		mcz._vipZone = Add<UIWidget>(Obj("VipZone", cz)); mcz._innerZone = Add<UIWidget>(At(Obj("InnerZone", cz), 0, 300));
		var inner = Tex("InnerTex", mcz._innerZone.gameObject, 640, 300).gameObject; Add<AsyncGetImage>(inner); Label("Countdown", inner, "", 0, -130);
		mcz._innerTex = inner; mcz._characterLab = Label("CharacterTitle", cz, "", 0, 524);
		// Rows of three 212 cells make 636, just within the 640 width.
		mcz._cGrid = Grid("CharacterScroll", cz, 0, -200, 212, 640, 600, 3); mcz._cScroll = mcz._cGrid.transform.parent.GetComponent<UIScrollView>();

		// Edit step: the tool bar and its panels, each hidden below until called.
		var ez = At(Obj("EditZone", root, typeof(UIPanel), typeof(EditZoneCtr)), Bottom.x, Bottom.y);
		var ed = ez.GetComponent<EditZoneCtr>(); ed._editZone = ez.GetComponent<UIPanel>();
		var ec = Sprite("EditCtr", ez, "panel", 640, 408, 0, -408); ed._editCtr = ec;
		ed._beautyBtn = Btn("CallBeautyBtn", ec.gameObject, null, null, -240, 0, 100, 100); ed._eraserBtn = Btn("CallEraserBtn", ec.gameObject, ed, "OpenEraseFunction", -120, 0, 100, 100);
		ed._filterBtn = Btn("CallFilterBtn", ec.gameObject, null, null, 0, 0, 100, 100); ed._pasterBtn = Btn("CallPasterBtn", ec.gameObject, null, null, 120, 0, 100, 100);
		ed._bunbleBtn = Btn("CallTextBtn", ec.gameObject, null, null, 240, 0, 100, 100);
		// Each tool panel is 640x408 at y -408, hidden below the screen until called.
		GameObject P(string n, out UISprite s) { s = Sprite(n, ez, "panel", 640, 408, 0, -408); return s.gameObject; }
		var bp = P("BeautyCtr", out ed._beautyCtr);
		ed.slider_Beauty = Slider("BeautySlider", bp, null, null, 0, 0, 40).gameObject;
		ed._beautyConfirmBtn = Btn("BeautyConfirmBtn", bp, null, null, 270, 170, 80, 60); ed._beautyCancelBtn = Btn("BeautyCancelBtn", bp, null, null, -270, 170, 80, 60);
		var ep = P("EraserCtr", out ed._eraserCtr);
		// Only the erase mode segment is kept on the zone controller; the unerase one is a sibling
		// with the same tag.
		ed._eraserSeg = ModeSeg("EraserSeg", ep, -100); ModeSeg("UnEraserSeg", ep, 100);
		var sizeMark = Sprite("EraserSizeMark", ep, "segmark", 60, 6, 0, -40).gameObject;
		// Five size segments at x -240, -120, 0, 120 and 240, all showing the same mark.
		for (int i = 1; i <= 5; i++) Seg("EraserSeg_" + i, ep, "EraserSizeSegItem", sizeMark, -240 + (i - 1) * 120, -10);
		// The switcher starts at 1 and reports changes to WhenEraserTranslucentValueChange.
		ed._eraserSwitcher = Slider("EraserSwitcher", ep, ed, "WhenEraserTranslucentValueChange", 1, -100, -100);
		ed._eraserSwitcherBtn = Btn("EraserSwitcherBtn", ep, null, null, 100, -100, 80, 60);
		ed._eraserBackBtn = Btn("EraserBackBtn", ep, null, null, -270, -170, 80, 60); ed._eraserQuestBtn = Btn("EraserQuestBtn", ep, null, null, 270, -170, 60, 60).gameObject;
		// Confirm and cancel both call PauseEraseFunction.
		ed._eraserConfirmBtn = Btn("EraserSaveBtn", ep, ed, "PauseEraseFunction", 270, 170, 80, 60); ed._eraserCancelBtn = Btn("EraserCancelBtn", ep, ed, "PauseEraseFunction", -270, 170, 80, 60);
		var fp = P("EditFilterCtr", out ed._filterCtr); FilterList(fp);
		var fs = Slider("FilterStrength", fp, null, null, 1, 0, -150); var fsm = Add<SliderSendMessage>(fs.gameObject);
		// onChange calls SliderSendMessage.OnChangeValue, which holds the main camera and the
		// message name. The main camera carries the colour filter components.
		fsm.messageToSend = cam; fsm.message = "OnFilterStrengthSliderValueChanged"; fs.onChange.Add(new EventDelegate(fsm, "OnChangeValue"));
		ed._filterConfirmBtn = Btn("FilterConfirmBtn", fp, null, null, 270, 170, 80, 60); ed._filterCancelBtn = Btn("FilterCancelBtn", fp, null, null, -270, 170, 80, 60);
		var pp = P("PasterCtr", out ed._pasterCtr);
		Add<PreparePasterList>(Grid("PasterScroll", pp, 0, 40, 130).gameObject);
		ed._pasterConfirmBtn = Btn("PasterConfirmBtn", pp, null, null, 270, 170, 80, 60); ed._pasterCancelBtn = Btn("PasterCancelBtn", pp, null, null, -270, 170, 80, 60);
		var pm = Add<PasterManagerCtr>("PasterManagerCtr", pp);
		pm._serieChooseGrid = Grid("PasterSerieScroll", pp, 0, -120, 160); pm._serieChooseScroll = pm._serieChooseGrid.transform.parent.GetComponent<UIScrollView>();
		pm._pOpenBtn = Btn("PasterManagerOpenBtn", pp, null, null, 270, -170, 80, 60);
		// The paster manager page starts one screen below, like the series pop-up.
		var pmw = Add<UIWidget>(At(Obj("PasterManager", root), 0, -1136)); pmw.width = 640; pmw.height = 1136; pm._pManager = pmw;
		pm._pGrid = Grid("PasterDownloadScroll", pmw.gameObject, 0, 0, 212, 640, 900, 3); pm._pScroll = pm._pGrid.transform.parent.GetComponent<UIScrollView>();
		pm._pCloseBtn = Btn("PasterManagerCloseBtn", pmw.gameObject, null, null, -270, 524, 88, 88);
		// The edit button is a label with a collider and a UIButton added, not a sprite button.
		pm._pEditBtn = Add<UIButton>(TypeBtn("PasterManagerEditBtn", pmw.gameObject, 270, 524));
		// The edit bar sits 80 below the page's centre.
		pm._editBut = Sprite("PasterManagerEditBar", pmw.gameObject, "panel", 640, 80, 0, -80);
		pm._pDeleteBtn = Btn("PasterManagerDeleteBtn", pm._editBut.gameObject, null, null, 0, 0, 160, 60);
		var bb = P("BubbleCtr", out ed._bubbleCtr);
		Add<PrepareBubbleList>(Grid("BubbleScroll", bb, 0, 40, 130).gameObject);
		ed._bubbleConfirmBtn = Btn("BubbleConfirmBtn", bb, null, null, 270, 170, 80, 60); ed._bunbbleCancelBtn = Btn("BubbleCancelBtn", bb, null, null, -270, 170, 80, 60);

		// Submit page.
		var sub = Obj("SubmitZone", root, typeof(UIPanel)); ui._submitZone = sub.GetComponent<UIPanel>(); ui._submitZone.enabled = false; ui._submitZone.alpha = 0;
		// The submit zone's panel starts disabled and fully transparent.
		var sc = Add<SubmitCtr>("SubmitCtr", sub);
		sc.currentTexture = Tex("SubmitPhoto", sub, 400, 400, 0, 250);
		// The description input sits on a label, with a collider so it can take focus.
		sc.curreninput = Add<UIInput>(Label("Description", sub, "", 0, 0, 560, 80).gameObject); Col(sc.curreninput.gameObject, 560, 80);
		// A single column of 60-high contest rows, clipped to 560x200.
		sc.contestGrid = Grid("ContestScroll", sub, 0, -180, 60, 560, 200, -1); sc.contestScroll = sc.contestGrid.transform.parent.GetComponent<UIScrollView>();
		sc.submitBtn = Btn("SubmitBtn", sub, sc, "Submit", 0, -460, 300, 80);
		// The four share buttons sit 110 apart at x -165, -55, 55 and 165.
		sc.wxtimeline = Btn("ShareWechat", sub, null, null, -165, -349, 90, 90); sc.qq = Btn("ShareQQ", sub, null, null, -55, -349, 90, 90);
		sc.sinaweibo = Btn("ShareWeibo", sub, null, null, 55, -349, 90, 90); sc.facebook = Btn("ShareFacebook", sub, null, null, 165, -349, 90, 90);

		// Over everything: notice, pop-ups, the exit alert, the help overlay.
		var nt = Obj("Notice", root, typeof(UIPanel), typeof(NoticeUICtr)); At(nt, 0, 300); nt.GetComponent<UIPanel>().alpha = 0;
		// The notice starts transparent at y 300.
		Add<SetLabelTextSize>(Label("NoticeLabel", nt, "", 0, 0, 560, 60).gameObject);
		var pc = Add<PopController>("PopController", root);
		// The pops sit at y -100, 0 and 100. The warning has no key, so its label starts empty.
		pc.pop_addCharacter = Pop("PopAddCharacter", pc.gameObject, -100, "Pop_AddCharacter"); pc.pop_editMore = Pop("PopEditMore", pc.gameObject, 0, "Pop_EditMore"); pc.pop_warning = Pop("PopWarning", pc.gameObject, 100);
		var al = Obj("UIAlertExit", root, typeof(UIPanel)); var ax = Add<UIAlertExit>(al);
		Sprite("AlertBg", al, "alert", 500, 300); Add<SetLabelTextSize>(Label("AlertLabel", al, Localization.Get("Alert_Exit"), 0, 60, 440, 80).gameObject);
		ax.btn_cancel = Btn("AlertCancel", al, ax, "OnClickCancel", -110, -80, 200, 50); ax.btn_sure = Btn("AlertSure", al, ax, "OnClickSureToExit", 110, -80, 200, 50);
		// A full-screen 640x1136 overlay whose collider catches every touch while shown. It starts
		// inactive.
		var qb = Sprite("QuestBg", root, "help", 640, 1136).gameObject; Col(qb, 640, 1136); Add<ClickToSetDeactive>(qb); qb.SetActive(false);
		ui.QuestContent = qb;

		// Fields are filled and then activated, root by root, in the order camera, world, UI.
		foreach (var r in new[] { cam, world, root }) { Inspector(r); r.SetActive(true); }
	}

	// A pop-up (hidden until faded in); its label's text in the app's language, as NGUI's UILocalize set it.
	static PopFunctions Pop(string n, GameObject p, float y, string key = null)
	{ var s = Sprite(n, p, "pop", 400, 80, 0, y); s.alpha = 0; Add<SetLabelTextSize>(Label("Label", s.gameObject, key == null ? "" : Localization.Get(key), 0, 0, 380, 60).gameObject); return Add<PopFunctions>(s.gameObject); }
	/// <summary>
	/// A label with a collider and no UIButton; callers add one where needed.
	/// </summary>
	static GameObject TypeBtn(string n, GameObject p, float x, float y = 0) { var l = Label(n, p, "", x, y, 160, 60).gameObject; Col(l, 160, 60); return l; }

	// A segment (SegmentCtr with its tag): its own sprite, a collider, the content it shows.
	static SegmentCtr Seg(string n, GameObject p, string tag, GameObject content, float x, float y)
	{
		// Each segment draws a sprite named after itself and carries its tag both as the object's
		// tag and in _segTag.
		var go = Tag(Sprite(n, p, n, 110, 50, x, y).gameObject, tag); Col(go, 110, 50);
		var s = Add<SegmentCtr>(go); s._segTag = tag; s._segContent = content; return s;
	}
	/// <summary>
	/// Erase mode segments all sit at y 100 with no content.
	/// </summary>
	static SegmentCtr ModeSeg(string n, GameObject p, float x) => Seg(n, p, "EraserModeSegItem", null, x, 100);
	// The custom light segments: a label on the segment, its highlight sprite under it.
	static void LabelSeg(string n, GameObject p, GameObject content, float x)
	{
		// The label is 50 high, so the highlight at -28 lies just below its bottom edge at -25.
		var go = Tag(Label(n, p, "", x, 130, 160, 50).gameObject, "LightCustomSegItem"); Col(go, 160, 50); Sprite("Highlight", go, "segmark", 160, 6, 0, -28);
		var s = Add<SegmentCtr>(go); s._segTag = "LightCustomSegItem"; s._segContent = content;
	}
	static UIColorPicker Picker(string n, GameObject p, bool polar, out UISprite thumb)
	{
		var go = Sprite(n, p, n, 200, 200, 0, 60).gameObject; Col(go, 200, 200);
		// The thumb is a 30x30 child that the picker moves through its transform.
		var c = Add<UIColorPicker>(go); c.polar = polar; thumb = Sprite("Thumb", go, "thumb", 30, 30); c.thumb = thumb.transform; return c;
	}
	// A scroll view (its panel clipping w x h) holding a grid of square cells: a row (perLine 0), a column (-1) or rows of perLine.
	static UIGrid Grid(string n, GameObject p, float x, float y, float cell, int w = 640, int h = 130, int perLine = 0)
	{
		var sv = At(Obj(n, p, typeof(UIPanel), typeof(UIScrollView)), x, y);
		sv.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, w, h);
		// Any perLine other than 0 scrolls vertically; a row of perLine 0 keeps the scroll view's
		// own movement.
		if (perLine != 0) sv.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
		// The grid is named after the scroll view with "Scroll" changed to "Grid", so FilterScroll
		// holds FilterGrid.
		var g = Add<UIGrid>(Obj(n.Replace("Scroll", "Grid"), sv)); g.cellWidth = g.cellHeight = cell;
		// A negative perLine makes a vertical column. Otherwise maxPerLine is set, where 0 means
		// one unbroken row.
		if (perLine < 0) g.arrangement = UIGrid.Arrangement.Vertical; else g.maxPerLine = perLine;
		return g;
	}
	/// <summary>
	/// Both filter panels get the same 130-cell row at y 40, filled by PrepareFilterList.
	/// </summary>
	static void FilterList(GameObject panel) => Add<PrepareFilterList>(Grid("FilterScroll", panel, 0, 40, 130).gameObject);
}
