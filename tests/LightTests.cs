// Light and shadow: the catalogue's presets, the custom light panel, the shadow level/intensity/height, the refused Light tab.
using System.Globalization;
using UnityEngine;
using Xunit;

public class LightTests
{
	// Places the first character of the series through the chooser, opens the model bar by touching it and taps the Light tab.
	static Light PlaceAndOpenLight(string serie)
	{
		Start();
		Game.Do("click CallModelBtn");
		Assert.True(Game.Until(() => Game.Find("SerieItem" + serie) != null, 60), string.Join("\n", Game.Log));
		Game.Do("wait 0.5", "click SerieItem" + serie);
		Assert.True(Game.Until(() => Game.Find("CharacterItem1") != null, 60));
		Game.Do("wait 0.5", "click CharacterItem1");
		Assert.True(Game.Until(() => Game.Logged("FirstCharacterBorn"), 20));
		Game.Do("touch 375 667", "wait 0.3", "click SegLight", "wait 0.5");
		return Game.Get<Light>("Directional Light");
	}

	// The colour the light must get for a picker point: GetColorLinear along x, saturation from the inverted y.
	static Color Expected(Light l, float color, float saturationNew)
	{
		var g = new GameObject().AddComponent<GetColorLinear>();
		g.OnSliderColorChange_Saturation((1f - saturationNew) * 0.33f);
		g.OnSliderChange_Color(color);
		return g.ColorFinal();
	}

	static void Near(float want, float got) => Assert.InRange(got, want - 0.002f, want + 0.002f);

	// The camera scene waits for the catalogue over HTTP, which the frames (not real time) may outrun.
	static void Start()
	{
		Game.Start();
		Assert.True(Game.Until(() => Game.Find("Directional Light") != null, 60));
		Game.Do("wait 0.5");
	}

	[Fact]
	public void PresetFromTheCatalogueReachesTheLight()
	{
		Start();
		var l = Game.Get<Light>("Directional Light");
		// Start-up colour 0.685 with the picker's y 0.96, i.e. saturation (1 - 0.96) * 0.33: almost white.
		Assert.Equal(Expected(l, 0.685f, 0.96f), l.color);

		l = PlaceAndOpenLight("1");
		Assert.Equal(1f, Game.Get<UIWidget>("LightContent").alpha);
		Game.Do("click Light_night", "wait 0.5");
		// office/Light_night: lightIntensity 0.5, environmentIntensity 0.25, lightColor 0.2, lightColorSaturationNew 0.8,
		// shadowIntensity 0.2, shadowQuality 0, shadowAngle 300, shadowDistance 0.3.
		Near(0.5f * 0.8f, l.intensity);
		Near(0.25f, RenderSettings.ambientIntensity);
		Assert.Equal(Expected(l, 0.2f, 0.8f), l.color);
		var las = l.GetComponent<LightAndShadowController>();
		Vector3 sun = las.SunCenter.InverseTransformPoint(l.transform.position);
		Near(0.72f * Mathf.Cos(300 * Mathf.Deg2Rad), sun.x);
		Near(0.72f * Mathf.Sin(300 * Mathf.Deg2Rad), sun.z);
		Near(Mathf.Sqrt(4 - 0.72f * 0.72f), sun.y);
		var plane = Game.Find("ShadowPlane_simple");
		Assert.False(plane.activeSelf);
		Near(0.2f, plane.GetComponent<Renderer>().material.color.a);
		Game.NoExceptions();
	}

	// On a comma-decimal locale (de-DE) the catalogue's and the character detail's dot decimals are read the same.
	[Fact]
	public void PresetFromTheCatalogueIsReadTheSameOnACommaDecimalLocale()
	{
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			var l = PlaceAndOpenLight("1");
			Game.Do("click Light_night", "wait 0.5");
			Near(0.5f * 0.8f, l.intensity);
			Near(0.25f, RenderSettings.ambientIntensity);
			// The character's detail too: its first head-look segment has bendingMultiplier 0.7.
			Near(0.7f, CCharacter.CurrentControlled.GetComponent<HeadLookController>().segments[0].bendingMultiplier);
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void CustomColourSaturationAndSlidersReachTheLight()
	{
		var l = PlaceAndOpenLight("1");
		Game.Do("click Light_custom", "wait 0.5", "press ColorPicker", "drag ColorPicker 40 -30", "release ColorPicker");
		var picker = Game.Get<UIColorPicker>("ColorPicker");
		Assert.True(picker.value.x > 0.5f && picker.value.y < 0.5f);
		Assert.Equal(Expected(l, picker.value.x, picker.value.y), l.color);

		Game.Do("drag LightBrightness -100 0", "drag EnvironmentIntensity -100 0");
		float light = Game.Get<UISlider>("LightBrightness").value, env = Game.Get<UISlider>("EnvironmentIntensity").value;
		Assert.True(light < 1f && env < 0.45f);
		Near(light * 0.8f, l.intensity);
		Near(env, RenderSettings.ambientIntensity);

		// The shadow sub-tab takes the touches from the colour picker.
		Game.Do("click LightCustomSeg2", "wait 0.5");
		Assert.False(picker.isEnable);
		Assert.True(Game.Get<UIColorPicker>("ShadowPicker").isEnable);
		Game.Do("click LightCustomConfirm", "wait 0.5");
		Assert.Equal(-408f, Game.Find("LightCustom").transform.localPosition.y);
		Assert.Equal(UIStateCtr.UISubState.ModelCtr, UIStateCtr.GetInstance._uiSubState);
		Game.NoExceptions();
	}

	[Fact]
	public void ShadowLevelPicksTheStyleAndIntensityReachesThePlane()
	{
		PlaceAndOpenLight("1");
		Game.Do("click Light_custom", "wait 0.5", "click LightCustomSeg2", "wait 0.5");
		var shadow = Game.Find("_ShadowController(Clone)").GetComponent<ShadowController>();
		// The office Light_inhouse preset of the first character has no shadow; the level slider's middle stop is the simple one.
		Assert.Equal(ShadowController.ShadowStyle.none, shadow.currentStyle);
		Game.Do("drag ShadowLevel 150 0");
		Assert.Equal(0.5f, Game.Get<UISlider>("ShadowLevel").value);
		Assert.Equal(ShadowController.ShadowStyle.simple, shadow.currentStyle);
		Assert.True(shadow.shadowPlane_simple.activeSelf && !shadow.shadowPlane_realTime.activeSelf);
		Assert.Equal(shadow.transform.parent.gameObject.layer, shadow.shadowPlane_simple.layer);

		Game.Do("drag ShadowIntensity -100 0", "drag ShadowHeight 100 0");
		float v = Game.Get<UISlider>("ShadowIntensity").value;
		Assert.True(v < 0.4f);
		Near(v, shadow.shadowPlane_simple.GetComponent<Renderer>().material.color.a);
		Near(Game.Get<UISlider>("ShadowHeight").value * -0.5f, shadow.transform.localPosition.y);

		Game.Do("drag ShadowLevel 200 0");
		Assert.Equal(ShadowController.ShadowStyle.realTime_high, shadow.currentStyle);
		Assert.True(!shadow.shadowPlane_simple.activeSelf && shadow.shadowPlane_realTime.activeSelf);
		Game.NoExceptions();
	}

	[Fact]
	public void LightTabIsRefusedWhenTheSeriesForbidsLight()
	{
		// Series 2 has serie_light_flag "0".
		var l = PlaceAndOpenLight("2");
		Assert.True(Game.Logged(Localization.Get("Notice_Copyright")));
		Assert.Equal(0f, Game.Get<UIWidget>("LightContent").alpha);
		float before = l.intensity;
		Game.Do("click Light_night", "wait 0.5");
		Assert.Equal(before, l.intensity);
		Game.NoExceptions();
	}
}
