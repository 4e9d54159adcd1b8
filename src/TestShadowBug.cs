/*
 * Shows each camera's name and clear flags in GUI boxes on every OnGUI pass; only cameras found at
 * Start are listed.
 */
using UnityEngine;

public class TestShadowBug : MonoBehaviour {

	// Use this for initialization
	
	private Camera[] cams;
	void Start () {
		cams = FindObjectsOfType( typeof(Camera) ) as Camera[];
	}
	
	void OnGUI()
	{
		foreach( Camera c in cams )
		{
			GUILayout.Box( c.name + ": " + c.clearFlags );
		}
	}
}
