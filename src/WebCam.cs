/*
 * Shows a device camera feed on this object's renderer and sizes it to the parent orthographic
 * camera. OnInit closes any running feed and starts StartInit, which asks for webcam permission,
 * plays the first device and places the quad. SwitchCamera alternates devices and recreates the
 * WebCamTexture each time. CaculateQuardScaleAndCameraSize runs every FixedUpdate and keeps the
 * size and position that the open methods apply on Android.
 */
using UnityEngine;
using System.Collections;


public class WebCam : MonoBehaviour
{	
	public string deviceName;
	public WebCamTexture tex;
	private Camera deviceCam;

	private float width;
	private float height;
	private float CaculatedWidth;
	private float CaculatedHeight;
	private Vector3 TransFormPosition;

	/**
	 *  初始化摄像头
	 */
	public void OnInit()
	{
		CloseCamera();

		StartCoroutine("StartInit");
		if(	Application.platform != RuntimePlatform.IPhonePlayer &&
		    Application.platform != RuntimePlatform.Android)
		{
			// Platforms other than iPhone and Android get a fixed local placement.
			transform.localPosition=new Vector3(0,0.248f,1f);
			transform.localScale = new Vector3(2.023741f,1.149828f,1.149828f);
			transform.localRotation= new Quaternion(0,0,0,1);
		}
	}
	/// <summary>
	/// Starts true, so the first SwitchCamera call opens the front device.
	/// </summary>
	private bool IsBack = true;
	public void SwitchCamera()
	{
		if(!IsBack)
		{
			OpenCamera_Back();
		}else{
			OpenCamera_Front();
		}
		IsBack = !IsBack;
	}
	IEnumerator StartInit()
	{

	
		yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
		if (Application.HasUserAuthorization(UserAuthorization.WebCam))
		{
			WebCamDevice[] devices = WebCamTexture.devices;
			
			// 获取后摄像
			deviceName = devices[0].name;
			tex = new WebCamTexture(deviceName);
			GetComponent<Renderer>().material.mainTexture = tex;
			tex.Play();
		}else if(Application.platform == RuntimePlatform.Android){

			// On Android without permission, ToolScript's dialog is called; the sizing below runs
			// either way.
			ToolScript.getInstance.uploadDialog(new object[]{false,100,1});
		}

		CaculateQuardScaleAndCameraSize();
		transform.localScale = new Vector3(Mathf.Abs(CaculatedWidth),Mathf.Abs(CaculatedHeight), transform.localScale.z);
		transform.position = TransFormPosition;
		yield return new WaitForEndOfFrame();

		
		if(Application.platform == RuntimePlatform.Android){

			ToolScript.getInstance.uploadDialog(new object[]{false,100,1});
		}
	}
	
	void FixedUpdate()
	{
		CaculateQuardScaleAndCameraSize();
	}

	/**
	 * 切换为后摄像头
	 */
	public void OpenCamera_Back()
	{
		if(tex!=null)
		{
			tex.Stop();
			Object.Destroy(tex);
			Resources.UnloadUnusedAssets();
		}
		WebCamDevice[] devices = WebCamTexture.devices;
		
		// 获取后摄像
		deviceName = devices[0].name;
		tex = new WebCamTexture(deviceName);
		GetComponent<Renderer>().material.mainTexture = tex;
		if(Application.platform == RuntimePlatform.Android){
			transform.localScale = new Vector3(Mathf.Abs(CaculatedWidth),Mathf.Abs(CaculatedHeight), transform.localScale.z);
			transform.position = TransFormPosition;
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			transform.localScale = new Vector3(transform.localScale.x,-1*Mathf.Abs(transform.localScale.y), transform.localScale.z);
		}
		tex.Play();
		Debug.Log("OpenCamera_Back");
	}
	/**
	 * 切换为前摄像头
	 */
	public void OpenCamera_Front()
	{
		if(tex!=null)
		{
			tex.Stop();
			Object.Destroy(tex);
			Resources.UnloadUnusedAssets();
		}

		WebCamDevice[] devices = WebCamTexture.devices;
		
		// 获取前摄像
		deviceName = devices[Mathf.Min(1, devices.Length - 1)].name;
		tex = new WebCamTexture(deviceName);
		GetComponent<Renderer>().material.mainTexture = tex;

		if(Application.platform == RuntimePlatform.Android){
			// On Android the front feed is mirrored by a negative x scale; on iPhone only the sign
			// of y changes, negative for the back feed and positive for the front.
			transform.localScale = new Vector3(-Mathf.Abs(CaculatedWidth),Mathf.Abs(CaculatedHeight), transform.localScale.z);
			transform.position = TransFormPosition;
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			transform.localScale = new Vector3(transform.localScale.x,Mathf.Abs(transform.localScale.y), transform.localScale.z);
		}
		tex.Play();
		Debug.Log("OpenCamera_Front");
	}
	/**
	 * 关闭摄像头
	 */
	public void CloseCamera()
	{
		if(tex!=null)
		{
			tex.Stop();
			Object.Destroy(tex);
			Resources.UnloadUnusedAssets();
		}

	}

	void OnDisable()
	{
		CloseCamera();
	}

	public void CaculateQuardScaleAndCameraSize()
	{
		deviceCam = transform.parent.GetComponent<Camera>();
		
		if(tex!=null&&deviceCam!=null)
		{
			width =tex.width;
			height =tex.height;
			// The visible width of the orthographic camera, twice its size times the screen
			// aspect, becomes the quad's height, and the width follows the texture's aspect. With
			// size 5 on a 640x1136 screen, 10*0.563 = 5.63, plus 0.011 gives 5.645. A 1280x720
			// texture then gives 5.645*1.778 = 10.04.
			float camMaxFov = deviceCam.orthographicSize * 2;
			float cH=camMaxFov * Screen.width *1.0f/Screen.height;
			CaculatedHeight = cH+0.011f;
			CaculatedWidth = CaculatedHeight*width*1.0f/height;
		}
		// The position is a viewport point from CCameraController, turned into world space by the
		// parent camera; it is updated even while no texture exists.
		TransFormPosition = CCameraController.GetInstance.GetCapturedContainerViewPos();
		TransFormPosition = deviceCam.ViewportToWorldPoint(TransFormPosition);
	}
	

}
