/*
 * Fills the filter picker with one FilterItem for each filter name, laid out horizontally by the
 * grid's cell width. Each item shows the sprite and localized label for its name. None starts
 * highlighted, and the parent scroll view is reset at the end.
 */
using UnityEngine;

public class PrepareFilterList: MonoBehaviour {

	public enum Filter : int
	{
		None	   = 0,
		Memory	   = 1,
		Movie	   = 2,
		Nature	   = 3,
		Vintage	   = 4,
		Negative   = 5,
		Fall	   = 6,
		Relax	   = 7,
		Gothic	   = 8,
		Pink	   = 9,
		Young	   = 10,
		Beauty	   = 11,
		Sweet 	   = 12,
		Dusk	   = 13,
		Inkwell	   = 14,
		Japan	   = 15
	}
	
	// Use this for initialization
	void Start () {
		LoadList();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void LoadList()
	{
		// The names follow the same order as the Filter enum, but the list is built only from
		// these strings.
		string[] fileNames = new string[]{
		"None","Memory","Movie","Nature","Vintage","Negative","Fall","Relax","Gothic","Pink","Young","Beauty","Sweet","Dusk","Inkwell","Japan"
		};
		
		int count = 0;
		float _width = this.GetComponent<UIGrid>().cellWidth;
		
		foreach (string fileName in fileNames) {
			GameObject item = (GameObject)Instantiate(Resources.Load("FilterItem"));
			item.transform.parent = this.transform;
			// count advances once per name, so with a cellWidth of 80 the fifth filter, Vintage,
			// is placed at x = 320.
			item.transform.localPosition = new Vector3(count * _width ,0f,0f);
			item.transform.localScale = new Vector3(1f,1f,1f);
			
			//For OnClick
			item.name = fileName;
			
			// None is given the same selected colours that FilterItem.OnClick applies, so the list
			// opens with it marked.
			if (item.name.Equals( "None" ))
			{
				item.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._hightLightTextColor;
				item.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._whitColor;
			}
			
			item.GetComponent<UISprite>().spriteName = fileName;
			
			//语言
			item.GetComponentInChildren<UILabel>().text = Localization.Get (fileName);
			
			count++;
		}
		
		this.gameObject.GetComponentInParent<UIScrollView>().ResetPosition();
	}
}
