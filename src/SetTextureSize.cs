using UnityEngine;

public class SetTextureSize : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Matches this texture to the "TargetTexture" size; throws if no object has that tag.
		UITexture originTex = GameObject.FindGameObjectWithTag ("TargetTexture").GetComponent<UITexture> ();
		gameObject.GetComponent<UITexture> ().width = originTex.width;
		gameObject.GetComponent<UITexture> ().height = originTex.height;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
