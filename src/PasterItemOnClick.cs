/*
 * Spawns a Paster on click: it instantiates the prefab, places it at the origin of PlaceHolder
 * with unit scale, and sets its UITexture to the large image PasterAssetController returns for
 * this item's name, if there is one.
 */
using UnityEngine;

public class PasterItemOnClick : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick()
	{
		GameObject item = (GameObject)Instantiate(Resources.Load("Paster"));
		item.name = "Paster";
		//实例化bunble的父物体
		item.transform.parent = GameObject.Find("PlaceHolder").transform;
		//重置位置
		item.transform.localPosition = new Vector3(0f,0f,0f);
		//重置缩放
		item.transform.localScale = new Vector3(1f,1f,1f);
		
		Texture largeTexture = PasterAssetController.GetInstance.GetLargePasterImage( this.gameObject.name );
		if (largeTexture != null)
		{
			item.GetComponentInChildren<UITexture>().mainTexture = largeTexture;
		}
	}
}
