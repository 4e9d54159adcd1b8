/*
 * Stretches the attached UIWidget once at start to the screen's pixel width and height.
 */
using UnityEngine;

public class TestStrech : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<UIWidget> ().width = Screen.width;
		GetComponent<UIWidget> ().height = Screen.height;
	}
	
	void Update () {
		
	}
}
