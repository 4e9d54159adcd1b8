using UnityEngine;

public class PrepareList : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

		InitList ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Resets the scroll view so its content starts at the view's origin.
	/// </summary>
	void InitList()
	{
		GetComponent<UIScrollView>().ResetPosition();
	}
}
