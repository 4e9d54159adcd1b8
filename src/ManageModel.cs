/*
 * Pressing A spawns prefab three units along this object's forward direction, turned 180 degrees
 * about the world y axis.
 */
using UnityEngine;

public class ManageModel : MonoBehaviour {

	public GameObject prefab;
	
	private void MakeAModel()
	{
		// TransformDirection applies rotation only, so this object's scale does not change the
		// 3-unit offset.
		GameObject.Instantiate(prefab,transform.position+transform.TransformDirection (0f, 0f, 3f),Quaternion.Euler(0f,180f,0f));
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.A))
		{
			MakeAModel();
		}
	}
}
