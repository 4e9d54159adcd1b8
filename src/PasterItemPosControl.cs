using UnityEngine;

public class PasterItemPosControl : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		
		//同步旋转与子物体
		this.transform.localRotation = transform.parent.GetComponentsInChildren<UISprite>()[0].transform.localRotation;
		
	}
}
