using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Edit tools (after CaptureBtn then NextBtn): filters, beauty, the eraser and the series watermark.
public class EditToolTests
{
	const string EditFilters = "EditFilterCtr/FilterScroll/FilterGrid/";

	static void Begin()
	{
		Game.Start();
		Game.Do("wait 0.5");
		Assert.Equal(1, Application.loadedLevel);
	}
	static void ToEdit(string serie = null)
	{
		Begin();
		if (serie != null) Character(serie);
		CaptureAndNext();
	}
	static void CaptureAndNext()
	{
		Game.Do("click CaptureBtn");
		Assert.True(Game.Until(() => Game.Logged("get background complete")));
		Game.Do("click NextBtn");
		Assert.True(Game.Until(() => UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Edit && Game.Get<UITexture>("EditTexSurface").mainTexture != null));
		Game.Do("wait 0.5");
	}
	// The chooser: series, its first character, downloaded and placed.
	static void Character(string serie)
	{
		Game.Do("click CallModelBtn");
		Assert.True(Game.Until(() => Game.Find("SerieItem" + serie) != null));
		Game.Do("wait 0.5", "click SerieItem" + serie);
		Assert.True(Game.Until(() => Game.Find("CharacterItem1") != null));
		Game.Do("wait 0.5", "click CharacterItem1");
		Assert.True(Game.Until(() => CCharacterController.GetInstance.currentSerieItem?._serie_id == serie));
	}
	static CC_Vintage.Filter Filter => Game.Get<CC_Vintage>("Main Camera").filter;
	static Color TextBg(string item) => Game.Find(item).GetComponentsInChildren<UISprite>()[1].color;

	[Fact]
	public void AFilterIsChosenConfirmedAndCancelled()
	{
		ToEdit();
		Game.Do("click EditCtr/CallFilterBtn", "click " + EditFilters + "Memory");
		Assert.Equal(CC_Vintage.Filter.Memory, Filter);
		Assert.Equal(ColorCtr.GetInstance._hightLightTextColor, TextBg(EditFilters + "Memory"));
		Assert.Equal(ColorCtr.GetInstance._unseletFilterTextBgColor, TextBg(EditFilters + "None"));
		Game.Do("click EditFilterCtr/FilterConfirmBtn", "click EditCtr/CallFilterBtn", "click " + EditFilters + "Movie");
		Assert.Equal(CC_Vintage.Filter.Movie, Filter);
		Game.Do("click EditFilterCtr/FilterCancelBtn");
		Assert.Equal(CC_Vintage.Filter.Memory, Filter);
		Assert.Equal(ColorCtr.GetInstance._hightLightTextColor, TextBg(EditFilters + "Memory"));
		Assert.Equal(ColorCtr.GetInstance._unseletFilterTextBgColor, TextBg(EditFilters + "Movie"));
		Assert.Equal(UIStateCtr.UISubState.Edit, UIStateCtr.GetInstance._uiSubState);
		Game.NoExceptions();
	}

	// The capture bar's panel: the filter chosen there is off while the picture is read, and back after it;
	// a cancelled choice does not come back with the capture.
	[Fact]
	public void TheCaptureFilterIsOffDuringACapture()
	{
		Begin();
		Game.Do("click CaptureBar/CallFilterBtn", "click CaptureFilterCtr/FilterScroll/FilterGrid/Pink", "click CaptureFilterCtr/FilterConfirmBtn");
		Game.Do("click CaptureBar/CallFilterBtn", "click CaptureFilterCtr/FilterScroll/FilterGrid/Gothic", "click CaptureFilterCtr/FilterCancelBtn");
		Assert.Equal(CC_Vintage.Filter.Pink, Filter);
		var during = new List<CC_Vintage.Filter>();
		CaptureScreen.IntFunction seen = i => during.Add(Filter);
		CaptureScreen.CaptureComplete += seen;
		try { Game.Do("click CaptureBtn"); Game.Until(() => Game.Logged("get background complete")); Game.Do("wait 0.5"); } finally { CaptureScreen.CaptureComplete -= seen; }
		Assert.NotEmpty(during);
		Assert.All(during, f => Assert.Equal(CC_Vintage.Filter.None, f));
		Assert.Equal(CC_Vintage.Filter.Pink, Filter);
		Assert.Equal("Pink", FilterInfor.GetInstance._storeFilter);
	}

	[Fact]
	public void TheBeautyValueReachesTheEffects()
	{
		ToEdit();
		Game.Do("click CallBeautyBtn", "drag BeautySlider 200 0");
		float v = Game.Get<UISlider>("BeautySlider").value;
		Assert.True(v > 0.3f);
		Assert.True(Game.Get<CC_Levels>("Main Camera").enabled && Game.Get<CC_BrightnessContrastGamma>("Main Camera").enabled);
		Assert.Equal(1f + 0.6f * v, Game.Get<CC_Levels>("Main Camera").inputGammaL, 4);
		Assert.Equal(v * 38, Game.Get<CC_BrightnessContrastGamma>("Main Camera").contrast, 4);
		Game.Do("click BeautyConfirmBtn");
		Assert.Equal(UIStateCtr.UISubState.Edit, UIStateCtr.GetInstance._uiSubState);
	}

	static Texture2D Surface => (Texture2D)Game.Get<UITexture>("EditTexSurface").mainTexture;
	static HashSet<(int, int)> Clear(Texture2D t)
	{
		var c = t.GetPixels32();
		return Enumerable.Range(0, c.Length).Where(k => c[k].a == 0).Select(k => (k % t.width, k / t.width)).ToHashSet();
	}
	// The pixels a brush of radius r takes at screen points (x, y, x, y, ...), looped as the code loops: the photo's
	// centre is at (375, 667 + 160 UI units) of 750x1334, one screen pixel a photo pixel, the texture's middle at its half size.
	static HashSet<(int, int)> Brush(float r, float[] xy)
	{
		var set = new HashSet<(int, int)>();
		int half = Surface.width / 2;
		for (int k = 0; k < xy.Length; k += 2)
		{
			float lx = xy[k] - 375, ly = xy[k + 1] - (667 + 160 * 1334f / 1136);
			for (int i = (int)lx - (int)r; i < (int)lx + (int)r; i++)
				for (int j = (int)ly - (int)r; j < (int)ly + (int)r; j++)
					if ((i - lx) * (i - lx) + (j - ly) * (j - ly) <= r * r) set.Add((i + half, j + half));
		}
		return set;
	}
	// Since `before`, exactly the brush's pixels (to a quarter pixel at the rim) became clear (erase) or whole (restore).
	static HashSet<(int, int)> Brushed(HashSet<(int, int)> before, bool erase, float r, params float[] xy)
	{
		var now = Clear(Surface);
		var changed = new HashSet<(int, int)>(now); changed.SymmetricExceptWith(before);
		Assert.Subset(Brush(r + 0.25f, xy), changed);
		Assert.True(erase ? Brush(r - 0.25f, xy).IsSubsetOf(now) : !Brush(r - 0.25f, xy).Overlaps(now));
		return now;
	}
	static float[] Line(float x0, float x1, float y) => Enumerable.Range(0, 11).SelectMany(k => new[] { x0 + (x1 - x0) * k / 10, y }).ToArray();

	[Fact]
	public void AStrokeErasesTheBrushPixelsInsideThePhotoRectRestoreAndUndoBringThemBack()
	{
		ToEdit();
		Game.Do("click CallEraserBtn", "click EraserSeg", "click EraserSeg_3");
		var none = Clear(Surface);
		Assert.Empty(none);
		Game.Do("swipe 200.5 800.4 300.5 800.4");
		var stroke = Brushed(none, true, 30, Line(200.5f, 300.5f, 800.4f));
		Game.Do("click EraserSeg_1", "touch 500.5 700.4");
		Brushed(stroke, true, 10, 500.5f, 700.4f);
		Game.Do("click EraserBackBtn");
		Assert.Equal(stroke, Clear(Surface));
		Game.Do("click UnEraserSeg", "click EraserSeg_5", "touch 250.5 800.4");
		stroke = Brushed(stroke, false, 50, 250.5f, 800.4f);
		// Outside the rect: the photo moved up over the top bar, a stroke above the rect's top (y 1231) takes nothing.
		Game.Do("click EraserSeg");
		Game.Find("EditTexSurface").transform.localPosition = new Vector3(0, 200);
		Game.Do("swipe 300 1260 400 1260");
		Assert.Equal(stroke, Clear(Surface));
		Game.NoExceptions();
	}

	// The wipe brush on the edit surface: a touch erases, undo brings the pixels back.
	[Fact]
	public void AWipeStrokeIsUndone()
	{
		ToEdit();
		var surf = Game.Find("EditTexSurface");
		var wipe = surf.AddComponent<Wipe>();
		wipe.mainTexture = surf; wipe._uiCamera = Game.Get<Camera>("uiCamera");
		Game.Do("wait 0.1");
		wipe.ResetTexture();
		Wipe._canEraser = true;
		try { Game.Do("touch 300.5 800.4", "wait 0.1"); } finally { Wipe._canEraser = false; }
		Assert.NotEmpty(Clear(Surface));
		wipe.EraserUndo();
		Assert.Empty(Clear(Surface));
		Game.NoExceptions();
	}

	[Fact]
	public void SaveKeepsTheErasedPhotoAndCancelBringsBackTheSavedOne()
	{
		ToEdit();
		var shots = CCameraController.GetInstance.GetComponent<CaptureScreen>().texList;
		Game.Do("click CallEraserBtn", "click EraserSeg", "click EraserSeg_3", "touch 300.5 800.4");
		var saved = Brushed(new HashSet<(int, int)>(), true, 30, 300.5f, 800.4f);
		Game.Do("click EraserSaveBtn", "wait 0.5");
		Assert.Equal(saved, Clear(shots[1]));
		Game.Do("click CallEraserBtn", "click EraserSeg", "touch 450.5 900.4");
		Brushed(saved, true, 30, 450.5f, 900.4f);
		Game.Do("click EraserCancelBtn", "wait 0.5");
		Assert.Equal(saved, Clear(Surface));
		Assert.Equal(saved, Clear(shots[1]));
		Assert.Equal(UIStateCtr.UISubState.Edit, UIStateCtr.GetInstance._uiSubState);
		Game.NoExceptions();
	}

	// The photo's own touch control (InputCtrl) given the photo as its target: a spread grows it 1.4 x 7 x 8 x 0.1 = 7.84
	// a second (Android), once each frame of it: 10 frames of 1/30 s.
	[Fact]
	public void ASpreadOnThePhotoGrowsItOnceAFrame()
	{
		ToEdit();
		var surf = Game.Find("EditTexSurface").transform;
		Game.Get<InputCtrl>("EditTexSurface").Target = surf;
		Game.Do("swipe 300 855 250 855 450 855 500 855");
		Assert.Equal(1 + 7.84f / 3, surf.localScale.x, 0.01f);
		Game.NoExceptions();
	}

	[Fact]
	public void TheSeriesWatermarkStaysAndHidesDuringACapture()
	{
		Begin();
		Character("1");
		var mark = Game.Get<UITexture>("WaterMark");
		Assert.True(mark.enabled && mark.mainTexture != null);
		Assert.Same(WaterMarkController.GetInstance.WaterMarkList["1"], mark.mainTexture);
		var during = new List<float>();
		CaptureScreen.IntFunction seen = i => during.Add(mark.alpha);
		CaptureScreen.CaptureComplete += seen;
		try { CaptureAndNext(); } finally { CaptureScreen.CaptureComplete -= seen; }
		Assert.Equal(new float[] { 0, 0 }, during);
		Assert.Equal(1, mark.alpha);
		Assert.True(mark.enabled && mark.mainTexture != null);
	}

	// Series 2's eraser flag is "0"; a series whose filter flag is "0" refuses both filter panels.
	[Fact]
	public void CopyrightFlagsRefuseTheEraserAndTheFilters()
	{
		ToEdit("2");
		Assert.Equal("2", CCharacterController.GetInstance.currentSerieItem._serie_id);
		Game.Do("click CallEraserBtn");
		Assert.Equal(UIStateCtr.UISubState.Edit, UIStateCtr.GetInstance._uiSubState);
		Assert.True(Game.Logged("notice: " + Localization.Get("Notice_Copyright")));
		CCharacterController.GetInstance.currentSerieItem._serie_filter_flag = "0";
		Game.Do("click EditCtr/CallFilterBtn");
		Assert.Equal(UIStateCtr.UISubState.Edit, UIStateCtr.GetInstance._uiSubState);
		Game.Do("click CaptureBar/CallFilterBtn");
		Assert.Equal(UIStateCtr.UISubState.Edit, UIStateCtr.GetInstance._uiSubState);
		Assert.Equal(CC_Vintage.Filter.None, Filter);
	}
}
