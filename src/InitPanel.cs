using UnityEngine;
using System.Collections;

public class InitPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine ("trans");
	}

	/// <summary>
	/// Waits 0.1 s before moving the panel one screen height below its parent origin, off the
	/// visible area.
	/// </summary>
	IEnumerator trans()
	{
		yield return new WaitForSeconds (0.1f);
		transform.localPosition = new Vector3 (0, -Screen.height, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
