/*
 * Drives the character chooser panel: opening a series and its character list, and picking a
 * character. After a pick the tests check that it is downloaded into the data folder, placed in
 * view and given its series light and watermark, and that the panel moves away. Start and
 * OpenSerie wait on the panel's position and thumbnails before any click. Pick waits until the
 * placed-character count reaches the expected number and that character's download has ended. The
 * other tests cover ordering and expiry in the series list, reuse or refresh of a local copy by
 * its XML version, the refusal of a second character, and a failed download.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Choosing a character: the series panel (MCZCtr), the download of a character (CCharacterAssetLoader), placing it.
public class ChooserTests
{
	/// <summary>
	/// 120 seconds, because the waits include real downloads from the local server.
	/// </summary>
	static void Wait(Func<bool> cond) => Assert.True(Game.Until(cond, 120));
	static string Start()
	{
		string data = Game.Start();
		Wait(() => MCZCtr.GetInstance != null);
		return data;
	}
	// Opens the panel and the series' character list; the panel reopens where it was closed, on the characters.
	static void OpenSerie(string serie)
	{
		Game.Do("click CallModelBtn");
		if (serie == null) return;
		// Waits for the series item and for the panel to sit at y 0, on screen, before clicking.
		Wait(() => Game.Find("SerieItem" + serie) != null && Game.Find("MCZ").transform.localPosition.y == 0);
		Game.Do("click SerieItem" + serie);
		Wait(() => Game.Find("CharacterItem1")?.GetComponent<UITexture>().mainTexture != null && Game.Get<UITexture>("InnerTex").mainTexture != null);
	}
	/// <summary>
	/// Counts all placed characters, so each pick in a test raises the expected number by one.
	/// </summary>
	static int Characters => CCharacter.AllCharacterList.Count;
	static void Pick(string character, int expected)
	{
		Game.Do("click CharacterItem" + character);
		// The download key is built with the "s1c" prefix, so Pick fits only series 1's
		// characters.
		Wait(() => Characters == expected && !CCharacterAssetLoader.GetInstance.IsDownLoading("s1c" + character));
	}

	[Fact]
	public void ACharacterIsDownloadedAndPlacedWithItsSeriesLightAndWatermark()
	{
		string data = Start();
		OpenSerie("1");
		Wait(() => WaterMarkController.GetInstance.WaterMarkList.ContainsKey("1"));
		// The panel slid to x -320 to show the character list.
		Assert.Equal(new Vector3(-320, 0), Game.Find("MCZ").transform.localPosition);
		Assert.Equal("Office", Game.Get<UILabel>("CharacterTitle").text);
		// The expected countdown is the number of days from today to the series' end date, plus 1,
		// so the end day itself is counted.
		Assert.Equal("倒计时：" + ((new DateTime(2099, 12, 31) - DateTime.Today).Days + 1) + "天", Game.Get<UILabel>("Countdown").text);
		Assert.Equal(1f, Game.Get<UILabel>("Countdown").finalAlpha);
		Assert.NotNull(Game.Get<UITexture>("InnerTex").mainTexture);
		var item = Game.Get<UITexture>("CharacterItem1");
		// An item that is not yet downloaded is dimmed, with r at 0.5; after the pick it turns
		// white.
		Assert.Equal(0.5f, item.color.r);

		Pick("1", 1);
		Game.Do("wait 0.5");
		// The bundle and its XML are saved under the data folder in CharacterCamera/s1c1, and the
		// XML carries version 1.
		string folder = Path.Combine(data, "CharacterCamera", "s1c1");
		Assert.True(File.Exists(Path.Combine(folder, "s1c1.assetbundle")));
		Assert.Contains("version=\"1\"", File.ReadAllText(Path.Combine(folder, "charactersInfo.xml")));
		Assert.Equal(Color.white, item.color);
		Assert.Equal("1", item.GetComponent<CharacterUIItemCtr>()._character._character_exist);
		Assert.Equal(0f, item.GetComponentInChildren<UIProgressBar>().GetComponent<UISprite>().alpha);

		CCharacter c = CCharacter.CurrentControlled;
		Assert.Equal("1", c.GetCharacterDetail.character_id);
		Assert.NotEmpty(c.GetCharacterDetail.animtionList);
		Vector3 v = Camera.main.WorldToViewportPoint(c.transform.position);
		// z > 0 means the character is in front of the camera, not only within the x and y range
		// of 0 to 1.
		Assert.True(v.x > 0 && v.x < 1 && v.y > 0 && v.y < 1 && v.z > 0, "in view: " + v);
		var slot = Game.Get<BtnSelectAddedCharacter>("SelectCharacterBtn0");
		Assert.Equal(c.name, slot.characterName);
		// The first slot shows the same thumbnail texture object as the list item.
		Assert.Same(item.mainTexture, slot.GetComponentInChildren<UITexture>().mainTexture);
		Assert.Equal("1", CCharacterController.GetInstance.currentSerieItem._serie_id);
		Assert.Equal(0.4f, Game.Get<LightPresetCtr>("Light_inhouse").shadowIntensity);
		var mark = Game.Get<UITexture>("WaterMark");
		Assert.True(mark.enabled && mark.mainTexture != null && mark.width == mark.mainTexture.width);
		// After a pick the panel drops by 1136 units, off screen.
		Assert.Equal(-1136f, Game.Find("MCZ").transform.localPosition.y);
		Assert.Equal(UIStateCtr.UISubState.Capture, UIStateCtr.GetInstance._uiSubState);
		Game.NoExceptions();
	}

	[Fact]
	public void AnExpiredSeriesIsLeftOutAndThePanelGoesBackAndCloses()
	{
		Start();
		OpenSerie("1");
		Game.Do("click MCZBackBtn", "wait 0.5");
		// Back returns to the series list at x 320.
		Assert.Equal(new Vector3(320, 0), Game.Find("MCZ").transform.localPosition);
		Game.Do("click BtnHot", "wait 0.5");
		// hot order: 3, 1, 2; series 3 ended 2015-12-31
		var grid = Game.Find("SerieGrid").transform;
		Assert.Equal(new[] { "SerieItem1", "SerieItem2" }, Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name));
		Wait(() => grid.GetChild(0).GetComponentInChildren<UITexture>().mainTexture != null);
		Game.Do("click MCZCloseBtn", "wait 0.5");
		// Close keeps x at 320 and moves the panel down by 1136.
		Assert.Equal(new Vector3(320, -1136), Game.Find("MCZ").transform.localPosition);
		Assert.Equal(UIStateCtr.UISubState.Capture, UIStateCtr.GetInstance._uiSubState);
	}

	[Fact]
	public void ACurrentLocalCopyIsNotDownloadedAgainAnOldOneIs()
	{
		string xml = Path.Combine(Start(), "CharacterCamera", "s1c1", "charactersInfo.xml");
		OpenSerie("1");
		Pick("1", 1);
		var old = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Backdates the XML; if the second pick re-downloaded, the write time would change.
		File.SetLastWriteTimeUtc(xml, old);
		// The panel reopens on the character list, so only CallModelBtn is clicked.
		OpenSerie(null);
		Pick("1", 2);
		Assert.Equal(old, File.GetLastWriteTimeUtc(xml));

		// Lowering the saved version to 0 makes the copy stale, so the third pick downloads again
		// and writes version 1 back.
		File.WriteAllText(xml, File.ReadAllText(xml).Replace("version=\"1\"", "version=\"0\""));
		OpenSerie(null);
		Pick("1", 3);
		Assert.Contains("version=\"1\"", File.ReadAllText(xml));
		Game.NoExceptions();
	}

	[Fact]
	public void ASeriesWithoutMultipleFlagRefusesASecondCharacter()
	{
		string data = Start();
		OpenSerie("2");
		Game.Do("click CharacterItem1");
		Wait(() => Characters == 1);
		OpenSerie(null);
		Game.Do("click CharacterItem2", "wait 1");
		Assert.Equal(1, Characters);
		Assert.Equal("由于版权原因，禁止添加复数角色", Game.Get<UILabel>("PopWarning/Label").text);
		// No s2c2 folder exists, so the refusal comes before any download starts.
		Assert.False(Directory.Exists(Path.Combine(data, "CharacterCamera", "s2c2")));
	}

	[Fact]
	public void ADownloadAnswered404LeavesNoCharacterAndSaysSoOnTheItem()
	{
		string data = Start();
		OpenSerie("1");
		var ch = Game.Get<CharacterUIItemCtr>("CharacterItem3")._character;
		// Renaming the bundle's file in the URL makes the server answer 404 while the rest of the
		// address stays the same.
		ch._character_android_assetbundle_url = ch._character_android_assetbundle_url.Replace("s1c3.", "missing.");
		Game.Do("click CharacterItem3");
		Wait(() => !CCharacterAssetLoader.GetInstance.IsDownLoading("s1c3"));
		Game.Do("wait 0.5");
		Assert.Equal(0, Characters);
		var label = Game.Find("CharacterItem3").GetComponentInChildren<UILabel>();
		Assert.True(label.enabled);
		Assert.Equal("请重新下载", label.text);
		// The exist flag stays "0" and no bundle file is written, so a later pick downloads again.
		Assert.Equal("0", ch._character_exist);
		Assert.False(File.Exists(Path.Combine(data, "CharacterCamera", "s1c3", "s1c3.assetbundle")));
		Assert.True(Game.Logged("download of s1c3 failed"));
	}
}
