/*
 * Drives the running game through scripted clicks, waits and log checks to test the submit page:
 * the saved screenshot, the contests listed for a series, contest selection, share toggles, the
 * host calls made on submit, and uploads through the native scene. Every test first calls
 * ToSubmit, which starts the game with a token, optionally loads a character, captures, passes the
 * Edit page and waits for the contest reply and the Submit state. The tests share no fields and
 * read results from singletons such as SubmitCtr and UIStateCtr, from files on disk and from
 * Game.Log.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using UnityEngine;
using Xunit;

// Save and submit: the screenshot, the contests, the share toggles, the upload through the native scene, back and home.
public class SubmitTests
{
	// Capture, Next (Edit), Next (Submit) after loading character 1 of the series (none: no character); returns the data folder.
	static string ToSubmit(string serie, string token = "tok1", params string[] edit)
	{
		// The returned folder is what the screenshot test checks the saved image path against.
		string data = Game.Start("--token", token);
		Await(() => Application.loadedLevel == 1);
		Game.Do("wait 1");
		if (serie != null)
		{
			Game.Do("click CallModelBtn");
			Await(() => Game.Find("SerieItem" + serie) != null);
			Game.Do("wait 0.5", "click SerieItem" + serie);
			Await(() => Game.Find("CharacterItem1") != null);
			Game.Do("wait 0.5", "click CharacterItem1");
			// Capturing only after this log line makes the photo include the loaded character.
			Await(() => Game.Logged("FirstCharacterBorn"));
		}
		Game.Do("click CaptureBtn", "wait 1", "click NextBtn", "wait 1");
		// Steps passed in run on the Edit page between the two Next clicks; by default there are
		// none.
		Game.Do(edit);
		Game.Do("click NextBtn");
		// The contest reply is logged either as the literal "null" or as a JSON array of contests,
		// and waiting for either means the list has been built before any assertion.
		Await(() => Game.Log.Any(l => l == "null" || l.StartsWith("[{\"contestid\"")));
		Await(() => UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Submit);
		Game.Do("wait 1");
		return data;
	}
	// Frames until cond holds, giving the HTTP replies (not driven by the frames) up to 30 s of real time.
	static void Await(Func<bool> cond) => Assert.True(Game.Until(cond), string.Join("\n", Game.Log.TakeLast(30)));
	/// <summary>
	/// Takes the second UISprite under the nth ContestItem clone, whose color the tests compare
	/// with the highlight colors.
	/// </summary>
	static UISprite Highlight(int n) => Game.Find("ContestItem(Clone)#" + n).GetComponentsInChildren<UISprite>()[1];

	[Fact]
	public void TheScreenshotIsSavedOnceAndShownOnTheSubmitPage()
	{
		// An extra Next on the Edit page must still lead to exactly one saveImage call.
		string data = ToSubmit(null, "tok1", "click NextBtn");
		Assert.Single(Game.Log, l => l.StartsWith("host: saveImage("));
		Assert.StartsWith(Path.Combine(data, "CharacterCamera"), checkModle.imagePath);
		var png = File.ReadAllBytes(checkModle.imagePath);
		// These four bytes are the start of the PNG signature.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		var saved = new Texture2D(2, 2); saved.LoadImage(png);
		var shown = SubmitCtr.GetInstance.currentTexture.mainTexture;
		// The shown texture is as wide as the camera view rect, rounded down.
		Assert.Equal(Mathf.FloorToInt(CaptureScreen.CaculateCameraViewRect_final().width), shown.width);
		Assert.Equal(saved.width, shown.width);
		Assert.Equal(saved.height, shown.height);
		Game.NoExceptions();
	}

	[Fact]
	public void TheSeriesContestsAreListedAndNullListsNone()
	{
		ToSubmit("1");
		var labels = GameObject.FindGameObjectsWithTag("ContestUIItem").Select(g => g.GetComponentInChildren<UILabel>().text);
		Assert.Equal(new[] { "Office Photo Contest", "Lunch Break" }, labels);
		// Without a click, the first listed contest is current.
		Assert.Equal("11", SubmitCtr.GetInstance.currentcontest.contest_id);
		Assert.Equal(ColorCtr.GetInstance._hightLightBtnColor, Highlight(1).color);
		Game.NoExceptions();

		// A second ToSubmit starts the game again, this time on a series with no contests.
		ToSubmit("2");
		Assert.True(Game.Logged("Matchlist has been get!") && Game.Log.Contains("null"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("ContestUIItem"));
		Assert.Null(SubmitCtr.GetInstance.currentcontest);
		Game.Do("click SubmitBtn");
		// With no current contest, the contest id and description reach the host as empty strings.
		Assert.True(Game.Logged("host: saveRecData(\"tok1\", \"\", \"\", \"[\"1\"]\")") && Game.Logged("host: UploadPicture()"));
		Game.NoExceptions();
	}

	[Fact]
	public void AClickedContestBecomesCurrentAndAloneHighlighted()
	{
		ToSubmit("1");
		Game.Do("click ContestItem(Clone)#2");
		Assert.Equal("12", SubmitCtr.GetInstance.currentcontest.contest_id);
		Assert.Equal(ColorCtr.GetInstance._hightLightBtnColor, Highlight(2).color);
		Assert.Equal(ColorCtr.GetInstance._unhightLightBtnColor, Highlight(1).color);
		Game.NoExceptions();
	}

	// Back to the camera, a series without contests: its photo goes without the first series' contest.
	[Fact]
	public void AContestIsNotKeptForAnotherSeries()
	{
		ToSubmit("1");
		Game.Do("click BackBtn", "wait 2", "click BackBtn", "wait 2", "click CaptureBtn", "click CallModelBtn", "wait 1", "click SerieItem2", "wait 1");
		Await(() => Game.Find("CharacterItem1") != null);
		Game.Do("click CharacterItem1");
		// Clearing the log after this line makes the later wait for "null" see only the new
		// series' reply.
		Await(() => Game.Logged("2_1_"));
		Game.Log.Clear();
		Game.Do("wait 1", "click CaptureBtn", "wait 1", "click NextBtn", "wait 1", "click NextBtn");
		Await(() => Game.Log.Contains("null"));
		Game.Do("wait 1", "click SubmitBtn");
		// A prefix match is enough here because only the empty contest id matters.
		Assert.True(Game.Logged("host: saveRecData(\"tok1\", \"\", \"\""), string.Join("\n", Game.Log.TakeLast(5)));
		Game.NoExceptions();
	}

	[Fact]
	public void AShareToggleFlipsItsSpriteAndReachesTheHost()
	{
		ToSubmit(null);
		var sc = SubmitCtr.GetInstance;
		Game.Do("click ShareWechat");
		Assert.True(sc.sharewx && sc.wxtimeline.normalSprite == "wechat" && Game.Logged("host: addPlat(\"Wechat\")"));
		Game.Do("click ShareWechat");
		Assert.True(!sc.sharewx && sc.wxtimeline.normalSprite == "unwechat" && Game.Logged("host: delPlat(\"Wechat\")"));
		Game.NoExceptions();
	}

	[Fact]
	public void TheUploadIsAcceptedThenRefusedWithMinus9OnTheFourth()
	{
		// A fresh token gives an empty upload folder, so the file counts below start from zero.
		string token = "up" + Guid.NewGuid().ToString("N");
		ToSubmit("1", token);
		Game.Do("click ContestItem(Clone)#2", "type Description my office", "click SubmitBtn");
		Assert.True(Game.Logged("host: saveRecData(\"" + token + "\", \"12\", \"my office\", \"[\"1\"]\")"));
		Assert.True(Game.Logged("host: UploadPicture()"));
		var photo = File.ReadAllBytes(checkModle.imagePath);

		Game.Do("send SubmitCtr lslMsg dismiss", "wait 1");
		Assert.Equal(0, Application.loadedLevel);
		// Each send waits for one more alert before the next, so the four replies stay in order.
		for (int i = 0; i < 4; i++) { Game.Do("send NativeScene Submit 12"); Await(() => Game.Log.Count(l => l == "callAlertView") > i); }
		Assert.Equal(3, Game.Log.Count(l => l.StartsWith("1;http")));
		// The first three replies carry a link, and the last tag, -9, is the refusal of the
		// fourth.
		Assert.Equal("tag:-9", Game.Log.Last(l => l.StartsWith("tag:")));
		string dir = Path.Combine(Game.Server.UploadDir, token);
		Assert.Equal(photo, File.ReadAllBytes(Path.Combine(dir, "1.png")));
		Assert.Equal(3, Directory.GetFiles(dir, "*.png").Length);
		// The third upload's text file records the contest chosen on the submit page.
		Assert.Contains("contestid=12", File.ReadAllText(Path.Combine(dir, "3.txt")));
		Game.NoExceptions();
	}

	[Fact]
	public void BackReturnsToEditWithoutThePhotoAndNextGoesHome()
	{
		ToSubmit(null);
		Game.Do("click BackBtn", "wait 2");
		Assert.Equal(UIStateCtr.UIState.Edit, UIStateCtr.GetInstance._uiState);
		Assert.Null(SubmitCtr.GetInstance.currentTexture.mainTexture);
		Assert.Equal(0, Game.Get<UIPanel>("SubmitZone").alpha);

		Game.Do("click NextBtn", "wait 3");
		// Passing Edit again saves a second screenshot, so saveImage is now logged twice.
		Assert.Equal(2, Game.Log.Count(l => l.StartsWith("host: saveImage(")));
		Game.Do("click NextBtn", "wait 1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.NotNull(GameObject.Find(Scene0.Name));
		Game.NoExceptions();
	}
}
