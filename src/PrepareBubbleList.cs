/*
 * Builds the Bunble picker. On Start it loads the bunble atlas prefab from Resources, creates one
 * BubbleItem per atlas sprite in a horizontal row, and resets the parent scroll view.
 * LoadLargePicture is the static lookup that BunbleItemOnClick uses to fetch the large texture for
 * a picked item's name.
 */
using UnityEngine;

public class PrepareBubbleList: MonoBehaviour
{
	public UIAtlas _atlas = null;
	
	void Start()
	{
		//ResAtlasAsset
		string bundlePath = "bunble_basic/bunbleAtlas_prefab";
		GameObject gt =  Resources.Load(bundlePath) as GameObject;
		if (gt != null){
			_atlas = gt.GetComponent<UIAtlas>();
		}else{
			Debug.LogError("Can not find a resource at " + bundlePath );
		}
		
		LoadBubbleList(string.Empty);
	}

	/// <summary>
	/// 加载大图，用于替换到place role中
	/// </summary>
	/// <returns>Texture</returns>
	/// <param name="_keyName">Keyname.</param>
	public static Texture LoadLargePicture( string _keyName )
	{
		// The key gets _large appended, so an item named X loads bunble_basic/X_large; on a miss
		// an error is logged and null is returned.
		string bundlePath = "bunble_basic/" + GetBunbleLargePictureName(_keyName);
		Texture tTexture =  Resources.Load(bundlePath) as Texture;
		if (tTexture != null){
			return tTexture;
		}
		Debug.LogError("Can not find a resource at " + bundlePath );
		return null;
	}
	
	private static string GetBunbleLargePictureName(string _keyname)
	{
		return _keyname+"_large";
	}
	
	void Update()
	{
		
	}
	
	public void LoadBubbleList(string name)
	{
		int count = _atlas.spriteList .Count;
		float _width = this.GetComponent<UIGrid>().cellWidth;
		
		for (int i = 0; i < count; i++)
		{
			GameObject item = (GameObject)Instantiate(Resources.Load("BubbleItem"));
			//icon 贴图名,键值名 带"_small"
			item.GetComponentsInChildren<UISprite>()[1].atlas = _atlas;
			item.GetComponentsInChildren<UISprite>()[1].spriteName = _atlas.spriteList[i].name;
			// The item is named after its sprite, and BunbleItemOnClick later uses that name as
			// the key for the large picture and the text size.
			item.name = item.GetComponentsInChildren<UISprite>()[1].spriteName;
			
			item.transform.parent = this.transform;
			// Items sit one cell width apart: with a cellWidth of 100 the third item, i = 2, is
			// placed at x = 200.
			item.transform.localPosition = new Vector3(i * _width ,0f,0f);
			item.transform.localScale = new Vector3(1f,1f,1f);
		}
		// The field is cleared after use, so a second call needs _atlas assigned again first.
		_atlas = null;
		
		Resources.UnloadUnusedAssets();
		
		UIScrollView sv = this.transform.parent.GetComponent<UIScrollView>();
		sv.ResetPosition();
	}
}
