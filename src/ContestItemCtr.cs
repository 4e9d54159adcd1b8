/*
 * Selects a contest on click: this item's _contest is stored in SubmitCtr, every ContestUIItem's
 * second UISprite is set to the unhighlighted colour, and then this item's is highlighted.
 */
using UnityEngine;

public class ContestItemCtr : MonoBehaviour
{

	public CContest _contest;

	void Start()
	{
		
	}

	void Update()
	{
		
	}


	void OnClick()
	{
		SubmitCtr.GetInstance.currentcontest = _contest;
		
		GameObject[] items = GameObject.FindGameObjectsWithTag("ContestUIItem");
		foreach (GameObject i in items) {
		
			i.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._unhightLightBtnColor;
		}

		this.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._hightLightBtnColor;
	}
}
