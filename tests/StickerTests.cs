using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Encryption;
using UnityEngine;
using Xunit;

// Stickers ("paster") and speech bubbles ("bunble") in the Edit state: the sticker catalogue and its encrypted series
// bundles, placing and handling a sticker, confirm versus cancel, a bubble's text, the series' copyright flags.
public class StickerTests
{
	// A fresh player in the Edit state (a capture, then Next), with a tool panel open.
	static string Edit(string tool)
	{
		string data = Game.Start();
		Game.Do("click CaptureBtn", "wait 1", "click NextBtn", "wait 1", "click " + tool, "wait 0.5");
		return data;
	}
	static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

	[Fact]
	public void ASeriesIsDownloadedDecryptedAndListed()
	{
		string data = Edit("CallPasterBtn");
		Assert.Equal(Prefabs.Stickers, Tagged("PasterUIItem").Select(g => g.name).ToArray());
		Game.Do("click PasterManagerOpenBtn");
		Assert.True(Game.Until(() => Game.Find("PasterDownloadItem2") != null));
		Assert.True(Game.Find("PasterDownloadItem2/new").GetComponent<UISprite>().enabled);
		Game.Do("click PasterDownloadItem2");
		string bundle = Path.Combine(data, "CharacterCamera/pasterasset/paster_s2_android.assetbundle");
		Assert.True(Game.Until(() => Game.Find("PasterSerieUIItem2") != null));
		byte[] saved = File.ReadAllBytes(bundle);
		Assert.NotEqual("PK", Encoding.ASCII.GetString(saved, 0, 2));
		Assert.Equal("PK", Encoding.ASCII.GetString(DES.Decrypt_lit(saved, MD5.GetICMkey()), 0, 2));
		string xml = File.ReadAllText(Path.Combine(data, "CharacterCamera/pasterasset/pasterAssetInfo.xml"));
		Assert.Contains("id=\"2\" version=\"v1.0\"", xml);
		Assert.Contains("state=\"downloaded\"", xml.Substring(xml.IndexOf("id=\"2\"")));

		// Edit mode, then the manager opened again: edit mode left, the pack now known as downloaded (same version).
		var pm = Game.Get<PasterManagerCtr>("PasterManagerCtr");
		Game.Do("click PasterManagerEditBtn");
		Assert.True(pm._editState);
		var before = Game.Find("PasterDownloadItem2");
		Game.Do("click PasterManagerCloseBtn", "wait 0.5", "click PasterManagerOpenBtn");
		Assert.True(Game.Until(() => Game.Find("PasterDownloadItem2") is GameObject g && g != before));
		Assert.False(Game.Find("PasterDownloadItem2/new").GetComponent<UISprite>().enabled);
		Assert.False(pm._editState);
		Assert.Equal(Localization.Get("Btn_Paster_DownLoadCtr_HasDownload"), Game.Get<UILabel>("PasterDownloadItem2/State").text);
		Game.Do("click PasterManagerCloseBtn", "click PasterSerieUIItem2");
		Assert.True(Game.Until(() => Game.Find("PasterGrid/star") != null));
		Assert.Equal(new[] { "star", "heart", "cloud" }, Tagged("PasterUIItem").Select(g => g.name).ToArray());
		Game.Do("click PasterGrid/heart");
		Assert.Equal("heart_large", Game.Get<UITexture>("PlaceHolder/Paster/Paster").mainTexture.name);
		Game.NoExceptions();
	}

	[Fact]
	public void AStickerIsPlacedMovedResizedFlippedAndDeleted()
	{
		Edit("CallPasterBtn");
		Game.Do("click PasterGrid/star");
		var pic = Game.Get<UITexture>("PlaceHolder/Paster/Paster");
		Assert.Equal("star_large", pic.mainTexture.name);
		Assert.Same(pic.transform, TouchCtrlUI.GetInstance.optionObj);

		Game.Do("drag PlaceHolder/Paster/Paster 60 30");
		Assert.True(pic.transform.localPosition.x > 40 && pic.transform.localPosition.y > 20);
		// Two fingers on the photo spreading (the first moving frame, 160 px, the baseline) and back: as it was.
		int w = pic.width;
		Game.Do("swipe 300 855 250 855 450 855 500 855", "swipe 245 855 295 855 505 855 455 855");
		Assert.InRange(pic.width, w - 1, w);
		// The Scale handle dragged away from the centre along its diagonal: larger, not turned.
		Game.Do("drag PlaceHolder/Paster/Paster/Scale 50 -50");
		Assert.True(pic.width > 350 && pic.width == pic.height, "width " + pic.width);
		Assert.Equal(0, pic.transform.localEulerAngles.z, 1);
		// Spreading from 160 to 250 px then scales that size.
		w = pic.width;
		Game.Do("swipe 300 855 250 855 450 855 500 855");
		Assert.Equal(w * 250 / 160, pic.width);
		// Across it: turned.
		Game.Do("drag PlaceHolder/Paster/Paster/Scale 0 120");
		Assert.NotEqual(0, pic.transform.localEulerAngles.z, 1);
		// Two fingers turning about each other (Android): 4 times the turn of the line between them, once a frame.
		var r = pic.transform.rotation;
		Game.Do("swipe 300 855 300 875 450 855 450 835");
		Assert.Equal(4 * Mathf.Atan2(40, 150) * Mathf.Rad2Deg, Quaternion.Angle(r, pic.transform.rotation), 0.5f);

		Game.Do("click PlaceHolder/Paster/Paster/Rotate");
		Assert.Equal(UIBasicSprite.Flip.Horizontally, pic.flip);
		Game.Do("click PlaceHolder/Paster/Paster/Close");
		Assert.Null(Game.Find("PlaceHolder/Paster"));
		Game.NoExceptions();
	}

	[Fact]
	public void ConfirmKeepsStickersCancelRemovesTheUnconfirmed()
	{
		Edit("CallPasterBtn");
		Game.Do("click PasterGrid/smile", "click PasterConfirmBtn");
		var kept = Tagged("PasterItemSure").Single();
		Assert.False(kept.transform.GetChild(0).GetComponent<UIDragObject>().enabled);
		Assert.False(kept.transform.Find("Paster/Close").GetComponent<UIWidget>().enabled);
		Assert.Equal(UIStateCtr.UISubState.Edit, UIStateCtr.GetInstance._uiSubState);

		Game.Do("click CallPasterBtn", "click PasterGrid/crown", "click PasterGrid/heart");
		Assert.Equal(2, Tagged("PasterItem").Length);
		Game.Do("click PasterCancelBtn");
		Assert.Empty(Tagged("PasterItem"));
		Assert.Same(kept, Game.Find("PlaceHolder/Paster"));
		Assert.Null(TouchCtrlUI.GetInstance.optionObj);
		Game.NoExceptions();
	}

	[Fact]
	public void ABubbleTakesTypedTextSizedFromTextset()
	{
		Edit("CallTextBtn");
		Assert.Equal(Prefabs.Bubbles, Game.Find("BubbleGrid").transform.Cast<Transform>().Select(t => t.name).ToArray());
		Game.Do("click BubbleGrid/bubble_cloud");
		var label = Game.Get<UILabel>("PlaceHolder/Bunble/Bunble/Label");
		// textset: bubble_cloud widthRatio 0.6 heightRatio 0.4 posYbias 0.1 of the 300 x 300 bubble.
		Assert.Equal((180, 120, 30f, 3), (label.width, label.height, label.transform.localPosition.y, label.maxLineCount));
		var input = label.GetComponent<UIInput>();
		string hint = input.value;
		Assert.False(string.IsNullOrEmpty(hint));
		Game.Do("dblclick PlaceHolder/Bunble/Bunble");
		Assert.Equal("", input.value);
		Assert.True(input.isSelected);
		Game.Do("type PlaceHolder/Bunble/Bunble Hello there");
		// The bubble made larger: the text area follows.
		Game.Do("drag PlaceHolder/Bunble/Bunble/Scale 60 -60");
		int bw = Game.Get<UIWidget>("PlaceHolder/Bunble/Bunble").width;
		Assert.Equal(Mathf.FloorToInt(bw * 0.6f), label.width);

		Game.Do("click BubbleConfirmBtn", "click CallTextBtn", "click BubbleGrid/bubble_shout", "click BubbleCancelBtn");
		Assert.Equal("Hello there", Tagged("BunbleItemSure").Single().GetComponentInChildren<UILabel>().text);
		Assert.Empty(Tagged("BunbleItem"));
		Game.NoExceptions();
	}

	// On a comma-decimal locale (de-DE) the textset's dot decimals size the bubble the same; the textset is read afresh,
	// as at a launch (the process keeps it once read).
	[Fact]
	public void ABubbleIsSizedTheSameOnACommaDecimalLocale()
	{
		var culture = CultureInfo.CurrentCulture;
		var read = typeof(TextInputScale).GetField("HasInitValue", BindingFlags.NonPublic | BindingFlags.Static);
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		read.SetValue(null, false);
		try
		{
			Edit("CallTextBtn");
			Game.Do("click BubbleGrid/bubble_cloud");
			var label = Game.Get<UILabel>("PlaceHolder/Bunble/Bunble/Label");
			Assert.Equal((180, 120, 30f), (label.width, label.height, label.transform.localPosition.y));
		}
		finally { CultureInfo.CurrentCulture = culture; read.SetValue(null, false); }
	}

	// The sticker and bubble atlases: when the new bundle fails to download after its XML, the saved XML stays the old
	// one, so the next start does not take the old bundle for the new version.
	[Fact]
	public void AFailedAtlasBundleDownloadKeepsTheSavedXml()
	{
		Game.Start("--dev", "PasterAndBunbleAssetController");
		var c = Game.Get<PasterAndBunbleAssetController>("Dev");
		Directory.CreateDirectory(Path.GetDirectoryName(c.xmlLocalPath));
		File.WriteAllText(c.xmlLocalPath, "<atlas version=\"1\"/>");
		c.onInit("http://assets.example/characterCamera/os/001/charactersInfo.xml", "2", "", "http://assets.example/none.assetbundle");
		Assert.True(Game.Until(() => Game.Logged("404")));
		Assert.Equal("<atlas version=\"1\"/>", File.ReadAllText(c.xmlLocalPath));
		Game.NoExceptions();
	}

	[Fact]
	public void SeriesWithoutStickerOrBubbleRightsRefuseThem()
	{
		Game.Start();
		Game.Do("click CallModelBtn");
		Assert.True(Game.Until(() => Game.Find("SerieItem2") != null));
		Game.Do("wait 1", "click SerieItem2");
		Assert.True(Game.Until(() => Game.Find("CharacterItem1") != null));
		Game.Do("wait 0.5", "click CharacterItem1");
		Assert.True(Game.Until(() => CCharacterController.GetInstance.currentSerieItem?._serie_id == "2"));
		Game.Do("click CaptureBtn", "wait 1", "click NextBtn", "wait 1");
		foreach (var tool in new[] { "CallPasterBtn", "CallTextBtn" })
		{
			Game.Log.Clear();
			Game.Do("click " + tool, "wait 0.5");
			Assert.True(Game.Logged("notice: " + Localization.Get("Notice_Copyright")), tool);
			Assert.Equal(UIStateCtr.UISubState.Edit, UIStateCtr.GetInstance._uiSubState);
		}
		Assert.Equal(-408, Game.Find("PasterCtr").transform.localPosition.y, 1);
		Assert.Equal(-408, Game.Find("BubbleCtr").transform.localPosition.y, 1);
		Game.NoExceptions();
	}
}
