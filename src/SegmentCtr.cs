/*
 * Drives groups of segmented buttons that share a Unity tag, named by _segTag. On click, the
 * component finds every object with that tag, highlights the one whose name matches its own
 * object's name and dims the rest. It then applies the group's side effect: fading content panels,
 * moving a marker, setting EraserTool's static mode or brush size, or refreshing the light. Each
 * button's notice text is read from Localization in Start and shown after the group is handled.
 * Colors come from ColorCtr and notices go through NoticeUICtr.
 */
using UnityEngine;

public class SegmentCtr : MonoBehaviour
{
    /// <summary>
    /// Must equal both a Unity tag and one of the branch names in OnClick; any other value goes
    /// straight to the notice.
    /// </summary>
    public string _segTag = string.Empty;
    public string _segInfoKey = string.Empty;
    public string _segInfor = string.Empty;
    /// <summary>
    /// Marks the button that ResetSeg highlights in the ModelSegItem group.
    /// </summary>
    public bool _isDefault = false;

    /// <summary>
    /// The panel faded in when this button is selected; for eraser-size buttons, it is the object
    /// moved under the chosen button.
    /// </summary>
    public GameObject _segContent = null;

    // Use this for initialization
    void Start()
    {
        // Read once, so changing _segInfoKey later does not change the notice.
        _segInfor = Localization.Get(_segInfoKey);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Restores the ModelSegItem group to its default: it highlights every button flagged
    /// _isDefault and fades its panel in after 0.1 s. Other buttons are dimmed, but their panels
    /// keep their current alpha.
    /// </summary>
    void ResetSeg()
    {
        if(_segTag.Equals("ModelSegItem"))
        {
            GameObject[] _modelSegs = GameObject.FindGameObjectsWithTag("ModelSegItem");
            for (int i = 0; i < _modelSegs.Length; i++)
            {
                if(_modelSegs[i].GetComponent<SegmentCtr>()._isDefault)
                {
                    _modelSegs[i].GetComponentInChildren<UISprite>().color = ColorCtr.GetInstance._hightLightBtnColor; 
                    
                    TweenAlpha _contentAlphaShow = TweenAlpha.Begin(_modelSegs[i].GetComponent<SegmentCtr>()._segContent, 0.1f, 1.0f);
                    _contentAlphaShow.delay = 0.1f;
                    _contentAlphaShow.PlayForward();
                }
                else
                {
                    _modelSegs[i].GetComponentInChildren<UISprite>().color = ColorCtr.GetInstance._unhightLightBtnColor;
                }
            }
        }
    }

    public void OnClick()
    {
        Debug.Log("~~~~~~get message in segmentctr");
        bool _noLight = false;
        if (_segTag.Equals("ModelSegItem"))
        {
            GameObject[] _modelSegs = GameObject.FindGameObjectsWithTag("ModelSegItem");
            for (int i = 0; i < _modelSegs.Length; i++)
            {
                // Buttons are matched by object name, so two buttons with the same name in a group
                // are both treated as selected.
                if (_modelSegs[i].name.Equals(gameObject.name))
                {
                    _modelSegs[i].GetComponentInChildren<UISprite>().color = ColorCtr.GetInstance._hightLightBtnColor;

                    GameObject _segMark = GameObject.Find("ModelSegMark");
                    // Only x changes: the marker keeps its own local y, and the two-argument
                    // Vector3 sets z to 0.
                    TweenPosition.Begin(_segMark, 0.1f, new Vector3(_modelSegs[i].transform.localPosition.x, _segMark.transform.localPosition.y));
                    if (CCharacterController.GetInstance.currentSerieItem != null)
                    {
                        CCharacterController.GetInstance.currentSerieItem.ShowSerieItemDetail();
                    }
                    // A serie flagged "0" has no light content; the notice replaces showing it and
                    // _segInfor is skipped, while the other buttons are still reset.
                    if (_modelSegs[i].name.Equals("SegLight") && CCharacterController.GetInstance.currentSerieItem != null && CCharacterController.GetInstance.currentSerieItem._serie_light_flag.Equals("0"))
                    {
                        NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Copyright"), 1.5f);
                        _noLight = true;
                    }
                    else
                    {

                        // The 0.25 s delay equals the 0.25 s fade-out below, so the old panel is
                        // gone before the new one starts appearing.
                        TweenAlpha _contentAlphaShow = TweenAlpha.Begin(_modelSegs[i].GetComponent<SegmentCtr>()._segContent, 0.2f, 1.0f);
                        _contentAlphaShow.delay = 0.25f;
                        _contentAlphaShow.PlayForward();
                    }
                }
                else
                {
                    _modelSegs[i].GetComponentInChildren<UISprite>().color = ColorCtr.GetInstance._unhightLightBtnColor;

                    // Panels already at alpha 0 are not tweened again.
                    if (_modelSegs[i].GetComponent<SegmentCtr>()._segContent.GetComponent<UIWidget>().alpha != 0)
                    {
                        TweenAlpha _contentAlphaShow = TweenAlpha.Begin(_modelSegs[i].GetComponent<SegmentCtr>()._segContent, 0.25f, 0f);
                        _contentAlphaShow.delay = 0;
                        _contentAlphaShow.PlayForward();
                    }
                }
            }
        }
        else if (_segTag.Equals("LightSegItem"))
        {
            GameObject[] _lightSegs = GameObject.FindGameObjectsWithTag("LightSegItem");
            for (int i = 0; i < _lightSegs.Length; i++)
            {
                if (_lightSegs[i].name.Equals(gameObject.name))
                {
                    _lightSegs[i].GetComponentInChildren<UISprite>().color = ColorCtr.GetInstance._hightLightBtnColor;

                    if(_lightSegs[i].name.Equals("Light_custom"))
                    {


                        // The custom light button passes itself to MainUICtr and shows a settings
                        // notice instead of its label.
                        MainUICtr.GetInstance.WhenLightCustomBtnOnClick(_lightSegs[i]);
                        NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_Custom_Setting"), 1.5f);
                    }
                    else
                    {
                        // Other light buttons announce their child label's text and fall back to
                        // the object name when there is no label.
                        UILabel gotLabel = gameObject.GetComponentInChildren<UILabel>();
                        string outTxt = gameObject.name;
                        if (gotLabel != null)
                        {
                            outTxt = gotLabel.text;
                        }

                        NoticeUICtr.GetInstance.ShowNotice(outTxt, 1.5f);
                    }
                }
                else
                {
                    _lightSegs[i].GetComponentInChildren<UISprite>().color = ColorCtr.GetInstance._unhightLightBtnColor;
                }
            }


            // Runs after every light click, whichever button was chosen.
            LightAndShadowController.GetInstance.UpdateSunCenterRotation();
        }

        else if (_segTag.Equals("ShadowSegItem"))
        {

        }
        else if (_segTag.Equals("EraserModeSegItem"))
        {
            GameObject[] _eraserModeSegs = GameObject.FindGameObjectsWithTag("EraserModeSegItem");
            for (int i = 0; i < _eraserModeSegs.Length; i++)
            {
                if (_eraserModeSegs[i].name.Equals(gameObject.name))
                {
                    // The selected eraser button's sprite is read from the button itself; the
                    // others use GetComponentInChildren, which also checks the object itself
                    // first.
                    _eraserModeSegs[i].GetComponent<UISprite>().color = ColorCtr.GetInstance._hightLightBtnColor;

                    if (_eraserModeSegs[i].name.Equals("EraserSeg"))
                    {
                        // EraserTool's mode is static, so the setting applies wherever EraserTool
                        // reads it, not only within this group.
                        EraserTool._opeartionMode = EraserTool.OpeartionMode.Erase;
                    }
                    else if (_eraserModeSegs[i].name.Equals("UnEraserSeg"))
                    {
                        EraserTool._opeartionMode = EraserTool.OpeartionMode.Recovery;
                    }
                }
                else
                {
                    _eraserModeSegs[i].GetComponentInChildren<UISprite>().color = ColorCtr.GetInstance._unhightLightBtnColor;
                }
            }
        }
        else if (_segTag.Equals("EraserSizeSegItem"))
        {
            GameObject[] _eraserSizeSegs = GameObject.FindGameObjectsWithTag("EraserSizeSegItem");
            for (int i = 0; i < _eraserSizeSegs.Length; i++)
            {
                if (_eraserSizeSegs[i].name.Equals(gameObject.name))
                {
                    // Names EraserSeg_1 to EraserSeg_5 map to sizes from smallest to largest. Any
                    // other name keeps the current size but still moves the marker. This group
                    // changes no button colors.
                    if (_eraserSizeSegs[i].name.Equals("EraserSeg_1"))
                    {
                        EraserTool._brushSize = EraserTool.BrushSize.Tiniest;
                    }
                    else if (_eraserSizeSegs[i].name.Equals("EraserSeg_2"))
                    {
                        EraserTool._brushSize = EraserTool.BrushSize.Tiny;
                    }
                    else if (_eraserSizeSegs[i].name.Equals("EraserSeg_3"))
                    {
                        EraserTool._brushSize = EraserTool.BrushSize.Normal;
                    }
                    else if (_eraserSizeSegs[i].name.Equals("EraserSeg_4"))
                    {
                        EraserTool._brushSize = EraserTool.BrushSize.Larage;
                    }
                    else if (_eraserSizeSegs[i].name.Equals("EraserSeg_5"))
                    {
                        EraserTool._brushSize = EraserTool.BrushSize.Laragest;
                    }
                    // Moves this button's own _segContent, so the size buttons share one marker
                    // only when their _segContent refer to the same object.
                    TweenPosition.Begin(_segContent, 0.1f, new Vector3(_eraserSizeSegs[i].transform.localPosition.x, _segContent.transform.localPosition.y));
                }
            }
        }
        else if (_segTag.Equals("LightCustomSegItem"))
        {
            GameObject[] _lightCustomSegs = GameObject.FindGameObjectsWithTag("LightCustomSegItem");
            for (int i = 0; i < _lightCustomSegs.Length; i++)
            {
                if (_lightCustomSegs[i].name.Equals(gameObject.name))
                {
                    _lightCustomSegs[i].GetComponentInChildren<UISprite>().color = ColorCtr.GetInstance._hightLightBtnColor;
                    // Only the selected button's sprite stays enabled, and only its panel's color
                    // picker is enabled, so one picker takes input at a time.
                    _lightCustomSegs[i].GetComponentInChildren<UISprite>().enabled = true;
                    _lightCustomSegs[i].GetComponent<UILabel>().color = ColorCtr.GetInstance._hightLightTextColor;
                    (_lightCustomSegs[i].GetComponent<SegmentCtr>()._segContent.GetComponentInChildren<UIColorPicker>()).isEnable = true;

                    TweenAlpha _contentAlphaShow = TweenAlpha.Begin(_lightCustomSegs[i].GetComponent<SegmentCtr>()._segContent, 0.2f, 1.0f);
                    _contentAlphaShow.delay = 0.25f;
                    _contentAlphaShow.PlayForward();
                }
                else
                {
                    (_lightCustomSegs[i].GetComponent<SegmentCtr>()._segContent.GetComponentInChildren<UIColorPicker>()).isEnable = false;
                    _lightCustomSegs[i].GetComponentInChildren<UISprite>().color = ColorCtr.GetInstance._unhightLightBtnColor;
                    _lightCustomSegs[i].GetComponentInChildren<UISprite>().enabled = false;
                    _lightCustomSegs[i].GetComponent<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;

                    // As in the model group, panels already at alpha 0 are skipped.
                    if (_lightCustomSegs[i].GetComponent<SegmentCtr>()._segContent.GetComponent<UIWidget>().alpha != 0)
                    {
                        TweenAlpha _contentAlphaShow = TweenAlpha.Begin(_lightCustomSegs[i].GetComponent<SegmentCtr>()._segContent, 0.25f, 0f);
                        _contentAlphaShow.delay = 0;
                        _contentAlphaShow.PlayForward();
                    }
                    
                }
            }
        }

        // Empty info means no notice is shown for this button, nor after the light notice.
        if(_segInfor.Equals(string.Empty) || _noLight)
        {
            return;
        }
        else
        {
            NoticeUICtr.GetInstance.ShowNotice(_segInfor, 1.5f);
        }
    }
}
