using UnityEngine;
/// <summary>
/// 脸部表情的管理类
/// </summary>
public class FaceObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
