using UnityEngine;

/// <summary>
/// Start is empty, so adding this component changes nothing.
/// </summary>
public class TestCapture : MonoBehaviour {
	// Use this for initialization


	void Start () {

	}

}
