/*
 * Drives the background-capture flow: a live device camera or an album photo is shown,
 * CaptureScreen grabs a square of the screen, and that grab replaces the live view on
 * capturedContainer. Capture requests go out through CaptureBG and Confirm. Results come back
 * through the static CaptureScreen.CaptureComplete event, and GetCompleteEvent branches on the
 * capture index. Switch3DRender and SwitchGravitySensor keep the live sources, character cameras
 * and gyroscope in step for each stage. Awake fills slidersBg before Start runs, so InitButton's
 * first slider value reaches those controllers.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(CaptureScreen))]
public class CCameraController : MonoBehaviour {
	
	///// Steps types///////
	public const int Step_1_begin = 0;
	/// <summary>
	/// Static and shared by all instances; it holds which camera the next BtnCameraDirection press
	/// opens. True opens the front camera, and the flag then flips to false.
	/// </summary>
	public static bool isCamraDirectionFront  = true;
	public GameObject deviceImageContainer;
	public GameObject albumPhotoContainer;
	public GameObject capturedContainer;
	public WebCam webCam;
	/// <summary>
	/// Set in OnEnable, so GetInstance returns the most recently enabled controller, or null before
	/// any has been enabled.
	/// </summary>
	private static CCameraController controller;
	public static CCameraController GetInstance{
		get{return controller;}	
	}
	public GameObject sliderRotateBg;
	public GameObject btnRotate90;
	/// <summary>
	/// Mirrors whether the gyroscope component is enabled; SwitchGravitySensor updates it only when
	/// that component exists.
	/// </summary>
	public bool isUsingGyroscope;
	private UsetGyroscope useGyroscope;
	
	private SliderRotate90 sliderRotate90;
	public const int Step_2_completeBg = 1;
	public const int Step_3_inEditMode = 2;
	/// <summary>
	/// Static flag set by both CaptureBG overloads; nothing here clears it.
	/// </summary>
	static public	bool hasCaptured = false;
	void OnEnable()
	{
		controller = this;
		CaptureScreen.CaptureComplete += GetCompleteEvent;
	}
	
	void OnDisable()
	{
		// CaptureComplete is static, so without this removal a disabled controller would keep
		// receiving capture results.
		CaptureScreen.CaptureComplete -= GetCompleteEvent;
		SafeCloseCamera();
	}

	void Awake()
	{
		sliderRotate90 = GetComponentInChildren<SliderRotate90>();
		// Only controllers whose controllType is "rotateBg" are kept, and each starts at 0.5, the
		// same default InitButton applies to the rotate slider.
		SliderController.InitAllControllers ();
		Debug.Log("start adding "+SliderController.AllControllers.Count);
		for(int i =0;i < SliderController.AllControllers.Count;i++)
		{
			if(SliderController.AllControllers[i].controllType.Equals("rotateBg"))
			{
				slidersBg.Add(SliderController.AllControllers[i]);
				SliderController.AllControllers[i].onInit(0.5f);
				Debug.Log("*******HERE*****HERE*******");
			}
		}
		// Parenting to the main camera makes the captured background move and turn with the
		// camera.
		capturedContainer.transform.parent = Camera.main.transform;
	}
	
	/// <summary>
	/// SwitchGravitySensor(true) does nothing while useGyroscope is null, so it runs after the
	/// gyroscope component is added.
	/// </summary>
	void Start () {
		deviceImageContainer.SetActive(true);
		webCam = deviceImageContainer.GetComponentInChildren<WebCam>();
		webCam.OnInit();
		albumPhotoContainer.SetActive(false);
		// Starts with no captured background, so only the live camera feed shows.
		ReleaseNewBG();
		useGyroscope  =Camera.main.gameObject.AddComponent<UsetGyroscope>();
		SwitchGravitySensor(true);
		InitButton();
	}
	/// <summary>
	/// When false, the next index-0 completion shows no notice; GetCompleteEvent sets it back to
	/// true, so one suppression covers one capture.
	/// </summary>
	private bool isShowNotice = true;
	private List<SliderController> slidersBg = new List<SliderController>();
	void InitButton()
	{
		// A missing SliderSendMessage is added and wired to call ChangeValue_RotateBg by name; an
		// existing one is only reset to the default.
		if(sliderRotateBg){
		SliderSendMessage sliderRotaeBg_slider =  sliderRotateBg.GetComponent<SliderSendMessage>();
		float	defaultSliderRotateBg =0.5f;
		if(sliderRotaeBg_slider == null){
			sliderRotaeBg_slider = sliderRotateBg.AddComponent<SliderSendMessage>();
			sliderRotaeBg_slider.onInit(this.gameObject,"ChangeValue_RotateBg",defaultSliderRotateBg);
		}else{
			sliderRotaeBg_slider.ResetValue(defaultSliderRotateBg);
		}
		
		// Also applies the default directly, so the background controllers match the UI slider
		// even if no message is sent.
		ChangeValue_RotateBg(defaultSliderRotateBg);
		}
		if(btnRotate90)
		{
			UIButton btnRotate90_Button = btnRotate90.GetComponent<UIButton>();
			// Assigning onClick replaces any earlier click handler on this button rather than
			// adding to it.
			UIEventListener.Get(btnRotate90).onClick = ChangeValue_Rotate90;
		}
	}
	
	/// <summary>
	/// Fans the UI slider value out to every rotateBg controller collected in Awake; with none
	/// collected, the value goes nowhere.
	/// </summary>
	public void ChangeValue_RotateBg(float _value)
	{
		for(int i = 0;i < slidersBg.Count;i++)
		{
			slidersBg[i].onUpdateValue(_value);
		}
	}
	/// <summary>
	/// After rotating, this recaptures the background without a splash and with the notice
	/// suppressed, so the rotated view quietly becomes the new captured texture.
	/// </summary>
	public void ChangeValue_Rotate90(GameObject btn)
	{
		if(sliderRotate90)
		{
			sliderRotate90.Rotate90();
			isShowNotice =  false;
			CaptureBG(false);
		}
		else
		{
			Debug.LogError("sliderRotate90 is null");
		}
		
		Debug.Log("ChangeValue_Rotate90");
	}
	public void ResetValue_Rotate90()
	{
		if(sliderRotate90)
		{
			sliderRotate90.ResetRotate90();
		}
		else
		{
			Debug.LogError("sliderRotate90 is null");
		}
		
		
		Debug.Log("ResetValue_Rotate90");
	}
	/// <summary>
	/// Only the rotate-background slider is updated; any other object, or null, is ignored.
	/// </summary>
	public void SetSliderValue(GameObject slider,float _value)
	{
		if(slider&&slider == sliderRotateBg)
		{
			slider.GetComponent<UISlider>().value = _value;
		}
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// The album photo goes on screen and the live sources are removed before the capture reads the
	/// screen at the end of the frame, so the grab contains the photo.
	/// </summary>
	public void SelectFromAlbum(Texture2D tex)
	{
		albumPhotoContainer.SetActive(true);
		if (webCam != null)
		{
			webCam.CloseCamera();
		}
		
		else
		{
			Debug.LogError("no webCam");
		}
		
		deviceImageContainer.SetActive(false);
		SwitchGravitySensor(false);
		ReleaseNewBG();
		Renderer m_renderer = albumPhotoContainer.GetComponentInChildren<Renderer>();
		m_renderer.material.mainTexture = tex;
		
		CaptureBG(false);
	}
	
	/// <summary>
	/// Returns to the live back camera with the gyroscope on and drops any captured background.
	/// </summary>
	public void DeviceCamera()
	{
		albumPhotoContainer.SetActive(false);
		
		
		if(webCam != null)
		{
			webCam.OpenCamera_Back();
		}
		
		else
		{
			Debug.LogError("no webCam");
		}
		deviceImageContainer.SetActive(true);
		SwitchGravitySensor(true);
		ReleaseNewBG();
	}
	
	/// <summary>
	/// The flag flips only when RotateCamera succeeds, so presses while the device view is hidden
	/// leave the next direction unchanged.
	/// </summary>
	public void BtnCameraDirection()
	{
		if(RotateCamera(isCamraDirectionFront))
		{
			isCamraDirectionFront = !isCamraDirectionFront;
		}
	}
	/// <summary>
	/// Works only while the device view is active in the hierarchy and returns false otherwise; a
	/// null container field is first replaced by the child named deviceCamera. The gyroscope runs
	/// with the back camera and is off with the front one.
	/// </summary>
	public bool RotateCamera(bool isFront)
	{
		if(deviceImageContainer == null){
			Debug.LogError("deviceCamera is null");
			deviceImageContainer = this.transform.FindChild("deviceCamera").gameObject;
		}
		
		if(deviceImageContainer.activeInHierarchy)
		{
			WebCam deviceWebCam= deviceImageContainer.GetComponentInChildren<WebCam>();
			if(isFront)
			{
				deviceWebCam.OpenCamera_Front();
				SwitchGravitySensor(false);
			}
			else
			{
				deviceWebCam.OpenCamera_Back();
				SwitchGravitySensor(true);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// ClickToCapture(0) turns the splash on, so this overload always shows it; the bool overload
	/// lets the caller choose.
	/// </summary>
	public void CaptureBG()
	{
		hasCaptured = true;
		GetComponent<CaptureScreen>().ClickToCapture(0);
	}
	public void CaptureBG(bool isShowSplash)
	{
		hasCaptured = true;
		GetComponent<CaptureScreen>().ClickToCapture(0,isShowSplash);
	}
	
	/// <summary>
	/// Index 0 is a background capture and index 1 the Confirm capture; index 2 only logs, and any
	/// other index is ignored.
	/// </summary>
	void GetCompleteEvent(int _index)
	{
		Debug.Log("GetCompleteEvent , _index = "+_index);
		// Freezes the scene on the grab: live sources close, the gyroscope stops, and texList[0]
		// is shown in their place.
		if(_index ==0)
		{
			albumPhotoContainer.SetActive(false);
			if (webCam != null)
			{
				webCam.CloseCamera();
			}
			
			else
			{
				Debug.LogError("no webCam");
			}
			
			deviceImageContainer.SetActive(false);
			SwitchGravitySensor(false);
			ShowNewBG();
			
			Debug.Log("get background complete");
			
			MainUICtr.GetInstance._flash = MainUICtr.FlashState.Off;
			MainUICtr.GetInstance.SetFlash(false);
			// The notice text depends on whether the image came from the camera or the album; in
			// both cases isShowNotice is re-armed.
			if(MainUICtr.GetInstance._getImageType == MainUICtr.GetImageType.Capture)
			{
				if(isShowNotice)
				{
					NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_CaptureComplete"),1.5f);	
				}
				isShowNotice = true;
			}
			else
			{
				if(isShowNotice)
				{
					NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_GetPhotoComplete"),1.5f);
				}
				isShowNotice = true;
			}

			if(MainUICtr.GetInstance.ModelCtrIsShow())
			{
				MainUICtr.GetInstance._surfaceCaptureBtn.GetComponent<UISprite>().enabled = true;
				if(CCharacterController.GetInstance.HasLookCameraFunction())
				{
					MainUICtr.GetInstance._lookCameraBtn.GetComponent<UISprite>().enabled = true;
				}
			}
			GameObject nextBtn = GameObject.Find("NextBtn");
			if(nextBtn != null)
			{
				BtnScaleEffect.AddEffect(nextBtn).OnInitEffect();
			}
			if(CCharacter.CurrentControlled != null)
			{
				GameObject handHint = GameObject.Find("HandHint");
				if(handHint != null)
				{
					handHint.GetComponent<HandHintController>().ShowHandHint();
				}
			}
		}
		else if(_index ==1)
		{
			Debug.Log("first capture complete");
			// The top bar tween carries the tag NextToEdit, which SetTopTitleStateWhileTween uses
			// to switch the UI to Edit. Step 3 then drops the background and character cameras.
			StartCoroutine(MainUICtr.GetInstance.FInishedScreenshot(0.2f));
			GameObject topBar = GameObject.Find("TopBarContainer");
			if(topBar != null)
			{
				UIMoveEffect moveEffect = UIMoveEffect.GetEffect(topBar);
				moveEffect.OnInitEffect(new UIMoveEffect.UIMoveEffectFunction(SetTopTitleStateWhileTween),"NextToEdit",0.2f,Vector3.zero,new Vector3(-852f,0f,0f),0.3f);
			}
			Switch3DRender(Step_3_inEditMode);
		}
		else if(_index ==2)
		{
			Debug.Log("second capture complete");
		}
	}
	/// <summary>
	/// Callback for UI move tweens: the string tag decides whether the UI enters Edit or Submit,
	/// and any other tag does nothing.
	/// </summary>
	public void SetTopTitleStateWhileTween(UIMoveEffect _currentEffect)
	{
		if(_currentEffect.tag.Equals("NextToEdit"))
		{
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit,UIStateCtr.UISubState.Edit);
			_currentEffect.SetTargetObjMiddlePosition();
		}
		else if(_currentEffect.tag.Equals("NextToSubmit"))
		{
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Submit,UIStateCtr.UISubState.Submit);
			_currentEffect.SetTargetObjMiddlePosition();
		}
	}
	/// <summary>
	/// Index 1 writes into texList[1], and StartCapture skips the countdown notice and
	/// character-camera switching for any index other than 0.
	/// </summary>
	public void Confirm()
	{
			GetComponent<CaptureScreen>().ClickToCapture(1);
	}
	/// <summary>
	/// Needs texList[0], which exists only after CaptureScreen's end-of-first-frame setup; the
	/// 90-degree rotation is reset once the new image shows.
	/// </summary>
	void ShowNewBG()
	{
		capturedContainer.GetComponent<Renderer>().material.mainTexture=GetComponent<CaptureScreen>().texList[0];
		capturedContainer.SetActive(true);
		capturedContainer.GetComponent<Renderer>().enabled = true;
		sliderRotate90.ResetRotate90();
	}
	
	/// <summary>
	/// Only drops the material's reference; the texture itself stays in CaptureScreen.texList for
	/// the next grab.
	/// </summary>
	void ReleaseNewBG()
	{
		capturedContainer.GetComponent<Renderer>().material.mainTexture=null;
		capturedContainer.SetActive(false);
		capturedContainer.GetComponent<Renderer>().enabled = false;
	}
	/// <summary>
	/// Toggles every camera under the main camera except the main camera itself, which stays on.
	/// </summary>
	public void SwitchCharacterCameras(bool isOpen)
	{
		Camera [] cameras = Camera.main.GetComponentsInChildren<Camera>();
		foreach(Camera cam in cameras)
		{
			if(cam != Camera.main)cam.enabled =isOpen;
		}
	}
	
	
	
	
	/// <summary>
	/// Step 0 shows the live camera, step 1 the captured background and step 2 neither; character
	/// cameras are off only in step 2. The gyroscope runs only in step 0, so an unknown step
	/// changes nothing else but still turns it off.
	/// </summary>
	public void Switch3DRender(int _steps)
	{
		switch (_steps){
			case Step_1_begin:
				DeviceCamera();
				SwitchCharacterCameras(true);
				break;
			case Step_2_completeBg:
				albumPhotoContainer.SetActive(false);
				
				
				if (webCam != null)
				{
					webCam.CloseCamera();
				}
				
				else
				{
					Debug.LogError("no webCam");
				}
				
				deviceImageContainer.SetActive(false);
				ShowNewBG();
				SwitchCharacterCameras(true);
				break;
			case Step_3_inEditMode:
				albumPhotoContainer.SetActive(false);
				
				
				if (webCam != null)
				{
					webCam.CloseCamera();
				}
				
				else
				{
					Debug.LogError("no webCam");
				}
				
				deviceImageContainer.SetActive(false);
				ReleaseNewBG();
				SwitchCharacterCameras(false);
				break;
		}
		if(_steps == Step_1_begin)
		{
			SwitchGravitySensor(true);
		}
		else
		{
			SwitchGravitySensor(false);
		}

	}
	/// <summary>
	/// While the gyroscope component is missing, this does nothing, not even the flag or boundary
	/// change; otherwise both branches pass isOpen to MakeInScreen.ChangeBoundaryType.
	/// </summary>
	void SwitchGravitySensor(bool isOpen)
	{
		if(isOpen)
		{
			if(useGyroscope){
				useGyroscope.enabled = true;
				isUsingGyroscope = true;
				//next line important
				MakeInScreen.ChangeBoundaryType(isOpen);
			}
		}else{
			if(useGyroscope){
				useGyroscope.enabled = false;
				isUsingGyroscope = false;
				//next line important
				MakeInScreen.ChangeBoundaryType(isOpen);
			}
		}
	}
	/// <summary>
	/// Also runs from OnDisable, after the capture handler has been removed.
	/// </summary>
	public void SafeCloseCamera()
	{
		Debug.Log("~~~~~~~~~~~~SafeCloseCamera~~~~~~~~~~~~");
		webCam.CloseCamera();
		SwitchGravitySensor(false);
	}
	
	/// <summary>
	/// Viewport coordinates run from 0 to 1 across the visible view, so x or y outside that range
	/// means the background is off screen.
	/// </summary>
	public Vector3 GetCapturedContainerViewPos()
	{
		return Camera.main.WorldToViewportPoint(capturedContainer.transform.position);
	} 
	
}
