/*
 * Grabs a fixed square of the rendered screen into one of two preallocated textures and announces
 * the result. ClickToCapture starts the StartCapture coroutine. It hides overlays through the
 * static CaptureHide event and scene calls, waits for the frame to finish, and reads the square
 * from CaculateCameraViewRect into texList. It then fires CaptureComplete with the index, followed
 * by CaptureShow. The textures are created once, after the first frame, so a capture before that
 * stores nothing but still reports completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CaptureScreen : MonoBehaviour {
	
	public delegate void IntFunction(int _index);
	public delegate void VoidFunction();
	
	public static event IntFunction CaptureComplete;
	public static event VoidFunction CaptureHide;
	public static event VoidFunction CaptureShow;
	
	/// <summary>
	/// Set when a capture starts and cleared just before CaptureComplete fires; while it is set,
	/// further ClickToCapture calls are refused.
	/// </summary>
	public bool isCaptureingImage = false;
	
	public Texture2D photoFromAlbum ;
	/// <summary>
	/// Holds two textures, one each for capture index 0 and 1; index 2 or higher reads nothing into
	/// them.
	/// </summary>
	public List<Texture2D>  texList = new List<Texture2D>();
	
	void Start () {
		StartCoroutine("InitCaptureScreen");
	}
	/// <summary>
	/// Waiting for the end of the first frame means the screen size is settled. Each texture is the
	/// rect's size, and ReadPixels writes into it from its origin.
	/// </summary>
	IEnumerator InitCaptureScreen()
	{
		yield return new WaitForEndOfFrame();
	
	Rect rect = CaculateCameraViewRect();
		Debug.Log("~~~~~~~~~~~~InitCaptureScreen");
		Debug.Log("rect("+rect.width+","+rect.height+")");
		for(int i =0; i < 2; i++)
		{
		Texture2D tex = new Texture2D(
												Mathf.FloorToInt(rect.width),
												Mathf.FloorToInt(rect.height),
												TextureFormat.RGB24,false);
		
		Debug.Log("mTexture2D_("+tex.width+","+tex.height+")");
		texList.Add(tex);	
		}
	}
	#region C
	/// <summary>
	/// Index 0 adds a 0.5 second notice and turns the character cameras off for the grab, then back
	/// on afterwards.
	/// </summary>
	IEnumerator StartCapture(int _index)
	{
		if(_index ==0){
			NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_prepare_takePhoto"),0.5f);
			yield return new WaitForSeconds(0.5f);
			CCameraController.GetInstance.SwitchCharacterCameras(false);
		}
		//hide related objects
		if(CaptureHide != null)
			CaptureHide();
		PopController.GetInstance.pop_editMore.SpriteShowHide(false);
		if(CEffectObject.GetInstance.isRendering)CEffectObject.GetInstance.ShowHideFollowObj (false);
		GameObject QuestBtn_gesture=GameObject.Find("QuestBtn_gesture");
		if(QuestBtn_gesture!=null)
			QuestBtn_gesture.SetActive(false);
		NoticeUICtr.GetInstance.HideNoticeTemporary();
		
		// ReadPixels reads the screen buffer, so the grab waits until the frame with the overlays
		// hidden has been rendered.
		yield return new WaitForEndOfFrame();
		
		Rect rect = CaculateCameraViewRect();
		if(_index < texList.Count)
		{
		
		// On a 640x1136 screen the rect is (1, 409, 639, 639), copied to the texture's bottom-left
		// corner; Apply then uploads the pixels to the GPU.
		texList[_index].ReadPixels(rect,0,0);
		texList[_index].Apply();
		}
		
		if(_index == 0){
			yield return new WaitForEndOfFrame();
			if(isShowSplash)
			{
				CaptureSplash.GetInstance.Show();
			}
			
			CCameraController.GetInstance.SwitchCharacterCameras(true);
		}
		// The busy flag clears before listeners run, so a handler may start the next capture.
		isCaptureingImage=false;
		if(CaptureComplete != null)	CaptureComplete(_index);
		if(CaptureShow !=null)CaptureShow();
		if(CCharacter.CurrentControlled!=null)CEffectObject.GetInstance.ShowHideFollowObj (true);
		if(QuestBtn_gesture!=null)
			QuestBtn_gesture.SetActive(true);
		NoticeUICtr.GetInstance.ResetNoticeTemporary();
	}
	
	/// <summary>
	/// Set by each ClickToCapture call and read only for index 0.
	/// </summary>
	bool isShowSplash = true;
	
	#endregion
	
	#region T  test
	void Update () {
		
	}
	public void TestCapture()
	{
		ClickToCapture(0);
	}
	#endregion
	/// <summary>
	/// A call made while a capture is running does not start another.
	/// </summary>
	public void ClickToCapture(int saveIndex)
	{
		isShowSplash = true;
		if(!isCaptureingImage)
		{
		isCaptureingImage=true;
		StartCoroutine("StartCapture",saveIndex);
		}
		else{ Debug.LogError("capture failed");}
	}
	public void ClickToCapture(int saveIndex,bool isShowSplashEffect)
	{
		isShowSplash = isShowSplashEffect;
		if(!isCaptureingImage)
		{
			isCaptureingImage=true;
			StartCoroutine("StartCapture",saveIndex);
		}
		else{ Debug.LogError("capture failed");}
	}
	
	/// <summary>
	/// Nulls only the caller's reference; UnloadUnusedAssets frees the texture only if nothing else
	/// still refers to it.
	/// </summary>
	public void ReleaseTex(ref Texture2D tex)
	{
		if(tex!=null)
		{
			tex =null;
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	public Texture2D GetPhotoFromAlbum()
	{
		ReleaseTex(ref photoFromAlbum);
		photoFromAlbum = Resources.Load("testImage") as Texture2D;
		return photoFromAlbum;
	}
	
	/// <summary>
	/// Uses a 640x1136 design layout scaled to screen height: a 640-wide square centred
	/// horizontally, 408 design units above the bottom. On 750x1334, uiExpectWidth is 638.68, so
	/// offsetX becomes 0, posy 480 and the side 750.
	/// </summary>
	public static Rect CaculateCameraViewRect()
	{
		float uiExpectWidth =1136f * Screen.width/Screen.height;
		float uiExpectHeight = 1136;
		float offsetX =  (1136f * Screen.width/Screen.height - 640)*0.5f;
		float posy = 408;
		offsetX = Mathf.FloorToInt(Screen.width*offsetX/uiExpectWidth) +1;
		posy = Mathf.FloorToInt(Screen.height*posy/uiExpectHeight)+1;
		float _rectWidth = Mathf.FloorToInt(Screen.width*640f/uiExpectWidth) - 1;
		
		Rect rect = new Rect(offsetX,posy,_rectWidth,_rectWidth);
		return rect;
	}
	
	/// <summary>
	/// Same layout with a tighter square: 640x1136 gives (2, 410, 635, 635).
	/// </summary>
	public static Rect CaculateCameraViewRect_final()
	{
		float uiExpectWidth =1136f * Screen.width/Screen.height;
		float uiExpectHeight = 1136;
		float offsetX =  (1136f * Screen.width/Screen.height - 640)*0.5f;
		float posy = 408;
		offsetX = Mathf.FloorToInt(Screen.width*offsetX/uiExpectWidth) +2;
		posy = Mathf.FloorToInt(Screen.height*posy/uiExpectHeight)+2;
		float _rectWidth = Mathf.CeilToInt(Screen.width*640f/uiExpectWidth) - 5;
		
		Rect rect = new Rect(offsetX,posy,_rectWidth,_rectWidth);
		
		Debug.Log("~~~~~~~~~~~screenWidth/height = "+ Screen.width+"/"+ Screen.height);
		Debug.Log("~~~~~~~~~~~returnRect = "+rect.ToString());
		return rect;
	}
}
