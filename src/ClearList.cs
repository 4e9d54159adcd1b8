using UnityEngine;

/// <summary>
/// Clicking this object destroys every scene object tagged "AnimationItem"; with none tagged,
/// nothing happens.
/// </summary>
public class ClearList : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		// Destroy takes effect at the end of the frame, so these objects still exist until then.
		GameObject[] objects = GameObject.FindGameObjectsWithTag("AnimationItem");
		foreach (GameObject o in objects) {
			Destroy(o);
		}
	}

}
