/*
 * Sizes and positions one layout widget when it wakes, choosing what to do by the GameObject's
 * name. Awake calls SetSizes first, which fills the shared layout fields: the overall width and
 * height, a top bar, a square middle area as tall as the layout is wide, and a bottom band holding
 * whatever height is left. Awake then runs the one setter whose name list matches, and that setter
 * writes the widget's width, height and local position from those fields. Objects whose name is in
 * no list are left untouched.
 */
using UnityEngine;



public class SetUiItemCorrect : MonoBehaviour {

	
	private int _mainui_width;
	private int _mainui_height;
	
	private int _mainui_top_height;
	private int _mainui_mid_height;
	private int _mainui_but_height;
	
	private int _normalbar_height;
	private int _normal_mid_height;
	
	private int _serieTypeBtnHeight;
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// On Android the width follows the screen's aspect ratio against a height of 1136; other
	/// platforms get a fixed 640 by 1136. For example, a 1080x1920 Android screen gives
	/// floor(1136*1080/1920)+1 = 640 and a height of 1137, so the bottom band is 1137-88-640 = 409.
	/// On other platforms it is 1136-88-640 = 408.
	/// </summary>
	void SetSizes()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			_mainui_width = Mathf.FloorToInt((float)1136 * Screen.width / Screen.height)+1;
			_mainui_height = 1137;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_mainui_width = 640;
			_mainui_height = 1136;
		}
		else
		{
			_mainui_width = 640;
			_mainui_height = 1136;
		}
		_mainui_top_height = 88;
		_mainui_mid_height =_mainui_width;
		_mainui_but_height = _mainui_height - _mainui_top_height - _mainui_mid_height;
		
		_normalbar_height = 80;
		// The middle of a control panel is the bottom band minus a bar above and a bar below, for
		// example 408-160 = 248.
		_normal_mid_height = _mainui_but_height -_normalbar_height*2;
		
		_serieTypeBtnHeight = 80;
	}
	/// <summary>
	/// SetSizes must run before any setter, because every setter reads the fields it fills. Only
	/// the first matching branch runs.
	/// </summary>
	void Awake()
	{
		SetSizes();
		if(gameObject.name.Equals("TopBarBg"))
		{
			SetTopBarBgSizeAndTransform();
		}
		else if(gameObject.name.Equals("CaptureBg"))
		{
			SetCaptureBgSizeAndTransform();
		}
		else if(gameObject.name.Equals("CaptureBar") || gameObject.name.Equals("ModelCtrTop") || gameObject.name.Equals("LightCustomTopBg"))
		{
			SetNormalBarSizeAndTransform(true);
		}
		else if(gameObject.name.Equals("ModelCtr") || gameObject.name.Equals("Editor"))
		{
			SetNormalCtrSizeAndTransform();
		}
		else if(gameObject.name.Equals("ModelCtrBg") || gameObject.name.Equals("EditChooseBg") || gameObject.name.Equals("EraserCtrBg") || gameObject.name.Equals("FilterCtrBg") || gameObject.name.Equals("PasterCtrBg") || gameObject.name.Equals("BubbleCtrBg"))
		{
			SetNormalCtrBgSizeAndTransform();
		}
		else if(gameObject.name.Equals("GridMask") || gameObject.name.Equals("TexesContainer"))
		{
			SetGridMaskSizeAndTransform();
		}
		else if(gameObject.name.Equals("ModelCtrBut") || gameObject.name.Equals("LightCustomButBg"))
		{
			SetNormalBarSizeAndTransform(false);
		}
		else if(gameObject.name.Equals("ModelCtrMove") || gameObject.name.Equals("ModelCtrAnimation") || gameObject.name.Equals("ModelCtrLight") || gameObject.name.Equals("LightCustomShadow") || gameObject.name.Equals("LightCustomShadowColor") || gameObject.name.Equals("LightCustomColor"))
		{
			SetNormalMidSizeAndTransform();
		}
		else if(gameObject.name.Equals("LightCustom"))
		{
			SetLightCustomSizeAndTransform();
		}
		else if(gameObject.name.Equals("ModelChoose") || gameObject.name.Equals("MCZBg"))
		{
			SetModelChooseSizeAndTransform();
		}
		else if(gameObject.name.Equals("SeriesChooseTop") || gameObject.name.Equals("CharacteresChooseTop"))
		{
			SetModelChooseTopBarSizeAndTransform();
		}
		else if(gameObject.name.Equals("SeriesTypeChooseMiddle"))
		{
			SetModelChooseMiddleBarSizeAndTransform();
		}
		else if(gameObject.name.Equals("CharacterChooseZone"))
		{
			SetModelChooseButSizeAndTransform();
		}
		else if(gameObject.name.Equals("VipSerierChooseZone") || gameObject.name.Equals("SerieInnerZone"))
		{
			SetModelChooseMidSizeAndTransform();
		}
		else if(gameObject.name.Equals("SubmitBg"))
		{
			SetSubmitBgSizeAndTransform();
		}
		else if( gameObject.name.Equals("SeriesChooseZone"))
		{
			SetModelChooseFullSizeAndTransform();
		}
		else if( gameObject.name.Equals("left")|| gameObject.name.Equals("right"))
		{
			SetUIFixed();
		}
		else if(gameObject.name.Equals("EraseHintBg"))
		{
			SetEraseHintBgSizeAndTransform();
		}
		
	}
	/// <summary>
	/// Sizes the "left" and "right" side panels to fill the space outside a 640-wide centre column
	/// and places them against its edges.
	/// </summary>
	void SetUIFixed()
	{
		// Integer arithmetic: the product is divided as an int before it becomes a float. A
		// 1536x2048 screen gives 1136*1536/2048 = 852.
		float screenUiWidth =(1136 * Screen.width / Screen.height);
		if(gameObject.name.Equals("left"))
		{
			// With 852, each side gets (852-640)/2 = 106, and x = -(106+640)/2 = -373 puts its
			// inner edge at the centre column's left edge.
			gameObject.GetComponent<UIWidget>().width = Mathf.FloorToInt((screenUiWidth - 640)/2);
			gameObject.GetComponent<UIWidget>().height = _mainui_height;
			gameObject.transform.localPosition = new Vector3(-(gameObject.GetComponent<UIWidget>().width + _mainui_width)/2,0,0);
		}
		else
		{
			gameObject.GetComponent<UIWidget>().width = Mathf.FloorToInt((screenUiWidth - 640) / 2);
			gameObject.GetComponent<UIWidget>().height = _mainui_height;
			gameObject.transform.localPosition = new Vector3((gameObject.GetComponent<UIWidget>().width + _mainui_width)/2,0,0);
		}
	}
	/// <summary>
	/// Fills everything below the top bar and the type-button row: 1136-88-80 = 968 tall, centred
	/// at y = -84 so it spans -568 to 400, in the left half of a double-width parent.
	/// </summary>
	void SetModelChooseFullSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		
		gameObject.GetComponent<UIWidget>().height = _mainui_height-_mainui_top_height-_serieTypeBtnHeight;
		int MCZheight = gameObject.GetComponent<UIWidget>().height;
		
		if(gameObject.name.Equals("SeriesChooseZone"))
		{
			gameObject.transform.localPosition =  new Vector3(-_mainui_width/2, -(_mainui_top_height+_serieTypeBtnHeight)/2,0);
		}
	}
	/// <summary>
	/// Covers everything under the top bar: 1048 tall at y = -44, spanning -568 to 480.
	/// </summary>
	void SetSubmitBgSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		gameObject.GetComponent<UIWidget>().height = _mainui_height-_mainui_top_height;
		
		gameObject.transform.localPosition =  new Vector3(0, -_mainui_top_height/2,0);
	}
	
 	void SetTopBarBgSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		gameObject.GetComponent<UIWidget>().height =_mainui_top_height;
		
		// A y of (1136-88)/2 = 524 puts the bar's top edge at the layout's top edge, 568.
		gameObject.transform.localPosition =  new Vector3(0, (_mainui_height-_mainui_top_height)/2,0);
	}
	void SetCaptureBgSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		
		gameObject.GetComponent<UIWidget>().height = _mainui_but_height;
		
		// A y of (-1136+408)/2 = -364 puts the band's bottom edge at the layout's bottom, -568, so
		// it spans -568 to -160.
		gameObject.transform.localPosition =  new Vector3(0, (-_mainui_height+_mainui_but_height)/2,0);
	}
	/// <summary>
	/// Places a bar at the top or bottom of a parent as tall as the bottom band. With 408 and 80, y
	/// is +164 or -164, which leaves the bar flush with that edge.
	/// </summary>
	void SetNormalBarSizeAndTransform(bool top)
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		gameObject.GetComponent<UIWidget>().height = _normalbar_height;
		if(top)
		{
			gameObject.transform.localPosition =  new Vector3(0, (_mainui_but_height-_normalbar_height)/2,0);
		}
		else
		{
			gameObject.transform.localPosition =  new Vector3(0, (-_mainui_but_height+_normalbar_height)/2,0);
		}
	}
	
	void SetNormalCtrSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		
		gameObject.GetComponent<UIWidget>().height = _mainui_but_height;
		
		gameObject.transform.localPosition =  new Vector3(0, (-_mainui_height+_mainui_but_height)/2,0);
	}
	void SetNormalCtrBgSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		
		gameObject.GetComponent<UIWidget>().height = _mainui_but_height;
		
		// The whole band height below the origin, not half of it, unlike the other placements.
		gameObject.transform.localPosition =  new Vector3(0, -_mainui_but_height,0);
	}
	void SetGridMaskSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		
		gameObject.GetComponent<UIWidget>().height = _mainui_width;
		
		// The same result as (1136-640)/2-88 = 160, so the square spans -160 to 480. That fits
		// exactly between the top bar and the bottom band.
		gameObject.transform.localPosition =  new Vector3(0, (_mainui_height-_mainui_width)/2-_mainui_top_height,0);
	}
	void SetNormalMidSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		
		gameObject.GetComponent<UIWidget>().height = _normal_mid_height;
		
		// Centred in its parent, between the two bars of SetNormalBarSizeAndTransform.
		gameObject.transform.localPosition =  new Vector3(0, 0,0);
	}
	void SetLightCustomSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		
		gameObject.GetComponent<UIWidget>().height = _mainui_but_height;
		
		gameObject.transform.localPosition =  new Vector3(0, -_mainui_but_height,0);
	}
	/// <summary>
	/// The widget is twice the layout width, so its two halves can hold separate screens. The
	/// "ModelChoose" object is then moved a full layout height down, at y = -1136.
	/// </summary>
	void SetModelChooseSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width*2;
		gameObject.GetComponent<UIWidget>().height =  _mainui_height;
	 	
		if(gameObject.name.Equals("ModelChoose"))
		{
			gameObject.transform.localPosition =  new Vector3(_mainui_width/2, -_mainui_height,0);
		}
		else if(gameObject.name.Equals("MCZBg"))
		{
			gameObject.transform.localPosition =  new Vector3(0, 0,0);
		}
	}
	
	void SetModelChooseTopBarSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		gameObject.GetComponent<UIWidget>().height = _mainui_top_height;
		
		// A child at x = -320 or +320 sits over the left or right half of the double-width parent,
		// and y = 524 keeps it at the top.
		if(gameObject.name.Equals("SeriesChooseTop"))
		{
			gameObject.transform.localPosition =  new Vector3(-_mainui_width/2, (_mainui_height-_mainui_top_height)/2,0);
		}
		else if(gameObject.name.Equals("CharacteresChooseTop"))
		{
			gameObject.transform.localPosition =  new Vector3(_mainui_width/2, (_mainui_height-_mainui_top_height)/2,0);
		}
	}
	
	void SetModelChooseMiddleBarSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		gameObject.GetComponent<UIWidget>().height = _serieTypeBtnHeight;
		
		if(gameObject.name.Equals("SeriesTypeChooseMiddle"))
		{
			// 568-40-88 = 440 places the 80-tall row directly under the top bar, spanning 400 to
			// 480.
			gameObject.transform.localPosition =  new Vector3(-_mainui_width/2, _mainui_height/2 - _serieTypeBtnHeight/2 - _mainui_top_height,0);
		}
	}
	
	void SetModelChooseMidSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		// A quarter of the height, for example 1136/4 = 284, using integer division.
		gameObject.GetComponent<UIWidget>().height =  _mainui_height/4;
		
		if(gameObject.name.Equals("VipSerierChooseZone"))
		{
			// (1136-284)/2-88 = 338, so the zone spans 196 to 480, directly under the top bar.
			gameObject.transform.localPosition =  new Vector3(-_mainui_width/2, (_mainui_height-_mainui_height/4)/2-_mainui_top_height,0);
		}
		else if(gameObject.name.Equals("SerieInnerZone"))
		{
			gameObject.transform.localPosition =  new Vector3(_mainui_width/2, (_mainui_height-_mainui_height/4)/2-_mainui_top_height,0);
		}
	}
	
	void SetModelChooseButSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		
		// The rest below the quarter-height zone: 1136-284-88 = 764.
		gameObject.GetComponent<UIWidget>().height =  _mainui_height-_mainui_height/4-_mainui_top_height;
		int MCZheight = gameObject.GetComponent<UIWidget>().height;
		
		if(gameObject.name.Equals("SeriesChooseZone"))
		{
			gameObject.transform.localPosition =  new Vector3(-_mainui_width/2, -_mainui_top_height-MCZheight/2+_mainui_height/4,0);
		}
		else if(gameObject.name.Equals("CharacterChooseZone"))
		{
			// -88-382+284 = -186 gives a span of -568 to 196, meeting the quarter-height zone
			// above.
			gameObject.transform.localPosition =  new Vector3(_mainui_width/2, -_mainui_top_height-MCZheight/2+_mainui_height/4,0);
		}
	}
	/// <summary>
	/// The same square and placement as SetGridMaskSizeAndTransform.
	/// </summary>
	void SetEraseHintBgSizeAndTransform()
	{
		gameObject.GetComponent<UIWidget>().width = _mainui_width;
		gameObject.GetComponent<UIWidget>().height = _mainui_width;
		gameObject.transform.localPosition =  new Vector3(0, (_mainui_height-_mainui_width)/2-_mainui_top_height,0);
	}
	
}
