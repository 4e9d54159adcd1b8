/*
 * Drives a background-photo flow by toggling three display containers and calling CaptureScreen on
 * scriptObj. Capture requests shot 0; when CaptureScreen reports 0 through CaptureComplete, both
 * source containers are hidden and texList[0] is shown on capturedContainer. Confirm requests shot
 * 1, and its completion chains straight into shot 2, which only logs. SelectFromAlbum and
 * DeviceCamera switch which source is visible and hide the captured result.
 */
using UnityEngine;

public class MakePhotoFunctions : MonoBehaviour {

	public GameObject deviceImageContainer;//图片容器 
	
	public GameObject albumPhotoContainer;//相册容器

	
	public GameObject capturedContainer;

	public GameObject scriptObj;
	
	
	//录制事件
	void OnEnable()
	{
		
		// Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed component
		// from receiving callbacks from the static event.
		CaptureScreen.CaptureComplete += GetCompleteEvent;
	}
	
	void OnDisable()
	{
		
		CaptureScreen.CaptureComplete -= GetCompleteEvent;
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	//从相册选择
	public void SelectFromAlbum()
	{
		albumPhotoContainer.SetActive(true);
		deviceImageContainer.SetActive(false);
		capturedContainer.GetComponent<Renderer>().enabled = false;
		
		if(scriptObj!=null)
		{
			Texture2D t = scriptObj.GetComponent<CaptureScreen>().GetPhotoFromAlbum();
			
			Renderer child = albumPhotoContainer.GetComponentInChildren<Renderer>();
			child.material.mainTexture = t;
			// Sizes the quad to the photo at 100 pixels per unit, so a 1024x768 image gives 10.24
			// x 7.68.
			child.transform.localScale = new Vector3(t.width, t.height, 1) * 0.01f;
			
			child.transform.localPosition = new Vector3(0, 0, 0);
		}
	}
	
	
	public void Capture()
	{
		if(scriptObj!=null)
		{
			scriptObj.GetComponent<CaptureScreen>().ClickToCapture(0);//截背景图时候使用
		}
	}
	
	
	void GetCompleteEvent(int _index)
	{
		Debug.Log("GetCompleteEvent , _index = "+_index);
		// The index is the one passed to ClickToCapture, so it identifies which request finished.
		if(_index == 0)
		{
			albumPhotoContainer.SetActive(false);
			deviceImageContainer.SetActive(false);
			ShowNewBG();
			Debug.Log("get background complete");
		}else if(_index == 1)
		{
			
			// Requesting shot 2 here means it starts only after shot 1 has completed.
			if(scriptObj != null)
			{
				scriptObj.GetComponent<CaptureScreen>().ClickToCapture(2);//拍摄真正背景
			}
			Debug.Log("first capture complete");
		}else if(_index == 2)
		{
			
			Debug.Log("second capture complete");
		}
		
		
		
	}
	
	public void DeviceCamera()
	{
		albumPhotoContainer.SetActive(false);
		deviceImageContainer.SetActive(true);
		capturedContainer.GetComponent<Renderer>().enabled = false;
	}
	
	
	//确定按钮
	public void Confirm()
	{
		if(scriptObj != null)
		{
			scriptObj.GetComponent<CaptureScreen>().ClickToCapture(1);//拍摄替代背景
		}
	}
	
	
	//完成截图后
	private void ShowNewBG()
	{
		// Shows the first texture in CaptureScreen's texList and turns the renderer back on, which
		// SelectFromAlbum and DeviceCamera had turned off.
		capturedContainer.GetComponent<Renderer>().material.mainTexture = scriptObj.GetComponent<CaptureScreen>().texList[0];
		capturedContainer.GetComponent<Renderer>().enabled = true;
	}
}
