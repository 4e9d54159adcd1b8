using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Posing the characters in the camera scene: a character from series 1 is downloaded through the chooser, then
// touched, moved with the hold buttons, cloned, switched, layered, deleted, posed and made to look at the camera.
public class PoseTests
{
	// The camera scene with one downloaded character (the scene load and the download are HTTP: waited for in frames).
	static CCharacter Begin()
	{
		Game.Start();
		Assert.True(Game.Until(() => Application.loadedLevel == 1 && Game.Find("CallModelBtn") != null, 300));
		Game.Do("wait 0.5", "click CallModelBtn", "wait 1", "click SerieItem1", "wait 1", "click CharacterItem1");
		Assert.True(Game.Until(() => CCharacter.AllCharacterList.Count == 1, 300));
		Game.Do("wait 1.5");
		return CCharacter.CurrentControlled;
	}
	static Vector3 OnScreen(Vector3 world) => Camera.main.WorldToScreenPoint(world);
	static string F(FormattableString s) => FormattableString.Invariant(s);
	// A touch on the character's feet (inside the photo square) opens the model controls.
	static void Touch(CCharacter c) { var s = OnScreen(c.transform.position); Game.Do(F($"touch {s.x} {s.y + 5}"), "wait 0.3"); }
	static void Edit(string btn) => Game.Do("click ModelEditBar", "wait 0.3", "click " + btn, "wait 0.3");
	static void Near(Vector3 a, Vector3 b, float d = 1e-3f) => Assert.True((a - b).magnitude < d, a + " != " + b);
	static bool Lit(string item) => Game.Find(item).GetComponentsInChildren<UISprite>().Last().enabled;
	static string Slot(int i) => Game.Get<BtnSelectAddedCharacter>("SelectCharacterBtn" + i).characterName;

	[Fact]
	public void TouchMovesByTheProjectedAmountPinchScalesAndOpensTheControls()
	{
		var c = Begin();
		var cam = Camera.main;
		Vector3 p0 = c.transform.position, s = OnScreen(p0) + new Vector3(0, 5);
		float z = cam.transform.InverseTransformPoint(p0).z;
		Assert.False(MainUICtr.GetInstance.ModelCtrIsShow());
		Game.Do(F($"swipe {s.x} {s.y} {s.x + 100} {s.y + 50}"), "wait 0.5");
		Near(p0 + cam.ScreenToWorldPoint(new Vector3(s.x + 100, s.y + 50, z)) - cam.ScreenToWorldPoint(new Vector3(s.x, s.y, z)), c.transform.position);
		Assert.True(MainUICtr.GetInstance.ModelCtrIsShow());
		Assert.Equal(UIStateCtr.UISubState.ModelCtr, UIStateCtr.GetInstance._uiSubState);
		Assert.Equal(Localization.Get("Label_Help_Drag"), Game.Get<UILabel>("GestureHinter/Label").text);
		var b = c.GetComponent<Collider>().bounds;
		Near(b.center + cam.transform.up * b.extents.magnitude, Game.Find("SelectEffect").transform.position);

		// Fingers 100 px apart spread to 200 px in 10 steps; the first moving frame (110 px) is the baseline, each later
		// one scales by the new spread over the last: 200/110. Pinched back from 210 px (baseline 200) to 110 px, it is as
		// it was; a fast pinch (500 px to 20, baseline 452) shrinks it by 20/452, never through zero.
		float k = c.transform.localScale.x;
		Game.Do("swipe 325 300 275 300 425 300 475 300");
		Assert.Equal(k * 200 / 110, c.transform.localScale.x, 3);
		Game.Do("swipe 270 300 320 300 480 300 430 300");
		Assert.Equal(k, c.transform.localScale.x, 3);
		Game.Do("swipe 125 300 365 300 625 300 385 300");
		Assert.Equal(k * 20 / 452, c.transform.localScale.x, 3);
		// On Android fingers turning about each other twist it about the view axis (straight down here: it stays upright),
		// by 4 times the turn of the line between them, once a frame: 4 atan(40/150) = 59.7 degrees.
		Vector3 up = c.transform.up;
		var r = c.transform.rotation;
		Game.Do("swipe 300 300 300 320 450 300 450 280");
		Near(up, c.transform.up);
		Assert.Equal(4 * Mathf.Atan2(40, 150) * Mathf.Rad2Deg, Quaternion.Angle(r, c.transform.rotation), 0.5f);
		// Dragged off the left edge, MakeInScreen puts it back at a fifth of the screen's width (the limited box a launch
		// starts with: the box is static, and an earlier test in this process may have left it limitless).
		MakeInScreen.ChangeBoundaryType(true);
		s = OnScreen(c.transform.position);
		Game.Do(F($"swipe {s.x} {s.y + 5} 20 {s.y + 5}"), "wait 0.3");
		Assert.Equal(0.2f * Screen.width, OnScreen(c.transform.position).x, 1);
		Game.NoExceptions();
	}

	[Fact]
	public void AHeldButtonKeepsMovingUntilReleased()
	{
		var c = Begin();
		Touch(c);
		Vector3 p0 = c.transform.position, step = Camera.main.transform.right / 70;
		Game.Do("press btn_move_right");
		Near(p0 + step, c.transform.position);
		Game.Do("wait 1");
		Assert.True(Vector3.Dot(c.transform.position - p0, step) > 15 * step.sqrMagnitude);
		Game.Do("release btn_move_right");
		var p1 = c.transform.position;
		Game.Do("wait 1");
		Near(p1, c.transform.position);
		// Held shrinking (5% of the scale a frame) stops at a tenth of it, never through zero.
		float k = c.transform.localScale.x;
		Game.Do("press btn_scale_sub", "wait 2", "release btn_scale_sub");
		Assert.InRange(c.transform.localScale.x, 0.05f * k, 0.1f * k);
		Edit("btn_reset");
		Game.Do("wait 1");
		Near(p0, c.transform.position, 0.02f);
		Game.NoExceptions();
	}

	// The project's other touch scripts on the object of an empty scene (player option --dev), a box 5 units before the
	// camera. EvenTouch: a drag from empty space turns the box 720/screen height degrees a pixel, once a frame, and a
	// pinch out and back leaves its scale as it was. InputCtrlModel: each frame of a steady drag moves it the same.
	[Fact]
	public void TheOtherTouchScriptsTakeEachFrameOnce()
	{
		Game.Start("--dev", "EvenTouch,InputCtrlModel");
		var box = new GameObject("Box").AddComponent<BoxCollider>().transform;
		box.position = new Vector3(0, 0, 5);
		var t = Game.Get<EvenTouch>("Dev");
		t.optionObj = box;
		Game.Do("wait 0.1");
		var r = box.rotation;
		Game.Do("swipe 100 1100 200 1100");
		Assert.Equal(100 * 720f / Screen.height, Quaternion.Angle(r, box.rotation), 0.5f);
		Game.Do("swipe 325 700 275 700 425 700 475 700", "swipe 270 700 320 700 480 700 430 700");
		Assert.Equal(1, box.localScale.x, 3);
		t.canInputCtrl = false;
		Game.Get<InputCtrlModel>("Dev").Target = box;
		var track = box.gameObject.AddComponent<Track>();
		Game.Do("swipe 100 1100 200 1100");
		var d = track.At.Zip(track.At.Skip(1), (a, b) => (b - a).magnitude).Where(x => x > 1e-5f).ToArray();
		Assert.Equal(10, d.Length);
		Assert.True(d.Max() < 1.01f * d.Min(), string.Join(" ", d));
		Game.NoExceptions();
	}
	class Track : MonoBehaviour { public readonly List<Vector3> At = new List<Vector3>(); void LateUpdate() => At.Add(transform.position); }

	[Fact]
	public void CloneSwitchTopAndDeleteUpdateTheListLayersAndButtons()
	{
		var a = Begin();
		Touch(a);
		Edit("btn_clone");
		var b = CCharacter.CurrentControlled;
		Assert.NotSame(a, b);
		Assert.Equal(new[] { a, b }, CCharacter.AllCharacterList);
		Assert.Equal(new[] { "character1", "character2" }, new[] { a.characterLayerName, b.characterLayerName });
		Assert.Equal(LayerMask.NameToLayer("character2"), b.GetComponentsInChildren<Transform>().Last().gameObject.layer);
		Assert.Equal(new[] { a.name, b.name, "" }, new[] { Slot(0), Slot(1), Slot(2) });

		Game.Do("click SelectCharacterBtn0", "wait 0.3");
		Assert.Same(a, CCharacter.CurrentControlled);
		Assert.Same(a.transform, Game.Get<EvenTouch_new>("CharacterController").optionObj);
		Edit("btn_set_top");
		Assert.Equal(new[] { b, a }, CCharacter.AllCharacterList);
		Assert.Equal(new[] { "character1", "character2" }, new[] { b.characterLayerName, a.characterLayerName });

		Edit("btn_delete");
		Assert.True(a == null);
		Assert.Equal(new[] { b }, CCharacter.AllCharacterList);
		Assert.Same(b, CCharacter.CurrentControlled);
		Assert.Equal(new[] { b.name, "" }, new[] { Slot(0), Slot(1) });
		Assert.Equal(Game.Find("SelectCharacterBtn1").transform.position, Game.Find("CallModelBtn").transform.position);
		Game.NoExceptions();
	}

	[Fact]
	public void ADoubleTapOnACharacterMakesItTheControlledOne()
	{
		var a = Begin();
		Touch(a);
		Edit("btn_clone");
		var b = CCharacter.CurrentControlled;
		var s = OnScreen(b.transform.position) + new Vector3(0, 5);
		Game.Do(F($"swipe {s.x} {s.y} {s.x + 150} {s.y}"), "wait 0.5");
		Game.Log.Clear();
		Touch(a);
		Assert.Same(b, CCharacter.CurrentControlled);
		Assert.True(Game.Logged("notice: " + Localization.Get("Notice_DoubleClick_ChangeCharacter")));
		s = OnScreen(a.transform.position) + new Vector3(0, 5);
		Game.Do("wait 1", F($"touch {s.x} {s.y}"), F($"touch {s.x} {s.y}"));
		Assert.Same(a, CCharacter.CurrentControlled);
		Assert.Same(a.gameObject, CEffectObject.GetInstance.followObj);
		Game.NoExceptions();
	}

	[Fact]
	public void APoseClickCrossFadesItsLayerAndHighlightsTheItem()
	{
		var c = Begin();
		Touch(c);
		Assert.Equal(new[] { "pose1", "pose2", "pose3", "special1" }, GameObject.FindGameObjectsWithTag("PoseItem").Select(g => g.name).OrderBy(n => n));
		Assert.Equal(new[] { "face1", "face2" }, GameObject.FindGameObjectsWithTag("MoodItem").Select(g => g.name).OrderBy(n => n));
		Assert.True(Lit("pose2") && Lit("face1") && !Lit("pose3"));
		Game.Do("click pose3", "click face2");
		var an = c.GetComponent<Animator>();
		Assert.Equal("pose3", an.layerStates[0]);
		Assert.Equal("face2", an.layerStates[1]);
		Assert.Equal(new[] { "pose3", "face2" }, new[] { c.CurrentAnimation_pose, c.CurrentAnimation_face });
		Assert.True(Lit("pose3") && !Lit("pose2") && Lit("face2") && !Lit("face1"));
		Game.NoExceptions();
	}

	[Fact]
	public void LookAtCameraCyclesAndTurnsTheHead()
	{
		var c = Begin();
		Touch(c);
		var head = c.GetComponentsInChildren<BodyPartIdentify>().First(p => p.bodyPart == BodyPartIdentify.Struct_BodyPart.head).transform;
		Vector3 cam = Camera.main.transform.position;
		float rest = Vector3.Angle(c.transform.forward, cam - head.position);
		Func<float> angle = () => Vector3.Angle(head.forward, cam - head.position);
		Assert.True(angle() < rest - 30, angle() + " vs " + rest);
		var label = Game.Get<UILabel>("LookCameraBtn/Label");
		Assert.Equal(Localization.Get("Btn_LookCamera_On"), label.text);
		Game.Do("click LookCameraBtn");
		Assert.Equal(Localization.Get("Btn_LookCamera_Lock"), label.text);
		Assert.True(Game.Logged("notice: " + Localization.Get("Notice_LookCamera_Lock")));
		Game.Do("click LookCameraBtn", "wait 2");
		Assert.Equal(Localization.Get("Btn_LookCamera_Off"), label.text);
		Assert.True(Quaternion.Angle(Quaternion.identity, head.localRotation) < 1);
		Game.Do("click LookCameraBtn", "wait 2");
		Assert.Equal(0, c.lookState_current);
		Assert.True(angle() < rest - 30);
		Game.NoExceptions();
	}

	// Init again, with a declaration before the detail: the character stays listed once, with three live controllers.
	[Fact]
	public void InitAgainKeepsOneEntryAndItsAnimationControllers()
	{
		var c = Begin();
		c.Init("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + c.detailXml);
		Game.Do("wait 0.1");
		Assert.Equal("1", c.GetCharacterDetail.character_id);
		Assert.Equal(new[] { c }, CCharacter.AllCharacterList);
		Assert.Equal(3, c.GetComponents<AnimationController_Base>().Length);
		Game.NoExceptions();
	}

	// A model whose detail is missing gets no button; a model made after all were deleted has no series to mark.
	[Fact]
	public void AModelWithoutDetailAddsNoButtonAndOneAfterAllWereDeletedLoads()
	{
		var a = Begin();
		string xml = a.detailXml;
		var b = UnityEngine.Object.Instantiate(a.gameObject).GetComponent<CCharacter>();
		CCharacterController.LoadNewCharacterFromLocal(UnityEngine.Object.Instantiate(a.gameObject), "s9c9");
		Game.Do("wait 1");
		Assert.Equal(new[] { a }, CCharacter.AllCharacterList);
		Assert.Equal(new[] { a.name, "" }, new[] { Slot(0), Slot(1) });
		Touch(a);
		Edit("btn_delete");
		b.Init(xml);
		Assert.Same(b, CCharacter.CurrentControlled);
		Game.NoExceptions();
	}

	// The selection flash, ended half way, leaves the model's own colour.
	[Fact]
	public void TheSelectionFlashEndsOnTheModelsColour()
	{
		var c = Begin();
		var m = c.transform.Find("Body").GetComponent<Renderer>().material;
		m.color = new Color(0.5f, 0.2f, 0.1f, 1);
		c.ActivateEffect();
		Game.Do("wait 0.3");
		Assert.NotEqual(new Color(0.5f, 0.2f, 0.1f, 1), m.color);
		c.DeacteiveEffect();
		Assert.Equal(new Color(0.5f, 0.2f, 0.1f, 1), m.color);
		Game.NoExceptions();
	}

	[Fact]
	public void NoMoreThanFiveCharacters()
	{
		var c = Begin();
		Touch(c);
		for (int i = 0; i < 5; i++) Edit("btn_clone");
		Assert.Equal(5, CCharacter.AllCharacterList.Count);
		Assert.Single(Game.Log, l => l.Contains("Reach the max num of 5!"));
		Assert.Equal(Enumerable.Range(1, 5).Select(i => "character" + i), CCharacter.AllCharacterList.Select(x => x.characterLayerName));
		Assert.Equal("", Slot(5));
		Game.Do("click CallModelBtn", "wait 1", "click SerieItem1", "wait 1", "click CharacterItem1", "wait 2");
		Assert.Equal(5, CCharacter.AllCharacterList.Count);
		Assert.Equal(2, Game.Log.Count(l => l.Contains("Reach the max num of 5!")));
		Game.NoExceptions();
	}
}
