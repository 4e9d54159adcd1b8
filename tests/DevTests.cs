// Developer scripts started as Unity does, on the object "Dev" of an otherwise empty scene (player option --dev).
using System.IO;
using UnityEngine;
using Xunit;

public class DevTests
{
	// WWWLoadTest downloads the Android character 001 from the server, saves its XML and loads the model; a second run
	// finds the saved copy and loads it from there.
	[Fact]
	public void WWWLoadTestDownloadsSavesAndLoadsTheCharacterThenFindsTheSavedCopy()
	{
		string data = Game.Start("--dev", "WWWLoadTest");
		Game.Do("gui StartLoad");
		Assert.True(Game.Until(() => Game.Logged("Step4 Over")));
		Assert.NotNull(Game.Find("maidou(Clone)").GetComponent<AnimationController_Base>());
		Assert.Contains("version=\"1\"", File.ReadAllText(Path.Combine(data, "CharacterCamera/001/charactersInfo.xml")));
		Game.StartIn(data, "--dev", "WWWLoadTest");
		Game.Do("gui StartLoad");
		Assert.True(Game.Until(() => Game.Logged("Step4 Over")));
		Assert.True(Game.Logged("Load asset from local"));
		Game.NoExceptions();
	}

	[Fact]
	public void UpdateCameraButtonsCloseAndOpenTheCameras()
	{
		Game.Start("--dev", "UpdateCamera");
		Game.Do("gui");
		Assert.True(Game.Logged("button \"close\""));
		Game.Do("gui close");
		Assert.False(Game.Get<Camera>("Main Camera").enabled);
		Game.Do("gui open");
		Assert.True(Game.Get<Camera>("Main Camera").enabled);
	}
}
