using UnityEngine;

public class SetLabelTextSize : MonoBehaviour
{
	private UILabel label;
	public int englishFontSize = 16;
	public int chineseFontSize = 24;
		
	// Use this for initialization
	void Start () {

		label = gameObject.GetComponent<UILabel>();
		// Any language other than "English" gets the Chinese size.
		if (Localization.language.Equals("English")) {
			label.fontSize = englishFontSize;
		}else {
			label.fontSize = chineseFontSize;
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
