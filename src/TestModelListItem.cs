using UnityEngine;

/// <summary>
/// Click handler with an empty body; clicking does nothing.
/// </summary>
public class TestModelListItem : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	        
	}
	
	// Update is called once per frame
	void Update () {
	
		
		
	}

	void OnClick()
	{
	}
      
}
