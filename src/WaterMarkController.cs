/*
 * Keeps watermark textures by series id and shows one at a time on this object's UITexture.
 * AsyncGetImage results arrive through LoadImageComplete and are stored by AddNewWaterMark.
 * ShowWaterMark swaps a texture in and RemoveWaterMark clears it. While enabled, the controller
 * listens to CaptureScreen events and sets the texture's alpha to 0 on hide and 1 on show.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaterMarkController : MonoBehaviour
{
    private static WaterMarkController controller;
    private UITexture waterMartContainer;
    public Dictionary<string, Texture2D> WaterMarkList = new Dictionary<string, Texture2D>();

    public static WaterMarkController GetInstance
    {
        get { return controller; }
    }

    /// <summary>
    /// Created and filled only in the macOS editor, so it is null on other platforms and must not
    /// be used there without that check.
    /// </summary>
    public List<Texture2D> imageList;

    void Awake()
    {
        controller = this;
        waterMartContainer = GetComponent<UITexture>();

        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            imageList = new List<Texture2D>();
        }

        RemoveWaterMark();
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the static events from
        // calling a disabled or destroyed controller.
        CaptureScreen.CaptureHide += HandleCaptureHide;
        CaptureScreen.CaptureShow += HandleCaptureShow;
    }

    void OnDisable()
    {
        CaptureScreen.CaptureHide -= HandleCaptureHide;
        CaptureScreen.CaptureShow -= HandleCaptureShow;
    }

    void HandleCaptureHide()
    {
        waterMartContainer.alpha = 0;
    }

    void HandleCaptureShow()
    {
        waterMartContainer.alpha = 1;
    }

    /// <summary>
	/// 添加新的Water Mark到列表
	/// </summary>
	public void AddNewWaterMark(string _serieID, Texture2D _waterMarkTex)
    {
        if (string.IsNullOrEmpty(_serieID) || _waterMarkTex == null)
        {
            Debug.Log("Can not add new water mark!\n_serieID = " + _serieID + "\n_waterMarkTex = " + (_waterMarkTex != null ? _waterMarkTex.name : "null") + "\nWaterMarkList.ContainsKey = " + (_serieID != null && WaterMarkList.ContainsKey(_serieID)));
            return;
        }

        // A series id keeps its first texture; later textures for the same id are dropped without
        // a log.
        if (WaterMarkList.ContainsKey(_serieID))
        {
            return;
        }

        WaterMarkList.Add(_serieID, _waterMarkTex);
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            imageList.Add(_waterMarkTex);
        }

        Debug.Log("Add to WaterMarkList complete!");
    }

    /// <summary>
    /// 切换Water Mark
    /// </summary>
    public void ShowWaterMark(string _serieID)
    {
        // A null _serieID makes ContainsKey throw ArgumentNullException.
        if (WaterMarkList.ContainsKey(_serieID))
        {
            Texture2D water;
            if (WaterMarkList.TryGetValue(_serieID, out water))
            {
                waterMartContainer.mainTexture = water;
                // The widget takes the texture's pixel size, e.g. a 256 by 64 image makes a 256 by
                // 64 widget.
                waterMartContainer.width = water.width;
                waterMartContainer.height = water.height;
                waterMartContainer.enabled = true;

                Debug.Log("Get water mark texture from WaterMarkList!");
            }
        }
        else
        {
            Debug.Log("These is not such water mark\n_serieID = " + _serieID);
        }
    }

    /// <summary>
    /// 取消水印显示
    /// </summary>
    public void RemoveWaterMark()
    {
        if (waterMartContainer != null)
        {
            waterMartContainer.mainTexture = null;
            waterMartContainer.enabled = false;
        }
    }

    public void LoadImageComplete(AsyncGetImage.Struct_WaterMark _data)
    {
        AddNewWaterMark(_data.serieID, _data.waterMarkImage);
    }
}
