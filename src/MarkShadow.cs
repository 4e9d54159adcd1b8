using UnityEngine;

public class MarkShadow : MonoBehaviour {

	
	/// <summary>
	/// Bone references are set in the Inspector; this class only holds them.
	/// </summary>
	public Transform BoneRight;
	public Transform BoneLeft;

	// Update is called once per frame
	void Update () {
	
	}
}
