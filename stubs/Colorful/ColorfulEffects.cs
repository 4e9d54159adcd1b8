// Stand-in for the Colorful image effects (CC_Vintage, CC_Levels, CC_BrightnessContrastGamma): they only hold their settings; the renderer they would drive is a stand-in.
using UnityEngine;

public class CC_Vintage : MonoBehaviour
{
	public enum Filter { None, F1977, Brannan, Hefe, Hudson, Inkwell, Kelvin, LoFi, BW, Beauty, Dusk, Fall, Gothic, Japan, Memory, Movie, Nature, Negative, Pink, Sweet, Vintage, Young, Relax }
	public Filter filter = Filter.None;
	public float amount = 1f;
}

public class CC_Levels : MonoBehaviour
{
	public float inputGammaL = 1f;
}

public class CC_BrightnessContrastGamma : MonoBehaviour
{
	public float contrast;
}
