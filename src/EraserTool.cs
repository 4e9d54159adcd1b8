/*
 * Erases or restores the alpha of a writable copy of a UITexture's image under a brush, and keeps
 * each finished stroke so the last one can be undone. Update reads the shared static mode. Move
 * turns on dragging and two-finger scaling, while Erase and Recovery in the Edit/Eraser UI state
 * pass input to WhenOpeartionModeEarse. That method tests the pointer against eraserRect, paints
 * through CheckPoint and records points with start, add and finish calls to OptionListAddItem.
 * ResetTexture must run before any painting has an effect, and OptionListSubItem undoes a stroke
 * by replaying it with the opposite mode.
 */
using UnityEngine;
using System.Collections.Generic;
public class EraserTool : MonoBehaviour
{
	public  enum BrushShape
	{
		Circle = 0,
		Square,
		Gradual,
	}
	public enum BrushSize
	{
		Tiniest = 0,
		Tiny,
		Normal,
		Larage,		
		Laragest,
	}
	/// <summary>
	/// One stroke: the brush shape, mode and size plus every screen point painted, in order. The
	/// struct is copied by value, but copies share the same _dots list, so a finished stroke must
	/// get its own list.
	/// </summary>
	public struct OneEraserOperation
	{
		public BrushShape _optionShape;
		public List<Vector3> _dots;
		public OpeartionMode _optionMode;
		public BrushSize _optionSize;
	}
	public enum OpeartionMode
	{
		None = 0,
		Erase,
		Recovery,
		Move,
	}
	//当前选项（笔刷形状，橡皮还是恢复，点的集合）
	public OneEraserOperation _currentOption;
	//保存过去执行的选项
	public List<OneEraserOperation> _optionList;
	//记录当前点的下标
	public int _optionListIndex;
	/// <summary>
	/// Assigned in Start, so GetInstance returns null until this component has started.
	/// </summary>
	private static EraserTool _eraserTool;
    public GameObject mainTexture;
    public UITexture uiTex;
    public Texture2D t;
    /// <summary>
    /// Built in Start from the capture area, widened by the aspect-derived scaleValue.
    /// </summary>
    public Rect eraserRect;//定义擦除的有效区域
	/// <summary>
	/// These are static and shared by every instance. Each recorded point takes their values at the
	/// moment it is added.
	/// </summary>
	public static BrushShape _brashShape = BrushShape.Circle;
	public static BrushSize _brushSize = BrushSize.Normal;
	public static OpeartionMode _opeartionMode = OpeartionMode.None;
	public static EraserTool GetInstance
	{
		get{return _eraserTool;}
	}
	//判断是否在大视图下显示
	public Camera _uiCamera;
	public UIPanel _biggerView;
	public Camera _biggerCam;
	/// <summary>
	/// Changes only when SetBigger actually acts, that is, in the Edit/Eraser state.
	/// </summary>
	bool isBiggerShow;
	/// <summary>
	/// Readable ARGB32 copy made by ResetTexture. CheckPoint writes its pixels.
	/// </summary>
	Texture2D tex;
	public bool mouseMode;//电脑端鼠标点击模式
	public List<Vector3> test = new List<Vector3>();
	Vector3 centerScreenPos;
	/// <summary>
	/// Pixel size of tex, set by ResetTexture. While it is still 0, CheckPoint's bounds test cannot
	/// pass, so nothing is painted and tex is never touched.
	/// </summary>
	int mWidth;
	int mHeight;
	public bool isTranslucent ;
	/// <summary>
	/// Brush indicator sprite that CheckSize resizes to match the chosen brush.
	/// </summary>
	public UISprite _brushTarget;
	void Start ()
	{
		_eraserTool = this;
		if(null!=mainTexture)
		{
			uiTex = GetComponentInChildren<UITexture>();
		}
		// Mouse input is used only in the macOS editor; every other platform reads touches.
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			mouseMode = true;
		}
		else
		{
			mouseMode = false;
		}
		isTranslucent = false;
		//求出当前区域的xy方向的比值，短边拉伸
		float scaleValue = ((1136f*Screen.width/Screen.height)-640)*0.5f;
		Rect captureArea = CaptureScreen.CaculateCameraViewRect();
		// Only the width is adjusted; the origin and height come straight from the capture area.
		eraserRect = new Rect(captureArea.x, captureArea.y, captureArea.width+scaleValue, captureArea.height);
		_currentOption = new OneEraserOperation();
		_currentOption._dots = new List<Vector3>();
		_optionList = new List<OneEraserOperation>();
		ResetEraserOptionList();
	}
	public void ResetEraserOptionList()
	{
		_optionList.Clear();
		_currentOption._dots.Clear();
		// -1 means there is nothing to undo. Each committed stroke raises the index and each undo
		// lowers it, so it stays equal to _optionList.Count - 1.
		_optionListIndex = -1;
	}
	//设置大图显示为true时窗口是打开的
	public void SetBigger(bool show)
	{
		// Outside the Edit/Eraser state this method does nothing, so the magnifier keeps whatever
		// state it already has.
		if(UIStateCtr.GetInstance._uiState==UIStateCtr.UIState.Edit&&
			UIStateCtr.GetInstance._uiSubState==UIStateCtr.UISubState.Eraser)
		{
			_biggerView.enabled = show;	
			_biggerCam.enabled = show;
			isBiggerShow = show;
		}
	}
	/// <summary>
	/// Runs every frame. Painting happens only for Erase or Recovery while the UI is in
	/// Edit/Eraser.
	/// </summary>
	void Update ()
	{
		//switch操作方式，操作模式就两个相应清除和恢复纹理
		switch(_opeartionMode)
		{
		case OpeartionMode.None:
			SetBigger(false);
			break;
		case OpeartionMode.Move:
			WhenOpeartionModeMove();
			SetBigger(false);
			break;
		default:
			if(UIStateCtr.GetInstance._uiState==UIStateCtr.UIState.Edit&&
				UIStateCtr.GetInstance._uiSubState==UIStateCtr.UISubState.Eraser)
			{
			    WhenOpeartionModeEarse();
			}	
			else
			{
				SetBigger(false);
			}
			break;
		}
		if(UIStateCtr.GetInstance._uiState!=UIStateCtr.UIState.Edit||
			UIStateCtr.GetInstance._uiSubState!=UIStateCtr.UISubState.Eraser)
		{
			SetBigger(false);
		}
		// On devices, the magnifier closes as soon as no finger is down or the first touch ends or
		// is cancelled.
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			if((isBiggerShow && Input.touchCount == 0)||
				(isBiggerShow && Input.touchCount > 0 && (Input.touches[0].phase == TouchPhase.Canceled || Input.touches[0].phase == TouchPhase.Ended)))
			{
				SetBigger(false);
			}
		}
	}
	public void WhenTranslucentChange(bool on)
	{
		isTranslucent = on;
		// Only the alpha changes, to 0.5, on the UITexture attached to this same object.
		if(on)
			GetComponent<UITexture>().color = new Color(1f, 1f, 1f, 0.5f);
		else
			GetComponent<UITexture>().color = new Color(1f, 1f, 1f, 1f);
	}
	//调试，打印操作列表
	public void ShowOptionList()
	{
		foreach(OneEraserOperation one in _optionList)
		{
			Debug.Log("*******");
			foreach(Vector3 v in one._dots)
			{
				Debug.Log("-->"+v);
			}
		}
	}
	public void WhenOpeartionModeMove()
	{
		// Moving and pinch scaling are switched on here and switched off again by
		// WhenOpeartionModeEarse.
		GetComponent<UIDragObject>().enabled = true;
		GetComponent<InputCtrl>().EnableTwoFingerScale = true;
	}
	//记录下这次操作，参数为是否为开始
	public void OptionListAddItem(bool addStart, bool addOver, Vector3 dot)
	{
		// A start call clears the previous stroke's points and then still falls through to the add
		// branch, so the first point is recorded.
		if(addStart)
		{
			_currentOption._dots.Clear();
		}
		//addover 将optionCurrnet添加到list中
		if(addOver)
		{
			// Finishing a stroke copies the current settings into a new record. A mode other than
			// Recovery or Erase leaves it at the default, None, which undo ignores.
			OneEraserOperation operation;
			operation = new OneEraserOperation();
			if(_currentOption._optionShape == BrushShape.Circle)
			{
				operation._optionShape = BrushShape.Circle;
			}
			else if(_currentOption._optionShape == BrushShape.Gradual)
			{
				operation._optionShape = BrushShape.Gradual;
			}
			else if(_currentOption._optionShape == BrushShape.Square)
			{
				operation._optionShape = BrushShape.Square;
			}
			if(_currentOption._optionMode == OpeartionMode.Recovery)
			{
				operation._optionMode = OpeartionMode.Recovery;
			}
			else if(_currentOption._optionMode == OpeartionMode.Erase)
			{
				operation._optionMode = OpeartionMode.Erase;
			}
			if(_currentOption._optionSize == BrushSize.Laragest)
			{
				operation._optionSize = BrushSize.Laragest;
			}
			else if(_currentOption._optionSize == BrushSize.Larage)
			{
				operation._optionSize = BrushSize.Larage;
			}
			else if(_currentOption._optionSize == BrushSize.Normal)
			{
				operation._optionSize = BrushSize.Normal;
			}
			else if(_currentOption._optionSize == BrushSize.Tiny)
			{
				operation._optionSize = BrushSize.Tiny;
			}
			else if(_currentOption._optionSize == BrushSize.Tiniest)
			{
				operation._optionSize = BrushSize.Tiniest;
			}
			// A fresh list is needed because the next start call clears _currentOption._dots,
			// which would otherwise empty the stored stroke.
			operation._dots = new List<Vector3>();
			foreach(Vector3 dot1 in _currentOption._dots)
			{
				operation._dots.Add(dot1);
			}
			_optionList.Add(operation);
			_optionListIndex ++;
			Debug.Log("dots count:"+_currentOption._dots.Count);
			Debug.Log("list count:"+_optionList.Count);
		}
		//記錄下操作
		else
		{
			// Adding a point also refreshes the shape, mode and size from the static settings, so
			// the last point's settings describe the whole stroke.
			_currentOption._optionShape = _brashShape;
			_currentOption._dots.Add(dot);
			_currentOption._optionMode = _opeartionMode;
			_currentOption._optionSize = _brushSize;
		}
	}
	public void OptionListSubItem()
	{
		// Undo applies only to the latest stroke. Every point is repainted with the opposite mode:
		// Erase becomes Recovery and Recovery becomes Erase.
		if(_optionListIndex>-1)
		{
			//获得最后一个元素的brushshape mode 点的集合
			OneEraserOperation last =  _optionList[_optionListIndex];
			Debug.Log(last._dots.Count);
			foreach(Vector3 pos in last._dots)
			{//遍历点的集合
				Debug.Log(pos);
				if(last._optionMode == OpeartionMode.Erase)
				{
					CheckPoint(pos, last._optionShape, OpeartionMode.Recovery, last._optionSize);
				}
				else if(last._optionMode == OpeartionMode.Recovery)
				{
					CheckPoint(pos, last._optionShape, OpeartionMode.Erase, last._optionSize);
				}
				//执行与这个option相反的类型操作
			}
			 // The stroke is dropped only after it has been replayed, and the index drops with it
			 // to keep pointing at the last entry.
			 _optionList.RemoveAt(_optionListIndex);
			_optionListIndex --;
			NoticeUICtr.GetInstance.ShowNotice(Localization.Get ("Notice_Undo_Complete"),1.5f);
			//从list移除
		}
	}
	//准备数据，开启状态
	public void WhenOpeartionModeEarse()
	{
		// Painting and dragging are mutually exclusive, so dragging and two-finger scaling are
		// turned off before input is read.
		GetComponent<UIDragObject>().enabled = false;
		GetComponent<InputCtrl>().EnableTwoFingerScale = false;
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			// The pointer must lie inside eraserRect; any position outside it closes the magnifier
			// instead.
			if(Input.mousePosition.x > eraserRect.x)
				{
				if(Input.mousePosition.x < eraserRect.width)
					{
					if(Input.mousePosition.y > eraserRect.y)
						{
						if(Input.mousePosition.y < eraserRect.y + eraserRect.height)
						{
							//点击按下不动
							if (Input.GetMouseButton(0))
							{
								//单帧的值
								CheckPoint(Input.mousePosition, _brashShape, _opeartionMode, _brushSize);
								SetBigger(true);
								OptionListAddItem(false, false, Input.mousePosition);
							}
							// GetMouseButton is also true in the press frame, so that frame paints
							// twice. This start call clears the point added just above and records
							// the press point once.
							if(Input.GetMouseButtonDown(0))
							{

								Debug.Log("GETMOUSEDOWN"); 
								Debug.Log(Input.mousePosition.x+"~~~"+Input.mousePosition.y);
							//单帧的值	
						CheckPoint(Input.mousePosition, _brashShape, _opeartionMode, _brushSize);
						SetBigger(true);
						//擦除纹理到list中并保存
						OptionListAddItem(true, false, Input.mousePosition);
							}
							// A release is committed here only when it happens inside the
							// rectangle.
							if(Input.GetMouseButtonUp(0))
							{
								Debug.Log("GETMOUSEUP");
								SetBigger(false);
								OptionListAddItem(false, true, Vector3.zero);
							}
						}
						else{
							SetBigger(false);
						}
					}
						else{
							SetBigger(false);
						}
					}
						else{
							SetBigger(false);
						}
					}
						else{
							SetBigger(false);
						}
		}
		else if(Input.touchCount == 1)
		{
			// Single-finger touch path: Began starts a stroke, Moved paints and adds points, and
			// Ended or Cancelled commits it.
			if(Input.GetTouch(0).position.x > eraserRect.x)
				{
				if(Input.mousePosition.x < eraserRect.width)
					{
					if(Input.mousePosition.y > eraserRect.y)
						{
						if(Input.mousePosition.y < eraserRect.y + eraserRect.height)
						{
							if(Input.GetTouch(0).phase == TouchPhase.Moved)
							{
								SetBigger(true);
								CheckPoint(Input.GetTouch(0).position, _brashShape, _opeartionMode, _brushSize);
						        //擦除纹理到list中并保存
						        OptionListAddItem(false, false, Input.GetTouch(0).position);
							}
							else if(Input.GetTouch(0).phase == TouchPhase.Began)
							{
						     	// The touch that starts a stroke is painted once more only if it
						     	// passes the nested bounds tests.
						     	SetBigger(true);
						     	if(Input.mousePosition.x > eraserRect.x)
						     		{
						     		if(Input.mousePosition.x < eraserRect.width)
						     			{
						     			if(Input.mousePosition.y > eraserRect.y)
						     				{
						     				if(Input.mousePosition.y < eraserRect.y + eraserRect.height)
						     					{
						     					//点在擦拭范围内
						     						CheckPoint(Input.GetTouch(0).position, _brashShape, _opeartionMode, _brushSize);
						     					}
						     				}
						     			}
						     		}
						        OptionListAddItem(true, false, Input.GetTouch(0).position);
							}
							else if(Input.GetTouch(0).phase == TouchPhase.Ended)
							{
						     	// Ending a touch commits the stroke; the position passed here is
						     	// not stored.
						     	SetBigger(false);
						        OptionListAddItem(false, true, Input.GetTouch(0).position);
							}
							else if(Input.GetTouch(0).phase == TouchPhase.Canceled)
							{
						     	SetBigger(false);
						        OptionListAddItem(false, true, Input.GetTouch(0).position);
							}
						}
						else{
							SetBigger(false);
						}
					}
						else{
							SetBigger(false);
						}
					}
						else{
							SetBigger(false);
						}
					}
						else{
							SetBigger(false);
						}
		}
	}
	/// <summary>
	/// Returns the brush radius in texture pixels, 10/20/30/40/50 from Tiniest to Laragest, and
	/// sizes the indicator sprite to match. A size with no matching case returns 0, so CheckPoint's
	/// loops run zero times.
	/// </summary>
	private int CheckSize (BrushSize size)
	{
		// A 1080x1920 screen gets a smaller indicator, for example 35 instead of 70 for Normal,
		// with the same radius.
		if(Screen.width == 1080 && Screen.height == 1920){
			if(size == BrushSize.Laragest)
			{
				_brushTarget.width = 60;
				_brushTarget.height = 60;
				return 50;
			}
			else if(size == BrushSize.Larage)
			{
				_brushTarget.width = 45;
				_brushTarget.height = 45;
				return 40;
			}
			else if(size == BrushSize.Normal)
			{
				_brushTarget.width = 35;
				_brushTarget.height = 35;
				return 30;
			}
			else if(size == BrushSize.Tiny)
			{
				_brushTarget.width = 25;
				_brushTarget.height = 25;
				return 20;
			}
			else if(size == BrushSize.Tiniest)
			{
				_brushTarget.width = 15;
				_brushTarget.height = 15;
				return 10;
			}
		}
			else{
				if(size == BrushSize.Laragest)
			{
				_brushTarget.width = 110;
				_brushTarget.height = 110;
				return 50;
			}
			else if(size == BrushSize.Larage)
			{
				_brushTarget.width = 90;
				_brushTarget.height = 90;
				return 40;
			}
			else if(size == BrushSize.Normal)
			{
				_brushTarget.width = 70;
				_brushTarget.height = 70;
				return 30;
			}
			else if(size == BrushSize.Tiny)
			{
				_brushTarget.width = 50;
				_brushTarget.height = 50;
				return 20;
			}
			else if(size == BrushSize.Tiniest)
			{
				_brushTarget.width = 30;
				_brushTarget.height = 30;
				return 10;
			}
			}
		return 0;
	}
	//拿到整个屏幕的鼠标点击位置，计算得出和checkrect的相对位置;
	bool CheckPoint(Vector3 pScreenPos, BrushShape shape, OpeartionMode opeartion, BrushSize size)
	{
		// z is forced to 0 before ScreenToWorldPoint, so the depth of the passed vector plays no
		// part.
		pScreenPos.z = 0;
		int brushRadius = CheckSize(size);
		Vector3 worldPoint = _uiCamera.ScreenToWorldPoint(pScreenPos);
		Vector3 localPos = uiTex.gameObject.transform.InverseTransformPoint (worldPoint);
		// Converts local units to texture pixels by Screen.height/1136. For example, on a
		// 1920-high screen a local x of 100 becomes about 169.
		localPos = new Vector3 (localPos.x*Screen.height/1136f, localPos.y*Screen.height/1136f, localPos.z);
		// Local coordinates are centred on the texture, so a valid point must lie strictly within
		// half the width and half the height of the centre.
		if (localPos.x > -mWidth / 2 && localPos.x < mWidth / 2)
		{
			if (localPos.y > -mHeight / 2 && localPos.y < mHeight / 2)
			{
				
				// Scans a 2r by 2r square of pixels around the point. For r = 30 at x = 10, i runs
				// from -20 to 39.
				for (int i = (int)localPos.x - brushRadius; i < (int)localPos.x + brushRadius; i++)
				{
					
					for (int j = (int)localPos.y - brushRadius; j < (int)localPos.y + brushRadius; j++)
					{
						//判断当前的范围点是在擦除圆里，还是擦除方形里
						if (shape != BrushShape.Square && Mathf.Pow(i - localPos.x, 2) + Mathf.Pow(j - localPos.y, 2) > Mathf.Pow(brushRadius, 2))
						{
							// Circle and Gradual skip any pixel farther than r from the centre;
							// Square keeps the whole box.
							continue;
						}
						//判断当前点有没有越过边界
						if (i < -mWidth / 2 || i >= mWidth - mWidth / 2 || j < -mHeight / 2 || j >= mHeight - mHeight / 2)
						{
							// Pixels beyond the texture edge are skipped. For an odd width of 5
							// the valid range is -2 to 2, because 5 - 5/2 = 3 is exclusive.
							continue;
						}
						// Adding half the size shifts centred coordinates to texture indices; with
						// a width of 5, i = -2 maps to index 0.
						Color pixel = tex.GetPixel(i + mWidth / 2, j + mHeight / 2);
						//恢复擦除操作
						if (opeartion == OpeartionMode.Recovery)
						{
							// Recovery restores full opacity whatever shape was used.
							pixel.a = 1;
						}
						else if (opeartion == OpeartionMode.Erase)
						{
							if (shape == BrushShape.Gradual)
							{
								//尝试做渐变实验
								Vector2 point1 = new Vector2(localPos.x, localPos.y);
								Vector2 point2 = new Vector2(i, j);
								float dis = (point1 - point2).magnitude;
								// Alpha grows with distance as dis*0.03: 0 at the centre and 0.9
								// at 30 pixels. Min means it only ever lowers alpha, so repeated
								// passes never restore pixels.
								pixel.a = Mathf.Min(dis * 0.03f, pixel.a);

							}
							else
							{
								//一般的橡皮
								pixel.a = 0;
							}
						}
						tex.SetPixel(i + mWidth / 2, j + mHeight / 2, pixel);
					}
				}
				// Apply uploads the texture once per call, after all pixels are written, rather
				// than once per pixel.
				tex.Apply();
				// True means the point was inside the texture, even if no pixel changed.
				return true;
			}
		}
		return false;
	}
	public void ResetTexture ()
	{
		//首次创建，先获取并纪录下原始从资源中获取纹理纪录下来，再转换读写模式
		t = (uiTex.mainTexture as Texture2D);
		mWidth = t.width;
		mHeight = t.height;
		// A new ARGB32 texture without mipmaps holds the copied pixels. The UITexture then shows
		// this copy, leaving the asset itself unchanged.
		tex = new Texture2D(mWidth, mHeight, TextureFormat.ARGB32, false);
		tex.SetPixels32(t.GetPixels32());
		tex.Apply();
		uiTex.mainTexture = tex;
	}
}
