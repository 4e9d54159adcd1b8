/*
 * Holds one lighting preset as a name plus plain float settings. SetPresetXML fills instances from
 * XML or from defaults and copies them onto LightPresetCtr components. The fields carry no ranges
 * or checks of their own.
 */
using UnityEngine;

public class Light_Preset_Object 
{
	public string name;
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

    public void DebugValues()
    {
        Debug.Log("--------Light_Preset_Object-----");
        // Logs one multi-line entry; the two light direction fields and lightColorSaturation are
        // not included.
        Debug.Log("name = " + name + "\nshadowIntensity = " + shadowIntensity
			+ "\nlightColorSaturationNew = " + lightColorSaturationNew + "\nlightIntensity = " + lightIntensity
			+ "\nmodelBrightness = " + modelBrightness + "\nlightColor = " + lightColor
			+ "\nshadowQuality = " + shadowQuality + "\nenvironmentIntensity = " + environmentIntensity
            + "\nshadowAngle = " + shadowAngle+ "\nshadowDistance = " + shadowDistance);
    }
}
