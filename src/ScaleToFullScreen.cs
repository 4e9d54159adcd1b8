/*
 * On each enable, fits this object to fatherCam by calling MakeFullScreen.MakeFull with depth 10,
 * clears its local rotation and stores the resulting local scale in transScale. Without a camera
 * it only logs an error.
 */
using UnityEngine;

public class ScaleToFullScreen : MonoBehaviour {


	public Vector3 transScale;
	public Camera fatherCam;
	
	private float depth = 10f;
	
	void OnEnable()
	{
		SetQuad();
		

	}
	
	public void SetQuad()
	{
		
		Camera cam = fatherCam;

		
		if(cam)
		{
			MakeFullScreen.MakeFull(cam,gameObject,depth);
			transform.localRotation = Quaternion.identity;
			transScale = transform.localScale;
			
		}else{
			Debug.LogError("**************error****** no father camera");
		}
	}
}
