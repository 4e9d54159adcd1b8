/*
 * Fills the model picker with one item per model name in the chosen series. The names "paka",
 * "maidou", "unitychan" and "monsterhunt" select a name array from the TestData object. Items
 * tagged ModelItem are destroyed first. Each new item gets its series name for ModelItemOnClick, a
 * thumbnail from the series atlas named after the model, and a tween target. The static instance
 * is set in Start, so GetInstance returns null before then.
 */
using UnityEngine;

public class LoadModelItem : MonoBehaviour
{
	private static LoadModelItem _loadModelItem;

	public UIAtlas _atlas;
	public string[] _models;
	
#region instance
	public static LoadModelItem GetInstance
	{
		get { return _loadModelItem; }
	}
#endregion

	// Use this for initialization
	void Start () 
	{
		_loadModelItem = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LoadModelList(string name)
	{
		//消除所有动作物体
		GameObject[] objects = GameObject.FindGameObjectsWithTag ("ModelItem");

		foreach (GameObject o in objects) {
			Destroy(o);
		}
		
		// For any other name, _models keeps its previous array, so the last series' models are
		// listed again.
		if(name.Equals("paka")){
			_models = GameObject.Find("TestData").GetComponent<TestData>()._paka;
		}else if(name.Equals("maidou")){
			_models = GameObject.Find("TestData").GetComponent<TestData>()._maidou;
		}else if(name.Equals("unitychan")){
			_models = GameObject.Find("TestData").GetComponent<TestData>()._unitychan;
		}else if(name.Equals("monsterhunt")){
			_models = GameObject.Find("TestData").GetComponent<TestData>()._monsterhunt;
		}
		
		GameObject.FindGameObjectWithTag("ModelBackItem").transform.localPosition = new Vector3(-150, 0, 0);
		
		
		// For "paka" this loads "series_paka/paka_atlas" from Resources.
		_atlas = Resources.Load ("series_"+name+"/"+name+"_atlas", typeof(UIAtlas)) as UIAtlas;
		
		// Counting from 1 with the -150 offset places items after the back item at x -150: with
		// width 100 they sit at -50, 50, 150.
		int objectCount = 1;
		float width = GetComponent<UIGrid> ().cellWidth;
		
		foreach (string model in _models) {
			GameObject modelItem = (GameObject)Instantiate (Resources.Load ("ModelItem"));
			modelItem.name = model;
			modelItem.GetComponent<UIDragScrollView>().scrollView = GameObject.Find("ModelItemScrollView").GetComponent<UIScrollView>();
			modelItem.GetComponent<ModelItemOnClick>()._seriesName = name;
			modelItem.GetComponentsInChildren<UISprite>()[1].atlas = _atlas;
			modelItem.GetComponentsInChildren<UISprite>()[1].spriteName = model;
			modelItem.transform.parent = transform;
			modelItem.transform.localPosition = new Vector3(0, 0, 0);
			modelItem.transform.localPosition = new Vector3(objectCount * width - 150 , 0, 0);
			modelItem.transform.localScale = new Vector3(1, 1, 1);
			modelItem.GetComponent<UIPlayTween>().tweenTarget = GameObject.Find("ModelPopListBG");
			
			objectCount++;
		}
		
		_atlas = null;
		Resources.UnloadUnusedAssets();
	}
}
