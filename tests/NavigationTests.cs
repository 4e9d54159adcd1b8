/*
 * Each test launches the player with Game.Start, drives it through command strings passed to
 * Game.Do (clicks, keys, touches, waits, messages) and then checks state held by singletons such
 * as UIStateCtr, UIAlertExit and NoticeUICtr, together with panel alphas, label texts and
 * PlayerPrefs. Scene index 1 is the camera scene and 0 the native scene with the keypad.
 * Game.Until polls a condition, with an optional limit, so scene loads and downloads are awaited
 * rather than timed. All tests but the locale one finish with Game.NoExceptions.
 */
using UnityEngine;
using Xunit;
using S = UIStateCtr.UISubState;

// Navigation and feedback in the camera scene: the back key, the exit alert, notices, the gesture help, the language, the keypad.
public class NavigationTests
{
	/// <summary>
	/// Player options such as --locale or --platform pass straight through to Game.Start.
	/// </summary>
	static void Start(params string[] args) => Game.Start(args);
	static void AwaitCamera() => Assert.True(Game.Until(() => Application.loadedLevel == 1));
	static UIStateCtr State => UIStateCtr.GetInstance;
	static float PanelAlpha(string n) => Game.Get<UIPanel>(n).alpha;
	/// <summary>
	/// The wait needs both the birth log and a list count equal to id, so id must be the number of
	/// characters there will be after this add: AddCharacter(1) only fits an empty scene.
	/// </summary>
	static void AddCharacter(int id)
	{
		Game.Do("click CallModelBtn", "wait 1", "click SerieItem1", "wait 1", "click CharacterItem" + id);
		Assert.True(Game.Until(() => Game.Logged("FirstCharacterBorn") && CCharacter.AllCharacterList.Count == id));
	}
	/// <summary>
	/// A capture followed by Next is the way into the Edit state.
	/// </summary>
	static void ToEdit()
	{
		Game.Do("click CaptureBtn", "wait 2", "click NextBtn", "wait 2");
		Assert.Equal(UIStateCtr.UIState.Edit, State._uiState);
	}

	[Fact]
	public void BackKeyClosesTheAlertThenTheHelpThenThePanel()
	{
		Start();
		// With nothing else open, Escape in the camera scene shows the exit alert.
		Game.Do("key Escape", "wait 0.5");
		Assert.True(UIAlertExit.GetInstance.isShowingAlert);
		Assert.Equal(1f, PanelAlpha("UIAlertExit"));
		// The help is opened while the alert shows; the next Escape closes only the alert, leaving
		// the help up.
		Game.Do("click QuestBtn_gesture", "key Escape", "wait 0.5");
		Assert.False(UIAlertExit.GetInstance.isShowingAlert);
		Assert.True(ClickToSetDeactive.isShowingHelp);
		Game.Do("key Escape");
		Assert.False(Game.Find("QuestBg").activeSelf);
		Assert.False(ClickToSetDeactive.isShowingHelp);
		Game.Do("click CallModelBtn", "wait 1");
		Assert.Equal(S.ModelChoose, State._uiSubState);
		// With the chooser open, Escape closes it instead of raising the alert, and MCZ slides
		// back to -1136, compared to one decimal place.
		Game.Do("key Escape", "wait 1");
		Assert.Equal(S.Capture, State._uiSubState);
		Assert.Equal(-1136f, Game.Find("MCZ").transform.localPosition.y, 1);
		Assert.False(UIAlertExit.GetInstance.isShowingAlert);
		Game.NoExceptions();
	}

	[Fact]
	public void ExitAlertCancelsReturnsFromEditAndLeavesForTheNativeScene()
	{
		Start();
		// Cancel hides the alert and fades its panel to alpha 0.
		Game.Do("key Escape", "wait 0.5", "click AlertCancel", "wait 0.5");
		Assert.False(UIAlertExit.GetInstance.isShowingAlert);
		Assert.Equal(0f, PanelAlpha("UIAlertExit"));
		ToEdit();
		// Confirming the alert from Edit only goes back to Capture; the scene stays at index 1.
		Game.Do("key Escape", "wait 0.5", "click AlertSure", "wait 1");
		Assert.Equal(S.Capture, State._uiSubState);
		Assert.Equal(UIStateCtr.UIState.Capture, State._uiState);
		Assert.Equal(1, Application.loadedLevel);
		// Confirming it from Capture leaves for scene 0 within 3.
		Game.Do("key Escape", "wait 0.5", "click AlertSure");
		Assert.True(Game.Until(() => Application.loadedLevel == 0, 3));
		Assert.NotNull(GameObject.Find("TokenPad"));
		Game.NoExceptions();
	}

	[Fact]
	public void ANoticeFadesInCountsDownAndFadesOutAndHidesForACapture()
	{
		Start();
		// The grid notice is fully shown at once, is Off after 1.5 more and has faded to 0 after a
		// further 0.3.
		Game.Do("click GridBtn", "wait 0.3");
		Assert.Equal("Grid on", Game.Get<UILabel>("NoticeLabel").text);
		Assert.Equal(1f, PanelAlpha("Notice"));
		Assert.Equal(NoticeUICtr.NoticeState.On, NoticeUICtr.GetInstance._noticestate);
		Game.Do("wait 1.5");
		Assert.Equal(NoticeUICtr.NoticeState.Off, NoticeUICtr.GetInstance._noticestate);
		Game.Do("wait 0.3");
		Assert.Equal(0f, PanelAlpha("Notice"));
		var label = Game.Find("NoticeLabel").transform;
		// A capture shrinks the label to zero while the photo is taken, then restores it with the
		// capture notice.
		Game.Do("click CaptureBtn");
		Assert.True(Game.Until(() => label.localScale == Vector3.zero, 2));
		Assert.True(Game.Until(() => label.localScale == Vector3.one, 2));
		Assert.Equal("Photo taken", Game.Get<UILabel>("NoticeLabel").text);
		Game.NoExceptions();
	}

	[Fact]
	public void TheGestureHelpShowsOnceAndTheHandHintFollowsTheFirstCharacter()
	{
		Start();
		AddCharacter(1);
		Assert.True(Game.Find("QuestBg").activeSelf);
		// The flag saved on the first character is what keeps the help from showing for the second
		// one below.
		Assert.Equal(1, PlayerPrefs.GetInt("ShowGestureHelpOnce"));
		Assert.True(Game.Until(() => Game.Get<UIWidget>("HandHint").alpha > 0.9f, 1));
		Game.Do("click QuestBg");
		Assert.False(Game.Find("QuestBg").activeSelf);
		Game.Do("click CallModelBtn", "wait 1", "click CharacterItem2");
		Assert.True(Game.Until(() => CCharacter.AllCharacterList.Count == 2));
		Game.Do("wait 0.5");
		Assert.False(Game.Find("QuestBg").activeSelf);
		Game.NoExceptions();
	}

	[Fact]
	public void TheHostLocaleSetsTheLanguageOfLabelsAndTheirSize()
	{
		// HK gives Traditional Chinese with 24-point notices; EN gives 16; the WindowsEditor
		// platform with no locale gives Simplified Chinese.
		Start("--locale", "HK");
		Assert.Equal("Chinese_Traditional", Localization.language);
		Assert.Equal("注視：關", Game.Get<UILabel>("LookCameraBtn/Label").text);
		Assert.Equal(24, Game.Get<UILabel>("NoticeLabel").fontSize);
		Start("--locale", "EN");
		Assert.Equal("Look: off", Game.Get<UILabel>("LookCameraBtn/Label").text);
		Assert.Equal(16, Game.Get<UILabel>("NoticeLabel").fontSize);
		Game.Do("click GridBtn");
		Assert.Equal("Grid on", Game.Get<UILabel>("NoticeLabel").text);
		Start("--platform", "WindowsEditor");
		Assert.Equal("Chinese_Simplified", Localization.language);
	}

	// A reverse image sequence started with its defaults counts down from its end.
	[Fact]
	public void AReverseImageSequenceStartsAtItsEnd()
	{
		Start();
		// PlayImages is added on an object that already carries a UITexture.
		var frames = new GameObject("Frames").AddComponent<UITexture>().gameObject.AddComponent<PlayImages>();
		frames.playMode = PlayImages.ImageArrayPlayMode.reverse;
		Game.Do("wait 0.1");
		frames.StartDefaultSettingAnimation();
		Game.Do("wait 0.3");
		// After 0.3 the reverse sequence has not reported its end, so it began from its last frame
		// rather than from one already at the end.
		Assert.False(Game.Logged("played over!"));
		Game.NoExceptions();
	}

	// Back to the native scene, the keypad's token is stored and opens the camera; the next catalogue request carries it.
	[Fact]
	public void TheKeypadStoresItsTokenAndOpensTheCamera()
	{
		Start();
		// The first launch has no stored token.
		Assert.True(Game.Logged("GetUserToken(): <empty>"));
		Game.Do("key Escape", "wait 0.5", "click AlertSure", "wait 1");
		// Clear wipes the whole entry, not one digit: 4, 2, Clear, 1, 2 leaves "12" rather than
		// "412".
		Game.Do("click Key4", "click Key2", "click KeyClear", "click Key1", "click Key2");
		Assert.Equal("12", Game.Get<UILabel>("content").text);
		Game.Do("click KeyConfirm");
		Assert.Equal("12", PlayerPrefs.GetString("user_token"));
		Assert.True(Game.Until(() => Application.loadedLevel == 1, 3));
		// The openCamera message sent to NativeScene reopens the camera scene, whose catalogue
		// request now reports the token as set.
		Game.Do("key Escape", "wait 0.5", "click AlertSure", "wait 1", "send NativeScene openCamera 1");
		AwaitCamera();
		Assert.True(Game.Logged("GetUserToken(): <set>"));
		Game.NoExceptions();
	}
}
