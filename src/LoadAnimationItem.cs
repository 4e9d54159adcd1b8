/*
 * Rebuilds a horizontal row of animation buttons under this grid from a list of CAnimations. Items
 * already tagged with the given type are destroyed. Then one item per animation is created from a
 * Resources prefab, named after its clip, tagged with the type and placed by index times the
 * grid's cell width. The first item gets an extra sprite enabled. Type "PoseItem" uses thumbnails
 * from an atlas loaded by name, "ExpressionItem" uses a text label, and any other type creates
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadAnimationItem : MonoBehaviour {
	public UIAtlas _atlas;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LoadList(string name, List<CAnimations> animation, string type)
	{
		//消除所有动作物体
		GameObject[] objects = GameObject.FindGameObjectsWithTag (type);

		foreach (GameObject o in objects) {
			Destroy(o);
		}

		int objectCount = 0;
		float width = GetComponent<UIGrid> ().cellWidth;

		// The atlas name is the given name plus "_atlas", so "paka" loads "paka_atlas" from
		// Resources.
		if(type.Equals("PoseItem")){
			_atlas = Resources.Load (name + "_atlas", typeof(UIAtlas)) as UIAtlas;
		}
		
		foreach (CAnimations anim in animation) {

			GameObject animationItem;
			if(type.Equals("PoseItem")){
				animationItem = (GameObject)Instantiate (Resources.Load ("PoseItem"));
				animationItem.GetComponentsInChildren<UISprite>()[1].atlas = _atlas;
				// Thumbnails are numbered from 1 in list order, so the third animation shows
				// sprite "3".
				animationItem.GetComponentsInChildren<UISprite>()[1].spriteName = objectCount + 1 + "";
				animationItem.GetComponent<AnimationItemOnClick>()._animation = anim;
				animationItem.transform.parent = transform;
				// With a cell width of 100, the item at index 2 sits at x 200.
				animationItem.transform.localPosition = new Vector3 (objectCount * width, 0, 0);
				animationItem.transform.localScale = new Vector3 (1, 1, 1);
				animationItem.name = anim.clip_name;
				if(objectCount == 0)
				{
					animationItem.GetComponentsInChildren<UISprite>()[2].enabled = true;
				}
				
				// This tag is what the next call's FindGameObjectsWithTag uses to remove these
				// items.
				animationItem.tag = type;
			}else if(type.Equals("ExpressionItem")){
				animationItem = (GameObject)Instantiate (Resources.Load ("AnimationItem"));
				animationItem.GetComponentInChildren<UILabel> ().text = anim.animation_name_cn;
				animationItem.GetComponent<AnimationItemOnClick>()._animation = anim;
				animationItem.transform.parent = transform;
				animationItem.transform.localPosition = new Vector3 (objectCount * width, 0, 0);
				animationItem.transform.localScale = new Vector3 (1, 1, 1);
				animationItem.name = anim.clip_name;
				if(objectCount == 0)
				{
					animationItem.GetComponentsInChildren<UISprite>()[1].enabled = true;
				}
				
				animationItem.tag = type;
			}
			
			objectCount++;

		}

		//刷新scrollview 位置
		gameObject.GetComponentInParent<UIScrollView> ().ResetPosition();

		if(type.Equals("PoseItem")){
			// The field reference is dropped before UnloadUnusedAssets so that it does not keep
			// the atlas loaded.
			_atlas = null;
			Resources.UnloadUnusedAssets ();
		}
	}

	void Awake()
	{
	}

	void OnDisable()
	{
	}

	void OnEnable()
	{
	}
}
