/*
 * Holds one lighting preset as twelve inspector-set values. On click, it records itself as the
 * selected preset, copies every value into a new LightAndShadowController.LightAndShadowQuality
 * and hands it to the controller's shared instance.
 */
using UnityEngine;

public class LightPresetCtr : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by all presets and holds whichever one was clicked last.
	/// </summary>
	public static LightPresetCtr currentSelectedCtr;

	public float lightDirection_H;

	public float lightDirection_V;

	public float shadowIntensity;

	public float lightColorSaturation;

	public float lightIntensity;

	public float modelBrightness;

	public float lightColor;

	public float shadowQuality;

	public float environmentIntensity;

	public float shadowAngle;

	public float shadowDistance;

	public float lightColorSaturationNew;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OnClick()
	{
		Debug.Log("~~~~~~get message in lightpresetctr");
		LightPresetCtr.currentSelectedCtr = this;
		LightAndShadowController.LightAndShadowQuality lightAndShadowQuality = new LightAndShadowController.LightAndShadowQuality();
		lightAndShadowQuality.lightColor = this.lightColor;
		lightAndShadowQuality.lightColorSaturation = this.lightColorSaturation;
		lightAndShadowQuality.lightDirection_H = this.lightDirection_H;
		lightAndShadowQuality.lightDirection_V = this.lightDirection_V;
		lightAndShadowQuality.lightIntensity = this.lightIntensity;
		lightAndShadowQuality.modelBrightness = this.modelBrightness;
		lightAndShadowQuality.shadowIntensity = this.shadowIntensity;
		lightAndShadowQuality.shadowQuality = this.shadowQuality;
		lightAndShadowQuality.environmentIntensity = this.environmentIntensity;
		lightAndShadowQuality.shadowAngle = this.shadowAngle;
		lightAndShadowQuality.shadowDistance = this.shadowDistance;
		lightAndShadowQuality.lightColorSaturationNew = this.lightColorSaturationNew;
		// The settings are passed by ref, so the controller works on this local copy, not on the
		// preset's fields.
		LightAndShadowController.GetInstance.SetValues(ref lightAndShadowQuality);
	}
}
