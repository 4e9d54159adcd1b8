/*
 * Debug buttons that disable or enable every camera found at Start; cameras created later, or
 * inactive at that time, are not in the list.
 */
using UnityEngine;

public class UpdateCamera : MonoBehaviour {


	public Camera[] cams ;
	// Use this for initialization
	void Start () {
		cams = FindObjectsOfType<Camera>();
	}

	private bool isOpen;
	void OnGUI()
	{
		if(GUILayout.Button("close",GUILayout.Height(100)))
		{
			SetCamera(false);
		}
		if(GUILayout.Button("open",GUILayout.Height(100)))
		{
			SetCamera(true);

		}
	}

	// Update is called once per frame
	void Update () {
	
	}
	void SetCamera(bool _isOpen)
	{
		isOpen = _isOpen;
		foreach(Camera cam in cams)
		{
			cam.enabled =_isOpen;
		}
	}


}
