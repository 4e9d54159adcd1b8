using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
[RequireComponent(typeof(EvenTouch_new))]
public class CCharacterController : MonoBehaviour {
    /// <summary>
    /// Set in OnEnable on every enable and not cleared in OnDisable, so GetInstance keeps returning
    /// this component while it is disabled.
    /// </summary>
    private static CCharacterController sCharacterController = null;
    /// <summary>
    /// Appended to PathURL plus the character folder in LoadANewCharater to build the full path of
    /// the character detail XML.
    /// </summary>
    private const string file_character_detail = "charactersInfo.xml";
    /// <summary>
    /// Assigned in the inspector. In InitBtns the move, rotate and scale buttons get press and
    /// release triggers, and clone, delete, reset and set-top get click handlers.
    /// </summary>
    public GameObject btn_move_up;
    public GameObject btn_move_down;
    public GameObject btn_move_left;
    public GameObject btn_move_right;
    public GameObject btn_rotate_x_add;
    public GameObject btn_rotate_x_sub;
    public GameObject btn_rotate_y_add;
    public GameObject btn_rotate_y_sub;
    public GameObject btn_rotate_z_add;
    public GameObject btn_rotate_z_sub;
    public GameObject btn_scale_add;
    public GameObject btn_scale_sub;
    public GameObject btn_clone;
    public GameObject btn_delete;
    public GameObject btn_set_top;
    public GameObject btn_set_bottom;
    public GameObject btn_reset;

    public EventDelegate onpress;

    public static CCharacterController GetInstance {
        get {
            return sCharacterController;
        }
    }

    public GameObject selectEffectObj;


    /// <summary>
    /// Staging slot for a series. LoadNewCharacterFromLocal copies it into currentSerieItem when a
    /// character arrives.
    /// </summary>
    public SerieItem tempSerieItem;
    /// <summary>
    /// Series of the most recently loaded character. Its multiple flag gates adding and cloning, it
    /// picks the light preset and the watermark, and AllCharacterDeleted sets it to null.
    /// </summary>
    public SerieItem currentSerieItem = new SerieItem();
    /// <summary>
    /// Used both as a Resources path prefix and as a subfolder under PathURL. It keeps its trailing
    /// slash because the prefab name and the XML file name are appended directly.
    /// </summary>
    public string folder_character_path = "series_maidou/maidou/";
    public string file_character_prefab = "maidou";
    private EvenTouch_new eventouch;
    /// <summary>
    /// Holds CCharacter.CurrentControlled as it was when LoadNewCharacterFromLocal began, so the
    /// method can tell whether this load produced the first character.
    /// </summary>
    private static CCharacter currentControlledTemp;
    /// <summary>
    /// Base folder for reading character XML, chosen per platform in Start. It stays null until
    /// Start runs.
    /// </summary>
    public static string PathURL;
    /// <summary>
    /// Shared between calls. RequestANewCharacter clears it and sets it only when a download
    /// request is accepted, and LoadNewCharacterFromLocal attaches it to the character it loads.
    /// </summary>
    static Texture characterSnapshot = null;


    //------------------计算界面上按钮的点击事件

    private bool isChangingPose;

    /// <summary>
    /// Press and release handlers are passed as method names and resolved by EventDelegate against
    /// this component, so renaming an Ev_ method breaks its button without a compile error. Clone,
    /// delete and reset respond to both single and double clicks.
    /// </summary>
    private void InitBtns() {
        AddEventTrigger(btn_move_up, "Ev_PUp", "Ev_LUp");
        AddEventTrigger(btn_move_down, "Ev_PDown", "Ev_LDown");
        AddEventTrigger(btn_move_left, "Ev_PLeft", "Ev_LLeft");
        AddEventTrigger(btn_move_right, "Ev_PRight", "Ev_LRight");
        AddEventTrigger(btn_rotate_x_add, "Ev_Rotate_PX_add", "Ev_Rotate_LX_add");
        AddEventTrigger(btn_rotate_x_sub, "Ev_Rotate_PX_sub", "Ev_Rotate_LX_sub");
        AddEventTrigger(btn_rotate_y_add, "Ev_Rotate_PY_add", "Ev_Rotate_LY_add");
        AddEventTrigger(btn_rotate_y_sub, "Ev_Rotate_PY_sub", "Ev_Rotate_LY_sub");
        AddEventTrigger(btn_rotate_z_add, "Ev_Rotate_PZ_add", "Ev_Rotate_LZ_add");
        AddEventTrigger(btn_rotate_z_sub, "Ev_Rotate_PZ_sub", "Ev_Rotate_LZ_sub");
        AddEventTrigger(btn_scale_add, "Ev_Scale_P_add", "Ev_Scale_L_add");
        AddEventTrigger(btn_scale_sub, "Ev_Scale_P_sub", "Ev_Scale_L_sub");
        UIEventListener.Get(btn_clone).onClick = Ev_Clone;
        UIEventListener.Get(btn_clone).onDoubleClick = Ev_Clone;
        UIEventListener.Get(btn_delete).onClick = Ev_Delete;
        UIEventListener.Get(btn_delete).onDoubleClick = Ev_Delete;
        UIEventListener.Get(btn_reset).onClick = Ev_Reset;
        UIEventListener.Get(btn_reset).onDoubleClick = Ev_Reset;
        UIEventListener.Get(btn_set_top).onClick = Ev_SetTop;
    }


    /// <summary>
    /// Reuses the button's UIEventTrigger or adds one, then appends to its press and release lists.
    /// Calling it twice for one button would register each handler twice, so it is only reached
    /// through the single InitBtns call in Start.
    /// </summary>
    private void AddEventTrigger(GameObject _btnObj, string _func_P_Name, string _func_L_Name) {
        if (_btnObj == null) {
            Debug.LogWarning("no btn to edit");
            return;
        }
        EventDelegate ED_P_Func = new EventDelegate(this, _func_P_Name);
        EventDelegate ED_L_Func = new EventDelegate(this, _func_L_Name);
        UIEventTrigger eventTrigger = _btnObj.GetComponent<UIEventTrigger>();
        // 	//增加一个触发组件
        if (eventTrigger == null) {
            eventTrigger = _btnObj.AddComponent<UIEventTrigger>();
        }
        eventTrigger.onPress.Add(ED_P_Func);
        eventTrigger.onRelease.Add(ED_L_Func);
    }

    //------------------外部接口
    public void AdjustCharacterTransform(bool _isOpen) {
        // Disabling the touch component stops Unity from calling its update methods, which
        // switches off touch-driven transform editing without touching the buttons.
        eventouch.enabled = _isOpen;
    }

    public void AdjustLight() {
    }
    public void AdjustColor() {
    }


    private void OnEnable() {
        // The static event is subscribed here and removed in OnDisable, so a disabled controller
        // no longer recolors the buttons.
        sCharacterController = this;
        EvenTouch_new.OnEventTouchStateChange += EventTouchStateChange;
    }
    private void OnDisable() {
        EvenTouch_new.OnEventTouchStateChange -= EventTouchStateChange;
    }


    // Use this for initialization
    void Start() {
        // The OS X editor and iOS read from folders on disk. Android gets a jar:file URL into the
        // APK, and every other platform gets an empty string, so the XML path becomes relative to
        // the process working directory.
        if (Application.platform == RuntimePlatform.OSXEditor) {
            PathURL = Application.dataPath + "/StreamingAssets/";
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            PathURL = Application.dataPath + "/Raw/";
        } else if (Application.platform == RuntimePlatform.Android) {
            PathURL = "jar:file://" + Application.dataPath + "!/assets/";
        } else {
            PathURL = string.Empty;
        }

        // RequireComponent normally guarantees the component exists. Adding it here covers the
        // case where it is missing anyway.
        eventouch = gameObject.GetComponent<EvenTouch_new>();
        if (eventouch == null) {
            eventouch = gameObject.AddComponent<EvenTouch_new>();
        }

        // Until a character is selected, the touch target defaults to the first character already
        // in the list, if any.
        if (eventouch.optionObj == null && CCharacter.AllCharacterList.Count != 0) {
            eventouch.optionObj = CCharacter.AllCharacterList[0].transform;
        }

        InitBtns();

    }

    //---------------外部接口
    public void FirstCharacterBorn() {
        // Called from LoadNewCharacterFromLocal only when no character was controlled before the
        // load. It shows the hand hint, resets the light controls for the series' preset type, and
        // sends an OnClick message to the Light_inhouse object with that object as the argument.
        Debug.Log("FirstCharacterBorn");
        GameObject handHint = GameObject.Find("HandHint");
        if (handHint != null) {
            handHint.GetComponent<HandHintController>().ShowHandHint();
        }
        if (currentSerieItem != null) {
            SetPresetXML.GetInstance.ResetLightPresetCtrValues(currentSerieItem._lightPresetType);
        }
        GameObject lightPreset_inhouse = GameObject.Find("Light_inhouse");
        if (lightPreset_inhouse) {
            lightPreset_inhouse.SendMessage("OnClick", lightPreset_inhouse);
        }


    }

    /// <summary>
    /// The result is discarded. A null return from the cap or a missing prefab is only logged
    /// inside LoadANewCharater.
    /// </summary>
    public void MakeCharacter() {
        CCharacter myCharacterComponent = LoadANewCharater(folder_character_path, file_character_prefab);
        Debug.Log("MakeCharacter");
    }

    /// <summary>
    /// GetComponentsInChildren includes the root itself but, with its default argument, skips
    /// inactive children, so those keep their old layer.
    /// </summary>
    void SetLayer(GameObject _fatherObj, int _layer) {
        Transform[] childs = _fatherObj.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < childs.Length; i++) {
            childs[i].gameObject.layer = _layer;
        }

        Debug.Log(_fatherObj.name + "set complete");
    }

    /// <summary>
    /// The cap is checked before instantiating. With four characters a clone is made, with five it
    /// is refused. Unity names the copy with a "(Clone)" suffix, so "maidou" becomes
    /// "maidou(Clone)", which keeps the name distinct for GetCharacterObject and MainUICtr. The
    /// copy is initialized from the same detail XML, and the source's current pose and face buttons
    /// are reselected after 0.5 seconds.
    /// </summary>
    public void CloneCurrentCharacter() {
        if (CCharacter.CurrentControlled == null) {
            return;
        }
        if (CCharacter.AllCharacterList.Count >= 5) {
            Debug.LogError("Reach the max num of 5!");
            return;
        }
        CCharacter _currentObj = CCharacter.CurrentControlled;
        string _path = CCharacter.CurrentControlled.name;
        CCharacter newCharacter = Instantiate(CCharacter.CurrentControlled);
        if (newCharacter) {
            newCharacter.Init(_currentObj.detailXml);
            GetInstance.DelaySendChangePoseMessage(_currentObj.CurrentAnimation_pose, _currentObj.CurrentAnimation_face, 0.5f);
            Debug.Log("clone success");
            MainUICtr.GetInstance.LoadNewCharacterComplete(newCharacter.name, newCharacter.snapImage);
        } else {
            Debug.Log("clone failed");
        }
    }

    /// <summary>
    /// The UI is told the name before Destroy, which only takes effect at the end of the frame.
    /// UnloadUnusedAssets then frees assets nothing references any more.
    /// </summary>
    public void DeleteCurrentCharacter() {
        if (CCharacter.CurrentControlled == null) {
            return;
        }
        MainUICtr.GetInstance.WhenCharacterDeleted(CCharacter.CurrentControlled.name);
        Destroy(CCharacter.CurrentControlled.gameObject);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// With the defaults, the prefab is loaded from Resources at "series_maidou/maidou/maidou" and
    /// the XML from PathURL + "series_maidou/maidou/charactersInfo.xml". If the prefab has no
    /// CCharacter, the instance stays in the scene and null is returned. If the XML file is
    /// missing, ReadAllText throws after the instance already exists.
    /// </summary>
    public static CCharacter LoadANewCharater(string _path, string _characterPrefab) {
        if (CCharacter.AllCharacterList.Count >= 5) {
            Debug.LogError("Reach the max num of 5!");
            return null;
        }
        GameObject newCharacter = Resources.Load(_path + _characterPrefab) as GameObject;
        Debug.Log("_path + _characterPrefab = " + _path + _characterPrefab);
        if (newCharacter) {
            GameObject _character = Instantiate(newCharacter);
            CCharacter cCharacter = _character.GetComponent<CCharacter>();
            if (cCharacter) {
                cCharacter.Init(System.IO.File.ReadAllText(PathURL + _path + file_character_detail));
            }
            return cCharacter;
        } else {
            Debug.LogError("LoadANewCharater failed");
        }
        return null;
    }

    public void RequestANewCharacter(CharacterItem _chItem, Texture _snapShot) {
        characterSnapshot = null;
        if (CCharacter.CurrentControlled != null && GetInstance.currentSerieItem != null && GetInstance.currentSerieItem._serie_multiple_flag.Equals("0")) {
            PopController.GetInstance.pop_warning.OnInit("由于版权原因，禁止添加复数角色");
            return;
        }
        string idname = GlobleAssetManager.GetIDName(_chItem._serie_id, _chItem._character_id);
        bool isDownLoading = CCharacterAssetLoader.GetInstance.IsDownLoading(idname);

        if (!isDownLoading) {
            Debug.Log("request Get: " + _chItem._serie_id + " ; " + _chItem._character_id + " ; " + _chItem._character_version + " ; " + _chItem._character_exist + _chItem._character_info_xml_url + " ; u3d url = " + _chItem._character_u3d_assetbundle_url + " ; ios url = " + _chItem._character_ios_assetbunle_url + " ; android url = " + _chItem._character_android_assetbundle_url + " ; ");
            CCharacterAssetLoader.GetInstance.ItemCharacterClicked(_chItem);
            characterSnapshot = _snapShot;
            return;
        } else {
            Debug.Log("the character requested is downloading....");
            return;
        }


    }

    /// <summary>
    /// Static entry point for a character object that already exists. The series in tempSerieItem
    /// is adopted before the XML is checked. If the XML is empty, the object is destroyed and the
    /// method re-enters itself with null, so the shared tail (Android dialog, first-character
    /// check, UI state) runs exactly once.
    /// </summary>
    public static void LoadNewCharacterFromLocal(GameObject _newCharacter, string _roleId) {
        currentControlledTemp = CCharacter.CurrentControlled;
        if (_newCharacter != null) {
            GetInstance.currentSerieItem = GetInstance.tempSerieItem;
            CCharacter cCharacter = _newCharacter.GetComponent<CCharacter>();
            if (cCharacter) {
                string xmlContent = CCharacterAssetLoader.ReadXmlFromLocal(_roleId);
                if (!string.IsNullOrEmpty(xmlContent)) {
                    cCharacter.Init(xmlContent);
                } else {
                    GameObject.Destroy(_newCharacter);
                    Debug.LogError("wrong data , can not load xml");
                    // Ends as for no character: no button or notice for the destroyed one.
                    LoadNewCharacterFromLocal(null, _roleId);
                    return;
                }
            }

            // Shadows are refreshed, and if the light segment is present, the Light_inhouse preset
            // is highlighted and clicked so the new character starts under that preset.
            LightAndShadowController.GetInstance.UpdateShadow();
            GameObject objSeg = GameObject.Find("SegLight");
            if (objSeg != null) {
                GameObject lightPreset = GameObject.Find("Light_inhouse");
                if (lightPreset != null) {
                    lightPreset.GetComponentInChildren<UISprite>().color = ColorCtr.GetInstance._hightLightBtnColor;
                    lightPreset.GetComponent<LightPresetCtr>().OnClick();
                }
            }
            NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Click_Change_Pose"), 1.5f);

            // A new character always starts with the buttons named "pose2" and "face1" selected,
            // half a second later, once the UI has had time to build them.
            GetInstance.DelaySendChangePoseMessage("pose2", "face1", 0.5f);
            cCharacter.snapImage = characterSnapshot;
            MainUICtr.GetInstance.LoadNewCharacterComplete(_newCharacter.name, cCharacter.snapImage);
        } else {
            Debug.LogError("wrong data ,return a invalid character");
        }
        // Closes the loading dialog only on Android, including the failure path.
        if (Application.platform == RuntimePlatform.Android) {
            ToolScript.getInstance.loadSceneDialog(false);
        }

        // Detects the transition from no controlled character to one during this call. For
        // example, loading into an empty scene triggers FirstCharacterBorn once, while loading a
        // second character does not.
        if (currentControlledTemp == null && CCharacter.CurrentControlled != null) {
            GetInstance.FirstCharacterBorn();
            currentControlledTemp = CCharacter.CurrentControlled;
        }

        // Stays in the Capture state and keeps the model control sub-panel open only if it was
        // already showing.
        if (MainUICtr.GetInstance.ModelCtrIsShow()) {
            UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.ModelCtr);
        } else {
            UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture, UIStateCtr.UISubState.Capture);
        }
    }

    /// <summary>
    /// isChangingPose is set before the coroutine starts and cleared when it ends. If calls
    /// overlap, the first to finish clears it while others are still waiting. The coroutine belongs
    /// to this component, so disabling it stops pending selections.
    /// </summary>
    public void DelaySendChangePoseMessage(string poseName, string faceName, float delayTime) {
        isChangingPose = true;
        StartCoroutine(ChangeCharacterAnimation(poseName, faceName, delayTime));
    }

    /// <summary>
    /// Buttons are looked up by animation state name with GameObject.Find, which only finds active
    /// objects. A missing or hidden button is skipped silently.
    /// </summary>
    IEnumerator ChangeCharacterAnimation(string poseName, string faceName, float delayTime) {
        yield return new WaitForSeconds(delayTime);

        GameObject btn_pose = GameObject.Find(poseName);
        if (btn_pose != null && btn_pose.GetComponent<AnimationItemOnClick>()) {
            btn_pose.GetComponent<AnimationItemOnClick>().SetBtnSelectedState(btn_pose);
        }
        GameObject btn_face = GameObject.Find(faceName);
        if (btn_face != null && btn_face.GetComponent<AnimationItemOnClick>()) {
            btn_face.GetComponent<AnimationItemOnClick>().SetBtnSelectedState(btn_face);
        }
        isChangingPose = false;
    }


    /// <summary>
    /// Scheduled by name through Invoke one second after a character change. A delay of 0 still
    /// yields once before selecting, so the buttons are updated on a later frame.
    /// </summary>
    public void CheckAnimatinBtnState() {
        if (CCharacter.CurrentControlled != null) {
            Debug.Log("CheckAnimatinBtnState");
            DelaySendChangePoseMessage(CCharacter.CurrentControlled.CurrentAnimation_pose, CCharacter.CurrentControlled.CurrentAnimation_face, 0);
        }
    }

    //-----------按钮的事件响应

    void Ev_SetTop(GameObject _btnObj) {
        // The same completion notice and edit-bar call follow every edit action below.
        SetCharacterToTop();
        NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Make_Top_Complete"), 1.5f);
        MCZCtr.GetInstance.WhenModelEditBarOnClick(gameObject);
    }

    void Ev_SetBottom(GameObject _btnObj) {
        SetCharacterToBottom();
    }

    void Ev_Clone(GameObject _btnObj) {
        if (CCharacter.CurrentControlled != null && GetInstance.currentSerieItem != null && GetInstance.currentSerieItem._serie_multiple_flag.Equals("0")) {
            NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Copyright_forbid_MultyRole"), 1.5f);
            return;
        }
        CloneCurrentCharacter();
        NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Copy_Complete"), 1.5f);
        MCZCtr.GetInstance.WhenModelEditBarOnClick(gameObject);
    }
    void Ev_NoticeClone(GameObject _btnObj) {
        if (CCharacter.CurrentControlled != null && GetInstance.currentSerieItem != null && GetInstance.currentSerieItem._serie_multiple_flag.Equals("0")) {
            NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Copyright_forbid_MultyRole"), 1.5f);
            return;
        }
        NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_DoubleClick_Copy"), 1.5f);
    }
    void Ev_Delete(GameObject _btnObj) {
        DeleteCurrentCharacter();
        NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Delete_Complete"), 1.5f);
        MCZCtr.GetInstance.WhenModelEditBarOnClick(gameObject);
    }

    void Ev_NoticeDelete(GameObject _btnObj) {
        NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_DoubleClick_Delete"), 1.5f);
    }
    void Ev_Reset(GameObject _btnObj) {
        ResetCharacterPosition();
        NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Reset_Complete"), 1.5f);
        MCZCtr.GetInstance.WhenModelEditBarOnClick(gameObject);
    }

    void Ev_NoticeReset(GameObject _btnObj) {
        NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_DoubleClick_Reset"), 1.5f);

    }
    /// <summary>
    /// Each button pairs a press handler (P) with a release handler (L), and both forward the
    /// pressed button to the matching EvenTouch_new method, so holding a button keeps the action
    /// running until release.
    /// </summary>
    void Ev_PUp(GameObject _btnObj) {
        eventouch.PUp(_btnObj);
    }
    void Ev_LUp(GameObject _btnObj) {
        eventouch.LUp(_btnObj);
    }
    void Ev_PDown(GameObject _btnObj) {
        eventouch.PDown(_btnObj);
    }
    void Ev_LDown(GameObject _btnObj) {
        eventouch.LDown(_btnObj);
    }
    void Ev_PRight(GameObject _btnObj) {
        eventouch.PRight(_btnObj);
    }
    void Ev_LRight(GameObject _btnObj) {
        eventouch.LRight(_btnObj);
    }
    void Ev_PLeft(GameObject _btnObj) {
        eventouch.PLeft(_btnObj);
    }
    void Ev_LLeft(GameObject _btnObj) {
        eventouch.LLeft(_btnObj);
    }
    /// <summary>
    /// Axis mapping to the touch component: X uses the "2" methods, Y the "1" methods and Z the "3"
    /// methods.
    /// </summary>
    void Ev_Rotate_PX_add(GameObject _btnObj) {
        eventouch.PRotateForward2(_btnObj);
    }
    void Ev_Rotate_LX_add(GameObject _btnObj) {
        eventouch.LRotateForward2(_btnObj);
    }
    void Ev_Rotate_PX_sub(GameObject _btnObj) {
        eventouch.PRotateBack2(_btnObj);
    }
    void Ev_Rotate_LX_sub(GameObject _btnObj) {
        eventouch.LRotateBack2(_btnObj);
    }

    void Ev_Rotate_PY_add(GameObject _btnObj) {
        eventouch.PRotateForward1(_btnObj);
    }
    void Ev_Rotate_LY_add(GameObject _btnObj) {
        eventouch.LRotateForward1(_btnObj);
    }
    void Ev_Rotate_PY_sub(GameObject _btnObj) {
        eventouch.PRotateBack1(_btnObj);
    }
    void Ev_Rotate_LY_sub(GameObject _btnObj) {
        eventouch.LRotateBack1(_btnObj);
    }
    void Ev_Rotate_PZ_add(GameObject _btnObj) {
        eventouch.PRotateForward3(_btnObj);
    }
    void Ev_Rotate_LZ_add(GameObject _btnObj) {
        eventouch.LRotateForward3(_btnObj);
    }
    void Ev_Rotate_PZ_sub(GameObject _btnObj) {
        eventouch.PRotateBack3(_btnObj);
    }
    void Ev_Rotate_LZ_sub(GameObject _btnObj) {
        eventouch.LRotateBack3(_btnObj);
    }
    void Ev_Scale_P_add(GameObject _btn) {
        eventouch.PScaleAdd(_btn);
    }
    void Ev_Scale_L_add(GameObject _btn) {
        eventouch.LScaleAdd(_btn);
    }
    void Ev_Scale_P_sub(GameObject _btn) {
        eventouch.PScaleSub(_btn);
    }
    void Ev_Scale_L_sub(GameObject _btn) {
        eventouch.LScaleSub(_btn);
    }

    /// <summary>
    /// Runs after CCharacter.CurrentControlled is changed, for example by DoubleClickObject.
    /// "special" animations go into the pose list, so they appear under PoseItem, and any other
    /// type is dropped. Button reselection is always scheduled for one second later, even when
    /// there is no character, in which case it does nothing.
    /// </summary>
    public void GetCurrentControlledCharacterChanged() {
        if (CCharacter.CurrentControlled != null) {
            Debug.Log("GetCurrentControlledCharacterChanged");
            eventouch.optionObj = CCharacter.CurrentControlled.transform;
            List<CAnimations> animList = new List<CAnimations>();
            animList = CCharacter.CurrentControlled.GetCharacterDetail.animtionList;
            List<CAnimations> poseAni = new List<CAnimations>();
            List<CAnimations> faceAni = new List<CAnimations>();
            List<CAnimations> specialAni = new List<CAnimations>();
            foreach (CAnimations ani in animList) {
                if (ani.animation_type.Equals("pose")) {
                    poseAni.Add(ani);
                } else if (ani.animation_type.Equals("face")) {
                    faceAni.Add(ani);
                } else if (ani.animation_type.Equals("special")) {
                    poseAni.Add(ani);
                } else {
                }
            }
            CEffectObject.GetInstance.SelectEffectInit(CCharacter.CurrentControlled.gameObject);

            // Searches the character's children for the shadow. Without one, the shared controller
            // is cleared and the slider is set to 0, so the previous character's shadow is no
            // longer driven.
            ShadowController shadowCtr = CCharacter.CurrentControlled.gameObject.GetComponentInChildren<ShadowController>();
            if (shadowCtr != null) {
                LightAndShadowController.GetInstance.currentShadowController = shadowCtr;
                LightAndShadowController.GetInstance.SetShadowHeightSlider(shadowCtr.transform.localPosition.y);
            } else {
                LightAndShadowController.GetInstance.currentShadowController = null;
                LightAndShadowController.GetInstance.SetShadowHeightSlider(0);
                Debug.LogError("no ShadowController");
            }
            AnimationListCtr.GetInstance.LoadAnimationsList(string.Empty, poseAni, "PoseItem");
            AnimationListCtr.GetInstance.LoadAnimationsList(string.Empty, faceAni, "MoodItem");

            MainUICtr.GetInstance.SetQuestionBtn(true);
            MainUICtr.GetInstance.ShowQuestionBtnOnlyOnce();
            NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Change_Character_Complete"), 1.5f);

            // The watermark comes from currentSerieItem, not from the character, so after a clone
            // or a switch it shows whatever series was loaded last; none after all were deleted.
            if (currentSerieItem != null) {
                WaterMarkController.GetInstance.ShowWaterMark(currentSerieItem._serie_id);
            }

            // A character that cannot look at the camera is forced to the closed state before the
            // UI mirrors its look state.
            if (!CCharacter.CurrentControlled.hasLookCameraFunction) {
                CCharacter.CurrentControlled.lookState_current = CCharacter.lookState_close;
            }
            MainUICtr.GetInstance.UIChangeLookCameraState(CCharacter.CurrentControlled.lookState_current);
            MainUICtr.GetInstance.state_CharacterLookingCamera = CCharacter.CurrentControlled.lookState_current;
            MainUICtr.GetInstance.SetCurrentControlledBtnIndex(CCharacter.CurrentControlled.name);
        }
        Invoke("CheckAnimatinBtnState", 1.0f);
    }

    /// <summary>
    /// Setting currentSerieItem to null lifts the multiple-character restriction, because those
    /// checks require a non-null series.
    /// </summary>
    public void AllCharacterDeleted() {
        Debug.Log("Get the message of all  CCharacter deleted");
        LightAndShadowController.GetInstance.currentShadowController = null;
        LightAndShadowController.GetInstance.SetShadowHeightSlider(0);
        MainUICtr.GetInstance.HideModelCtr();
        GetInstance.currentSerieItem = null;
        WaterMarkController.GetInstance.RemoveWaterMark();
    }


    /// <summary>
    /// Dispatches on the name prefix. "pose2" goes to the body, "face1" to the face, "special..."
    /// to the special channel, and any other prefix is ignored.
    /// </summary>
    public void ChangeCharacterAnimation(string _animationStateName) {
        Debug.Log("ChangeCharacterAnimation---_animationStateName = " + _animationStateName);
        if (CCharacter.CurrentControlled != null) {
            if (_animationStateName.StartsWith("pose")) {
                CCharacter.CurrentControlled.ChangeBodyAnimation(_animationStateName);
            } else if (_animationStateName.StartsWith("face")) {
                CCharacter.CurrentControlled.ChangeFaceAnimation(_animationStateName);
            } else if (_animationStateName.StartsWith("special")) {
                CCharacter.CurrentControlled.ChangeSpecialAnimation(_animationStateName);
            }
        }
    }

    /// <summary>
    /// Linear scan with an exact name match in which the first match wins. Returns null when no
    /// character has that name.
    /// </summary>
    public CCharacter GetCharacterObject(string _characterName) {
        CCharacter _character = null;
        for (int i = 0; i < CCharacter.AllCharacterList.Count; i++) {
            if (CCharacter.AllCharacterList[i].name.Equals(_characterName)) {
                _character = CCharacter.AllCharacterList[i];
                break;
            }
        }
        return _character;
    }

    /// <summary>
    /// Only a CCharacter on the hit object itself counts, not one on a parent, so a hit on a child
    /// collider selects nothing.
    /// </summary>
    public void DoubleClickObject(GameObject _doubleClickedTarget) {
        CCharacter newCharacter = _doubleClickedTarget.GetComponent<CCharacter>();
        if (newCharacter != null) {
            CCharacter.CurrentControlled = newCharacter;
            GetCurrentControlledCharacterChanged();
        }
    }

    /// <summary>
    /// A single touch never switches characters. It opens the model controls and the animation
    /// segment unless the light or model-choose sub-state is active, and only hints at
    /// double-clicking when another character was touched.
    /// </summary>
    public void TouchACharacter(CCharacter _rayCharacter) {
        if (!MainUICtr.GetInstance.ModelCtrIsShow() && UIStateCtr.GetInstance._uiSubState != UIStateCtr.UISubState.LightCtr && UIStateCtr.GetInstance._uiSubState != UIStateCtr.UISubState.ModelChoose) {
            MainUICtr.GetInstance.CallModelCtr();
        }
        GameObject _go = GameObject.Find("SegAnimation");
        if (_go != null && UIStateCtr.GetInstance._uiSubState != UIStateCtr.UISubState.LightCtr && UIStateCtr.GetInstance._uiSubState != UIStateCtr.UISubState.ModelChoose && !MainUICtr.GetInstance.ModelCtrIsShow()) {
            _go.GetComponent<SegmentCtr>().OnClick();
        }
        if (_rayCharacter != CCharacter.CurrentControlled) {
            NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_DoubleClick_ChangeCharacter"), 1.5f);
        }
    }
    public void SetCharacterToTop() {
        if (CCharacter.CurrentControlled != null) {
            CCharacter.HandleLayer_SetTop(CCharacter.CurrentControlled);
        }
    }

    public void SetCharacterToBottom() {
        if (CCharacter.CurrentControlled != null) {
            CCharacter.HandleLayer_SetBottom(CCharacter.CurrentControlled);
        }
    }
    /// <summary>
    /// TapEvent is looked up on this object on every call. If it is absent, only the touch
    /// component is toggled.
    /// </summary>
    public void InputCtrlSwitch(bool isOpen) {
        TapEvent _tapEvent = GetComponent<TapEvent>();
        if (_tapEvent) {
            _tapEvent.canInputCtrl = isOpen;
        }
        if (eventouch) {
            eventouch.canInputCtrl = isOpen;
        }
    }

    /// <summary>
    /// The centering comes from the character's makeInScreen component, and the scale is restored
    /// to the value the touch component recorded as its origin.
    /// </summary>
    public void ResetCharacterPosition() {
        if (CCharacter.CurrentControlled != null) {
            CCharacter.CurrentControlled.makeInScreen.MakeCenterPose();
            CCharacter.CurrentControlled.transform.localScale = eventouch.tempScaleOrigin;
        }
    }

    /// <summary>
    /// All eight rotate and scale buttons are first reset to the unhighlighted color, then at most
    /// one is highlighted. The none and move states leave all of them unhighlighted. Setting
    /// defaultColor changes the idle color NGUI shows.
    /// </summary>
    public void EventTouchStateChange(EvenTouch_new.EventTouchState _currentState, EvenTouch_new.EventTouchState _lastState) {
        btn_rotate_x_sub.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;
        btn_rotate_x_add.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;
        btn_rotate_y_sub.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;
        btn_rotate_y_add.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;
        btn_rotate_z_sub.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;
        btn_rotate_z_add.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;
        btn_scale_add.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;
        btn_scale_sub.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._unhightLightBtnColor;
        switch (_currentState) {
            case EvenTouch_new.EventTouchState.none:
                break;
            case EvenTouch_new.EventTouchState.move:
                break;
            case EvenTouch_new.EventTouchState.rotate_x_add:
                btn_rotate_x_add.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._hightLightBtnColor;
                break;
            case EvenTouch_new.EventTouchState.rotate_x_sub: {
                    btn_rotate_x_sub.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._hightLightBtnColor;
                    break;
                }
            case EvenTouch_new.EventTouchState.rotate_y_add: {
                    btn_rotate_y_add.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._hightLightBtnColor;
                    break;
                }
            case EvenTouch_new.EventTouchState.rotate_y_sub: {
                    btn_rotate_y_sub.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._hightLightBtnColor;
                    break;
                }
            case EvenTouch_new.EventTouchState.rotate_z_sub: {
                    btn_rotate_z_sub.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._hightLightBtnColor;
                    break;
                }
            case EvenTouch_new.EventTouchState.rotate_z_add: {
                    btn_rotate_z_add.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._hightLightBtnColor;
                    break;
                }
            case EvenTouch_new.EventTouchState.scaleLarge: {
                    btn_scale_add.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._hightLightBtnColor;
                    break;
                }
            case EvenTouch_new.EventTouchState.scaleSmall: {
                    btn_scale_sub.GetComponent<UIButton>().defaultColor = ColorCtr.GetInstance._hightLightBtnColor;
                    break;
                }

        }
    }

    /// <summary>
    /// Ids come back in list order and can repeat, since a clone shares its source's detail and
    /// therefore its character_id.
    /// </summary>
    public List<string> GetAllCharactersID() {
        List<string> _tempCharactersIDList = new List<string>();
        for (int i = 0, j = CCharacter.AllCharacterList.Count; i < j; i += 1) {
            _tempCharactersIDList.Add(CCharacter.AllCharacterList[i].GetCharacterDetail.character_id);
        }
        return _tempCharactersIDList;
    }

    /// <summary>
    /// Cycles the look state and shows the notice for the new state. It returns 0 without changing
    /// anything when there is no character or the character cannot look at the camera.
    /// </summary>
    public short ChangeLookCameraState() {
        if (CCharacter.CurrentControlled != null && HasLookCameraFunction()) {
            short state = CCharacter.CurrentControlled.ChangeLookState();
            if (state == CCharacter.lookState_look) {
                NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_LookCamera_On"), 1.5f);//角色眼睛正在注视镜头
            } else if (state == CCharacter.lookState_hold) {
                NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_LookCamera_Lock"), 1.5f);
            } else if (state == CCharacter.lookState_close) {
                NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_LookCamera_Off"), 1.5f);//角色眼睛不再注视镜头
            }
            return state;
        }
        return 0;
    }

    /// <summary>
    /// Applies the given state directly and returns it unchanged, or returns 0 under the same
    /// conditions as the overload above.
    /// </summary>
    public short ChangeLookCameraState(short state) {
        if (CCharacter.CurrentControlled != null && HasLookCameraFunction()) {
            CCharacter.CurrentControlled.LookAtCameraSwitch(state);
            return state;
        }
        return 0;
    }

    public bool HasLookCameraFunction() {
        if (CCharacter.CurrentControlled != null) {
            return CCharacter.CurrentControlled.hasLookCameraFunction;
        }
        return false;
    }
    public bool isCharacterAssetInLatestVersion(CharacterItem _chItem) {
        return CCharacterAssetLoader.GetInstance.isCharacterLocalAssetInLatestVersion(_chItem);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the list is cleared explicitly to make the
    /// count 0 immediately. AllCharacterDeleted is not called from here.
    /// </summary>
    public void DeleteAllCharacters() {
        for (int i = 0; i < CCharacter.AllCharacterList.Count; i++) {
            Destroy(CCharacter.AllCharacterList[i].gameObject);
        }
        CCharacter.AllCharacterList.Clear();
    }

}
