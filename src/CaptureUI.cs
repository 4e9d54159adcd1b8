/*
 * Runs the camera capture and photo editing screen: Start wires every button to a handler, and the
 * handlers switch between a capture mode and an edit mode through the static UITAG. In edit mode,
 * the filter, eraser and paster submenus open and close by fading their option panels, and
 * UISUBTAG records which one is open. The handlers share state in static fields: UITAG and
 * UISUBTAG here, the brush settings on Wipe, and the texture list on CCameraController's
 * CaptureScreen, where index 0 is the background and index 1 is the erasable surface. Awake sizes
 * the capture rect and hides the panels, OnEnable publishes the singleton, and Start registers the
 * clicks. In edit mode, Next ends in a coroutine that reads the rendered frame and writes it to
 * disk as a PNG.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CaptureUI : MonoBehaviour 
{

    /// <summary>
    /// Appended directly to persistentDataPath or dataPath with no separator in between, so it must
    /// start with a slash, e.g. persistentDataPath + "/screenshot.png".
    /// </summary>
    public string _kPicName = "/screenshot.png";
    /// <summary>
    /// Assigned in OnEnable, so GetInstance returns null until an instance has been enabled, and
    /// the most recently enabled instance wins.
    /// </summary>
    private static CaptureUI uimanager;
    /// <summary>
    /// Static, so the mode outlives this component. Back and Next branch on "Capture" or "Edit"; in
    /// this class, only the back handler writes it, resetting it to "Capture".
    /// </summary>
    public static string UITAG ="Capture";
	/// <summary>
	/// Names the open submenu: "Filter", "Paster" or "Eraser" while its panel is shown, and empty
	/// once it is closed.
	/// </summary>
	public static string UISUBTAG =string.Empty;
    public static CaptureUI GetInstance 
    {
        get { return uimanager; }
    }
	
	/// <summary>
	/// Computed once in Awake: y is the top bar height and the size fills the UI root's active
	/// height at the screen's aspect ratio.
	/// </summary>
	private static Rect rect_capture;

	public static Rect Get_rect_capture
	{
		get{ return rect_capture;}
	}


	#region UI Componets
	public UISprite _topbar;

	public UIButton _backBtn;
	public UIButton _nextBtn;
	public UIButton _albumBtn;	
	public UIButton _directionBtn;
    public UIButton _flashBtn;
    public UIButton _rotationBtn;

    public UISlider _rotationSlider;

	public UIButton _gridBtn;
    public UIButton _captureBtn;

    public UITexture _gridTexture;
    public UITexture _editTextureBG;
	public UITexture _editTextureSurface;
	
    //Components of Filters
    public UIButton _filterBtn;
    public GameObject _filterOptions;
    public UIButton _filterBackBtn;
    public UIButton _filterNextBtn;

    //Components of Erasers
    public UIButton _eraserBtn;
    public UIButton _eraserBackBtn;
    public UIButton _eraserNextBtn;
    public UIButton _eraserTransparentBtn;
    public UIButton _eraserModeBtn;
    public UIButton _eraserShapeBtn;
    public UIButton _eraserSizeBtn;
    
    //Componets of Tone Presets
    public UIButton _toneCloseBtn;
    public UIButton _shadowCloseBtn;
    public GameObject _toneCustomBtn;
    public GameObject _shadowCustomBtn;
    public UIWidget _toneContainer;
    public UIWidget _shadowContainer;
    public UIWidget _presetContainer;

    //Compoents of Erasers
    public GameObject _eraserOptions;

    //Components of Pasters
    public UIButton _pasterBtn;
    public UIButton _pasterBackBtn;
    public UIButton _pasterNextBtn;
    public GameObject _pasterOptions;

	//Componets of filter Camera
    public CC_Vintage _filterCamera;

    //Components of Bigger Camera
    public Camera _biggerCamera;
    public UIPanel _biggerView;

	#endregion
	
	/// <summary>
	/// Toggled by the capture button and forced true after an album photo loads; while it is true,
	/// the Next sprite is shown and the rotation controls are visible.
	/// </summary>
	public bool _isCaptured =false;
    /// <summary>
    /// A 4x4 placeholder; LoadImageIntoTexture resizes it to each picked photo, so the same texture
    /// object is reused for every album load.
    /// </summary>
    private Texture2D loadedTexture;
    private int _screenshotY;

    void Awake()
    {
        // Must run before anything reads Get_rect_capture; it depends on _topbar being assigned
        // and on UIRoot.list holding at least one root.
        GetCaptureSizeFixed();
        loadedTexture = new Texture2D(4,4, TextureFormat.ARGB32,false);
        //隐藏滤镜菜单
        TweenAlpha.Begin(_filterOptions, 0.0f, 0f);
        //隐藏自由雕刻菜单
        TweenAlpha.Begin(_eraserOptions, 0.0f, 0f);

        //隐藏贴纸菜单
        TweenAlpha.Begin(_pasterOptions, 0.0f, 0f);
    }

    void OnEnable()
    {
        uimanager = this;
    }

    /// <summary>
    /// Several buttons share one handler, which tells them apart by GameObject name, so scene
    /// object names must match the strings compared in each handler. Assigning onClick replaces any
    /// earlier delegate on that listener.
    /// </summary>
    void Start()
    {
        #region Add Collider options
        UIEventListener.Get(_backBtn.gameObject).onClick = WhenBackBtnOnClick;
        UIEventListener.Get(_nextBtn.gameObject).onClick = WhenNextBtnOnClick;
        UIEventListener.Get(_albumBtn.gameObject).onClick = WhenAlbumBtnOnClick;
        UIEventListener.Get(_directionBtn.gameObject).onClick = WhenDirectionBtnOnClick;
        UIEventListener.Get(_gridBtn.gameObject).onClick = WhenGridBtnOnClick;
        UIEventListener.Get(_captureBtn.gameObject).onClick = WhenCaptureBtnOnClick;
        //Filter Editor
        UIEventListener.Get(_filterBtn.gameObject).onClick = WhenFilterBtnOnClick;
        UIEventListener.Get(_filterBackBtn.gameObject).onClick = WhenFilterBtnOnClick;
        UIEventListener.Get(_filterNextBtn.gameObject).onClick = WhenFilterBtnOnClick;
        //Eraser Editor
        UIEventListener.Get(_eraserBtn.gameObject).onClick = WhenEraserBtnOnClick;
        UIEventListener.Get(_eraserBackBtn.gameObject).onClick = WhenEraserBtnOnClick;
        UIEventListener.Get(_eraserNextBtn.gameObject).onClick = WhenEraserBtnOnClick;
        UIEventListener.Get(_eraserTransparentBtn.gameObject).onClick = WhenEraserBtnOnClick;
        UIEventListener.Get(_eraserModeBtn.gameObject).onClick = WhenEraserBtnOnClick;
        UIEventListener.Get(_eraserShapeBtn.gameObject).onClick = WhenEraserBtnOnClick;
        UIEventListener.Get(_eraserSizeBtn.gameObject).onClick = WhenEraserBtnOnClick;
        //Tone of Preset Quit Button
        UIEventListener.Get(_toneCloseBtn.gameObject).onClick = WhenToneCloseBtnOnClick;
        //Shadow of Preset Quit Button
        UIEventListener.Get(_shadowCloseBtn.gameObject).onClick = WhenShadowCloseBtnOnClick;
        //Tone of custom button on preset panel
        UIEventListener.Get(_toneCustomBtn).onClick = WhenToneCustomBtnOnClick;
        //Shadow of custom button on preset page
        UIEventListener.Get(_shadowCustomBtn).onClick = WhenShadowCustomBtnOnClick;
        //Paster Editor Button
        UIEventListener.Get(_pasterNextBtn.gameObject).onClick = WhenPasterBtnOnClick;
        UIEventListener.Get(_pasterBackBtn.gameObject).onClick = WhenPasterBtnOnClick;
        UIEventListener.Get(_pasterBtn.gameObject).onClick = WhenPasterBtnOnClick;
		#endregion
    }

    /// <summary>
    /// The clicked object needs both a UISprite and a UIToggledObjects; the toggler hides the
    /// preset page and shows the tone page.
    /// </summary>
    private void WhenToneCustomBtnOnClick(GameObject btn)
    {
        btn.GetComponent<UISprite>().spriteName = "custom2";
        //welcome page
        btn.gameObject.GetComponent<UIToggledObjects>().Set(_presetContainer.gameObject,false);
        btn.gameObject.GetComponent<UIToggledObjects>().Set(_toneContainer.gameObject,true);
    }

    /// <summary>
    /// Same as the tone version, but shows the shadow container instead.
    /// </summary>
    private void WhenShadowCustomBtnOnClick(GameObject btn)
    {
        btn.GetComponent<UISprite>().spriteName = "custom2";
        //welcome page
        btn.gameObject.GetComponent<UIToggledObjects>().Set(_presetContainer.gameObject, false);
        btn.gameObject.GetComponent<UIToggledObjects>().Set(_shadowContainer.gameObject,true);
    }

    /// <summary>
    /// Reverses WhenToneCustomBtnOnClick: hides the tone page and shows the preset page again.
    /// </summary>
    private void WhenToneCloseBtnOnClick(GameObject btn)
    {
        btn.gameObject.GetComponent<UIToggledObjects>().Set(_toneContainer.gameObject, false);
        //welcome interface
        btn.gameObject.GetComponent<UIToggledObjects>().Set(_presetContainer.gameObject, true);
    }

    /// <summary>
    /// Reverses WhenShadowCustomBtnOnClick, returning to the preset page.
    /// </summary>
    private void WhenShadowCloseBtnOnClick(GameObject btn)
    {
        btn.gameObject.GetComponent<UIToggledObjects>().Set(_shadowContainer.gameObject, false);
        //welcome page
        btn.gameObject.GetComponent<UIToggledObjects>().Set(_presetContainer.gameObject, true);
    }

    /// <summary>
    /// Maps the three button names to brush sizes 10, 20 and 40; any other name leaves
    /// Wipe.brushSize unchanged.
    /// </summary>
    void WhenEraserSizeBtnOnClick(GameObject btn)
    {
        if (btn.name.Equals("Size10Btn"))
        {
            Wipe.brushSize = 10;
        }
        else if (btn.name.Equals("Size20Btn"))
        {
            Wipe.brushSize = 20;
        }
        else if (btn.name.Equals("Size40Btn"))
        {
            Wipe.brushSize = 40;
        }
    }


    /// <summary>
    /// "EraserOnBtn" clears Wipe.goback and "EraserOffBtn" sets it; other names change nothing.
    /// </summary>
    void WhenEraserModeBtnOnClick(GameObject btn)
    {
        if(btn.name.Equals("EraserOnBtn")){
            Wipe.goback = false;
        }
        else if(btn.name.Equals("EraserOffBtn")){
            Wipe.goback = true;
        }
    }

    #region Filter
    /// <summary>
    /// Filter Effects
    /// </summary>
    void WhenFilterBtnOnClick(GameObject btn)
    {
        //滤镜起始菜单
        if (btn.name.Equals("FilterBtn"))
        {
            // "FilterBtn" opens the panel; any other button routed here (back or next) falls to
            // the closing branch.
            TweenAlpha.Begin(_filterOptions, 0.15f, 1.0f);
            UISUBTAG = "Filter";
        }
        //滤镜菜单   
        else
        {
            TweenAlpha.Begin(_filterOptions, 0.15f, 0.0f);
            UISUBTAG = string.Empty;
            //取消滤镜效果，退回当前保存的滤镜
            if(btn.name.Equals("FilterCancelBtn")){
                FilterInfor.GetInstance.ChangeFilter(FilterInfor.GetInstance._storeFilter);
                FilterInfor.GetInstance._currentFilter = FilterInfor.GetInstance._storeFilter;
                // Each FilterItem's second UISprite is its selection mark. All marks are cleared,
                // then only the item whose name equals the stored filter is marked, so items must
                // be named after their filters.
                GameObject[] list = GameObject.FindGameObjectsWithTag("FilterItem");
                foreach (GameObject item in list)
                {
                    item.GetComponentsInChildren<UISprite>()[1].enabled = false;
                    if (item.name.Equals(FilterInfor.GetInstance._storeFilter))
                    {
                        item.GetComponentsInChildren<UISprite>()[1].enabled = true;
                    }
                }
            }
            //保存滤镜效果
            else if (btn.name.Equals("FilterSaveBtn"))
            {
                // Save makes the current filter the one that a later cancel returns to.
                FilterInfor.GetInstance._storeFilter = FilterInfor.GetInstance._currentFilter;
            }
           
        }
    }
    #endregion

    #region Paster
    /// <summary>
    /// Paster Effects
    /// </summary>
    void WhenPasterBtnOnClick(GameObject btn)
    {
        //贴纸起始菜单
        if (btn.name.Equals("PasterBtn"))
        {
            TweenAlpha.Begin(_pasterOptions, 0.15f, 1.0f);
            UISUBTAG = "Paster";
            // Re-enables the colliders on confirmed pasters so they respond again while the paster
            // panel is open.
            if(GameObject.FindGameObjectsWithTag("PasterItemSure").Length>0)
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("PasterItemSure"))
            {
                foreach (BoxCollider box in item.GetComponentsInChildren<BoxCollider>())
                {
                    box.enabled = true;
                }
            }
        }
        //贴纸菜单 
        else
        {
            TweenAlpha.Begin(_pasterOptions, 0.15f, 0.0f);
            UISUBTAG = string.Empty;
            //保存贴纸
            if (btn.name.Equals("PasterSaveBtn"))
            {
                // Saving retags every pending paster as confirmed before the destroy loop below
                // runs; that ordering is what keeps saved pasters from being destroyed with
                // unsaved ones.
                foreach (GameObject item in GameObject.FindGameObjectsWithTag("PasterItem"))
                {
                    item.tag = "PasterItemSure";
                    // The PasterItemBtn is looked up on the first UISprite under the item, so that
                    // sprite must carry the component.
                    item.GetComponentsInChildren<UISprite>()[0].gameObject.GetComponent<PasterItemBtn>().state = false;
                    item.GetComponentsInChildren<UISprite>()[0].gameObject.GetComponent<PasterItemBtn>().DisplayChildrenBtns();
                }
                
                
            }
            //销毁贴纸
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("PasterItem"))
            {
                Destroy(item);
            }
            // Turns off confirmed pasters' colliders once the panel closes; the opening branch
            // turns them back on.
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("PasterItemSure"))
            {
                foreach (BoxCollider box in item.GetComponentsInChildren<BoxCollider>())
                {
                    box.enabled = false;
                }
            }
        }
    }
    #endregion

    #region Eraser
    /// <summary>
    /// Eraser Effects
    /// </summary>
    void WhenEraserBtnOnClick(GameObject btn)
    {
        //橡皮擦起始菜单
        if (btn.name.Equals("EraserBtn"))
        {
            TweenAlpha.Begin(_eraserOptions, 0.15f, 1.0f);
            UISUBTAG = "Eraser";
        }
        else if (btn.name.Equals("EraserAlphaBtn"))
        {
            // Each click flips the half-alpha setting; UpdateEraserAlphaValue can also set it from
            // the slider.
            Wipe.half_aplpha = !Wipe.half_aplpha;
        }
        else if (btn.name.Equals("EraserModeBtn"))
        {

            // Three-state cycle keyed on the second child sprite's name: mask → unmask (isMove
            // false, goback true) → move (isMove true, goback left true) → mask (both false). A
            // sprite name outside these three changes nothing.
            if(btn.GetComponentsInChildren<UISprite>()[1].spriteName.Equals("mask button 1"))
            {
                Wipe.isMove = false;
                Wipe.goback = true;
                btn.GetComponentsInChildren<UISprite>()[1].spriteName = "unmask button 1";
            }
            else if(btn.GetComponentsInChildren<UISprite>()[1].spriteName.Equals("unmask button 1"))
            {
                Wipe.isMove = true;
                btn.GetComponentsInChildren<UISprite>()[1].spriteName = "move button-1";
            }
            else if (btn.GetComponentsInChildren<UISprite>()[1].spriteName.Equals("move button-1"))
            {
                Wipe.isMove = false;
                Wipe.goback = false;
                btn.GetComponentsInChildren<UISprite>()[1].spriteName = "mask button 1";
            } 

            
        }
        else if (btn.name.Equals("EraserShapeBtn"))
        {
            // Cycles Circle → Alpha → Square → Circle and swaps the icon to match; any other mode
            // string is left as is.
            if (Wipe.mode.Equals("Circle"))
            {
                Wipe.mode = "Alpha";
                btn.GetComponentsInChildren<UISprite>()[1].spriteName = "shape 2";
            }
            else if (Wipe.mode.Equals("Alpha"))
            {
                Wipe.mode = "Square";
                btn.GetComponentsInChildren<UISprite>()[1].spriteName = "shape 3";
            }
            else if (Wipe.mode.Equals("Square"))
            {
                Wipe.mode = "Circle";
                btn.GetComponentsInChildren<UISprite>()[1].spriteName = "shape 1";
            }
        }
        else if (btn.name.Equals("EraserSizeBtn"))
        {
            // Cycles 40 → 60 → 10 → 20 → 40. A size outside this set, e.g. 30, is kept, and the
            // label shows 30.
            if (Wipe.brushSize == 40)
            {
                Wipe.brushSize = 60;
            }
            else if (Wipe.brushSize == 60)
            {
                Wipe.brushSize = 10;
            }
            else if (Wipe.brushSize == 10)
            {
                Wipe.brushSize = 20;
            }
            else if (Wipe.brushSize == 20)
            {
                Wipe.brushSize = 40;
            }
            // The second UILabel under the button displays the current brush size.
            btn.GetComponentsInChildren<UILabel>()[1].text = Wipe.brushSize + "";
        }
        //橡皮擦菜单   
        else
        {
            // Any eraser button not matched above closes the panel and puts the Wipe object back
            // at scale 1 and local position (0, 107, 0). Back and Next use the same values, so all
            // three places must stay in sync.
            TweenAlpha.Begin(_eraserOptions, 0.15f, 0.0f);
            //返回设置初始值
            Wipe.GetInstance.gameObject.transform.localScale  = new Vector3(1.0f,1.0f,1.0f);
            Wipe.GetInstance.gameObject.transform.localPosition = new Vector3(0, 107.0f, 0);
            UISUBTAG = string.Empty;
            //取消橡皮擦效果
            if (btn.name.Equals("EraserCancelBtn"))
            {
                // Cancel reloads the surface from texList[1], the last saved state, and
                // ResetTexture makes Wipe work on that texture again.
                _editTextureSurface.mainTexture = null;
                _editTextureSurface.mainTexture = CCameraController.GetInstance.gameObject.GetComponent<CaptureScreen>().texList[1];
                _editTextureSurface.gameObject.GetComponent<Wipe>().ResetTexture();
            }
            //保存橡皮擦效果
            else if (btn.name.Equals("EraserSaveBtn"))
            {
                Debug.Log("Store erasered tex2D");
                // Saving writes the erased surface back into texList[1], so later cancels and
                // ShowEditTextures start from it; the cast yields null if mainTexture is not a
                // Texture2D.
                CCameraController.GetInstance.gameObject.GetComponent<CaptureScreen>().texList[1] = _editTextureSurface.mainTexture as Texture2D;
            }
        }
    }
    #endregion

    #region UI Click Events

    /// <summary>
    /// Slider callback; the value goes straight to the vintage filter's amount.
    /// </summary>
    public void UpdateFliterAmountValue(float v)
    {
        _filterCamera.amount = v;
    }

    /// <summary>
    /// Only the slider's end values act: 1.0 turns half alpha on, 0.0 turns it off, and anything in
    /// between is ignored.
    /// </summary>
    public void UpdateEraserAlphaValue(float v)
    {
        //背景
        if (v == 1.0f)
        {
            Wipe.half_aplpha = true;
        }
        //图像
        else if(v == 0.0f)
        {
            Wipe.half_aplpha = false;
        }

    }
    

	
	void Update () 
    {

	}

    /// <summary>
    /// The magnifier camera and its panel are always switched together.
    /// </summary>
    public void SetBigger(bool show)
    {
        if (show)
        {
            _biggerCamera.enabled = true;
            _biggerView.enabled = true;
            
        }
        else
        {
            _biggerCamera.enabled = false;
            _biggerView.enabled = false;
        }
    }

    private void WhenModelBtnOnClick(GameObject btn)
    {
       
            
    }

    private void WhenModelCloseBtnOnClick(GameObject btn)
    {
    }

    private void WhenModelListCloseBtnOnClick(GameObject btn)
    {
    }
	#endregion

    #region UI Events

	private void AllowEditPicture(bool allow)
	{
		_nextBtn.gameObject.GetComponent<UISprite>().enabled = allow;
	}
	
	/// <summary>
	/// Width follows the screen's aspect ratio at the UI root's active height. E.g. activeHeight
	/// 1136 on a 1080x1920 screen gives 1136 * 1080 / 1920 = 639 wide.
	/// </summary>
	private void GetCaptureSizeFixed()
	{
			int topBarHeight = _topbar.height;

			float iPhone5Height = UIRoot.list[0].activeHeight;
			float iPhone5Width = iPhone5Height * Screen.width *1.0f / Screen.height;

			rect_capture = new Rect (0, topBarHeight, iPhone5Width ,iPhone5Height);
	}

	private IEnumerator GetScreenshot()
	{
		yield return new WaitForEndOfFrame ();

		System.GC.Collect();
	}

    /// <summary>
    /// In capture mode Back reloads scene 0. In edit mode it restores the capture state: it clears
    /// the edit textures, resets the camera effects and the Wipe transform, hides the back sprite,
    /// destroys all pasters under both tags, and hands rendering and input back to the camera and
    /// character controllers.
    /// </summary>
    void WhenBackBtnOnClick(GameObject btn)
    {
        if (UITAG.Equals("Capture")) 
        {
            Application.LoadLevel(0);

        }
        else if (UITAG.Equals("Edit")) 
        {
            ShowEditTextures(false);
            
            _filterCamera.GetComponent<CC_Levels>().enabled =true;
            _filterCamera.GetComponent<CC_BrightnessContrastGamma>().enabled = true;
            _filterCamera.GetComponent<CC_Vintage>().enabled = false;
            //橡皮擦返回设置初始值
            Wipe.GetInstance.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            Wipe.GetInstance.gameObject.transform.localPosition = new Vector3(0, 107.0f, 0);
            _backBtn.gameObject.GetComponent<UISprite>().enabled = false;
            UITAG = "Capture";
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("PasterItem"))
            {
                Destroy(item);
            }
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("PasterItemSure"))
            {
                Destroy(item);
            }
            CCameraController.GetInstance.Switch3DRender(CCameraController.Step_2_completeBg);
            CCharacterController.GetInstance.InputCtrlSwitch(true);
        }

    }

    void WhenNextBtnOnClick(GameObject btn)
    {

        // The grid is disabled before moving on, so it cannot appear in the edited image or the
        // saved screenshot; the grid button enables it again.
        if (_gridTexture.enabled)
        {
            _gridTexture.enabled = false;
        }

        // Going from capture to edit: character input is blocked before the camera controller
        // confirms the shot, and the back sprite becomes visible.
        if (UITAG.Equals("Capture")) 
        {
            CCharacterController.GetInstance.InputCtrlSwitch(false);
            CCameraController.GetInstance.Confirm();
            _backBtn.gameObject.GetComponent<UISprite>().enabled = true;
        } 
        else if (UITAG.Equals("Edit")) 
        {
            //橡皮擦返回设置初始坐标
            Wipe.GetInstance.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            Wipe.GetInstance.gameObject.transform.localPosition = new Vector3(0, 107.0f, 0);
            // Commits unsaved pasters the same way the paster save button does. The second loop
            // then clears the PasterItemBtn state on every confirmed paster, including those just
            // retagged.
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("PasterItem"))
            {
                item.tag = "PasterItemSure";
                item.GetComponentsInChildren<UISprite>()[0].gameObject.GetComponent<PasterItemBtn>().state = false;
                item.GetComponentsInChildren<UISprite>()[0].gameObject.GetComponent<PasterItemBtn>().DisplayChildrenBtns();
            }
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("PasterItemSure"))
            {
                item.tag = "PasterItemSure";
                item.GetComponentsInChildren<UISprite>()[0].gameObject.GetComponent<PasterItemBtn>().state = false;
                item.GetComponentsInChildren<UISprite>()[0].gameObject.GetComponent<PasterItemBtn>().DisplayChildrenBtns();
            }
            // Started by name, so renaming CaptureScreenImage requires updating this string.
            StartCoroutine("CaptureScreenImage");
        }
    }


    /// <summary>
    /// Waits for the end of the frame so ReadPixels reads the fully rendered image. The area read
    /// is CaptureScreen.CaculateCameraViewRect(), placed at (0, 0) in a square texture whose side
    /// is Screen.width. On iOS the PNG goes to persistentDataPath and then to the photo album, on
    /// Android only to persistentDataPath, and elsewhere to dataPath.
    /// </summary>
    IEnumerator CaptureScreenImage()
    {
        yield return new WaitForEndOfFrame();

        Debug.Log("CapturePicture");
        int width = Screen.width;
        int height = Screen.height;

        _kPreviewTex = new Texture2D(width, width, TextureFormat.RGB24, false);
        _kPreviewTex.ReadPixels(CaptureScreen.CaculateCameraViewRect(), 0, 0);
        _kPreviewTex.filterMode = FilterMode.Point;
        _kPreviewTex.Apply();
        _kPreviewTex.mipMapBias = 0;
        byte[] bytes = _kPreviewTex.EncodeToPNG();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            iOSBinding.callHubWithNote("努力保存图片中");
            System.IO.File.WriteAllBytes(Application.persistentDataPath + _kPicName, bytes);
            iOSBinding.callSavePhotoToAlbum("screenshot", "");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            System.IO.File.WriteAllBytes(Application.persistentDataPath + _kPicName, bytes);
        }
        else
        {
            System.IO.File.WriteAllBytes(Application.dataPath + _kPicName, bytes);
        }

        // Drops the byte array and texture references before forcing a collection and unloading
        // unused assets, so the full-screen texture can be reclaimed.
        bytes = null;
        _kPreviewTex = null;
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    private Texture2D _kPreviewTex;

    /// <summary>
    /// iOS opens the native album; the Windows editor reads Choosed.png from the data folder
    /// directly; other platforms do nothing.
    /// </summary>
    void WhenAlbumBtnOnClick(GameObject btn)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            iOSBinding.callAlbum();
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            StartCoroutine(ReadChoosedPhoto());
        }
    }

    void WhenDirectionBtnOnClick(GameObject btn)
    {
        CCameraController.GetInstance.BtnCameraDirection();
    }

    void WhenGridBtnOnClick(GameObject btn)
    {
        // A visible grid fades out over 0.2 s. Otherwise the texture is re-enabled first, because
        // Next disables it, and then fades in.
        if (_gridTexture.alpha != 0)
        {
            TweenAlpha.Begin(_gridTexture.gameObject, 0.2f, 0);
        }
        else
        {
            _gridTexture.enabled = true;
            TweenAlpha.Begin(_gridTexture.gameObject, 0.2f, 1);
        }
    }

    void WhenCaptureBtnOnClick(GameObject btn)
    {
		Debug.LogError ("WhenCaptureBtnOnClick");

        string SpriteName = string.Empty;

        // Each press flips between a held background and live capture, and the controls are faded
        // to match.
        _isCaptured = !_isCaptured;
        

        if (_isCaptured)
        {
            if (_gridTexture.alpha != 0)
            {
                TweenAlpha.Begin(_gridTexture.gameObject, 0.0f, 0);
            }
            
			SpriteName = "return button";

			CCameraController.GetInstance.CaptureBG();
			_nextBtn.GetComponent<UISprite>().enabled = true;

			TweenAlpha.Begin(_gridBtn.gameObject,0.1f,0.0f);
			TweenAlpha.Begin(_directionBtn.gameObject,0.1f,0.0f);
			TweenAlpha.Begin(_flashBtn.gameObject,0.1f,0.0f);
			
			TweenAlpha.Begin(_rotationBtn.gameObject,0.2f,1.0f);
			// UIButton returns to defaultColor after hover or press, so its alpha is set to match
			// the fade.
			_rotationBtn.defaultColor = new Color (1,1,1,1);

			TweenAlpha.Begin(_rotationSlider.gameObject,0.2f,1.0f);
			
        }
        else
        {
			
            
            _nextBtn.GetComponent<UISprite>().enabled = false;

			SpriteName = "photo button";

			TweenAlpha.Begin(_rotationBtn.gameObject,0.1f,0.0f);
			_rotationBtn.defaultColor = new Color(1,1,1,0);
			TweenAlpha.Begin(_rotationSlider.gameObject,0.1f,0.0f);


			TweenAlpha.Begin(_gridBtn.gameObject,0.2f,1.0f);
			TweenAlpha.Begin(_directionBtn.gameObject,0.2f,1.0f);
			TweenAlpha.Begin(_flashBtn.gameObject,0.2f,1.0f);

        }
		// Setting both normalSprite and the current sprite updates the icon now and keeps it after
		// hover or press.
		_captureBtn.normalSprite = SpriteName;
		_captureBtn.gameObject.GetComponent<UISprite>().spriteName = SpriteName;
    }

    /// <summary>
    /// Public entry that starts the same photo load as the editor album path.
    /// </summary>
    public void WhenChoosedPhoto()
    {
        Debug.Log("GetChoosedPhoto!");
        StartCoroutine(ReadChoosedPhoto());
    }
    private IEnumerator ReadChoosedPhoto()
    {
        string photoPath = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            photoPath = "file://" + Application.persistentDataPath + "/Choosed.png";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debug.Log("Editor");
            photoPath = "file://" + Application.dataPath + "/Choosed.png";
        }
        
        Debug.Log("photoPath: "+photoPath);
        WWW www = new WWW(photoPath);
        yield return www;
        www.LoadImageIntoTexture(loadedTexture);

        CCameraController.GetInstance.SelectFromAlbum(loadedTexture);

        www.Dispose();
        www = null;
        
        _isCaptured = true;
		_captureBtn.normalSprite = "return button";
		_captureBtn.gameObject.GetComponent<UISprite>().spriteName = "return button";
		_nextBtn.GetComponent<UISprite>().enabled = true;


		TweenAlpha.Begin(_gridBtn.gameObject,0.1f,0.0f);
		TweenAlpha.Begin(_directionBtn.gameObject,0.1f,0.0f);
		TweenAlpha.Begin(_flashBtn.gameObject,0.1f,0.0f);
		
		TweenAlpha.Begin(_rotationBtn.gameObject,0.2f,1.0f);
		_rotationBtn.defaultColor = new Color (1,1,1,1);
		
		TweenAlpha.Begin(_rotationSlider.gameObject,0.2f,1.0f);


        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        if(Application.platform == RuntimePlatform.IPhonePlayer)
            iOSBinding.removeHub("GetAlbumPhoto", "0");
    }

    /// <summary>
    /// Builds the character, then slides ModelBG back to its tween's from position after a 0.25 s
    /// delay. GameObject.Find finds only active objects, so ModelBG must be active.
    /// </summary>
    public void WhenModelItemOnClick()
    {
        CCharacterController.GetInstance.MakeCharacter();

        TweenPosition tween = TweenPosition.Begin(GameObject.Find("ModelBG"), 0.25f, GameObject.Find("ModelBG").GetComponent<TweenPosition>().from);
        tween.delay = 0.25f;
        
        tween.PlayForward();
        
    }

    /// <summary>
    /// true moves ModelBG to its tween's from position and false moves it to its to position, the
    /// latter after 0.25 s. Each move is skipped if the panel is already there, so repeated calls
    /// don't restart the tween.
    /// </summary>
    public void PopModelOptions(bool pop)
    {
        if (pop)
        {
            Vector3 fromValue = GameObject.Find("ModelBG").GetComponent<TweenPosition>().from;
            if(GameObject.Find("ModelBG").transform.localPosition != fromValue)
            TweenPosition.Begin(GameObject.Find("ModelBG"), 0.25f, fromValue).PlayForward();
        }
        else
        {
            Vector3 toValue = GameObject.Find("ModelBG").GetComponent<TweenPosition>().to;
            if (GameObject.Find("ModelBG").transform.localPosition != toValue)
            {
                TweenPosition tween = TweenPosition.Begin(GameObject.Find("ModelBG"),0.25f,toValue);
                tween.delay = 0.25f;
                tween.PlayForward();
            }
            
        }
    }

    /// <summary>
    /// Same as PopModelOptions but for EditBG, and neither direction has a delay.
    /// </summary>
    public void PopEditOptions(bool pop)
    {
        if (pop)
        {
            Vector3 fromValue = GameObject.Find("EditBG").GetComponent<TweenPosition>().from;
            if (GameObject.Find("EditBG").transform.localPosition != fromValue)
                TweenPosition.Begin(GameObject.Find("EditBG"), 0.25f, fromValue).PlayForward();
        }
        else
        {
            Vector3 toValue = GameObject.Find("EditBG").GetComponent<TweenPosition>().to;
            if (GameObject.Find("EditBG").transform.localPosition != toValue)
                TweenPosition.Begin(GameObject.Find("EditBG"), 0.25f, toValue).PlayForward();

        }
    }

    public UIGrid PosesList;
    public UIGrid ExpressionsList;

    /// <summary>
    /// Both grids must carry a LoadAnimationItem; each gets the same name with its own list and
    /// item string.
    /// </summary>
    public void RefreshAnimationList(string name, List<CAnimations> pose, List<CAnimations> expression)
    {
        PosesList.GetComponent<LoadAnimationItem>().LoadList(name, pose, "PoseItem");
        ExpressionsList.GetComponent<LoadAnimationItem>().LoadList(name, expression, "ExpressionItem");

    }

    /// <summary>
    /// true shows texList[0] as the background and texList[1] as the erasable surface, resets Wipe
    /// on that surface and slides the edit panel in. false clears both textures and slides the
    /// panel out.
    /// </summary>
    public void ShowEditTextures(bool show)
    {
        if (show)
        {
            _editTextureBG.mainTexture = CCameraController.GetInstance.GetComponent<CaptureScreen>().texList[0];
            _editTextureSurface.mainTexture = CCameraController.GetInstance.GetComponent<CaptureScreen>().texList[1];
            _editTextureSurface.gameObject.GetComponent<Wipe>().ResetTexture();
            PopEditOptions(true);
        }
        else
        {
            _editTextureBG.mainTexture = null;
            _editTextureSurface.mainTexture = null;
            System.GC.Collect();
            PopEditOptions(false);
        }
    }

	#endregion


	#region Delete Target
	
	/// <summary>
	/// Public wrapper around Destroy, which removes the object at the end of the current frame
	/// rather than immediately.
	/// </summary>
	public void DestroyTarget (GameObject obj)
	{
		Destroy(obj);
	}
	
	#endregion
}
