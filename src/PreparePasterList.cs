/*
 * Keeps the paster picker in step with a chosen atlas. The instance registers itself in Awake as
 * the static GetInstance. UpdatePasterList destroys every PasterUIItem and then creates one item
 * per sprite of the new atlas, laid out horizontally. At the end the parent scroll view is reset.
 */
using UnityEngine;

public class PreparePasterList : MonoBehaviour
{
	private static PreparePasterList _instance;
	
	public UIAtlas _atlas = null;


	public static PreparePasterList GetInstance{
		get{ return _instance;}
	}
	void Awake()
	{
		_instance = this;
	}

	void Start ()
	{
	}
	

	void Update ()
	{
	
	}
	
	/// <summary>
	/// 更新Paster列表.
	/// 
	/// 本接口包含销毁和创建两个行为.
	/// </summary>
	public void UpdatePasterList(UIAtlas _atl)
	{
		// A null atlas is rejected before anything is destroyed, so the existing list stays.
		if (_atl == null)
		{
			Debug.LogError("UpdatePasterList :  _atl is null ~!");
			return;
		}
		
		// LoadPasterList reads _atlas, so it has to be stored before the rebuild starts.
		_atlas = _atl;
		
		//销毁
		DestroyPasterList();
		
		//创建
		LoadPasterList();
	}
	
	public void LoadPasterList()
	{
		// This relies on _atlas having been set, which UpdatePasterList does before calling it.
		int count = _atlas.spriteList.Count;
		float _width = this.GetComponent<UIGrid>().cellWidth;
		
		for (int i = 0; i < count; i++)
		{
			GameObject item = (GameObject)Instantiate(Resources.Load("PasterUIItem"));
			//icon贴图名,键值名 带"_small"
			item.GetComponentsInChildren<UISprite>()[1].atlas = _atlas;
			item.GetComponentsInChildren<UISprite>()[1].spriteName = _atlas.spriteList[i].name;
			item.name = item.GetComponentsInChildren<UISprite>()[1].spriteName;
			
			item.transform.parent = this.transform;
			// Items sit one cell width apart, so the item at i = 3 with a cellWidth of 90 is
			// placed at x = 270.
			item.transform.localPosition = new Vector3(i * _width ,0f,0f);
			item.transform.localScale = new Vector3(1f,1f,1f);
		}
		// The field is cleared after use, so LoadPasterList cannot be called again without a new
		// atlas.
		_atlas = null;
		
		Resources.UnloadUnusedAssets();
		
		UIScrollView sv = this.transform.parent.GetComponent<UIScrollView>();
		sv.ResetPosition();
	}
	
	private void DestroyPasterList()
	{
		// The tagged items are collected before the new ones are created, and Destroy takes effect
		// after the current frame, so the rebuilt items are not caught here.
		foreach (GameObject item in GameObject.FindGameObjectsWithTag("PasterUIItem"))
		{
			if (item != null)
			{
				Destroy(item);
			}
		}
	}
}
