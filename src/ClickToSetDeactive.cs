using UnityEngine;

// On the help overlay ("QuestBg"): while it is up, isShowingHelp tells the back key to close it first; a click closes it.
public class ClickToSetDeactive : MonoBehaviour
{
	public static bool isShowingHelp = false;

	void OnEnable()
	{
		isShowingHelp = true;
	}

	void OnDisable()
	{
		isShowingHelp = false;
	}

	void OnClick()
	{
		gameObject.SetActive(false);
	}
}
