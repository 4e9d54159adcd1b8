using UnityEngine;

// The light's colour: a point along a linear gradient (warm at 0, white midway, cool at 1) laid over white by the
// saturation, 0 (white) to 1 (the gradient's colour).
public class GetColorLinear : MonoBehaviour
{
	public Color[] gradient = { new Color(1f, 0.5f, 0.1f), Color.white, new Color(0.35f, 0.6f, 1f) };
	private float colorValue;
	private float saturation;

	public void OnSliderChange_Color(float _value)
	{
		colorValue = Mathf.Clamp01(_value);
	}

	public void OnSliderColorChange_Saturation(float _value)
	{
		saturation = Mathf.Clamp01(_value);
	}

	public Color ColorFinal()
	{
		float f = colorValue * (gradient.Length - 1);
		int i = Mathf.Min(Mathf.FloorToInt(f), gradient.Length - 2);
		return Color.Lerp(Color.white, Color.Lerp(gradient[i], gradient[i + 1], f - i), saturation);
	}
}
