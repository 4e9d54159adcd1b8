// The start: scene 0 (NativeScene) refreshes the series catalogue and loads the camera scene.
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>
	/// The catalogue XML is read from the data folder in which the start caches it.
	/// </summary>
	static string Cache(string data) => File.ReadAllText(Path.Combine(data, "series_info_list.txt"));

	[Fact]
	public void StartCachesCatalogueMarksDownloadedCharacterAndLoadsCameraScene()
	{
		// A fresh folder holds no cached catalogue; the one-byte bundle under s1c2 is enough to
		// mark character 2 of series 1 as downloaded.
		string data = Directory.CreateTempSubdirectory("photo-test-").FullName;
		Directory.CreateDirectory(Path.Combine(data, "CharacterCamera/s1c2"));
		File.WriteAllBytes(Path.Combine(data, "CharacterCamera/s1c2/s1c2.assetbundle"), new byte[] { 1 });
		Game.StartIn(data);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(MainUICtr.GetInstance);
		Assert.True(Game.Logged("native-GetSeriesInfoListVersionDifferent!"));
		string xml = Cache(data);
		Assert.Contains("character_id=\"2\" serie_id=\"1\"", xml);
		// Character 1 of series 1 has no bundle in the folder, so it is marked 0.
		Assert.Matches("character_id=\"2\" serie_id=\"1\"[^>]*character_exist=\"1\"", xml);
		Assert.Matches("character_id=\"1\" serie_id=\"1\"[^>]*character_exist=\"0\"", xml);
		Game.NoExceptions();
	}

	[Fact]
	public void SecondStartWithUnchangedVersionUsesTheCache()
	{
		// Game.Start returns its data folder; starting again in it finds the stored version
		// unchanged.
		string data = Game.Start();
		Game.Do("click CallModelBtn", "wait 1");
		Assert.Equal("series_info_list_v3", PlayerPrefs.GetString("series_list_version"));
		Game.StartIn(data);
		Assert.True(Game.Logged("native-GetSeriesInfoListVersionSame!"));
		Assert.False(Game.Logged("native-GetSeriesInfoListVersionDifferent!"));
		Assert.Equal(1, Application.loadedLevel);
		Game.NoExceptions();
	}

	[Fact]
	public void ServerDownFallsBackToTheCachedCatalogue()
	{
		string data = Game.Start();
		// Port 1 on the local host refuses the request: the error is logged and the cached
		// catalogue is used, reported as the same version.
		Game.StartIn(data, "--server", "http://127.0.0.1:1");
		Assert.True(Game.Logged("!!!!!!!!!!!!!!!!!!!!ERROR!!!!!"));
		Assert.True(Game.Logged("native-GetSeriesInfoListVersionSame!"));
		Assert.Equal(1, Application.loadedLevel);
		Game.NoExceptions();
	}

	[Fact]
	public void EditorPlatformGoesStraightToCameraSceneFromTheCache()
	{
		string data = Game.Start();
		// On an editor platform the camera scene loads with no error logged, even though the
		// server is unreachable.
		Game.StartIn(data, "--platform", "OSXEditor", "--server", "http://127.0.0.1:1");
		Assert.True(Game.Until(() => Application.loadedLevel == 1));
		Assert.False(Game.Logged("!!!!!!!!!!!!!!!!!!!!ERROR!!!!!"));
		Game.NoExceptions();
	}
}
