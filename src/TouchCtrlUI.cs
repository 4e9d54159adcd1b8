/*
 * Lets touch and mouse input move, rotate and resize the selected object. One finger, or the left
 * mouse button in the macOS editor, drags it at its current depth in front of relativeCam and
 * keeps the grab offset. Two fingers either rotate it around its forward axis or, for a UIWidget,
 * resize it. First-frame flags decide when stored finger positions and offsets are re-seeded.
 * OptionObjectChange must run whenever optionObj is replaced, so depth, offset and size match the
 * new object.
 */
using UnityEngine;

public class TouchCtrlUI : MonoBehaviour {
	static TouchCtrlUI _instance;
	public static TouchCtrlUI GetInstance
	{
		get{return _instance;}
	}

	public Camera relativeCam;

	private Vector2 oldPosition ;
	private Vector2 oldPosition1 ;
	private Vector2 oldPosition2 ;
	private bool isDoubleTouch ;
	private bool IsFirstFrameOfTwoFingers = true;	
	private bool IsFirstFrameOfOneFinger = true;
	private bool IsFirstFrameOfTwoFingersScale = true;
	private bool isFirstFrameOfTwoFingersRotate = true;
	private Rect cameraViewRect;

	private bool isRotating ;
	private bool isScaling;

	private float depthZ;// 拖动时的深度
	public Transform optionObj ;	// 操作对象
	public Transform oldoptionObj;
	public bool canInputCtrl=true;
	/// <summary>
	/// Float copy of the widget size; pinches change it, and it is floored into width and height.
	/// </summary>
	private float tempSize =200;// 控件的宽度（当为UIWidget类型）
	
	private Vector3 tempOffset=Vector3.zero;
	void Awake(){
		_instance = this;
	}
	float SpeedEffect=1;
	void Start()
	{
		SpeedEffect = 480/(float)Screen.height;
		if(GetComponent<Rigidbody>()){
			GetComponent<Rigidbody>().freezeRotation=true;
		}
		cameraViewRect = CaptureScreen.CaculateCameraViewRect();
		OptionObjectChange ();
	}
	
	public void OptionObjectChange()
	{
		if(optionObj==null)
			return;
		if(optionObj.GetComponent<UIWidget>())
			tempSize=optionObj.GetComponent<UIWidget>().width;
		
		// Depth is the object's z in camera space, so ScreenToWorldPoint at that depth keeps it on
		// its current plane, and the offset stops it jumping to the pointer.
		depthZ = relativeCam.transform.InverseTransformPoint(optionObj.position).z;
		tempOffset = optionObj.position-relativeCam.ScreenToWorldPoint(
			new Vector3(Input.mousePosition.x,Input.mousePosition.y,depthZ));
	}

	void Update ()
	{
		if(optionObj ==null)
			return;
		if(canInputCtrl==false)return;
		#region 单击选中后移动
		// Mouse dragging runs only in the macOS editor.
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			if(Input.GetMouseButtonDown(0) )
			{
				//深度不用改变，如果改则向上 向下 移动速度较快
				depthZ = relativeCam.transform.InverseTransformPoint(optionObj.position).z;
				tempOffset = optionObj.position-relativeCam.ScreenToWorldPoint(
					new Vector3(Input.mousePosition.x,Input.mousePosition.y,depthZ));
			}
			if(Input.GetMouseButtonUp(0))
			{
				tempOffset=Vector3.zero;
			}
			if(Input.GetMouseButton(0) )
			{
				Vector3 worldPos = relativeCam.ScreenToWorldPoint(
					new Vector3(Input.mousePosition.x,Input.mousePosition.y,depthZ));
				
				optionObj.position = worldPos+tempOffset;// 移动
			}
		}
		#endregion



		if(Input.touchCount==1)//一个手指滑动
		{
			Touch touchTemp= Input.GetTouch(0);
			// A single touch outside the camera rect is ignored, and the early return also skips
			// the selection-change check and the two-finger handling for this frame; the next
			// two-finger gesture starts afresh.
			if(cameraViewRect.Contains (touchTemp.position)==false)
			{
				IsFirstFrameOfTwoFingers = true;
				return;
			}
			// The offset is also set on the first one-finger frame, in case the finger came down
			// outside the camera rect and slid in.
			if(IsFirstFrameOfOneFinger)
			{
				if(optionObj!=null)
				{
					depthZ = relativeCam.transform.InverseTransformPoint(optionObj.position).z;
					tempOffset = optionObj.position-relativeCam.ScreenToWorldPoint(
						new Vector3(touchTemp.position.x,touchTemp.position.y,depthZ));
				}
				IsFirstFrameOfOneFinger = false;
				isScaling = false;
				isRotating = false;
			}
			if(touchTemp.phase == TouchPhase.Began )
			{
				depthZ = relativeCam.transform.InverseTransformPoint(optionObj.position).z;
				tempOffset = optionObj.position-relativeCam.ScreenToWorldPoint(
					new Vector3(touchTemp.position.x,touchTemp.position.y,depthZ));
			}
			if(touchTemp.phase == TouchPhase.Ended || touchTemp.phase == TouchPhase.Canceled)
			{
				tempOffset=Vector3.zero;
			}
			// The object follows only while the finger moves; a finger that stays still leaves it
			// in place.
			if(Input.GetTouch (0).phase == TouchPhase.Moved )
			{
				Vector3 worldPos = relativeCam.ScreenToWorldPoint(
					new Vector3(touchTemp.position.x,touchTemp.position.y,depthZ));
				optionObj.position = worldPos+tempOffset;// 移动
			}
		}
		else
		{
			IsFirstFrameOfOneFinger = true;
		}


		//选中新物体后重新计算操作
		if(oldoptionObj!=optionObj)
		{
			OptionObjectChange();
		}
		oldoptionObj = optionObj;



		if(Input.touchCount>1)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved ||
				Input.GetTouch(1).phase == TouchPhase.Moved)
			{
				Vector2 curPos1 = Input.GetTouch(0).position;
				Vector2 curPos2 = Input.GetTouch(1).position;


				if(IsFirstFrameOfTwoFingers)
				{
					oldPosition1 = curPos1;
					oldPosition2 = curPos2;
					IsFirstFrameOfTwoFingers = false;
					isScaling = false;
					isRotating = false;
					isFirstFrameOfTwoFingersRotate = true;
					IsFirstFrameOfTwoFingersScale = true;
				}
				
				Vector2 tempDeltaPosition1 = Input.GetTouch(0).deltaPosition;
				Vector2 tempDeltaPosition2 = Input.GetTouch(1).deltaPosition;
				
				//求屏幕的偏移方向
				Vector2 v =  curPos1 - curPos2;
				// _v is the vector between the fingers on the previous frame, found by subtracting
				// each touch's deltaPosition from its position.
				Vector2 _v =  curPos1-tempDeltaPosition1-(curPos2-tempDeltaPosition2);
				
				
				Vector3 From = new Vector3(v.x,v.y,0);
				Vector3 To = new Vector3(_v.x,_v.y,0);
				
				float dot = Vector3.Dot(From.normalized,To.normalized);
				
				float effectVale=1;//旋转缩放的特效值
				if( Application.platform == RuntimePlatform.Android )
					effectVale = 7;

				// Acos(dot)/deltaTime is how fast the finger pair turns, in radians per second.
				// Above 1/7 on Android, or 1 on iPhone, the gesture counts as rotation. At 60 fps
				// on iPhone that means turning more than about 0.017 rad in one frame. Other
				// platforms always take the scaling branch.
				if((Mathf.Acos(dot)/Time.deltaTime > 1/effectVale &&
				    Application.platform == RuntimePlatform.Android)
				   ||(Mathf.Acos(dot)/Time.deltaTime > 1.0f &&
				   Application.platform == RuntimePlatform.IPhonePlayer))
				{
					// Entering rotation re-arms the scale first-frame flag, so a later switch back
					// to scaling re-seeds the stored positions instead of comparing against stale
					// ones.
					if(isFirstFrameOfTwoFingersRotate)
					{
						oldPosition1 = curPos1;
						oldPosition2 = curPos2;
						From = new Vector3(v.x,v.y,0);
						To = new Vector3(_v.x,_v.y,0);
						dot = Vector3.Dot(From.normalized,To.normalized);
						isFirstFrameOfTwoFingersRotate = false;
						IsFirstFrameOfTwoFingersScale=true;
					}
					isRotating=true;
					//获取fromVector到toVector的旋转角度值
					float angle =Mathf.Acos(dot)*Mathf.Rad2Deg;
					// Android angles are multiplied by 4 on top of its lower threshold.
					if(Application.platform == RuntimePlatform.Android)
						angle*=4;
					// The sign of the cross product's z shows which way the finger pair turned,
					// and so chooses the rotation direction.
					if(Vector3.Cross(From,To).z>0)
						optionObj.RotateAround(optionObj.position, optionObj.forward, -angle);	// 旋转
					else
						optionObj.RotateAround(optionObj.position, optionObj.forward, angle);
				}
				else
				{
					if(IsFirstFrameOfTwoFingersScale)
					{
						oldPosition1 = curPos1;
						oldPosition2 = curPos2;
						IsFirstFrameOfTwoFingersScale=false;
						isFirstFrameOfTwoFingersRotate=true;
					}
					isScaling=true;
					//缩放比
					float curDis = Vector2.Distance(curPos1, curPos2);	// 两点距离
					// lastDis comes from the positions stored on the previous scaling frame, or
					// those seeded on entering this mode.
					float lastDis = Vector2.Distance(oldPosition1, oldPosition2);	// 两点距离
					// Positive means the fingers spread, negative means they pinched.
					float pinchAmount = curDis - lastDis;	// 距离变化差
					
					// 距离变小，缩小物体
					
					if(pinchAmount>0){
						if(optionObj.GetComponent<UIWidget>())// 控件或者多角星
						{
							// The size grows by the relative spread: from 200 with a 20-pixel
							// spread from a 100-pixel distance, 200*1.2 = 240. The float tempSize is
							// kept so flooring errors do not build up.
							tempSize *= 1+pinchAmount/lastDis;
							optionObj.GetComponent<UIWidget>().width = Mathf.FloorToInt(tempSize);
							optionObj.GetComponent<UIWidget>().height = Mathf.FloorToInt(tempSize);
						}
					}
					else if(pinchAmount<0)
					{
						if(optionObj.GetComponent<UIWidget>())
						{
							tempSize *= 1+pinchAmount/lastDis;
							optionObj.GetComponent<UIWidget>().width = Mathf.FloorToInt(tempSize);
							optionObj.GetComponent<UIWidget>().height = Mathf.FloorToInt(tempSize);
						}
					}
					
					
					// isDoubleTouch is true only when both fingers moved since the last scaling
					// frame.
					if(oldPosition1 != curPos1 && 
					   oldPosition2 != curPos2)
					{
						isDoubleTouch = true;
					}
					else
					{
						isDoubleTouch = false;
					}
					
					oldPosition1 = curPos1;
					oldPosition2 = curPos2;
				}
			}
		}
		else
		{
			// With fewer than two touches the gesture ends, so the next two-finger move re-seeds
			// positions and mode flags.
			isDoubleTouch = false;
			IsFirstFrameOfTwoFingers = true;
		}
		

	}

	/// <summary>
	/// Returns the transform of the first collider hit within 100 units along the ray through the
	/// screen point, or null.
	/// </summary>
	Transform GetRayHitTransfrom(Vector3 screenPos)//从屏幕射出的射线
	{
		Ray rayTemp = relativeCam.ScreenPointToRay(screenPos );
		RaycastHit hit;
		if(Physics.Raycast(rayTemp, out hit, 100.0f))
		{
			return hit.transform;
		}
		return null;
	}
}
