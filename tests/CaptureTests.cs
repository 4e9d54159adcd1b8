/*
 * Drives the player's capture screen through Game's commands and then reads the scene back to
 * check the result. It covers taking a photo and retaking it, loading an album image from a host
 * file or from the editor's data folder, and the grid, flash and camera-side toggles. It also
 * covers the slider and the quarter-turn control on the captured background, and going from Next
 * to the Edit state. The small helpers below read the scene's textures and state: CaptureScreen
 * keeps the captured background in texList[0], and the last test calls its two rect methods
 * directly with a set screen size.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Scene 1's capture step: photo, album, grid/flash/camera side, turning the background, Next to Edit.
public class CaptureTests
{
	/// <summary>
	/// The CaptureScreen on the camera controller, whose texList holds the captured textures: index
	/// 0 is the background and index 1 is the composite.
	/// </summary>
	static CaptureScreen Shots => CCameraController.GetInstance.GetComponent<CaptureScreen>();
	/// <summary>
	/// Reads the texture from the renderer's material, so Assert.Same can compare it by reference
	/// with texList entries.
	/// </summary>
	static Texture Shown(string name) => Game.Get<Renderer>(name).material.mainTexture;
	static bool Captured() => Game.Find("CapturedBG").activeInHierarchy;
	/// <summary>
	/// Asserts the wait of up to 3 seconds, so a test fails here and does not go on checking a live
	/// camera view.
	/// </summary>
	static void TakePhoto() { Game.Do("click CaptureBtn"); Assert.True(Game.Until(Captured, 3)); }

	[Fact]
	public void CapturePressTakesTheBackgroundAndPressAgainReopensTheCamera()
	{
		Game.Start();
		TakePhoto();
		// Same, not Equal: the quad shows the captured texture itself, not a copy of it.
		Assert.Same(Shots.texList[0], Shown("CapturedBG"));
		// 750 is the side of the capture square on a 750-wide screen, as in the first row of the
		// theory at the end.
		Assert.Equal(750, Shots.texList[0].width);
		Assert.Equal(750, Shots.texList[0].height);
		Assert.False(Game.Find("deviceCamera").activeSelf);
		Assert.True(MainUICtr.GetInstance._captureState);
		Assert.Equal("capture_unhighlight", Game.Get<UIButton>("CaptureBtn").normalSprite);
		var splash = Game.Get<UISprite>("CaptureSplash");
		// Right after the capture the splash is fully opaque; the 0.5-second wait below lets it
		// fade to 0.
		Assert.Equal(1f, splash.color.a);
		Assert.NotNull(Game.Get<BtnScaleEffect>("NextBtn"));
		Game.Do("wait 0.5");
		Assert.Equal(0f, splash.color.a);
		Assert.Equal(1f, Game.Get<UILabel>("PhotoedTop").alpha);
		Assert.True(Game.Get<UIWidget>("NextBtn").enabled);

		// A press while in the captured state goes back to the camera: the background is hidden,
		// the device camera plays again, and Next loses its scale effect.
		Game.Do("click CaptureBtn");
		Assert.False(Captured());
		Assert.True(Game.Find("deviceCamera").activeSelf);
		Assert.True(Game.Get<WebCam>("WebCamQuad").tex.isPlaying);
		Assert.Equal("capture_highlight", Game.Get<UIButton>("CaptureBtn").normalSprite);
		Assert.Null(Game.Get<BtnScaleEffect>("NextBtn"));
		Game.NoExceptions();
	}

	// Quick taps: capture, retake, capture (refused, the first still runs), retake, capture (refused too).
	[Fact]
	public void TapsWhileACaptureRunsStartNoOther()
	{
		Game.Start();
		int done = 0;
		// CaptureComplete is a static event, so the finally removes the handler; without it, the
		// counter would keep running in later tests.
		CaptureScreen.IntFunction seen = i => done++;
		CaptureScreen.CaptureComplete += seen;
		try { Game.Do("click CaptureBtn", "click CaptureBtn", "click CaptureBtn", "click CaptureBtn", "click CaptureBtn", "wait 2"); }
		finally { CaptureScreen.CaptureComplete -= seen; }
		// Five taps and a 2-second wait still give one completion, because each tap during the
		// running capture is refused.
		Assert.Equal(1, done);
	}

	[Fact]
	public void AlbumPhotoFromTheHostIsDecodedAtItsSizeAndShown()
	{
		// Writes a solid red 300x200 PNG to a temporary folder and passes its path with --album,
		// so the host's openAlbum answers with this file.
		string file = Path.Combine(Directory.CreateTempSubdirectory("album-").FullName, "IMG_1.png");
		var img = new Texture2D(300, 200);
		for (int y = 0; y < 200; y++) for (int x = 0; x < 300; x++) img.SetPixel(x, y, new Color(1, 0, 0, 1));
		File.WriteAllBytes(file, img.EncodeToPNG());
		Game.Start("--album", file);
		Game.Do("click AlbumBtn");
		Assert.True(Game.Until(Captured, 3));
		Assert.True(Game.Logged("host: openAlbum"));
		var photo = (Texture2D)Shown("AlbumQuad");
		Assert.Equal(300, photo.width);
		Assert.Equal(200, photo.height);
		// The middle pixel, (150, 100), checks that the image was decoded, not only sized.
		Assert.Equal(new Color(1, 0, 0, 1), photo.GetPixel(150, 100));
		Assert.Equal(MainUICtr.GetImageType.Album, MainUICtr.GetInstance._getImageType);
		Assert.True(MainUICtr.GetInstance._captureState);
		// The album image becomes the captured background in texList[0], just as a camera photo
		// does.
		Assert.Same(Shots.texList[0], Shown("CapturedBG"));
		Game.NoExceptions();
	}

	[Fact]
	public void InTheEditorTheAlbumPhotoIsChoosedPng()
	{
		string data = Directory.CreateTempSubdirectory("photo-test-").FullName;
		// With the WindowsEditor platform the album reads Choosed.png from the data folder, so
		// StartIn reuses this folder.
		File.WriteAllBytes(Path.Combine(data, "Choosed.png"), new Texture2D(120, 90).EncodeToPNG());
		var s = Game.Server;
		Game.StartIn(data, "--platform", "WindowsEditor");
		Game.Do("click KeySkip");
		// Waits for the capture UI to exist before AlbumBtn is clicked.
		Assert.True(Game.Until(() => MainUICtr.GetInstance != null));
		Game.Do("click AlbumBtn");
		Assert.True(Game.Until(Captured, 3));
		Assert.Equal(120, Shown("AlbumQuad").width);
		Assert.Equal(90, Shown("AlbumQuad").height);
		Game.NoExceptions();
	}

	[Fact]
	public void AMissingAlbumFileIsLoggedAndNoPhotoIsDecoded()
	{
		Game.Start("--album", "/nonexistent/IMG_9.png");
		Game.Do("click AlbumBtn", "wait 1");
		Assert.True(Game.Logged("Couldn't open file /nonexistent/IMG_9.png"));
		// Nothing was decoded, so AlbumQuad keeps the texture it had before the click, and the
		// width the test pins does not change.
		Assert.Equal(4, Shown("AlbumQuad").width);
		Game.NoExceptions();
	}

	[Fact]
	public void GridFlashAndCameraSideToggle()
	{
		Game.Start();
		var ui = MainUICtr.GetInstance; var col = ColorCtr.GetInstance;
		Game.Do("click GridBtn", "wait 0.2");
		Assert.Equal(1f, ui._gridMask.alpha);
		Assert.Equal(col._hightLightBtnColor, ui._maskBtn.defaultColor);
		Assert.True(Game.Logged(Localization.Get("Notice_Grid_On")));
		Game.Do("click GridBtn", "wait 0.2");
		Assert.Equal(0f, ui._gridMask.alpha);
		Assert.Equal(col._unhightLightBtnColor, ui._maskBtn.defaultColor);

		Game.Do("click FlashBtn");
		Assert.Equal(MainUICtr.FlashState.On, ui._flash);
		Assert.Equal(col._hightLightBtnColor, ui._flashBtn.defaultColor);
		Assert.True(Game.Logged(Localization.Get("Notice_FlashLight_On")));
		Game.Do("click FlashBtn");
		Assert.Equal(MainUICtr.FlashState.Off, ui._flash);
		Assert.Equal(col._unhightLightBtnColor, ui._flashBtn.defaultColor);

		// The starting side is read first so the checks hold whichever side is active; two clicks
		// must bring the flag back.
		bool front = CCameraController.isCamraDirectionFront;
		var cam = Game.Get<WebCam>("WebCamQuad");
		Game.Do("click DirectionBtn");
		Assert.Equal(front ? "Front Camera" : "Back Camera", cam.tex.deviceName);
		Assert.Same(cam.tex, Shown("WebCamQuad"));
		Assert.Equal(col._hightLightBtnColor, ui._directionBtn.defaultColor);
		Game.Do("click DirectionBtn");
		Assert.Equal(front ? "Back Camera" : "Front Camera", cam.tex.deviceName);
		Assert.Equal(front, CCameraController.isCamraDirectionFront);
		Game.NoExceptions();
	}

	// The launch turns the gyroscope on with the live camera's limited box; a phone with one camera keeps it for the front side.
	[Fact]
	public void TheLaunchTurnsTheGyroscopeOnAndOneCameraStaysOnForTheFrontSide()
	{
		Game.Start();
		Assert.True(CCameraController.GetInstance.isUsingGyroscope);
		Assert.True(Game.Logged("ChangeBoundaryType== limited"));
		// Makes sure the front side is active, so the next click is a switch back on a one-camera
		// device list.
		if (!CCameraController.isCamraDirectionFront) Game.Do("click DirectionBtn");
		var two = WebCamTexture.devices;
		WebCamTexture.devices = new[] { two[0] };
		try { Game.Do("click DirectionBtn"); }
		finally { WebCamTexture.devices = two; }
		var cam = Game.Get<WebCam>("WebCamQuad");
		Assert.True(cam.tex.isPlaying);
		Assert.Equal("Back Camera", cam.tex.deviceName);
		Game.NoExceptions();
	}

	[Fact]
	public void SliderTurnsAndGrowsTheBackgroundAndRotate90TurnsAQuarter()
	{
		Game.Start();
		TakePhoto();
		var bg = Game.Find("CapturedBG").transform;
		var slider = Game.Get<UISlider>("SliderRotateBg");
		Assert.Equal(0.5f, slider.value);
		// Dragging left to the slider's end gives value 0: the test pins 45 degrees and an x scale
		// of 1.732, while value 0.5 is unturned.
		Game.Do("drag SliderRotateBg -400 0");
		Assert.Equal(0f, slider.value);
		Assert.Equal(45f, bg.localEulerAngles.z, 2);
		Assert.Equal(1.732f, bg.localScale.x, 3);
		Game.Do("drag SliderRotateBg 300 0");
		// Dragging right goes past the middle to a negative turn, which Unity reports as an Euler
		// angle in [0, 360), so it falls between 300 and 359.
		Assert.InRange(bg.localEulerAngles.z, 300f, 359f);

		Game.Do("click BtnRotate90");
		Assert.Equal(0.5f, slider.value);
		// The quarter turn resets the slider to 0.5 and the scale to 1 and turns the background to
		// -90, reported as 270. The slider's range centres on the new angle: 270 + 45 = 315 and
		// 270 - 45 = 225.
		Assert.Equal(270f, bg.localEulerAngles.z, 2);
		Assert.Equal(1f, bg.localScale.x, 3);
		var scr = bg.GetComponent<SliderControllerRotate>();
		Assert.Equal(315f, scr.valueFrom);
		Assert.Equal(225f, scr.valueTo);
		// The turned picture is captured again (no splash) and shown upright.
		Assert.True(Game.Until(() => bg.localEulerAngles.z == 0, 2));
		// After the upright recapture the range centres on 0 again, so valueFrom is 0 + 45 = 45.
		Assert.Equal(45f, scr.valueFrom);
		Assert.True(Game.Logged("ChangeValue_Rotate90"));
		Game.NoExceptions();
	}

	[Fact]
	public void NextTakesTheCompositeToTheEditSurface()
	{
		Game.Start();
		TakePhoto();
		Game.Do("click NextBtn");
		Assert.True(Game.Until(() => UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Edit, 3));
		Assert.Equal(UIStateCtr.UISubState.Edit, UIStateCtr.GetInstance._uiSubState);
		Assert.NotNull(Game.Get<UIMoveEffect>("TopBarContainer"));
		// The surface shows the eraser's writable copy of the composite texList[1].
		Assert.True(Game.Until(() => Game.Get<UITexture>("EditTexSurface").mainTexture != null, 2));
		var surface = (Texture2D)Game.Get<UITexture>("EditTexSurface").mainTexture;
		// NotSame: the surface is a copy of the composite and not the background texture; its
		// pixels must equal texList[1] exactly.
		Assert.NotSame(Shots.texList[0], surface);
		Assert.Equal(750, surface.width);
		Assert.Equal(Shots.texList[1].GetPixels32(), surface.GetPixels32());
		Assert.True(Game.Get<UISprite>("EditCtr").isVisible);
		Assert.False(Captured());
		Game.NoExceptions();
	}

	// 1136 UI units high: the 640-unit square 408 units up, in pixels (x, y, side), before and after the +1/-1 insets.
	[Theory]
	[InlineData(750, 1334, 0, 480, 750, 1, 481, 747)]
	[InlineData(640, 1136, 1, 409, 639, 2, 410, 635)]
	public void CaptureRectIsTheSquareInPixels(int w, int h, int x, int y, int side, int fx, int fy, int fside)
	{
		Screen.width = w; Screen.height = h;
		// Screen.width and Screen.height are set directly, so both static methods compute from
		// this row's size. The final rect moves x and y in by one pixel and shrinks the side, for
		// example from 750 to 747 and from 639 to 635.
		Assert.Equal(new Rect(x, y, side, side), CaptureScreen.CaculateCameraViewRect());
		Assert.Equal(new Rect(fx, fy, fside, fside), CaptureScreen.CaculateCameraViewRect_final());
	}
}
