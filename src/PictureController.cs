using UnityEngine;

/// <summary>
/// Unity adds a CaptureScreen component automatically whenever this one is added.
/// </summary>
[RequireComponent(typeof(CaptureScreen))]
public class PictureController : MonoBehaviour {

	// Use this for initialization

	
	public GameObject texContainer;//纹理容器！
	
	
	
	void Start () {
	
	}
}
