/*
 * Turns touches into moves, rotations and scaling of the Transform in optionObj, and adds
 * press-and-hold buttons, a copy and a delete action, and light controls. In the macOS editor, the
 * mouse button only picks and sends hints. In Update, one finger drags the object if the ray hit
 * it and otherwise rotates it around center. Two fingers either twist it around the camera's
 * forward axis or pinch-scale it. At the end of Update, the new state is compared with the
 * previous one to raise OnEventTouchStateChange. Each P* button method starts StartAdjustMode,
 * which nudges once, waits btnDelayTime and then sets a flag. LateUpdate applies that flag every
 * frame until the matching L* method clears it. LateUpdate also finds or creates the "center"
 * child that rotations pivot on.
 */
using UnityEngine;
using System.Collections;

public class EvenTouch : MonoBehaviour {
    /// <summary>
    /// currentEventState is what this Update's gesture produced. lastEventState holds the previous
    /// Update's value, and the two are compared to detect a change.
    /// </summary>
    private EventTouchState currentEventState = EventTouchState.none;
    private EventTouchState lastEventState = EventTouchState.none;
    public enum EventTouchState
    {
        none,
        rotate_x_sub,
        rotate_x_add,
        rotate_y_sub,
        rotate_y_add,
        rotate_z_sub,
        rotate_z_add,
        move,
        scaleLarge,
        scaleSmall
    }
    public delegate void EventTouchDelegate(EventTouchState _currentState, EventTouchState _lastState);
    /// <summary>
    /// Raised with (new state, previous state), and only in an Update where the state differs from
    /// the one before.
    /// </summary>
    public static event EventTouchDelegate OnEventTouchStateChange;
    //------------------------------------------------------
    public static event EventTouchDelegate OnTouchHint;
    //------------------------------------------------------
    public float distance = 0;
	public Transform optionObj = null;
    /// <summary>
    /// Holds the previous Update's selection, so that a new selection triggers OptionObjectChange.
    /// </summary>
    public Transform oldoptionObj = null;
    public Transform center;//记录通过物体中点旋转的枢纽
    /// <summary>
    /// oldPosition1 and oldPosition2 are the finger positions from the last two-finger step. Pinch
    /// scaling measures its change against them.
    /// </summary>
    Vector2 oldPosition,oldPosition1,oldPosition2;
    private float distanceX, distanceY;
    public bool canInputCtrl = true;
    bool isTouch = false;                   //是否处在单指移动和旋转状态
    bool isDoubleTouch = false;                  //是否处在双指缩放或旋转状态
    /// <summary>
    /// These first-frame flags mark the start of a one- or two-finger run, so baselines are
    /// captured once per run rather than every frame.
    /// </summary>
    bool IsFirstFrameOfTwoFingers = true;
    bool IsFirstFrameOfOneFinger = true;
    public GameObject MainLight;
    Rect cameraViewRect;
    bool IsFirstFrameOfTwoFingersScale = true;
    bool isRotating = false;                   //旋转标志
    bool isScaling = false;                    //缩放标志
    /// <summary>
    /// The selection's depth along the camera's forward axis, captured when a drag starts.
    /// ScreenToWorldPoint uses it so the finger maps onto the plane at the object's depth.
    /// </summary>
    float depthZ;
    /// <summary>
    /// The objects hit by rays under the first and second finger. rayTrans0 decides whether a
    /// one-finger drag moves or rotates.
    /// </summary>
    Transform rayTrans0, rayTrans1;
    bool isFirstFrameOfTwoFingersRotate = true;

    /// <summary>
    /// These hold flags are set by StartAdjustMode after the delay, cleared by the L* methods, and
    /// read every frame by LateUpdate.
    /// </summary>
    bool isRotateForward1 = false;
    bool isRotateBack1 = false;
    bool isRotateForward2 = false;
    bool isRotateBack2 = false;
    bool isRotateForward3 = false;
    bool isRotateBack3 = false;
    bool isMoveUp = false;
    bool isMoveDown = false;
    bool isMoveLeft = false;
    bool isMoveRight = false;
    bool isScaleAdd = false;
    bool isScaleSub = false;
    /// <summary>
    /// The selection's scale captured when it changes. Button scaling steps and the lower shrink
    /// limit are fractions of it.
    /// </summary>
    public Vector3 tempScaleOrigin = Vector3.one;
    /// <summary>
    /// The object position minus the finger's world point, so the grabbed point stays under the
    /// finger while dragging.
    /// </summary>
    Vector3 tempOffset = Vector3.zero;
    Vector3 worldTouchPos = Vector3.zero;
    Vector2 tempPosition = Vector2.zero;//用于计算下一帧单指触摸产生的位移量
    /// <summary>
    /// Start sets this to 720 / Screen.height. On a 1440-pixel-tall screen it is 0.5, so a 10-pixel
    /// swipe rotates 5 degrees.
    /// </summary>
    private float SpeedEffect = 1.0f;
    /// <summary>
    /// Seconds between a button's single nudge and the start of its continuous hold.
    /// </summary>
    private float btnDelayTime = 0.4f;
    /// <summary>
    /// The previous slider values for the light. The light turns by the change since the last call,
    /// multiplied by 100.
    /// </summary>
    float oldXValue = -1.3f;
    float oldYValue = -1.3f;
    /// <summary>
    /// Tolerance in world units added around the collider extents in GetPressRotationState.
    /// </summary>
    float touchAreaErrorValue = 0.1f;//存储物体旋转区域的误差值
	// Use this for initialization
	void Start () {
        SpeedEffect = 720.0f / Screen.height;
        distanceY = 0.0f;
        distanceX = 0.0f;
        distance = 0.0f;
        if (this.GetComponent<Rigidbody>() == true)
        {
            this.GetComponent<Rigidbody>().freezeRotation = true;
        }
        // Computed once. A single touch outside this rect cancels gesture handling.
        cameraViewRect = CaptureScreen.CaculateCameraViewRect();
        // Captures the baseline scale if optionObj was assigned before Start.
        OptionObjectChange();
	}

    /// <summary>
    /// 当被操作物体发生变化是调用初始化执行的函数的条用，以便于重新计算数据来符合当前选取物体。
    /// </summary>
    void OptionObjectChange()
    {
        if (optionObj != null)
        {
            tempScaleOrigin = optionObj.localScale;
        }
    }

    /// <summary>
    /// All gesture handling runs in Update, so each rendered frame's touches and deltas are read
    /// once.
    /// </summary>
    void Update()
    {
        // With no selection, or with input disabled, nothing below runs. The first-frame flags
        // then keep their old values until input resumes.
        if (optionObj == null) return;
        if (canInputCtrl == false) return;
        // Lifting all fingers resets the state to none, so the comparison at the end raises a
        // change event.
        if (Input.touchCount == 0 && currentEventState != EventTouchState.none)
        {
            currentEventState = EventTouchState.none;
        }
        // This editor branch only picks rayTrans0 and raises hints. The movement code below is
        // driven by the touch count alone.
        if(Application.platform == RuntimePlatform.OSXEditor)
        {
            // 单独为pc测试使用的功能
            if(Input.GetMouseButtonDown(0))
            {
                rayTrans0 = GetRayHitTransfrom(Input.mousePosition);
                if(rayTrans0 != null && rayTrans0.GetComponent<CCharacter>() != null)
                {
                    // 如果是人物，发送一个消息到外部 TouchACharacter，具体内容和下面一样
                    gameObject.SendMessage("TouchACharacter", rayTrans0.GetComponent<CCharacter>());
                    Debug.Log("send message");
                    if (OnTouchHint != null)
                    {
                        OnTouchHint(EventTouchState.move, EventTouchState.none);
                    }
                }
                else
                {
                    if (OnTouchHint != null)
                    {
                        OnTouchHint(EventTouchState.rotate_x_add, EventTouchState.none);
                    }
                }
            }
            if(Input.GetMouseButtonUp(0))
            {
                rayTrans0 = null;
				tempPosition = Vector2.zero;
				tempOffset = Vector3.zero;
                if (OnTouchHint != null)
                {
                    OnTouchHint(EventTouchState.none, EventTouchState.none);
                }
            }
        }
        //单指移动位置或者旋转目标物体
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            // A touch outside the camera view clears the state and skips all later handling this
            // step, including the two-finger code; the next two-finger gesture starts afresh.
            if (!cameraViewRect.Contains(touch.position))
            {
                currentEventState = EventTouchState.none;
                IsFirstFrameOfTwoFingers = true;
                if (OnTouchHint != null)
                {
                    OnTouchHint(EventTouchState.none, EventTouchState.none);
                }
                return;
            }
            // The first one-finger frame after a different finger count captures the drag offset.
            // It also clears the rotate and scale flags, so a drag after a pinch starts fresh.
            if (IsFirstFrameOfOneFinger == true)
            {
				tempPosition = touch.deltaPosition;
                if(optionObj != null){
                    // InverseTransformPoint's z is the distance in front of the camera. An object
                    // 5 units ahead gives depthZ 5, so the finger maps onto that plane.
                    depthZ = Camera.main.transform.InverseTransformPoint(optionObj.position).z;
					tempOffset = optionObj.position - Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, depthZ));
                    
                }
                IsFirstFrameOfOneFinger = false;
                rayTrans0 = null;
				rayTrans1 = null;
                isScaling = false;
                isRotating = false;
            }
            if(touch.phase == TouchPhase.Began)
            {
                // This pick decides the gesture: a hit on the selection drags it, while a miss or
                // any other hit rotates it.
                rayTrans0 = GetRayHitTransfrom(Input.mousePosition);
                if (rayTrans0 != null && rayTrans0.GetComponent<CCharacter>() != null)
                {
                    // 如果是人物，发送一个消息到外部 TouchACharacter，具体内容和下面一样
                    gameObject.SendMessage("TouchACharacter", rayTrans0.GetComponent<CCharacter>());
                    if (OnTouchHint != null)
                    {
                        OnTouchHint(EventTouchState.move, EventTouchState.none);
                    }
                }
                else
                {
                    if (OnTouchHint != null)
                    {
                        OnTouchHint(EventTouchState.rotate_x_add, EventTouchState.none);
                    }
                }
                tempPosition = touch.deltaPosition;
                if (optionObj != null)
                {
                    depthZ = Camera.main.transform.InverseTransformPoint(optionObj.position).z;
                    tempOffset = optionObj.position - Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, depthZ));
                }

            }
            if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                // Clearing the pick on release keeps a stale hit from steering the next Moved
                // phase.
                rayTrans0 = null;
				tempPosition = Vector2.zero;
				tempOffset = Vector3.zero;
                if (OnTouchHint != null)
                {
                    OnTouchHint(EventTouchState.none, EventTouchState.none);
                }
            }
            
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // While any rotation button is held, one-finger drags are ignored. This returns
                // before the two-finger and event code.
                if (isRotateForward1 || isRotateForward2 || isRotateForward3 || isRotateBack1 || isRotateBack2 || isRotateBack3) return;
                if (optionObj != null)
                {
                    // The object moves only when the ray hit the selection itself and this
                    // one-finger run has not already rotated or scaled it.
                    if (rayTrans0 != null && rayTrans0 == optionObj && isRotating == false && isScaling == false)
                    {
                        Vector3 curWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, depthZ));
                        optionObj.position = curWorldPos + tempOffset;
                        currentEventState = EventTouchState.move;
                    }
                    if (rayTrans0 == null || (rayTrans0 != null && rayTrans0 != optionObj))
                    {
                        // The larger delta axis picks the rotation. With a delta of (12, -3) and
                        // SpeedEffect 1, the object turns -12 degrees around the camera's up axis
                        // and the state is rotate_y_sub.
                        if (Mathf.Abs(touch.deltaPosition.x) > Mathf.Abs(touch.deltaPosition.y))
                        {
                            optionObj.RotateAround(center.position, Camera.main.transform.up, -touch.deltaPosition.x * SpeedEffect);
                            isRotating = true;
                            if (touch.deltaPosition.x > 0)
                            {
                                currentEventState = EventTouchState.rotate_y_sub;
                            }
                            else
                            {
                                currentEventState = EventTouchState.rotate_y_add;
                            }
                        }
                        else
                        {
                            // With a delta of (2, -8), the object turns -8 degrees around the
                            // camera's right axis and the state is rotate_x_sub.
                            optionObj.RotateAround(center.position, Camera.main.transform.right, touch.deltaPosition.y * SpeedEffect);
                            isRotating = true;
                            if (touch.deltaPosition.y > 0)
                            {
                                currentEventState = EventTouchState.rotate_x_add;
                            }
                            else
                            {
                                currentEventState = EventTouchState.rotate_x_sub;
                            }
                        }
                    }
                    else
                    {
                        isRotating = false;
                    }
                }
                isTouch = true;
            }
            else
            {
                isTouch = false;
            }
        }
        else
        {
            isTouch = false;
            IsFirstFrameOfOneFinger = true;
        }
        if  (optionObj == null) return;
        // A changed selection refreshes tempScaleOrigin before two-finger scaling uses the object.
        if (oldoptionObj != optionObj)
        {
            OptionObjectChange();
        }
        oldoptionObj = optionObj;
        if (Input.touchCount > 1)
        {
            // Two-finger handling only acts in frames where at least one finger moved.
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                //当双指连续移动时
                Vector2 touchPos1 = Input.GetTouch(0).position;
                Vector2 touchPos2 = Input.GetTouch(1).position;
                // At the start of a two-finger run, the positions are recorded and both fingers
                // are ray-picked. Both sub-gestures are also re-armed to take a baseline.
                if (IsFirstFrameOfTwoFingers == true)
                {
                    //如果是第一次记录。记下上一帧物体的状态。单指移动。双指移动
                    oldPosition1 = touchPos1;
                    oldPosition2 = touchPos2;
                    IsFirstFrameOfTwoFingers = false;
                    rayTrans0 = GetRayHitTransfrom(Input.touches[0].position);
                    rayTrans1 = GetRayHitTransfrom(Input.touches[1].position);
					isScaling = false;
					isRotating = false;
                    isFirstFrameOfTwoFingersRotate = true;
                    IsFirstFrameOfTwoFingersScale = true;
                }
                //每次双指的偏移量
				Vector2 touchDetalPos0Offset = Input.GetTouch(0).deltaPosition;
				Vector2 touchDetalPos1Offset = Input.GetTouch(1).deltaPosition;
                Vector2 fingerDir = touchPos1 - touchPos2;
                // Subtracting each finger's delta rebuilds last frame's finger-to-finger vector.
                // Fingers at (300, 200) and (100, 200) with deltas (0, 10) and (0, -10) give a
                // current vector of (200, 0) and a previous one of (200, -20).
                Vector2 lastFingerDir = (touchPos1 - touchDetalPos0Offset) - (touchPos2 - touchDetalPos1Offset);
                Vector3 fingerVec = new Vector3(fingerDir.x, fingerDir.y, 0);
                Vector3 lastFingerVec = new Vector3(lastFingerDir.x, lastFingerDir.y, 0);
                // The dot product of two unit vectors is the cosine of the angle turned this
                // frame. So Acos(dot) / deltaTime is the angular speed in radians per second.
                float dot = Vector3.Dot(fingerVec.normalized, lastFingerVec.normalized);
                float TouchCheckValue = 1;//作为测试Input.Touch，当值越高代表触摸后需要移动的值越大
                if (Application.platform == RuntimePlatform.Android)
                {
                    TouchCheckValue = 7;
                }
                else
                {
                    TouchCheckValue = 1;
                }
                // The gesture twists when the angular speed exceeds 1/7 rad/s on Android or 1
                // rad/s on iPhone. On any other platform the condition is false, so two fingers
                // always scale.
                if (((Mathf.Acos(dot) / Time.deltaTime) > (1f / TouchCheckValue) && Application.platform == RuntimePlatform.Android) || ((Mathf.Acos(dot) / Time.deltaTime) > 1f && Application.platform == RuntimePlatform.IPhonePlayer))
                {
                    
                    // Entering the twist re-arms the pinch baseline, so a later pinch does not
                    // measure against stale finger positions.
                    if (isFirstFrameOfTwoFingersRotate)
                    {
                        oldPosition1 = touchPos1;
                        oldPosition2 = touchPos2;
                        fingerVec = new Vector3(fingerDir.x, fingerDir.y, 0);
                        lastFingerVec = new Vector3(lastFingerDir.x, lastFingerDir.y, 0);
                        dot = Vector3.Dot(fingerVec.normalized, lastFingerVec.normalized);
                        isFirstFrameOfTwoFingersRotate = false;
                        IsFirstFrameOfTwoFingersScale = true;
                    }
                    isRotating = true;
                    
                    // Converts the turn to degrees. A dot of 0.9998 gives about 0.02 rad, or 1.15
                    // degrees. Android multiplies this by 6, giving about 6.9 degrees.
                    float angle = (Mathf.Acos(dot)) * Mathf.Rad2Deg;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        angle *= 6;//作为测试Input.Touch，当值越高代表触摸后需要移动的值越大
                    }

                    // A positive z in cross(current, last) means the fingers turned clockwise on
                    // screen. The object then turns by -angle around the camera's forward axis.
                    if (Vector3.Cross(fingerVec, lastFingerVec).z > 0)
                    {
                        optionObj.RotateAround(center.position, Camera.main.transform.forward, -angle);
                        currentEventState = EventTouchState.rotate_z_add;
                    }
                    else
                    {
                        optionObj.RotateAround(center.position, Camera.main.transform.forward, angle);
                        currentEventState = EventTouchState.rotate_z_sub;
                    }
                    
                }
                else
                {
                    // The first pinch frame sets the baseline to the current positions, so that
                    // frame scales by a factor of 1.
                    if (IsFirstFrameOfTwoFingersScale)
                    {
                        oldPosition1 = touchPos1;
                        oldPosition2 = touchPos2;
						IsFirstFrameOfTwoFingersScale = false;
                        isFirstFrameOfTwoFingersRotate = true;
                    }
                    isScaling = true;
                    //当前帧双指距离
                    float tempDistance = Vector2.Distance(touchPos1, touchPos2);
                    float lastDistance = Vector2.Distance(oldPosition1, oldPosition2);
                    // An offset of 0 leaves both the scale and the state unchanged.
                    float offset = tempDistance - lastDistance;
                    if (offset > 0)
                    {
                        currentEventState = EventTouchState.scaleLarge;
                        // The scale factor is 1 plus the change over the last span. Growing
                        // from 200 to 220 px multiplies the scale by 1.1.
                        optionObj.transform.localScale *= 1 + offset / lastDistance;
                    }
                    else if(offset < 0)
                    {
                        currentEventState = EventTouchState.scaleSmall;
                        optionObj.transform.localScale *= 1 + offset / lastDistance;
                    }
                    // isDoubleTouch is true only when both fingers moved since the last pinch
                    // step.
                    if (oldPosition1 != touchPos1 && oldPosition2 != touchPos2) { isDoubleTouch = true; }
                    else { isDoubleTouch = false; }
                    // The baseline advances every step, so scaling compounds frame by frame
                    // instead of being measured from the pinch start.
                    oldPosition1 = touchPos1;
                    oldPosition2 = touchPos2;
                }
            }
        }
        else
        {
            isDoubleTouch = false;
            // Any frame with fewer than two touches ends the run. The next two-finger frame then
            // takes a new baseline.
            IsFirstFrameOfTwoFingers = true;
        }
        if (lastEventState != currentEventState)
        {
            if (OnEventTouchStateChange != null)
            {
                OnEventTouchStateChange(currentEventState, lastEventState);
            }
        }
        lastEventState = currentEventState;
    }
    /// <summary>
    /// 获取射线点击到的物体，只返回选中物体的Transform组件
    /// </summary>
    /// <param name="screenPos"></param>
    /// <returns></returns>
    Transform GetRayHitTransfrom(Vector3 screenPos)
    {
        // Casts from the main camera through the screen point, up to 100 units. Returns the hit's
        // Transform, or null on a miss.
        Ray _ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit raycastHit;
        if (Physics.Raycast(_ray, out raycastHit,100)) //send a raycast to see where the player tapped
        {
            return raycastHit.transform;
        }
        return null;
    }

    /// <summary>
    /// Runs after Update and applies the held-button flags every frame. It also keeps center
    /// current for the rotation code.
    /// </summary>
    void LateUpdate()
    {
        if (canInputCtrl == false) return;
        if (Camera.main == null) return;
        if (optionObj == null) return;
        // Each held direction moves the object one seventieth of a unit along a camera axis per
        // frame. This is frame-rate dependent: at 60 fps it is about 0.86 units per second.
        Vector3 deltaPosUp = Camera.main.transform.TransformDirection(Vector3.up) / 70;
        Vector3 deltaPosDown = Camera.main.transform.TransformDirection(Vector3.down) / 70;
        Vector3 deltaPosRight = Camera.main.transform.TransformDirection(Vector3.right) / 70;
        Vector3 deltaPosLeft = Camera.main.transform.TransformDirection(Vector3.left) / 70;
        if (isMoveUp)
        {
            optionObj.position += deltaPosUp;
            
        }
        if (isMoveDown)
        {
            optionObj.position += deltaPosDown;
        }
        if (isMoveRight)
        {
            optionObj.position += deltaPosRight;
        }
        if (isMoveLeft)
        {
            optionObj.position += deltaPosLeft;
        }
        // Looks up a direct child named "center" every frame. If there is none, one is created at
        // the collider's bounds center with identity local rotation and unit scale. This needs a
        // Collider on the selection.
        center = optionObj.FindChild("center");
        if (center == null)
        {
            center = new GameObject("center").transform;
            center.parent = optionObj;
            center.position = optionObj.GetComponent<Collider>().bounds.center;
            center.localRotation = Quaternion.identity;
            center.localScale = Vector3.one;
        }
        
        // Held rotations run at 205 degrees per second, scaled by deltaTime unlike the moves. Set
        // 1 spins about the object's own Y axis. Sets 2 and 3 turn around center's right and
        // forward axes.
        if (isRotateForward1)
        {
            optionObj.Rotate(0, 205f * Time.deltaTime, 0, Space.Self);
        }
        if (isRotateBack1)
        {
            optionObj.Rotate(0, -205f * Time.deltaTime, 0, Space.Self);
        }
        if (isRotateForward2)
        {
            optionObj.RotateAround(center.position, center.right, -205f * Time.deltaTime);
        }
        if (isRotateBack2)
        {
            optionObj.RotateAround(center.position, center.right, 205 * Time.deltaTime);
        }
        if (isRotateForward3)
        {
            optionObj.RotateAround(center.position, center.forward, 205 * Time.deltaTime);
        }
        if (isRotateBack3)
        {
            optionObj.RotateAround(center.position, center.forward, -205f * Time.deltaTime);
        }
        // Held scaling adds 5% of the selection's original scale each frame. Shrinking stops at a
        // tenth of that scale, so it never reaches zero.
        if (isScaleAdd)
        {
            optionObj.localScale += tempScaleOrigin * 0.05f;
        }
        else if (isScaleSub && optionObj.localScale.x > tempScaleOrigin.x * 0.1f)
        {
            optionObj.localScale -= tempScaleOrigin * 0.05f;
        }
    }
    /// <summary>
    /// 按下按钮，Y轴向上旋转物体
    /// </summary>
    /// <param name="_btn"></param>
    public void PRotateForward1(GameObject _btn)
    {
        // Each press starts a new coroutine. Earlier coroutines are not stopped here.
        StartCoroutine(StartAdjustMode("PRotateF1", btnDelayTime));
    }
    /// <summary>
    /// 释放按钮后，Y轴旋转按钮物体停止
    /// </summary>
    /// <param name="_btn"></param>
    public void LRotateForward1(GameObject _btn)
    {
        // StopAllCoroutines cancels every pending StartAdjustMode on this component, including
        // other buttons still inside their delay. Only this button's flag is cleared.
        StopAllCoroutines();
        isRotateForward1 = false;
    }
    /// <summary>
    /// 按下按钮，以Y轴向下旋转物体
    /// </summary>
    /// <param name="_btn"></param>
    public void PRotateBack1(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PRotateB1",btnDelayTime));
    }
    /// <summary>
    /// 释放按钮后，Y轴旋转按钮物体停止
    /// </summary>
    /// <param name="_btn"></param>
    public void LRotateBack1(GameObject _btn)
    {
        StopAllCoroutines();
        isRotateBack1 = false;
    }
    /// <summary>
    /// 按下按钮，以X轴向下旋转物体
    /// </summary>
    /// <param name="_btn"></param>
    public void PRotateBack2(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PRotateB2",btnDelayTime));
    }
    /// <summary>
    /// 释放按钮后，X轴旋转按钮物体停止
    /// </summary>
    /// <param name="_btn"></param>
    public void LRotateBack2(GameObject _btn)
    {
        StopAllCoroutines();
        isRotateBack2 = false;
    }
    /// <summary>
    /// X轴向上旋转物体
    /// </summary>
    /// <param name="_btn"></param>
    public void PRotateForward2(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PRotateF2",btnDelayTime));
    }
    /// <summary>
    /// 释放按钮后，X轴旋转按钮物体停止
    /// </summary>
    /// <param name="_btn"></param>
    public void LRotateForward2(GameObject _btn)
    {
        StopAllCoroutines();
        isRotateForward2 = false;
    }
    /// <summary>
    /// Z轴向上旋转物体
    /// </summary>
    /// <param name="_btn"></param>
    public void PRotateForward3(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PRotateF3",btnDelayTime));
    }
    /// <summary>
    /// 释放按钮后，Z轴旋转按钮物体停止
    /// </summary>
    /// <param name="_btn"></param>
    public void LRotateForward3(GameObject _btn)
    {
        StopAllCoroutines();
        isRotateForward3 = false;
    }
    /// <summary>
    /// Z轴向上旋转物体
    /// </summary>
    /// <param name="_btn"></param>
    public void PRotateBack3(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PRotateB3",btnDelayTime));
    }
    /// <summary>
    /// 释放按钮后，Z轴旋转按钮物体停止
    /// </summary>
    /// <param name="_btn"></param>
    public void LRotateBack3(GameObject _btn)
    {
        StopAllCoroutines();
        isRotateBack3 = false;
    }

    
    /// <summary>
    /// Makes one immediate step, then waits and sets the hold flag. A step is 2 degrees, a
    /// seventieth of a unit, or 1% of the baseline scale. A release before the delay stops the
    /// coroutine before the flag is set, so a tap gives just the single step. An option that
    /// matches no branch does nothing.
    /// </summary>
    IEnumerator StartAdjustMode(string option,float time)
    {
        if (optionObj == null) yield break;
        if (option == "PRotateF1")
        {
            optionObj.Rotate(0, 2f, 0, Space.Self);
            yield return new WaitForSeconds(time);
            isRotateForward1 = true;
        }
        else if (option == "PRotateB1")
        {
            optionObj.Rotate(0, -2f, 0, Space.Self);
            yield return new WaitForSeconds(time);
            isRotateBack1 = true;
        }
        else if (option == "PRotateB2")
        {
            // Pivots on center, which LateUpdate keeps assigned.
            optionObj.RotateAround(center.position, center.right, 2);
            yield return new WaitForSeconds(time);
            isRotateBack2 = true;
        }
        else if (option == "PRotateF2")
        {
            optionObj.RotateAround(center.position, center.right, -2f);
            yield return new WaitForSeconds(time);
            isRotateForward2 = true;
        }
        else if (option == "PRotateF3")
        {
            optionObj.RotateAround(center.position, center.forward, 2f);
            yield return new WaitForSeconds(time);
            isRotateForward3 = true;
        }
        else if (option == "PRotateB3")
        {
            optionObj.RotateAround(center.position, center.forward, -2f);
            yield return new WaitForSeconds(time);
            isRotateBack3 = true;
        }
        else if (option == "PUp")
        {
            Vector3 deltaPosUp = Camera.main.transform.TransformDirection(Vector3.up) / 70;
            optionObj.position += deltaPosUp;
            yield return new WaitForSeconds(time);
            isMoveUp = true;

        }
        else if (option == "PDown")
        {
            Vector3 deltaPosDown = Camera.main.transform.TransformDirection(Vector3.down) / 70;
            optionObj.position += deltaPosDown;
            yield return new WaitForSeconds(time);
            isMoveDown = true;
        }
        else if (option == "PRight")
        {
            Vector3 deltaPosRight = Camera.main.transform.TransformDirection(Vector3.right) / 70;
            optionObj.position += deltaPosRight;
            yield return new WaitForSeconds(time);
            isMoveRight = true;
        }
        else if (option == "PLeft")
        {
            Vector3 deltaPosLeft = Camera.main.transform.TransformDirection(Vector3.left) / 70;
            optionObj.position += deltaPosLeft;
            yield return new WaitForSeconds(time);
            isMoveLeft = true;
        }
        else if (option == "PScaleAdd")
        {
            optionObj.localScale += tempScaleOrigin * 0.01f;
            yield return new WaitForSeconds(time);
            isScaleAdd = true;
        }
        else if (option == "PScaleSub")
        {
            // The single shrink step only happens while the x scale is above a tenth of the
            // baseline.
            if (optionObj.localScale.x > tempScaleOrigin.x * 0.1f) optionObj.localScale -= tempScaleOrigin * 0.01f;
            yield return new WaitForSeconds(time);
            isScaleSub = true;
        }
        yield break;
    }
    /// <summary>
    /// 按下按钮，向上移动物体
    /// </summary>
    /// <param name="btn"></param>
    public void PUp(GameObject btn)
    {
        StartCoroutine(StartAdjustMode("PUp", btnDelayTime));
    }
    /// <summary>
    /// 释放物体后，向上移动的物体停止
    /// </summary>
    /// <param name="btn"></param>
    public void LUp(GameObject btn)
    {
        StopAllCoroutines();
        isMoveUp = false;
    }
    /// <summary>
    /// 按下按钮，向下移动物体
    /// </summary>
    /// <param name="btn"></param>
    public void PDown(GameObject btn)
    {
        StartCoroutine(StartAdjustMode("PDown", btnDelayTime));
    }
    /// <summary>
    /// 释放物体后，向下移动的物体停止
    /// </summary>
    /// <param name="btn"></param>
    public void LDown(GameObject btn)
    {
        StopAllCoroutines();
        isMoveDown = false;
    }
    /// <summary>
    /// 按下按钮，向右移动物体
    /// </summary>
    /// <param name="btn"></param>
    public void PRight(GameObject btn)
    {
        StartCoroutine(StartAdjustMode("PRight", btnDelayTime));
    }
    /// <summary>
    /// 释放物体后，向右移动的物体停止
    /// </summary>
    /// <param name="btn"></param>
    public void LRight(GameObject btn)
    {
        StopAllCoroutines();
        isMoveRight = false;
    }
    /// <summary>
    /// 按下按钮，向左移动物体
    /// </summary>
    /// <param name="btn"></param>
    public void PLeft(GameObject btn)
    {
        StartCoroutine(StartAdjustMode("PLeft", btnDelayTime));
    }
    /// <summary>
    /// 释放物体后，向左移动的物体停止
    /// </summary>
    /// <param name="btn"></param>
    public void LLeft(GameObject btn)
    {
        StopAllCoroutines();
        isMoveLeft = false;
    }
    /// <summary>
    /// 按下按钮，物体放大
    /// </summary>
    /// <param name="_btn"></param>
    public void PScaleAdd(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PScaleAdd", btnDelayTime));
    }
    /// <summary>
    /// 释放物体后，物体放大停止
    /// </summary>
    /// <param name="_btn"></param>
    public void LScaleAdd(GameObject _btn)
    {
        StopAllCoroutines();
        isScaleAdd = false;
    }
    /// <summary>
    /// 按下按钮，物体缩小
    /// </summary>
    /// <param name="_btn"></param>
    public void PScaleSub(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PScaleSub", btnDelayTime));
    }
    /// <summary>
    /// 释放物体后，物体缩小停止
    /// </summary>
    /// <param name="_btn"></param>
    public void LScaleSub(GameObject _btn)
    {
        StopAllCoroutines();
        isScaleSub = false;
    }
    public void CopyObj()
    {
        // Clones the selection offset by (1, 1, 1) with the same rotation. The copy does not
        // become the selection.
        Transform go = Instantiate(optionObj, new Vector3(optionObj.position.x + 1, optionObj.position.y + 1, optionObj.position.z + 1), optionObj.rotation)as Transform ;
    }
    public void DeleteObj()
    {
        // Destroys the GameObject that owns the selection's Collider. Once Unity destroys it,
        // optionObj compares equal to null and Update stops early.
        Destroy(optionObj.GetComponent<Collider>().gameObject);
    }
    public void ChangeLightX()
    {
        // Rotates the light about its local X axis by the slider change times 100. A move from 0.2
        // to 0.5 turns it 30 degrees.
        float xValue = UIProgressBar.current.value;
        MainLight.transform.Rotate((xValue - oldXValue) * 100f, 0, 0, Space.Self);
        oldXValue = xValue;
    }
    public void ChangeLightY()
    {
        float yValue = UIProgressBar.current.value;
        MainLight.transform.Rotate(0, (yValue - oldYValue) * 100f, 0, Space.Self);
        oldYValue = yValue;
    }
    public void LightIntensity()
    {
        // Intensity is eight times the slider value, so 0.5 gives 4.
        MainLight.GetComponent<Light>().intensity = UIProgressBar.current.value * 8;
    }
    public void LightDaytime()
    {
        // The slider lowers only red. A value of 0 gives white, and 1 gives (0, 1, 1).
        MainLight.GetComponent<Light>().color = new Color(1 - UIProgressBar.current.value, 1, 1, 1);
    }
    /// <summary>
    /// Classifies a touch on a collider as a rotation direction. The touch is mapped to the world
    /// at the collider center's depth. Its distance from the center must lie between the smallest
    /// extent minus the tolerance and the largest extent plus it. Screen offsets are then compared
    /// with 20% of the screen width. On a 1000-pixel-wide screen that is 200 pixels, so a touch 50
    /// px to the side and 300 px above gives rotate_x_add. If both offsets fall below 200, or both
    /// above, the result is none.
    /// </summary>
    EventTouchState GetPressRotationState(Vector3 _touchPos, Collider _targetCollider)
    {
        Vector3 colliderScreenCoord = Camera.main.transform.InverseTransformPoint(_targetCollider.bounds.center);//将三维世界坐标转化为摄像机相对坐标的二维坐标
        worldTouchPos = Camera.main.ScreenToWorldPoint(new Vector3(_touchPos.x, _touchPos.y, colliderScreenCoord.z));//将屏幕坐标转化成，步云之中物体世界坐标比列的摄像机水平线到点击坐标的比例值
        float[] extents = new float[3] { _targetCollider.bounds.extents.x, _targetCollider.bounds.extents.y, _targetCollider.bounds.extents.z };
        float minExtents = Mathf.Min(extents);
        float maxExtents = Mathf.Max(extents);
        float touchDistance = Vector3.Distance(worldTouchPos , _targetCollider.bounds.center);
        if (touchDistance > minExtents - touchAreaErrorValue && touchDistance < maxExtents + touchAreaErrorValue)
        {
            float centerRegion = Screen.width * 0.2f;
            Vector3 colliderScreenPoint = Camera.main.WorldToScreenPoint(_targetCollider.bounds.center);
            float dx = Mathf.Abs(colliderScreenPoint.x - _touchPos.x);
            float dy = Mathf.Abs(colliderScreenPoint.y - _touchPos.y);
            if (dx < centerRegion && dy > centerRegion)
            {
                if (_touchPos.y > colliderScreenPoint.y)
                {
                    return EventTouchState.rotate_x_add;
                }
                else
                {
                    return EventTouchState.rotate_x_sub;
                }
            }
            else if (dy < centerRegion && dx > centerRegion)
            {
                if (_touchPos.x < colliderScreenPoint.x)
                {
                    return EventTouchState.rotate_y_add;
                }
                else
                {
                    return EventTouchState.rotate_y_sub;
                }
            }
            else
            {
                return EventTouchState.none;
            }
        }
        else
        {
            return EventTouchState.none;
        }
        
    }
}
