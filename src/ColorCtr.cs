using UnityEngine;

// The UI's shared colours for highlighted and plain buttons, labels and filter items, set in the scene.
public class ColorCtr : MonoBehaviour
{
	private static ColorCtr _colorctr;
	public static ColorCtr GetInstance
	{
		get { return _colorctr; }
	}

	public Color _hightLightBtnColor = new Color(1f, 0.8f, 0f, 1f);
	public Color _unhightLightBtnColor = Color.white;
	public Color _hightLightTextColor = new Color(1f, 0.8f, 0f, 1f);
	public Color _unhightLightTextColor = new Color(0.6f, 0.6f, 0.6f, 1f);
	public Color _unseletFilterTextBgColor = new Color(0f, 0f, 0f, 0.5f);
	public Color _whitColor = Color.white;

	void Awake()
	{
		_colorctr = this;
	}
}
