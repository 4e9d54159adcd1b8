/*
 * Runs the camera screen's UI as a three-stage flow of Capture, Edit and Submit, with the current
 * stage held in UIStateCtr. Each button handler reads the current state and sub-state, updates
 * local flags such as _captureState, _flash and canCaptureToSubmit, and calls into the camera,
 * character, edit and submit singletons. Start publishes the instance through GetInstance and
 * wires the buttons through UIEventListener, so handlers bound there only fire after it has run.
 * Photos come either from the capture button or from ReadChoosedPhoto, which loads a file into a
 * reused texture for CCameraController. Next in Edit grabs part of the screen, saves it per
 * platform and slides the top bar, and the tween callback then commits the move to Submit.
 */
using UnityEngine;

using System.Collections;

using System.IO;



//总UI界面控制

public class MainUICtr : MonoBehaviour

{

    public string _appVersion;

    //创建实例对象,其他脚本使用

    static MainUICtr _uictr = null;

    /// <summary>
    /// Returns the instance stored in Start, so it is null before Start has run.
    /// </summary>
    public static MainUICtr GetInstance

    {

        get { return MainUICtr._uictr; }

    }

    //是否进入图片处理阶段

    public bool _captureState = false;



    /*

     *状态

     */



    //照片来源



    public enum GetImageType

    {

        Capture = 0,

        Album = 1

    }



    /// <summary>
    /// CaptureUIChange sets this to Capture or Album when a photo is taken; cancelling a capture
    /// leaves it unchanged.
    /// </summary>
    public GetImageType _getImageType = GetImageType.Capture;



    public enum FlashState

    {

        On = 0,

        Off = 1

    }



    /// <summary>
    /// SetFlash reads this field instead of its argument, so handlers assign it first; Next, Back,
    /// the album button and the model bar handler all force it Off.
    /// </summary>
    public FlashState _flash = FlashState.Off;



    //摄像头方向

    public enum CameraDirection

    {

        Front = 0,

        Back = 1

    }



    /// <summary>
    /// Only chooses the direction button's colour here; the actual camera switch is left to
    /// CCameraController.BtnCameraDirection.
    /// </summary>
    public CameraDirection _direction = CameraDirection.Back;



    //出镜模式

    public enum ModelCtrState

    {

        On = 0,

        Off = 1

    }



    /// <summary>
    /// CaptureUIChange re-enables the surface capture sprite only while this is On.
    /// </summary>
    public ModelCtrState _modelCtrState = ModelCtrState.Off;



    /*

     *控件属性

     */



    //TopBar



    //Title

    public UILabel _title;





    //BottomBar



    //下一步

    public UIButton _nextBtn;



    //返回

    public UIButton _backBtn;





    //拍照

    public UIButton _captureBtn;



    //浏览图库

    public UIButton _callAlbumBtn;



    //闪光灯

    public UIButton _flashBtn;



    //切换摄像头

    public UIButton _directionBtn;



    //切换网格显示

    public UIButton _maskBtn;



    //网格

    public UITexture _gridMask;





    //未拍照时顶部提示

    public UIWidget _unphotoedTop;





    //已拍照时顶部提示

    public UIWidget _photoedTop;



    //表面再拍照

    public UIButton _surfaceCaptureBtn;



    //看镜头按钮

    public GameObject _lookCameraBtn;



    //点击展开出镜选择

    public GameObject _hideModelCtrBtn;



    //出镜选择控制条

    public UISprite _modelCtr;



    //展开出镜选择的点击区域

    public UIPanel _modelCtrZone;



    //打光



    //打光自定义面板

    public UISprite _lightCustom;



    //确定按钮

    public UIButton _lightCustomConfirmBtn;



    //打光遮罩

    public UIWidget _lightCtr;



    //帮助按钮

    public UIButton btn_gestureHelp;



    //输出展示

    public UIPanel _submitZone;



    string str = "notopen";

    //画布数据跟踪 和unity save路径

    public string _kPicName = "/screenshot.jpg";



    /// <summary>
    /// The parameterless ReadChoosedPhoto loads from this path on Android and uses it as the WWW
    /// URL exactly as given.
    /// </summary>
    public static string saveImagePath = string.Empty;







    /// <summary>
    /// Creates the small texture that album photos are loaded into; LoadImageIntoTexture resizes it
    /// to each image, so the same object is reused for every pick.
    /// </summary>
    void Awake()

    {

        loadedTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false);

    }

    // Use this for initialization

    AndroidJavaClass jc;

    /// <summary>
    /// Filled in Start on Android from a static Java field named token; on other platforms nothing
    /// here assigns it.
    /// </summary>
    public static string android_token = string.Empty;

    /// <summary>
    /// Every handler is attached here, including those for the model and filter buttons declared
    /// further down, so each referenced field must be assigned or Start throws part way through.
    /// </summary>
    void Start()

    {

        if (Application.platform == RuntimePlatform.Android) {

            Debug.Log ("dev--------the second scene");



            // The Java class is reached through JNI, and the token is read as a static string
            // field.
            jc = new AndroidJavaClass ("com.lorbefen.charactercamera.bottommenu.StateData");

            MainUICtr.android_token = jc.GetStatic<string> ("token");

            Debug.Log("android_token"+MainUICtr.android_token);

            Debug.Log ("jc.GetStatic<string>('token')"+jc.GetStatic<string>("token"));

        }



        // Set only after the Android block, so scripts that call GetInstance before this point get
        // null.
        _uictr = this;



        //TopBar按钮事件

        UIEventListener.Get(_backBtn.gameObject).onClick = WhenBackBtnOnClick;



        //BottomBar按钮事件

        UIEventListener.Get(_captureBtn.gameObject).onClick = WhenCaptureBtnOnClick;



        UIEventListener.Get(_maskBtn.gameObject).onClick = WhenMaskBtnOnClick;



        UIEventListener.Get(_directionBtn.gameObject).onClick = WhenDirectionBtnOnClick;



        UIEventListener.Get(_flashBtn.gameObject).onClick = WhenFlashBtnOnClick;



        UIEventListener.Get(_callAlbumBtn.gameObject).onClick = WhenAlbumBtnOnClick;





        //出镜选择条的展开调起和收回



        UIEventListener.Get(_callModelBtn.gameObject).onClick = WhenModelBtnOnClick; //調起條件、出鏡按鈕

        // Three buttons share one handler, which tells them apart by GameObject name, so renaming
        // these objects changes which branch runs.
        UIEventListener.Get(_callModelBtnBear.gameObject).onClick = WhenModelBtnOnClick; //調起條件、出鏡按鈕 熊貓

        UIEventListener.Get(_hideModelCtrBtn.gameObject).onClick = WhenModelBtnOnClick; //展开出镜选择和收起出镜选择

        // The surface button reuses the capture handler, so it toggles the same _captureState as
        // the bottom capture button.
        UIEventListener.Get(_surfaceCaptureBtn.gameObject).onClick = WhenCaptureBtnOnClick;



        UIEventListener.Get(_lookCameraBtn.gameObject).onClick = WhenLookCameraBtnOnClick;

        //打光自定义界面确定

        UIEventListener.Get(_lightCustomConfirmBtn.gameObject).onClick = WhenLightCustomBtnOnClick;





        UIEventListener.Get(_nextBtn.gameObject).onClick = WhenNextBtnOnClick;



        // Call, confirm and cancel share one handler that branches on the clicked object's name.
        UIEventListener.Get(_filterBtn.gameObject).onClick = WhenFilterBtnOnClick;

        UIEventListener.Get(_filterConfirmBtn.gameObject).onClick = WhenFilterBtnOnClick;

        UIEventListener.Get(_filterCancelBtn.gameObject).onClick = WhenFilterBtnOnClick;



        if (Application.platform == RuntimePlatform.IPhonePlayer)

        {

            iOSBinding.removeHub("Native", "0");//通知IOS隐藏LoadingView

            iOSBinding.dismissiOSNative();//dismissSelf

        }

        

        // Caches the state returned for argument 0 as the starting look-camera state; the label is
        // then set to the Off text whatever that value is.
        state_CharacterLookingCamera = CCharacterController.GetInstance.ChangeLookCameraState(0);



        // Collects the character buttons once; the array's length caps how many added characters
        // the bar can show.
        arrBtnSelectAddedCharacter = SelectCharacterCtr.GetComponentsInChildren<BtnSelectAddedCharacter>();



        _lookCameraBtn.GetComponentInChildren<UILabel>().text = Localization.Get("Btn_LookCamera_Off");



        // A false state means the first capture click takes a photo and the next one becomes a
        // retake.
        _captureState = false;



        _nextBtn.GetComponent<UIWidget>().enabled = false;



    }



    void Update()

    {

        

    }



    /*

     * 操作界面按钮点击事件

     */



    //底部菜单栏



    public void WhenNextBtnOnClick(GameObject obj)

    {

        // Next acts on the UI state. In Capture it confirms the photo, locks character input and
        // arms canCaptureToSubmit. In Edit it starts the screenshot coroutine. In Submit it leaves
        // for the native side.
        _flash = FlashState.Off;

        SetFlash(false);

        if(UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Capture)

        {

            ClearWhenCapture();

            CCharacterController.GetInstance.InputCtrlSwitch(false);

            CCameraController.GetInstance.Confirm();

            // Arming the flag here lets the Edit-stage Next run CaptureScreenImage once; the
            // coroutine clears it again.
            canCaptureToSubmit = true;

            



            // HandHint is looked up by name on each click and may be absent, hence the null check.
            GameObject HandHint = GameObject.Find("HandHint");

           

           if(HandHint!=null)

           {

              HandHint.GetComponent<HandHintController>().HideHandHintImmediately();

           }

        }

        else if(UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Edit)

        {

            if (Application.platform == RuntimePlatform.Android)

            {

                // The Android loading dialog opened here is closed at the end of
                // CaptureScreenImage.
                ToolScript.getInstance.loadSceneDialog(true);

                

            }

            // Started by name; repeated clicks while it runs return at once, because the coroutine
            // clears canCaptureToSubmit before its first yield.
            StartCoroutine("CaptureScreenImage");

        }

        else if (UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Submit)

        {

            if (Application.platform == RuntimePlatform.Android)

            {

                SubmitCtr.GetInstance.loadTheNativScene();

            }

            // This call is made on every platform, after the Android scene request.
            iOSBinding.callHomePageAlertView(string.Empty);

        }

        

    }



    /// <summary>
    /// Sets enabled and alpha together, so showing the panel again also restores full opacity.
    /// </summary>
    public void SetSubmitZoneHidden(bool hidden)

    {

        if(hidden)

        {

            _submitZone.enabled = false;

            _submitZone.alpha = 0;

        }

        else

        {

            _submitZone.enabled = true;

            _submitZone.alpha = 1;

        }

    }



    /// <summary>
    /// Gate for CaptureScreenImage, set by Next in Capture and by Back from Submit, and cleared
    /// when the coroutine starts.
    /// </summary>
    bool canCaptureToSubmit = false;



    IEnumerator CaptureScreenImage()

    {

        if (!canCaptureToSubmit)

            yield break;

        // Cleared before any yield, so a second start in the same frame finds it false and exits.
        canCaptureToSubmit = false;

        Debug.Log("~~~~~~~~~canCaptureToSubmit = " + canCaptureToSubmit);

        //在等待时不能再点击截图按钮// 隐藏Notice 游戏贴士 脚下跟随的人

        NoticeUICtr.GetInstance.HideNoticeTemporary();

        GameObject HandHint = GameObject.Find("HandHint");

        if(HandHint!=null)

        {

            HandHint.GetComponent<HandHintController>().HandleCaptureHide();

        }

        

        // ReadPixels copies from the frame being drawn, so it must wait until rendering has
        // finished, by which point the hidden notice and hint are already gone from the image.
        yield return new WaitForEndOfFrame();           //等待最后一帧渲染完毕

        Debug.Log("CapturePicture");

        

        // The texture is square and sized from the rect's width only; for example, a rect 720.6
        // wide gives a 720×720 texture, and ReadPixels copies the rect into it from its corner.
        Rect rect = CaptureScreen.CaculateCameraViewRect_final();

        int width = Mathf.FloorToInt(rect.width);

        _kPreviewTex = new Texture2D(width, width, TextureFormat.RGB24, false);

        _kPreviewTex.ReadPixels(rect, 0, 0);

        _kPreviewTex.Apply();



        // The bytes are encoded once and handed to whichever save branch the platform takes.
        byte[] bytes = _kPreviewTex.EncodeToPNG();



        if (Application.platform == RuntimePlatform.IPhonePlayer)

        {

            //保存截图

            iOSBinding.callHubWithNote(Localization.Get("Notice_SavingPhoto"));

            

            //保存图片

            File.WriteAllBytes(Application.persistentDataPath + _kPicName, bytes);

            // The file is written before the native album call, so it already exists when the save
            // is requested.
            iOSBinding.callSavePhotoToAlbum("screenshot", string.Empty);

            

        }

        else if(Application.platform == RuntimePlatform.Android)

        {

            ToolScript.getInstance.savePhoto(new object[]{bytes,"CharacterCamera","UICtr"});

            

        }

        else

            //非手机

        {

            //保存图片

            File.WriteAllBytes(Application.dataPath + "/" + _kPicName, bytes);

        }

        

        // Both references are dropped before GC.Collect and UnloadUnusedAssets, so the screenshot
        // texture and its bytes no longer count as in use.
        bytes = null;

        _kPreviewTex = null;

        

        System.GC.Collect();

        Resources.UnloadUnusedAssets();

        

        // Waits one more frame before restoring notices and preparing the submit panel.
        yield return new WaitForEndOfFrame();

        

        //添加Notice 游戏贴士 脚下跟随的人

        NoticeUICtr.GetInstance.ResetNoticeTemporary();

        

        SubmitCtr.GetInstance.PrepareSubmit();



        GameObject TopBarContainer = GameObject.Find("TopBarContainer");



        if (TopBarContainer != null)

        {

            UIMoveEffect effect = UIMoveEffect.GetEffect(TopBarContainer);

            // The state does not change here. The top bar slides 852 units left over 0.2 s under
            // the tag NextToSubmit, and SetTopTitleStateWhileTween switches to Submit when the
            // tween reports back.
            effect.OnInitEffect(SetTopTitleStateWhileTween, "NextToSubmit", 0.2f, Vector3.zero, new Vector3(-852f, 0),0.3f);

        }



        SetSubmitZoneHidden(false);



        if (Application.platform == RuntimePlatform.Android)

        {

            // Closes the Android dialog opened by Next in Edit.
            ToolScript.getInstance.loadSceneDialog(false);



        }

    }



    /// <summary>
    /// Waits delayTime seconds and shows the edit controls only if the state is still Capture at
    /// that moment; if it changed in the meantime, nothing happens.
    /// </summary>
    public IEnumerator FInishedScreenshot(float delayTime)

    {

        yield return new WaitForSeconds(delayTime);



        if (UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Capture)

        {

            //截图完成后显示编辑界面的按钮



            EditZoneCtr.GetInstance.ResetEditCtr();

            EditZoneCtr.GetInstance.ShowEditCtr(true);

            EditTexCtr.GetInstance.initEditTex();

        }

    }



    /// <summary>
    /// Hides the grid at once by setting alpha rather than tweening, resetting its button colour
    /// only if the grid was visible, then hides the notice and the surface capture sprite.
    /// </summary>
    public void ClearWhenCapture()

    {

        if (_gridMask.alpha != 0)

        {

            _gridMask.alpha = 0;

            _maskBtn.defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;

        }

        NoticeUICtr.GetInstance.HideNotice();

        _surfaceCaptureBtn.GetComponent<UISprite>().enabled = false;

    }



    //将截图送至下一步编辑界面

    Texture2D _kPreviewTex;



    AsyncOperation async;

    /// <summary>
    /// Loads scene 0 asynchronously and ends once loading completes; BackToNative loads the same
    /// scene synchronously.
    /// </summary>
    public IEnumerator loadNativeScene()

    {                       //异步读取场景。

      

        async = Application.LoadLevelAsync(0);    //加载的过程可以通过异步操作AsyncOperation来实现。 在加载完成之前yield return async；-异步加载的场景不会马上激活，需要通过allowSclleActivation变量来控制。

        yield return async;     

    }





    //顶部菜单栏



    public void WhenBackBtnOnClick(GameObject obj)

    {

        _flash = FlashState.Off;

        SetFlash(false);

        // Back branches on state and sub-state together, so any other combination, such as Capture
        // with a panel sub-state open, falls through to the exit alert at the end.
        if (UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Capture && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.Capture)

        {

            UIAlertExit.GetInstance.Show();

        }

        else if (UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Edit && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.Edit)//backTOCaptureBtn back

        {

            // In Edit, a Back while no alert is showing just opens the alert; only a Back while
            // isShowingAlert is true goes on to the cleanup below.
            if (!UIAlertExit.GetInstance.isShowingAlert)

            {

                UIAlertExit.GetInstance.Show();

                return;

            }

           

            EditTexCtr.GetInstance.destroyEditTex();

            // Resets the filter to None, then recolours each FilterItem: all get unselected
            // colours and the item named None gets selected ones. Each item must have at least two
            // UISprite children, since the second one is recoloured.
            FilterInfor.GetInstance.ChangeFilter("None");

            foreach (GameObject go in GameObject.FindGameObjectsWithTag("FilterItem"))

            {

                go.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._unseletFilterTextBgColor;

                go.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;

                if (go.name.Equals("None"))

                {

                    go.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._hightLightTextColor;

                    go.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._whitColor;

                }

            }

            //清理本地文件，清理橡皮擦

            EraserTool.GetInstance.gameObject.transform.localScale = new Vector3(1, 1, 1);

            // Puts the eraser tool back to unit scale at the origin before the edit texture is
            // rebuilt on the next capture.
            EraserTool.GetInstance.gameObject.transform.localPosition = new Vector3(0, 0, 0);

            //清理动态包，清理预览框

            GameObject[] pasterItems = GameObject.FindGameObjectsWithTag("PasterItemSure");

            foreach (GameObject pasterItem in pasterItems)

            {

                if (pasterItem != null)

                {

                    // Destroy takes effect at the end of the frame, so these objects can still be
                    // found by tag for the rest of this one.
                    Destroy(pasterItem);

                }

            }

            GameObject[] bunbleItems = GameObject.FindGameObjectsWithTag("BunbleItemSure");

            foreach (GameObject bunbleItem in bunbleItems)

            {

                if (bunbleItem != null)

                {

                    Destroy(bunbleItem);

                }

            }



            GameObject TopBarContainer = GameObject.Find("TopBarContainer");



            if (TopBarContainer != null)

            {

                UIMoveEffect effect = UIMoveEffect.GetEffect(TopBarContainer);

                // Slides the top bar 852 units right; the BackBtnFromEdit callback sets the
                // Capture state.
                effect.OnInitEffect(SetTopTitleStateWhileTween, "BackBtnFromEdit", 0.2f, Vector3.zero, new Vector3(852f, 0),0.3f);

            }



            EditZoneCtr.GetInstance.ShowEditCtr(false);

            // Undoes Switch3DRender(Step_1_begin) from the capture toggle so the background photo shows again
            // in Capture.
            CCameraController.GetInstance.Switch3DRender(CCameraController.Step_2_completeBg);//重新显示背景图



            

            // Re-enables the character input that Next turned off, and shows the surface capture
            // sprite only if the model bar is fully raised.
            CCharacterController.GetInstance.InputCtrlSwitch(true);

            if (ModelCtrIsShow())

            {

                _surfaceCaptureBtn.GetComponent<UISprite>().enabled = true;

            }

            EditZoneCtr.GetInstance.Beauty_Switch(false);//重新关闭磨皮判断

            





        }

        else if (UIStateCtr.GetInstance._uiState == UIStateCtr.UIState.Submit && UIStateCtr.GetInstance._uiSubState == UIStateCtr.UISubState.Submit)

        {



           



            GameObject TopBarContainer = GameObject.Find("TopBarContainer");



            if (TopBarContainer != null)

            {

                UIMoveEffect effect = UIMoveEffect.GetEffect(TopBarContainer);

                // Slides right under the BackBtnFromSubmit tag, so the tween callback returns the
                // state to Edit.
                effect.OnInitEffect(SetTopTitleStateWhileTween, "BackBtnFromSubmit", 0.2f, Vector3.zero, new Vector3(852f, 0),0.3f);

            }



            //前往输出界面时 收起输出栏 并清理输出板中的图片

            SetSubmitZoneHidden(true);

            SubmitCtr.GetInstance.ClearSubmit();



            // Re-arms the gate so that Next in Edit can capture and submit again.
            canCaptureToSubmit = true;

        }

        else

        {

            UIAlertExit.GetInstance.Show();

        }

    }



    /// <summary>
    /// Tween callback from UIMoveEffect that maps its tag to the next state before calling
    /// SetTargetObjMiddlePosition; an unknown tag changes nothing.
    /// </summary>
    public void SetTopTitleStateWhileTween(UIMoveEffect _currentEffect)

    {

        if (_currentEffect.tag.Equals("BackBtnFromEdit"))

        {

            UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.Capture);

            _currentEffect.SetTargetObjMiddlePosition();

        }

        else if (_currentEffect.tag.Equals("BackBtnFromSubmit"))

        {

            UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Edit, UIStateCtr.UISubState.Edit);

            _currentEffect.SetTargetObjMiddlePosition();

        }

        else if (_currentEffect.tag.Equals("NextToSubmit"))

        {



            UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Submit, UIStateCtr.UISubState.Submit);

            _currentEffect.SetTargetObjMiddlePosition();

        }



    }



    //Help底部菜单栏

    //任务

    public GameObject QuestContent;



    /// <summary>
    /// Shows QuestContent if it is assigned; ShowQuestionBtnOnlyOnce calls this on first use.
    /// </summary>
    public void WhenHelpBtnOnClick(GameObject obj)

    {

        if (QuestContent != null)

        {

            QuestContent.SetActive(true);



        }

    }





    //点击拍照按钮

    public void WhenCaptureBtnOnClick(GameObject obj)

    {

        // Toggles the capture state. If a photo is held, this becomes a retake: the background is
        // hidden and the Next button's scale effect is removed. Otherwise it clears the overlays
        // and captures the background. CaptureUIChange then receives the new state.
        if (_captureState == true)

        {

            _captureState = false;

            CCameraController.GetInstance.Switch3DRender(CCameraController.Step_1_begin);//隐藏背景图防止穿帮

            if (_nextBtn != null)

            {

                BtnScaleEffect.RemoveEffect(_nextBtn.gameObject);

            }



        }

        else

        {

            _captureState = true;

            ClearWhenCapture();

            CCameraController.GetInstance.CaptureBG();

        }



        CaptureUIChange(obj, _captureState, "capture");

    }



    //镜头+动作

    public GameObject _callModelBtn;

    /// <summary>
    /// This button and _callModelBtn share WhenModelBtnOnClick, so only the object name decides the
    /// branch.
    /// </summary>
    public GameObject _callModelBtnBear;



    public GameObject SelectCharacterCtr;

#region 人物选择

    /// <summary>
    /// Entries after the filled count are spare slots; the character bar stays compact by shifting
    /// later entries down when one is deleted.
    /// </summary>
    private BtnSelectAddedCharacter[] arrBtnSelectAddedCharacter;//为了性能问题 这个数组的长度最大为6 用时生成小于6的数组

    /// <summary>
    /// For example, with three characters added this is 3: buttons 0 to 2 hold them and the model
    /// button sits on slot 3.
    /// </summary>
    private int nextInsetIndexOfBtns = 0;//当前总共的按钮数，也是要插入元素的下标

    /// <summary>
    /// Set to the newest button on add, and by name in SetCurrentControlledBtnIndex.
    /// </summary>
    private int currentControlledCharacterBtnIndex=0;

#endregion



    //任务4.看镜头

    //显式看镜头：   1.有特殊动作的人物+从模型库添加的人物 可以有显示效果

    //隐式看镜头：   2.有特殊动作的主角 可以有隐式效果

	public short state_CharacterLookingCamera = 0;



    //ui界面状态转换 看

    public void WhenLookCameraBtnOnClick(GameObject obj)

    {

        // A click is ignored unless the controlled character exists and supports looking at the
        // camera.
        if (CCharacter.CurrentControlled != null && CCharacter.CurrentControlled.hasLookCameraFunction)

        {

			state_CharacterLookingCamera = CCharacterController.GetInstance.ChangeLookCameraState();

			UIChangeLookCameraState(state_CharacterLookingCamera);

        }

    }



	/// <summary>
	/// Maps 0 to the highlighted On label, 1 to the highlighted Lock label and 2 to the dimmed Off
	/// label; any other value leaves the label as it is.
	/// </summary>
	public void UIChangeLookCameraState(short _state)

	{

        if (_state==0)

        {

            _lookCameraBtn.GetComponentInChildren<UILabel>().text = Localization.Get("Btn_LookCamera_On");

            _lookCameraBtn.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._hightLightTextColor;

			return;

        }

        else

        {

            if(_state==1)

            {

                _lookCameraBtn.GetComponentInChildren<UILabel>().text = Localization.Get("Btn_LookCamera_Lock");

                _lookCameraBtn.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._hightLightTextColor;

            }

            else if(_state==2)

            {

                _lookCameraBtn.GetComponentInChildren<UILabel>().text = Localization.Get("Btn_LookCamera_Off");

                _lookCameraBtn.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;

            }

        }

	}



    //拍照相关的UI调整

    public void CaptureUIChange(GameObject obj, bool state, string type)

    {

        // When a photo is taken, the type string "capture" selects Capture and any other value
        // selects Album; the button sprites then switch to their retake look.
        if (state == true)

        {

            if (type.Equals("capture"))

            {

                _getImageType = GetImageType.Capture;

            }

            else

            {

                _getImageType = GetImageType.Album;

            }



            _captureBtn.gameObject.GetComponent<UIButton>().normalSprite = "capture_unhighlight";

            _surfaceCaptureBtn.GetComponent<UIButton>().normalSprite = "surface_recapture";



            SetCaptureTopWhenPhotoed(true);

        }

        else

        {

            _captureBtn.gameObject.GetComponent<UIButton>().normalSprite = "capture_highlight";

            _surfaceCaptureBtn.GetComponent<UIButton>().normalSprite = "surface_capture";

            NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Recapture"), 1.5f);

            SetCaptureTopWhenPhotoed(false);



        }



        if (_modelCtrState == ModelCtrState.On)

        {

            _surfaceCaptureBtn.GetComponent<UISprite>().enabled = true;

        }

        // Forces the sub-state back to Capture even if a model or light panel was open.
        UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.Capture);



    }



    //任务1.透视



    //点击线框通知

    public void WhenMaskBtnOnClick(GameObject obj)

    {

        // Decides from the current alpha, so a click during a fade-out still counts as visible and
        // simply fades out again.
        if (_gridMask.alpha > 0)

        {

            NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Grid_Off"), 1.5f);

            TweenAlpha.Begin(_gridMask.gameObject, 0.1f, 0.0f);

            _maskBtn.defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;

        }

        else

        {

            NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Grid_On"), 1.5f);

            TweenAlpha.Begin(_gridMask.gameObject, 0.1f, 1.0f);

            _maskBtn.defaultColor = ColorCtr.GetInstance._hightLightBtnColor;

        }



    }



    //任务2.自拍



    public void WhenDirectionBtnOnClick(GameObject obj)

    {

        // Only the field and the button colour change here; CCameraController does the switch.
        if (_direction == CameraDirection.Back)

        {

            _direction = CameraDirection.Front;

            _directionBtn.defaultColor = ColorCtr.GetInstance._hightLightBtnColor;

        }

        else

        {

            _direction = CameraDirection.Back;

            _directionBtn.defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;

        }



        //时默认的前后置摄像头

        CCameraController.GetInstance.BtnCameraDirection();

    }



    //任务3.闪光灯



    public void SetFlash(bool on)

    {

        // The button colour and the native flash call follow _flash, not the argument.
        if (_flash == FlashState.On)

        {

            _flashBtn.defaultColor = ColorCtr.GetInstance._hightLightBtnColor;

            iOSBinding.callFlash("on");

        }

        else

        {

            _flashBtn.defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;

            iOSBinding.callFlash("off");

        }

    }



    /// <summary>
    /// Toggles _flash first so that SetFlash, which reads the field, applies the new value.
    /// </summary>
    public void WhenFlashBtnOnClick(GameObject obj)

    {

        if (_flash == FlashState.Off)

        {

            _flash = FlashState.On;

            SetFlash(true);

            NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_FlashLight_On"), 1.5f);

        }

        else

        {

            _flash = FlashState.Off;

            SetFlash(false);

            NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_FlashLight_Off"), 1.5f);

        }

    }



    //任务5.调色板图片



    private void WhenAlbumBtnOnClick(GameObject btn)

    {

        _flash = FlashState.Off;

        SetFlash(false);

        ClearWhenCapture();

        

        // iOS opens the native picker, the Windows editor reads Choosed.png directly, and Android
        // opens its album; on other platforms nothing is loaded.
        if (Application.platform == RuntimePlatform.IPhonePlayer)

        {

            iOSBinding.callAlbum();

        }

        else if (Application.platform == RuntimePlatform.WindowsEditor)

        {

            StartCoroutine(ReadChoosedPhoto());

        }

        else if (Application.platform == RuntimePlatform.Android)

        {

            ToolScript.getInstance.openAlbum();

            

        }



    }





    /// <summary>
    /// Closes the iOS loading view, then reads the chosen file with the parameterless coroutine.
    /// </summary>
    public void WhenChoosedPhoto()

    {

        Debug.Log("GetChoosedPhoto!");

        iOSBinding.removeHub("CloseAlbum", "0");//通知IOS隐藏LoadingView

        StartCoroutine(ReadChoosedPhoto());

    }



    /// <summary>
    /// Builds a file URL per platform: iOS uses persistentDataPath, the editor uses dataPath, and
    /// Android uses saveImagePath as given.
    /// </summary>
    IEnumerator ReadChoosedPhoto()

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

        else if (Application.platform == RuntimePlatform.Android)

        {

            photoPath = saveImagePath;

        }

        Debug.Log("photoPath: " + photoPath);

        WWW www = new WWW(photoPath);

        

        if (Application.platform == RuntimePlatform.IPhonePlayer)

        {

            iOSBinding.callHubWithNote(Localization.Get("Notice_LoadingPhoto"));

        }

        

        // Yielding a bool only waits one frame; the download is actually awaited by the yield on
        // www itself.
        yield return www.isDone;

        Debug.Log("Photo has been prepared!");



        yield return www;

        

        // The same loadedTexture object is refilled on every pick, so anything holding it after
        // SelectFromAlbum sees the newest image.
        www.LoadImageIntoTexture(loadedTexture);



        CCameraController.GetInstance.SelectFromAlbum(loadedTexture);



        www = null;

        _captureState = true;

        

        // Marking the state as captured with type album sets _getImageType to Album, and the next
        // capture click becomes a retake.
        CaptureUIChange(_captureBtn.gameObject, _captureState, "album");



        Resources.UnloadUnusedAssets();

        System.GC.Collect();



        if (Application.platform == RuntimePlatform.IPhonePlayer)

        {

            iOSBinding.removeHub("GetAlbumPhoto", "0");

        }

        

    }



    private Texture2D loadedTexture;



    /// <summary>
    /// Only Android uses the argument; iOS and the editor ignore it and read Choosed.png, and on
    /// iOS forbiddeniCloud is also called on that URL first.
    /// </summary>
    IEnumerator ReadChoosedPhoto(string _photoPath)

    {

        string photoPath = string.Empty;

        if (Application.platform == RuntimePlatform.IPhonePlayer)

        {

            photoPath = "file://" + Application.persistentDataPath + "/Choosed.png";

            iOSBinding.forbiddeniCloud(photoPath);

        }

        else if (Application.platform == RuntimePlatform.WindowsEditor)

        {

            Debug.Log("Editor");

            photoPath = "file://" + Application.dataPath + "/Choosed.png";

        }

        else if (Application.platform == RuntimePlatform.Android)

        {

            photoPath = _photoPath;

        }

        Debug.Log("photoPath: " + photoPath);

        WWW www = new WWW(photoPath);



        if (Application.platform == RuntimePlatform.IPhonePlayer)

        {

            iOSBinding.callHubWithNote("努力加载照片中");

        }



        yield return www.isDone;

        Debug.Log("Photo has been prepared!");



        yield return www;



        www.LoadImageIntoTexture(loadedTexture);



        CCameraController.GetInstance.SelectFromAlbum(loadedTexture);



        www = null;

        _captureState = true;



        CaptureUIChange(_captureBtn.gameObject, _captureState, "album");



        Resources.UnloadUnusedAssets();

        System.GC.Collect();



        if (Application.platform == RuntimePlatform.IPhonePlayer)

        {

            iOSBinding.removeHub("GetAlbumPhoto", "0");

        }



    }



    //任务6.打光自定义



    //点击打光自定义、确认、取消按钮

    public void WhenLightCustomBtnOnClick(GameObject obj)

    {

        // Branches on the clicked object's name. Opening fades out the light mask, sets the
        // LightCtr sub-state, slides the panel to y 0 and selects the first segment. Confirm and
        // Cancel both slide the panel down by its height, restore ModelCtr or Capture depending on
        // the model bar, and fade the mask back in.
        if (obj.name.Equals("Light_custom"))

        {

            GetInstance.FixShowLightCustom(true);

            UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.LightCtr);

            TweenPosition tween = TweenPosition.Begin(_lightCustom.gameObject, 0.2f, new Vector3(0, 0));

            tween.PlayForward();



            InitLightCustomPanel();



        }

        else if (obj.name.Equals("LightCustomConfirm"))

        {



            TweenPosition tween = TweenPosition.Begin(_lightCustom.gameObject, 0.2f, new Vector3(0, -_lightCustom.height));

            tween.PlayForward();



            if (ModelCtrIsShow())

            {

                UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.ModelCtr);

            }

            else

            {

                UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.Capture);

            }



            GetInstance.FixShowLightCustom(false);



        }

        else if (obj.name.Equals("LightCustomCancel"))

        {

            TweenPosition tween = TweenPosition.Begin(_lightCustom.gameObject, 0.2f, new Vector3(0, -_lightCustom.height));

            tween.PlayForward();



            if (ModelCtrIsShow())

            {

                UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.ModelCtr);

            }

            else

            {

                UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.Capture);

            }



            GetInstance.FixShowLightCustom(false);

        }

    }





    /// <summary>
    /// Selects segment LightCustomSeg1 and deselects the rest: only its colour picker is enabled
    /// and only its content is visible. Each tagged item needs a SegmentCtr and a UILabel on
    /// itself.
    /// </summary>
    private void InitLightCustomPanel()

    {

        GameObject[] Segs = GameObject.FindGameObjectsWithTag("LightCustomSegItem");



        foreach (GameObject go in Segs)

        {

            if (go.name.Equals("LightCustomSeg1"))

            {

                go.GetComponentInChildren<UISprite>().color = ColorCtr.GetInstance._hightLightBtnColor;

                go.GetComponentInChildren<UISprite>().enabled = true;

                go.GetComponent<UILabel>().color = ColorCtr.GetInstance._hightLightTextColor;

                go.GetComponent<SegmentCtr>()._segContent.GetComponentInChildren<UIColorPicker>().isEnable = true;

                go.GetComponent<SegmentCtr>()._segContent.GetComponent<UIWidget>().alpha = 1.0f;

            }

            else

            {

                go.GetComponent<SegmentCtr>()._segContent.GetComponentInChildren<UIColorPicker>().isEnable = false;

                go.GetComponentInChildren<UISprite>().color = ColorCtr.GetInstance._unhightLightBtnColor;

                go.GetComponentInChildren<UISprite>().enabled = false;

                go.GetComponent<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;

                go.GetComponent<SegmentCtr>()._segContent.GetComponent<UIWidget>().alpha = 0.0f;

            }

        }

    }





    //任务7.出镜选择

    //点击出镜选择底栏按钮

    public void WhenModelBtnOnClick(GameObject obj)

    {

        // CallModelBtn or selectCharacterContainer opens the model chooser. ModelBarHide lowers
        // the bar, offers the add-character pop-up when no character is controlled, and clears the
        // flag. Other names only turn off the flash.
        _flash = FlashState.Off;

        SetFlash(false);

        if (obj.name.Equals("CallModelBtn") || obj.name.Equals("selectCharacterContainer"))

        {

            MCZCtr.GetInstance.PopUpMCZ();

            UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.ModelChoose);

        }

        else if (obj.name.Equals("ModelBarHide"))

        {

            TweenPosition tween = TweenPosition.Begin(_modelCtr.gameObject, 0.2f, new Vector3(0, -_modelCtr.height));

            tween.PlayForward();



            NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_ClickCharacterToEdit"), 1.5f);

            if (CCharacter.CurrentControlled == null)

            {

                PopController.GetInstance.pop_addCharacter.OnInit();

            }



            if (_hideModelCtrBtn != null)

            {

                BtnScaleEffect.RemoveEffect(_hideModelCtrBtn.gameObject);

            }



            isModelCtrlShow = false;

        }

    }



    //外部调用出镜选择界面

    public static bool isModelCtrlShow = false;

    /// <summary>
    /// The sub-state is set before the slide finishes; WhenModelCtrAnimationFinished sets it again
    /// once the bar reaches y 0.
    /// </summary>
    public void CallModelCtr()

    {

        isModelCtrlShow = true;



        ResetModelCtrSeg();

        UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.ModelCtr);

        _modelCtrZone.enabled = true;

        TweenPosition tween = TweenPosition.Begin(_modelCtr.gameObject, 0.2f, new Vector3(0, 0));

        tween.PlayForward();

        if (_hideModelCtrBtn != null)

        {

            BtnScaleEffect.AddEffect(_hideModelCtrBtn.gameObject).OnInitEffect();

        }

    }



    /// <summary>
    /// Only clears the flag and moves the bar. Disabling the zone and resetting the sub-state are
    /// done in WhenModelCtrAnimationFinished, which checks the bar's position.
    /// </summary>
    public void HideModelCtr()

    {

        isModelCtrlShow = false;

        if (_modelCtr != null)

        {

            TweenPosition tween = TweenPosition.Begin(_modelCtr.gameObject, 0.2f, new Vector3(0, -_modelCtr.height));

            tween.PlayForward();



        }

    }



    /// <summary>
    /// Uses an exact comparison, so the bar counts as shown only when it rests at y 0; a bar
    /// mid-tween at y -0.5 reports false.
    /// </summary>
    public bool ModelCtrIsShow()

    {

        if (_modelCtr.transform.localPosition.y != 0)

        {

            return false;

        }

        else

        {

            return true;

        }

    }



    /// <summary>
    /// Raised: shows the surface capture sprite and sets ModelCtr. Lowered: disables the tap zone
    /// and the sprite, then sets Capture, unless UIStateCtr has no instance.
    /// </summary>
    public void WhenModelCtrAnimationFinished()

    {

        if (ModelCtrIsShow())

        {

            _surfaceCaptureBtn.GetComponent<UISprite>().enabled = true;

            UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.ModelCtr);

        }

        else

        {

            _modelCtrZone.enabled = false;

            _surfaceCaptureBtn.GetComponent<UISprite>().enabled = false;



            if (UIStateCtr.GetInstance == null)

            {

                return;

            }

            else

            {



                UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.Capture);



            }



        }

    }



    /// <summary>
    /// Selects the SegAnimation segment by simulating its click; FindGameObjectsWithTag only
    /// returns active objects.
    /// </summary>
    public void ResetModelCtrSeg()

    {

        GameObject[] tagSegs = GameObject.FindGameObjectsWithTag("ModelSegItem");



        foreach (GameObject go in tagSegs)

        {

            if (go.name.Equals("SegAnimation"))

            {

                go.GetComponent<SegmentCtr>().OnClick();

            }

        }

    }



#region 已拍摄状态的处理

    /// <summary>
    /// Crossfades the two top hints so they never fade at the same time. The outgoing one fades
    /// over 0.2 s at once, and the incoming one starts after a 0.2 s delay.
    /// </summary>
    public void SetCaptureTopWhenPhotoed(bool photoed)

    {

        if(photoed)

        {

            TweenAlpha tween1 = TweenAlpha.Begin(_photoedTop.gameObject, 0.2f, 1f);

            tween1.delay = 0.2f;

            tween1.PlayForward();



            TweenAlpha tween2 = TweenAlpha.Begin(_unphotoedTop.gameObject, 0.2f, 0f);

            tween2.delay = 0;

            tween2.PlayForward();

        }

        else

        {

            TweenAlpha tween1 = TweenAlpha.Begin(_photoedTop.gameObject, 0.2f, 0);

            tween1.delay = 0;

            tween1.PlayForward();



            TweenAlpha tween2 = TweenAlpha.Begin(_unphotoedTop.gameObject, 0.2f, 1f);

            tween2.delay = 0.2f;

            tween2.PlayForward();

        }

    }

#endregion



    /// <summary>
    /// Showing fades the light mask out at once. Hiding waits 0.35 s before fading it back in,
    /// which is after the 0.2 s panel slide has ended.
    /// </summary>
    public void FixShowLightCustom(bool show)

    {

        if (show == true)

        {

            TweenAlpha tween = TweenAlpha.Begin(_lightCtr.gameObject, 0.2f, 0);

            tween.delay = 0;

            tween.PlayForward();

        }

        else

        {

            TweenAlpha tween = TweenAlpha.Begin(_lightCtr.gameObject, 0.2f, 1f);

            tween.delay = 0.35f;

            tween.PlayForward();

        }

    }



    public void SetQuestionBtn(bool isShow)

    {

    }



    /// <summary>
    /// Destroy removes the object at the end of the current frame.
    /// </summary>
    public void destroyTargetObject(GameObject obj)

    {

        Destroy(obj);

    }



    /// <summary>
    /// The flag is stored in PlayerPrefs before the help opens, so the help appears on the first
    /// call only, across launches too.
    /// </summary>
    public void ShowQuestionBtnOnlyOnce()

    {

        string key = "ShowGestureHelpOnce";



        if (PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 1)

        {

        }

        else

        {

            PlayerPrefs.SetInt(key, 1);

            WhenHelpBtnOnClick(btn_gestureHelp.gameObject);

        }

    }

    /// <summary>
    /// Loads scene 0 synchronously, unlike loadNativeScene.
    /// </summary>
    public void BackToNative()

    {

        Application.LoadLevel(0);//调启native场景

    }



    /// <summary>
    /// The parameter hides the str field; the path goes both to the album refresh and to
    /// checkModle.imagePath.
    /// </summary>
    public void lslMessage(string str)

    {

        ToolScript.getInstance.updateAlbum(str);

        checkModle.imagePath = str;

    }



    public void ImagePathMessage(string imagepath)

    {

        Debug.Log("-------message.imagepath------" + imagepath);

        if(imagepath!= null)

        {

            string photoPath = "file://" + imagepath;

            StartCoroutine(ReadChoosedPhoto(photoPath));

        }

    }

    //在UICtr中 侦听角色的创建来获得返回的（角色商品名+readme文字）

    public void LoadNewCharacterComplete(string _name,Texture _tex)

    {

        // Caps the bar at its character buttons (six at most); a further add is dropped silently,
        // so arrBtnSelectAddedCharacter is never indexed past its length here.
        if (nextInsetIndexOfBtns >= arrBtnSelectAddedCharacter.Length)//5 是因为之前有一个镜头按钮 skewbar, 做成选择人物之后 要多加一个 为6个

        {

            return;

        }

        // Made visible again in case a previous add filled the last slot and hid it.
        _callModelBtn.transform.GetComponent<UISprite>().alpha = 1;

        // With six buttons and the count at 2, slot 2 gets this character, the count becomes 3,
        // the current index becomes 2, and the model button moves onto slot 3. Adding into slot 5
        // makes the count 6, so the button is hidden instead.
        arrBtnSelectAddedCharacter[nextInsetIndexOfBtns].SetBtn(_tex,_name);

        nextInsetIndexOfBtns++;

        currentControlledCharacterBtnIndex = nextInsetIndexOfBtns - 1;

        if(nextInsetIndexOfBtns < arrBtnSelectAddedCharacter.Length)

        {

            _callModelBtn.transform.position = arrBtnSelectAddedCharacter[nextInsetIndexOfBtns].transform.position;//移动镜头按钮的位置

        }

        else

        {

            _callModelBtn.transform.GetComponent<UISprite>().alpha = 0;

        }

    }

    

    /// <summary>
    /// Looks the character up by the button's name; if no character matches, the click does
    /// nothing.
    /// </summary>
    public void WhenAddedCharacterOnClick(GameObject obj)

    {

        string _character_name = obj.GetComponent<BtnSelectAddedCharacter>().characterName;



        CCharacter characterbeclicked = CCharacterController.GetInstance.GetCharacterObject(_character_name);

        

        if(characterbeclicked!=null)

        {

            CCharacterController.GetInstance.DoubleClickObject(characterbeclicked.gameObject);

            CCharacterController.GetInstance.TouchACharacter(characterbeclicked);

        }

        

    }

    

    /// <summary>
    /// Takes the first button whose name matches; if none matches, the index is left unchanged.
    /// </summary>
    public void SetCurrentControlledBtnIndex(string _characterName)

    {

        for(int i=0;i<arrBtnSelectAddedCharacter.Length;i++)

        {

            if(arrBtnSelectAddedCharacter[i].characterName.Equals(_characterName))

            {

                currentControlledCharacterBtnIndex = i;

                break;

            }

        }



    }

    /// <summary>
    /// With four filled slots, deleting the character in slot 1 drops the count to 3, moves the
    /// model button to slot 3, shifts slots 2 and 3 down and clears slot 3. Deleting the character
    /// in slot 3 only clears it. If no name matches, the count still drops and the model button
    /// moves, but no slot is cleared.
    /// </summary>
    public void WhenCharacterDeleted(string _characterName)

    {

        if (nextInsetIndexOfBtns == 0)

        {

            return;

        }

        nextInsetIndexOfBtns--;

        _callModelBtn.transform.GetComponent<UISprite>().alpha = 1;

        _callModelBtn.transform.position = arrBtnSelectAddedCharacter[nextInsetIndexOfBtns].transform.position;

        for (int i = 0; i < arrBtnSelectAddedCharacter.Length; i++)

        {

            if (arrBtnSelectAddedCharacter[i].characterName.Equals(_characterName))

            {

                if(i == nextInsetIndexOfBtns)

                {

                    arrBtnSelectAddedCharacter[nextInsetIndexOfBtns].SetBtn(null,string.Empty);

                    

                }

                else

                {

                    SortArryOfBtnSelectAddedCharacter(i);

                }

                break;

            }

        }

    }

    //_deletedIndex是当前被删除的按钮下标

    private int deletedIndex=0;

    /// <summary>
    /// Each later button copies into the one before, up to the decremented count. That reads at
    /// most one past the count, which stays within the array because the count was lowered first.
    /// The vacated last slot is then cleared.
    /// </summary>
    private void SortArryOfBtnSelectAddedCharacter(int _deletedIndex)

    {

        deletedIndex = _deletedIndex;

        for (int i = _deletedIndex; i < nextInsetIndexOfBtns; i++)

        {

              arrBtnSelectAddedCharacter[i+1].CopyToBtn(ref arrBtnSelectAddedCharacter[i]);

        }

        arrBtnSelectAddedCharacter[nextInsetIndexOfBtns].SetBtn(null,string.Empty);

    }



    public UIButton _filterBtn;

    /// <summary>
    /// Panel that ShowFilterCtr slides in and out.
    /// </summary>
    public UISprite _filterCtr;

    public UIButton _filterConfirmBtn;

    public UIButton _filterCancelBtn;



    public void WhenFilterBtnOnClick(GameObject obj)

    {

        if (obj.name.Equals("CallFilterBtn"))

        {

            if(CCharacterController.GetInstance.currentSerieItem!=null && CCharacterController.GetInstance.currentSerieItem._serie_filter_flag.Equals("0"))

			{

				NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Copyright"), 1.5f);

				return;

			}

            UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.Filter);

            ShowFilterCtr(true);

            

            

        }

        else

        {

            UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.Capture);

            ShowFilterCtr(false);



            if(obj.name.Equals("FilterConfirmBtn"))

            {

                // Confirm commits the previewed filter as the stored one that a later Cancel
                // reverts to.
                FilterInfor.GetInstance._storeFilter = FilterInfor.GetInstance._currentFilter;

                return;

            }

            if(obj.name.Equals("FilterCancelBtn"))

            {

                // For example, with None stored and Warm being previewed, Cancel applies None
                // again, sets it as current and highlights the item named None.
                FilterInfor.GetInstance.ChangeFilter(FilterInfor.GetInstance._storeFilter);
                FilterInfor.GetInstance._currentFilter = FilterInfor.GetInstance._storeFilter;

                foreach (GameObject go in GameObject.FindGameObjectsWithTag("FilterItem"))

                {

                    go.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._unseletFilterTextBgColor;

                    go.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;

                    if (go.name.Equals(FilterInfor.GetInstance._storeFilter))

                    {

                        go.GetComponentsInChildren<UISprite>()[1].color = ColorCtr.GetInstance._hightLightTextColor;

                        go.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._whitColor;

                    }

                }



            }

        }

    }



    /// <summary>
    /// Showing restores alpha to 1 and slides the panel to y 0. Hiding slides it down by its height
    /// and leaves alpha as it is.
    /// </summary>
    public void ShowFilterCtr(bool show)

    {

        if(show)

        {

            _filterCtr.alpha = 1;



            TweenPosition tween = TweenPosition.Begin(_filterCtr.gameObject, 0.2f, new Vector3(0, 0));

            tween.PlayForward();

            

        }

        else

        {

            TweenPosition tween = TweenPosition.Begin(_filterCtr.gameObject, 0.2f, new Vector3(0, -_filterCtr.height));

            tween.PlayForward();

        }

    }

}
