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

	// A character whose XML downloads but whose bundle does not: the load stops at the failed download.
	[Fact]
	public void WWWLoadTestStopsWhenTheBundleDownloadFails()
	{
		Game.Start("--dev", "WWWLoadTest");
		var info = new GlobleAssetManager.AssetInfo { version = "1", xmlURL = "http://assets.example/characterCamera/os/001/charactersInfo.xml",
			assetBundleURL = "http://assets.example/characterCamera/os/002/maidou.assetbundle" };
		Game.Get<WWWLoadTest>("Dev").LoadAsset("002", info);
		Assert.True(Game.Until(() => Game.Logged("404")));
		Game.Do("wait 1");
		Assert.False(Game.Logged("Step4 Over"));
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
