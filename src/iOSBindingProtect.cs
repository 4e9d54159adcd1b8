using UnityEngine;
/// <summary>
/// An empty component: Start and FixedUpdate do nothing.
/// </summary>
public class iOSBindingProtect : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}


	void FixedUpdate(){
	}
}
