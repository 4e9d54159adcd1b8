using UnityEngine;

public class TestString : MonoBehaviour {

	private string poseName = "pose1";
	// Use this for initialization
	void Start () {
		string fullPath = Application.dataPath;
		int lastindex = fullPath.LastIndexOf('/');
		// Drops the last path segment, e.g. "/proj/Assets" becomes "/proj".
		string _path = fullPath.Remove (lastindex,fullPath.Length - lastindex);
		Debug.Log(fullPath);
		Debug.Log(_path);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
