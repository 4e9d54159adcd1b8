/*
 * Applies the filter named by this object on click and updates the list highlight. Every
 * FilterItem-tagged item gets the unselected background and text colours, then this item gets the
 * highlight background and a white label before it is recorded as the current filter.
 */
using UnityEngine;

public class FilterItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnClick()
	{
		FilterInfor.GetInstance.ChangeFilter(this.gameObject.name);
		
		GameObject[] items = GameObject.FindGameObjectsWithTag("FilterItem");
		foreach (GameObject item in items) {
			
			item.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._unseletFilterTextBgColor;
			
			//UILabel
			item.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;
		}
		
		this.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._hightLightTextColor;
		
		this.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._whitColor;
		
		FilterInfor.GetInstance._currentFilter = this.gameObject.name;
	}
}
