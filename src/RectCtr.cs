/*
 * Keeps screen rectangles for the top, middle and bottom UI bands plus a static capture rectangle,
 * and exposes the last started instance through GetInstance. Awake fills _captureRect from a
 * 640x1136 design size. After the first frame ends, FixStart rebuilds every rectangle from the
 * widgets and then asks MCZCtr to set up its items.
 */
using UnityEngine;
using System.Collections;

public class RectCtr : MonoBehaviour
{
    private static RectCtr _rectctr;
    public static RectCtr GetInstance
    {
        get { return _rectctr; }
    }

    public UIWidget _full, _top, _mid, _butt;
    public int w, h;
    public Rect _fullRect, _topRect, _midRect, _buttRect;

    public static Rect _captureRect;

    public UISprite _modelCtr;
    public UISprite _lightCustom, _shadowCustom;
    public UISprite _editCtr, _eraserCtr, _filterCtr;
    
    // Use this for initialization

    void Awake()
    {
        int designWidth = 640;
        int designHeight = 1136;

        // Uses integer math: a 1536x2048 screen gives 1136*1536/2048 = 852, so x = (852-640)/2 =
        // 106.
        int realWidth = designHeight * Screen.width / Screen.height;

       _captureRect = new Rect(0 + (realWidth - designWidth) / 2, 88, designWidth, designHeight);
       Debug.Log("tester" + Screen.width);
       Debug.Log("tester" + Screen.height);
    }

    void Start()
    {
        // Set in Start, not Awake, so GetInstance is null for code that runs before this Start.
        _rectctr = this;

        StartCoroutine("FixStart");

        activateWidth = UIRoot.list[0].gameObject.GetComponent<UIPanel>().width;
        activateHeight = UIRoot.list[0].gameObject.GetComponent<UIPanel>().height;

        GameObject _spriteForSizeGet = GameObject.Find("FullScreenPlaceHolder");
        spriteWidth = _spriteForSizeGet.GetComponent<UIWidget>().width;
        spriteHeight = _spriteForSizeGet.GetComponent<UIWidget>().height;
    }

    System.Collections.IEnumerator FixStart()
    {
        yield return new WaitForEndOfFrame();

        initRects();
        initUIWidgetsSize();
        MCZCtr.GetInstance.InitItemsRectAndSize();
    }

    void initRects()
    {
        _fullRect = new Rect(0, 0, _full.width, _full.height);
        _topRect = new Rect(0, 0, _top.width, _top.height);

        float rectH = UIRoot.list[0].activeHeight;
        float rectW = rectH * Screen.width * 1.0f / Screen.height;
        // Replaces Awake's value: the height is the UIRoot active height and the width follows the
        // screen aspect, so 1136 on 1536x2048 gives 852.
        _captureRect = new Rect(0,  _topRect.height, rectW, rectH);

        _midRect = new Rect(0, _topRect.height, _mid.width, _mid.height);
        // The bands stack downward: the middle starts at the top's height and the bottom starts
        // below both.
        _buttRect = new Rect(0, _topRect.height + _midRect.height, _butt.width, _butt.height);
    }

    float activateWidth, activateHeight;
    float spriteWidth, spriteHeight;

    void initUIWidgetsSize()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
