using UnityEngine;

public class ModelGroupOnClick : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		// The clicked object's name must be a series name known to LoadModelList.
		LoadModelItem.GetInstance.LoadModelList (gameObject.name);
	}
}
