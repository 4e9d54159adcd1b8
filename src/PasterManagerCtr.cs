/*
 * Drives the paster download panel. Opening slides the panel into view, leaves edit mode and asks
 * PasterAssetController to fetch paster info. LoadPasterInfo rebuilds the grid from a list of
 * infos, giving each item its info for the item's own click handler. Closing slides the panel
 * away, and the edit button toggles an edit bar. GetInstance is set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Paster manager ctr: Using to manage all pasters downloaded from internet, including paster art and animation.
/// </summary>
public class PasterManagerCtr : MonoBehaviour {
    private static PasterManagerCtr _instance;

    public string _pasterInfoUrl = string.Empty;
    public string _pasterInfoPath;

    public UIWidget _pManager;
    public UIButton _pOpenBtn;
    public UIScrollView _pScroll;
    public UIGrid _pGrid;

    public UIScrollView _serieChooseScroll;
    public UIGrid _serieChooseGrid;

    public UIButton _pEditBtn;
    public UIButton _pCloseBtn;
    public UIButton _pDeleteBtn;

    public bool _editState;
    public UISprite _editBut;

    public List<CPasterAssetInfo> _pasterSerieList;

    // Use this for initialization
    void Start()
    {
        _pasterSerieList = new List<CPasterAssetInfo>();
        // The info URL is copied once at start, so PasterAssetController's instance must exist
        // before this Start runs.
        _pasterInfoUrl = PasterAssetController.GetInstance.assetInfoServerPath;

        // Starts the grid one cell to the left and one row higher than its placed position.
        _pGrid.transform.localPosition = new Vector3(-_pGrid.cellWidth,
            _pGrid.transform.localPosition.y + 1 * _pGrid.cellHeight,
            _pGrid.transform.localPosition.z);

        UIEventListener.Get(_pEditBtn.gameObject).onClick = WhenEditBtnOnClick;
        UIEventListener.Get(_pCloseBtn.gameObject).onClick = WhenManagerCloseBtnOnClick;
        UIEventListener.Get(_pOpenBtn.gameObject).onClick = WhenManagerOpenBtnOnClick;
        UIEventListener.Get(_pDeleteBtn.gameObject).onClick = WhenEditDeleteBtnOnClick;
    }

    private bool CheckPasterInfo()
    {
        _pasterInfoPath = PasterAssetController.GetInstance.xmlLocalPath;
        if (File.Exists(_pasterInfoPath))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every existing item tagged PasterDownloadUIItem is destroyed first, so repeated calls
    /// replace the grid rather than add to it. The item prefab is loaded from Resources by name.
    /// </summary>
    public void LoadPasterInfo(List<CPasterAssetInfo> list)
    {
        GameObject[] gArray = GameObject.FindGameObjectsWithTag("PasterDownloadUIItem");
        foreach (GameObject g in gArray)
        {
        if (g != null) { 
                Destroy(g);
            }
        }
        Resources.UnloadUnusedAssets();
		Debug.Log("Load paster information!");
        foreach (CPasterAssetInfo p in list)
        {
            p.LogData();
            GameObject temp = (GameObject)Instantiate(Resources.Load("PasterDownloadUIItem"));

            PasterSerieUIItemCtr ctr = temp.GetComponent<PasterSerieUIItemCtr>();
            ctr._ps = p; 

            // Names carry the info id, so id 7 gives PasterDownloadItem7.
            temp.name = "PasterDownloadItem" + p.id;

            temp.transform.parent = _pGrid.gameObject.transform;
            temp.transform.localPosition = new Vector3(0,0,0);
            temp.transform.localScale = new Vector3(1,1,1);

            // The prefab's second label holds the series name. English is used for any language
            // other than the two Chinese ones.
            if(Localization.language.Equals("English"))
            {
                temp.GetComponentsInChildren<UILabel>()[1].text = p.name_en;
            }
            else if(Localization.language.Equals("Chinese_Traditional"))
            {
                temp.GetComponentsInChildren<UILabel>()[1].text = p.name_zh;
            }
            else if (Localization.language.Equals("Chinese_Simplified"))
            {
                temp.GetComponentsInChildren<UILabel>()[1].text = p.name_cn;
            }
            else
            {
                temp.GetComponentsInChildren<UILabel>()[1].text = p.name_en;
            }

            temp.GetComponentInChildren<AsyncGetImage>().SetAsyncImage(p.image_url, temp.GetComponentInChildren<UITexture>());
            
            // The third label shows the action for the item's state. Undownloaded items get a
            // greyed image and the "new" marker, and new_version items get the "update" marker.
            // Any other state leaves the label as the prefab has it.
            if (p.state.Equals("undownload"))
            {
                temp.GetComponentInChildren<UITexture>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
                UISprite[] sArr = temp.GetComponentsInChildren<UISprite>();

                foreach (UISprite s in sArr)
                {
                    if(s.gameObject.name.Equals("new"))
                    {
                        s.enabled = true;
                    }
                }
                temp.GetComponentsInChildren<UILabel>()[2].text = Localization.Get("Btn_Paster_DownLoadCtr_ClickToDownload");
            }
            else if (p.state.Equals("downloaded"))
            {
                temp.GetComponentsInChildren<UILabel>()[2].text = Localization.Get("Btn_Paster_DownLoadCtr_HasDownload");
            }
            else if (p.state.Equals("new_version"))
            {
                UISprite[] sArr = temp.GetComponentsInChildren<UISprite>();

                foreach(UISprite s in sArr)
                {
                    if (s.gameObject.name.Equals("update"))
                    {
                        s.enabled = true;
                    }
                }

                temp.GetComponentsInChildren<UILabel>()[2].text = Localization.Get("Btn_Paster_DownLoadCtr_ClickToUpdate");
            }
        }
        // Adds (_pasterSerieList.Count % 3 + 1) rows to the current y, so an empty list adds one
        // cell height and four entries add two.
        _pGrid.transform.localPosition = new Vector3(-_pGrid.cellWidth,
                   _pGrid.transform.localPosition.y + (_pasterSerieList.Count%3 +1) * _pGrid.cellHeight,
                   _pGrid.transform.localPosition.z);

        // The grid repositions on its next update, and the scroll view is reset to its start.
        _pGrid.repositionNow = true;
        _pScroll.ResetPosition();
    }

    /// <summary>
    /// When _editState is true the edit bar sits at y 0. Each click toggles the state, swaps the
    /// button label, and slides the bar to y -80 to hide it or to 0 to show it.
    /// </summary>
    void WhenEditBtnOnClick(GameObject btn)
    {
        if (_editState)
        {
            _pEditBtn.GetComponent<UILabel>().text = Localization.Get("Btn_Paster_DownLoadCtr_Edit");
            TweenPosition.Begin(_editBut.gameObject, 0.15f, new Vector3(0, -80, 0));
        }
        else
        {
            _pEditBtn.GetComponent<UILabel>().text = Localization.Get("Btn_Paster_DownLoadCtr_Complete");
            TweenPosition.Begin(_editBut.gameObject, 0.15f, new Vector3(0, 0, 0));
        }
        _editState = !_editState;
    }

    /// <summary>
    /// Opening leaves edit mode first, so the panel always appears with the edit bar hidden.
    /// </summary>
    void WhenManagerOpenBtnOnClick(GameObject btn)
    {
        if (_editState)
        {
            _editState = !_editState;
            _pEditBtn.GetComponent<UILabel>().text = Localization.Get("Btn_Paster_DownLoadCtr_Edit");
            TweenPosition.Begin(_editBut.gameObject, 0.15f, new Vector3(0, -80, 0));
        }
        TweenPosition.Begin(_pManager.gameObject, 0.2f, new Vector3(0, 0, 0));

        PasterAssetController.GetInstance.GetPasterAssetInfoInit();
    }

    void WhenManagerCloseBtnOnClick(GameObject btn)
    {
        // Slides the panel to y -1136, away from its open position at y 0.
        TweenPosition.Begin(_pManager.gameObject, 0.2f, new Vector3(0, -1136, 0));
    }

    void WhenEditDeleteBtnOnClick(GameObject btn)
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static PasterManagerCtr GetInstance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Assigned in Awake, before any Start, so other components' Start methods can use GetInstance.
    /// </summary>
    void Awake()
    {
        _instance = this;
    }

}
