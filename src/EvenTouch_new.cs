/*
 * Drags, orbits, twists and pinch-scales the transform in optionObj from touch input, and moves,
 * rotates or scales it while UI buttons are held. Update reads the finger count each frame. One
 * finger drags the object at its current camera depth. Two fingers moving together orbit it about
 * center, and two fingers moving apart either twist it about the view axis or scale it by their
 * spread. The P* button handlers start StartAdjustMode, which nudges once and after a delay sets a
 * flag that LateUpdate applies every frame until the matching L* handler clears it. State
 * transitions are published through OnEventTouchStateChange, and OnTouchHint reports hint states
 * as gestures start and stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EvenTouch_new : MonoBehaviour
{
    
    /// <summary>
    /// Raised only at the end of Update, and only when currentEventState differs from the state
    /// recorded the frame before; it passes the new state, then the old one.
    /// </summary>
    public static event EventTouchDelegate OnEventTouchStateChange;
    /// <summary>
    /// Raised as gestures begin, continue or end; every call in this class passes none as the
    /// second argument.
    /// </summary>
    public static event EventTouchDelegate OnTouchHint;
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
    };
    public delegate void EventTouchDelegate(EventTouchState _currentState, EventTouchState _lastState);

    /// <summary>
    /// Written during a frame's gesture handling; lastEventState holds the previous frame's value
    /// so that transitions can be detected.
    /// </summary>
    private EventTouchState currentEventState;
    private EventTouchState lastEventState;
    /// <summary>
    /// When false, Update and LateUpdate both return at once, so gestures and held-button motion
    /// pause, but any button flags already set stay set.
    /// </summary>
    public bool canInputCtrl = true;

    public float distance;

    /// <summary>
    /// First-frame flags go back to true whenever the finger count changes, so the next frame of a
    /// gesture captures fresh baselines instead of reusing stale ones.
    /// </summary>
    private bool IsFirstFrameOfTwoFingers = true;
    private bool IsFirstFrameOfOneFinger = true;
    private bool IsFirstFrameOfTwoFingersScale = true;
    private bool isFirstFrameOfTwoFingersRotate = true;

    private float SpeedEffect = 1f;
    /// <summary>
    /// The scale optionObj had when it became the target; button scaling steps and the shrink floor
    /// are both fractions of it.
    /// </summary>
    public Vector3 tempScaleOrigin = Vector3.one;

    public Transform optionObj;
    /// <summary>
    /// Holds last frame's target, so that Update can detect a swapped optionObj and re-read its
    /// base scale.
    /// </summary>
    public Transform oldoptionObj;
    /// <summary>
    /// Pivot for orbit and twist rotations; LateUpdate reassigns it every frame to the target's
    /// child named center.
    /// </summary>
    public Transform center;
    private Vector2 oldPosition;
    /// <summary>
    /// Finger positions from the previous pinch frame; the next frame's scale factor compares the
    /// current spread against the spread between these two.
    /// </summary>
    private Vector2 oldPosition1;
    private Vector2 oldPosition2;
    /// <summary>
    /// World-space offset from the point under the finger to the object's position, so the object
    /// keeps its grab point under the finger instead of jumping to it.
    /// </summary>
    private Vector3 tempOffset = Vector3.zero;
    private Vector2 tempPosition = Vector2.zero;
    private bool isTouch;
    private bool isDoubleTouch;
    public GameObject MainLight;
    /// <summary>
    /// Seconds a button must be held after its single nudge before continuous motion starts.
    /// </summary>
    private float btnDelayTime = 0.4f;

    /// <summary>
    /// Last slider values seen by the light methods, so each call rotates the light only by the
    /// change since the previous call.
    /// </summary>
    private float oldXValue = -1.3f;
    private float oldYValue = -1.3f;

    private Rect cameraViewRect;

    private bool isRotating = false;
    private bool isScaling = false;
    private bool isRotatingXY = false;
    /// <summary>
    /// Camera-space depth of the object, captured when a drag starts; passing it to
    /// ScreenToWorldPoint keeps the dragged object at that same distance from the camera.
    /// </summary>
    private float depthZ;

    private Transform rayTrans0;
    private Transform rayTrans1;

    /// <summary>
    /// Held-button flags are set by StartAdjustMode after the delay, cleared by the L* handlers and
    /// applied by LateUpdate.
    /// </summary>
    private bool isRotateForward1;
    private bool isRotateBack1;
    private bool isRotateForward2;
    private bool isRotateBack2;
    private bool isRotateForward3;
    private bool isRotateBack3;
    private bool isMoveUp;
    private bool isMoveDown;
    private bool isMoveLeft;
    private bool isMoveRight;
    private bool isScaleAdd;
    private bool isScaleSub;

    /// <summary>
    /// Tolerance, in world units, on both edges of the ring test in GetPressRotationState.
    /// </summary>
    private float touchAreaErrorValue = 0.1f;

    private Vector3 worldTouchPos;
    // Use this for initialization
    void Start ()
    {
        // Degrees of orbit per pixel of finger motion, scaled to screen height: on a
        // 720-pixel-high screen it is 2, so a 10-pixel drag orbits 20 degrees.
        SpeedEffect = 1440f / Screen.height;
        distance = 0;
        // Freezing rotation keeps physics from turning the object while this script rotates it.
        if (GetComponent<Rigidbody>()) {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
        // One-finger touches outside this rectangle are ignored.
        cameraViewRect = CaptureScreen.CaculateCameraViewRect();
        // Captures the starting target's base scale before any button scaling runs.
        OptionObjectChange();
    }

    private void OptionObjectChange() {
        if (optionObj != null) {
            tempScaleOrigin = optionObj.localScale;
        }
    }

    void Update()
    {
        // Without a target there is nothing to move, so even the state bookkeeping at the end is
        // skipped.
        if (optionObj == null)
        {
            return;
        }
        if (!canInputCtrl)
        {
            return;
        }
        // Once all fingers lift, the state drops to none, and the transition is reported at the
        // end of this same frame.
        if (Input.touchCount == 0 && currentEventState != EventTouchState.none)
        {
            currentEventState = EventTouchState.none;
            if (OnTouchHint != null) {
                OnTouchHint(EventTouchState.none, EventTouchState.none);
            }
        }
        
        // In the macOS editor the mouse only picks characters and raises hints; it does not move
        // the object.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A ray up to 100 units that hits a CCharacter sends TouchACharacter to the
                // components on this GameObject.
                rayTrans0 = GetRayHitTransfrom(Input.mousePosition);
                if(rayTrans0 != null && rayTrans0.GetComponent<CCharacter>() != null) {
                    gameObject.SendMessage("TouchACharacter", rayTrans0.GetComponent<CCharacter>());
                    Debug.Log("send message");
                    if (OnTouchHint != null) {
                        OnTouchHint(EventTouchState.move, EventTouchState.none);
                    }
                } else {
                    if (OnTouchHint != null) {
                        OnTouchHint(EventTouchState.rotate_x_add, EventTouchState.none);
                    }
                }
            }
            if(Input.GetMouseButtonUp(0)) {
                rayTrans0 = null;
                tempPosition = Vector2.zero;
                tempOffset = Vector3.zero;
                if (OnTouchHint != null) {
                    OnTouchHint(EventTouchState.none, EventTouchState.none);
                }
            }
        }

        // With no fingers down, every baseline and mode flag is reset, so the next gesture starts
        // from scratch.
        if (Input.touchCount == 0)
        {
            isTouch = false;
            IsFirstFrameOfOneFinger = true;
            isFirstFrameOfTwoFingersRotate = true;
            IsFirstFrameOfTwoFingersScale = true;
            IsFirstFrameOfTwoFingers = true;
            oldPosition1 = Vector2.zero;
            oldPosition2 = Vector2.zero;
            isScaling = false;
            isRotating = false;
            isRotatingXY = false;
            tempPosition = Vector3.zero;
            tempOffset = Vector3.zero;
        }
        else if (Input.touchCount == 1)
        {
            // Arming the two-finger flags here means that a second finger added later captures new
            // baselines on its first frame.
            isFirstFrameOfTwoFingersRotate = true;
            IsFirstFrameOfTwoFingersScale = true;
            IsFirstFrameOfTwoFingers = true;
            Touch touch = Input.GetTouch(0);
                
            // Returning here also skips the state-change event at the end of Update for this
            // frame.
            if(!cameraViewRect.Contains(touch.position)) {
                currentEventState = EventTouchState.none;
                if (OnTouchHint != null) {
                    OnTouchHint(EventTouchState.none, EventTouchState.none);
                }
                return;
            }

            // The first one-finger frame records where the drag starts and the grab offset at the
            // object's current depth.
            if (IsFirstFrameOfOneFinger)
            {
                tempPosition = touch.position;
                if (optionObj != null) {
                    // 视线方向 物体坐标的 z
                    depthZ =  Camera.main.transform.InverseTransformPoint(optionObj.position).z;
                    tempOffset = optionObj.position - Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, depthZ));
                }
                IsFirstFrameOfOneFinger = false;
                rayTrans0 = null;
                isScaling = false;
                isRotating = false;
            }

            // A fresh press recomputes depth and offset, so a finger lifted and put down again
            // regrabs the object where it now is.
            if(touch.phase == TouchPhase.Began) {
                rayTrans0 = GetRayHitTransfrom(Input.mousePosition);
                if(rayTrans0 != null && rayTrans0.GetComponent<CCharacter>() != null) {
                    gameObject.SendMessage("TouchACharacter", rayTrans0.GetComponent<CCharacter>());
                }
                if (optionObj != null) {
                    // 视线方向 物体坐标的 z
                    depthZ =  Camera.main.transform.InverseTransformPoint(optionObj.position).z;
                    tempOffset = optionObj.position - Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, depthZ));
                }
                
            }

            // On release the grab data is cleared, so the next press cannot reuse the old offset.
            if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) {
                tempPosition = Vector2.zero;
                tempOffset = Vector3.zero;
                rayTrans0 = null;
                if (OnTouchHint != null) {
                    OnTouchHint(EventTouchState.none, EventTouchState.none);
                }
            }

            // While any rotation button is held, dragging is ignored and Update returns early;
            // held move buttons do not block dragging.
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (isRotateForward1 || isRotateForward2 || isRotateForward3 ||  isRotateBack1 || isRotateBack2 || isRotateBack3)
                {
                    return;
                }
                if (optionObj != null)
                {
		            // Example: grabbing the object 0.5 units right of its pivot gives a tempOffset
		            // of -0.5 on that axis, so the pivot stays 0.5 units left of the finger as it
		            // moves.
		            Vector3 tempTouchPosition= Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x,touch.position.y,depthZ));
                    
            		optionObj.position = tempTouchPosition + tempOffset;
                    currentEventState = EventTouchState.move;
            		if (OnTouchHint != null) {
                        OnTouchHint(EventTouchState.move, EventTouchState.none);
                    }
                }
                isTouch = true;
            }
            else {
                if (OnTouchHint != null) {
                    OnTouchHint(EventTouchState.none, EventTouchState.none);
                }
            	isTouch = false;
            }
        }
        else if (Input.touchCount > 1)
        {
            // Re-arming the one-finger flag makes a return to a single finger regrab with a fresh
            // offset.
            IsFirstFrameOfOneFinger = true;
            // Frames in which neither of the first two fingers moved change nothing.
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
        		Vector2 oneFingerPosition = Input.GetTouch(0).position;
        		Vector2 twoFingerPosition = Input.GetTouch(1).position;
        		// On the first moving two-finger frame, both baselines are captured and both
        		// sub-modes are re-armed.
        		if(IsFirstFrameOfTwoFingers) {
        			oldPosition1 = oneFingerPosition;
        			oldPosition2 = twoFingerPosition;
        			IsFirstFrameOfTwoFingers = false;
        			isScaling = false;
        			isRotating = false;
                    isRotatingXY = false;
        			isFirstFrameOfTwoFingersRotate = true;
   					IsFirstFrameOfTwoFingersScale = true;
        		}
        		Vector2 oneFingerDeltaPosition = Input.GetTouch(0).deltaPosition;
        		Vector2 twoFingerDeltaPosition = Input.GetTouch(1).deltaPosition;

        		// fingerVector runs from the second finger to the first now; preFingerVector
        		// rebuilds last frame's vector by subtracting each finger's delta.
        		Vector2 fingerVector = oneFingerPosition - twoFingerPosition;
        		Vector2 preFingerVector = oneFingerPosition - oneFingerDeltaPosition - (twoFingerPosition - twoFingerDeltaPosition);
        		Vector3 fingerVector3 = new Vector3(fingerVector.x, fingerVector.y, 0);
        		Vector3 preFingerVector3 = new Vector3(preFingerVector.x, preFingerVector.y, 0);
        		// twistCosine holds the cosine of the twist between frames, not degrees. Acos turns it
        		// into radians further down.
        		float twistCosine = Vector3.Dot(fingerVector3.normalized, preFingerVector3.normalized);
   			
        		// A dot product above 0.9 between the two unit deltas means the fingers travel
        		// within about 26 degrees of each other, which is read as an orbit.
        		if(Vector2.Dot(oneFingerDeltaPosition.normalized, twoFingerDeltaPosition.normalized) > 0.9f) {
                    if (OnTouchHint != null) {
                        OnTouchHint(EventTouchState.rotate_x_add, EventTouchState.none);
                    }
                    isRotatingXY = true;
        			// The first finger's dominant axis picks the orbit: a delta of (5, -2) orbits
        			// about the camera's up axis by -5 × SpeedEffect degrees and sets
        			// rotate_y_sub.
        			if(Mathf.Abs(oneFingerDeltaPosition.x) > Mathf.Abs(oneFingerDeltaPosition.y)) {
        				// horital
                        optionObj.RotateAround(center.position, Camera.main.transform.up, -oneFingerDeltaPosition.x * SpeedEffect);
                        if(oneFingerDeltaPosition.x > 0) {
                            currentEventState = EventTouchState.rotate_y_sub;
                        } else {
                            currentEventState = EventTouchState.rotate_y_add;
                        }
        			} else {
        				// vertical
                        optionObj.RotateAround(center.position, Camera.main.transform.right, oneFingerDeltaPosition.y * SpeedEffect);
                        if(oneFingerDeltaPosition.y > 0) {
                            currentEventState = EventTouchState.rotate_x_add;
                        } else {
                            currentEventState = EventTouchState.rotate_x_sub;
                        }
        			}
        		} else if(Vector2.Dot(oneFingerDeltaPosition.normalized, twoFingerDeltaPosition.normalized) < 0f) {
                    isRotatingXY = false;
                    if (OnTouchHint != null) {
                        OnTouchHint(EventTouchState.none, EventTouchState.none);
                    }
                    // Twisting only happens on Android and iPhone; on any other platform the
                    // condition below is false, so opposing motion always scales.
                    float tempRotateAngleSpeed = 1;
                    if(Application.platform == RuntimePlatform.Android) {
                        tempRotateAngleSpeed = 7;
                    }
                    // The angular speed is radians per second. At 60 fps, a 1 degree turn per
                    // frame gives about 1.05 rad/s, enough on iPhone (above 1), while Android
                    // needs only about 0.15 degree per frame to pass 1/7 rad/s.
                    if((Mathf.Acos(twistCosine) / Time.deltaTime  > 1f / tempRotateAngleSpeed && Application.platform == RuntimePlatform.Android)
                        || (Mathf.Acos(twistCosine) / Time.deltaTime > 1f && Application.platform == RuntimePlatform.IPhonePlayer)) {
                        // On the first twist frame the baselines are refreshed, and the scale flag
                        // is re-armed so that a later switch to pinching recaptures the spread.
                        if(isFirstFrameOfTwoFingersRotate) {
                            oldPosition1 = oneFingerPosition;
                            oldPosition2 = twoFingerPosition;
                            fingerVector3 = new Vector3(fingerVector.x, fingerVector.y, 0);
                            preFingerVector3 = new Vector3(preFingerVector.x, preFingerVector.y, 0);
                            twistCosine = Vector3.Dot(fingerVector3.normalized, preFingerVector3.normalized);
                            isFirstFrameOfTwoFingersRotate = false;
                            IsFirstFrameOfTwoFingersScale = true;
                        }
                        isRotating = true;
                        // Android quadruples the twist, so a 1 degree finger twist turns the
                        // object 4 degrees there.
                        float twistAngle = Mathf.Acos(twistCosine) * Mathf.Rad2Deg;
                        if(Application.platform == RuntimePlatform.Android) {
                            twistAngle *= 4;
                        }
                        // The sign of the cross product's z gives the twist direction; a positive
                        // z turns the object by a negative angle about the camera's forward axis.
                        if (Vector3.Cross(fingerVector3, preFingerVector3).z > 0) {
            				optionObj.RotateAround(center.position, Camera.main.transform.forward, -twistAngle);
                            currentEventState = EventTouchState.rotate_z_add;
            			} else {
            				optionObj.RotateAround(center.position, Camera.main.transform.forward, twistAngle);
                            currentEventState = EventTouchState.rotate_z_sub;
            			}
                    } else {
                        // Capturing the spread on the first pinch frame makes that frame's factor
                        // exactly 1, so the object does not jump.
                        if(IsFirstFrameOfTwoFingersScale) {
                            oldPosition1 = oneFingerPosition;
                            oldPosition2 = twoFingerPosition;
                            IsFirstFrameOfTwoFingersScale = false;
                            isFirstFrameOfTwoFingersRotate = true;
                        }
                        isScaling = true;
                        
                        isRotating = false;
                        // The change in pixel spread between the two fingers since the last pinch
                        // frame decides the direction and the size of the scale step.
                        float tempDistance = Vector2.Distance(oneFingerPosition, twoFingerPosition);
                        float tempOldDistance = Vector2.Distance(oldPosition1, oldPosition2);
                        float tempScale = tempDistance - tempOldDistance;
                        if (tempScale > 0) {
                            currentEventState = EventTouchState.scaleLarge;
                             // The factor is relative to the last spread. Going from 200 to 220
                             // pixels gives 1 + 20/200 = 1.1, and a pinch from 220 back to 200 gives
                             // 1 - 20/220, so the scale comes back to where it was.
                             optionObj.transform.localScale *= 1 + (tempScale / tempOldDistance);
                        }
                        else if (tempScale < 0) {
                            currentEventState = EventTouchState.scaleSmall;
                             optionObj.transform.localScale *= 1 + (tempScale / tempOldDistance);
                        }
                        // Set only when both fingers moved since the last pinch frame; a pinch
                        // with one finger held still clears it.
                        if(oldPosition1 != oneFingerPosition && oldPosition2 != twoFingerPosition) {
                        	isDoubleTouch = true;
                        } else {
                        	isDoubleTouch = false;
                        }
                        // The baseline advances every pinch frame, so each factor is relative to
                        // the previous frame, not to the start of the pinch.
                        oldPosition1 = oneFingerPosition;
                        oldPosition2 = twoFingerPosition;
                    }
                    
        		}
            }
        }
        
	    // The checks below run only for frames that got past all the early returns above.
	    if (optionObj == null)
	    {
		    return;
	    }

	    // A target swapped in by other code gets its own base scale before any button scaling uses
	    // it.
	    if (oldoptionObj != optionObj)
	    {
		    OptionObjectChange();
	    }
        oldoptionObj = optionObj;

        // Listeners hear about each transition once, not about every frame spent in the same
        // state.
        if(lastEventState != currentEventState) {
            if(OnEventTouchStateChange != null) {
                OnEventTouchStateChange(currentEventState, lastEventState);
            }
        }
        lastEventState = currentEventState;
    }
    /// <summary>
    /// Casts from the main camera through the given screen point, up to 100 units, and returns the
    /// transform of the collider hit, or null when nothing is hit.
    /// </summary>
    Transform GetRayHitTransfrom(Vector3 screenPos) {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit, 100)) {
            return hit.transform;
        }
        return null;
    }
    /// <summary>
    /// Runs after every Update, so held-button motion is added on top of that frame's touch
    /// gesture.
    /// </summary>
    void LateUpdate()
    {
        if (!canInputCtrl)
        {
            return;
        }
        if (Camera.main == null)
        {
            return;
        }
        if (optionObj == null)
        {
            return;
        }
	    // 按键操作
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

	    // An existing child named center is found each frame; if there is none, one is created at
	    // the centre of the target's collider bounds, which needs a Collider on optionObj.
	    center = optionObj.FindChild("center");
        if (center == null)
        {
            center = new GameObject("center").transform;
            center.parent = optionObj;
            center.position = optionObj.GetComponent<Collider>().bounds.center;
            center.localRotation = Quaternion.identity;
            center.localScale = Vector3.one;
        }
	    // Held rotation buttons turn at 205 degrees per second scaled by frame time, about 3.4
	    // degrees per frame at 60 fps.
	    if (isRotateForward1)
	    {
            optionObj.Rotate(0, 205 * Time.deltaTime, 0, Space.Self);
	    }
	    if (isRotateBack1)
	    {
            optionObj.Rotate(0, -205 * Time.deltaTime, 0, Space.Self);
	    }
	    if (isRotateForward2)
	    {
            optionObj.RotateAround(center.position, center.right, -205 * Time.deltaTime);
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
            optionObj.RotateAround(center.position, center.forward, -205 * Time.deltaTime);
	    }

	    // Growing takes priority when both scale buttons are held; each frame adds 5% of the base
	    // scale, so a base of 1 reaches 4 after 60 frames.
	    if (isScaleAdd)
	    {
            optionObj.localScale += tempScaleOrigin * 0.05f;
	    }
        else if (isScaleSub && optionObj.localScale.x > tempScaleOrigin.x * 0.1f)
	    {
            // Shrinking stops at a tenth of the base scale, so it never reaches zero.
            optionObj.localScale -= tempScaleOrigin * 0.05f;
	    }
    }

    #region 调整模式点击按钮执行

    /// <summary>
    /// Press handler: starts the delayed-hold coroutine. The matching L* release handler stops
    /// every coroutine on this component, so releasing before btnDelayTime elapses leaves only the
    /// single nudge.
    /// </summary>
    public void PRotateForward1(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PRotateF1", btnDelayTime));
    }

    public void LRotateForward1(GameObject _btn)
    {
        // StopAllCoroutines also cancels pending delays started by other buttons on this
        // component.
        StopAllCoroutines();
        isRotateForward1 = false;
    }

    public void PRotateBack1(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PRotateB1", btnDelayTime));
    }

    public void LRotateBack1(GameObject _btn)
    {
        StopAllCoroutines();
        isRotateBack1 = false;
    }

    public void PRotateBack2(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PRotateB2", btnDelayTime));
    }

    public void LRotateBack2(GameObject _btn)
    {
        StopAllCoroutines();
        isRotateBack2 = false;
    }

    public void PRotateForward2(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PRotateF2", btnDelayTime));
    }

    public void LRotateForward2(GameObject _btn)
    {
        StopAllCoroutines();
        isRotateForward2 = false;
    }
    public void PRotateForward3(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PRotateF3", btnDelayTime));
    }

    public void LRotateForward3(GameObject _btn)
    {
        StopAllCoroutines();
        isRotateForward3 = false;
    }

    public void PRotateBack3(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PRotateB3", btnDelayTime));
    }

    public void LRotateBack3(GameObject _btn)
    {
        StopAllCoroutines();
        isRotateBack3 = false;
    }


    /// <summary>
    /// Applies one immediate step (2 degrees, 1/70 of a unit, or 1% of the base scale), waits for
    /// the given time, then sets the flag that LateUpdate applies every frame; an unknown option
    /// string or a null target does nothing.
    /// </summary>
    IEnumerator StartAdjustMode(string option, float time)
    {
	    if (optionObj != null)
	    {
            if (option == "PRotateF1")
            {
                optionObj.Rotate(0, 2, 0, Space.Self);
                yield return new WaitForSeconds(time);
                isRotateForward1 = true;
            }
            else if (option == "PRotateB1")
            {
                optionObj.Rotate(0, -2, 0, Space.Self);
                yield return new WaitForSeconds(time);
                isRotateBack1 = true;
            }
            else if (option == "PRotateB2")
            {
                // Uses center as most recently set by LateUpdate, turning about the pivot's own
                // axes rather than the camera's.
                optionObj.RotateAround(center.position, center.right, 2);
                yield return new WaitForSeconds(time);
                isRotateBack2 = true;
            }
            else if (option == "PRotateF2")
            {
                optionObj.RotateAround(center.position, center.right, -2);
                yield return new WaitForSeconds(time);
                isRotateForward2 = true;
            }
            else if (option == "PRotateF3")
            {
                optionObj.RotateAround(center.position, center.forward, 2);
                 yield return new WaitForSeconds(time);
                isRotateForward3 = true;
            }
            else if (option == "PRotateB3")
            {
                optionObj.RotateAround(center.position, center.forward, -2);
                yield return new WaitForSeconds(time);
                isRotateBack3 = true;
            }
            else if (option == "PUp")
            {
                var deltaPosUp = Camera.main.transform.TransformDirection(Vector3.up) / 70;
                optionObj.position += deltaPosUp;
                yield return new WaitForSeconds(time);
                isMoveUp = true;
            }
            else if (option == "PDown")
            {
                var deltaPosDown = Camera.main.transform.TransformDirection(Vector3.down) / 70;
                optionObj.position += deltaPosDown;
                yield return new WaitForSeconds(time);
                isMoveDown = true;
            }
            else if (option == "PRight")
            {
                var deltaPosRight = Camera.main.transform.TransformDirection(Vector3.right) / 70;
                optionObj.position += deltaPosRight;
                yield return new WaitForSeconds(time);
                isMoveRight = true;
            }
            else if (option == "PLeft")
            {
                var deltaPosLeft = Camera.main.transform.TransformDirection(Vector3.left) / 70;
                optionObj.position += deltaPosLeft;
                yield return new WaitForSeconds(time);
                isMoveLeft = true;
            }
            else if (option == "PScaleAdd")
            {
                optionObj.localScale += tempScaleOrigin *0.01f;
                yield return new WaitForSeconds(time);
                isScaleAdd = true;
            }
            else if (option == "PScaleSub")
            {
                // Below the tenth-of-base floor the nudge is skipped, but the flag is still set
                // after the delay, and LateUpdate then enforces the same floor.
                if (optionObj.localScale.x > tempScaleOrigin.x * 0.1f) optionObj.localScale -= tempScaleOrigin*0.01f;
                yield return new WaitForSeconds(time);
                isScaleSub = true;
            }
	    }
    }

    #region 调整模式点击执行

    /// <summary>
    /// Movement buttons follow the same press and release pattern as the rotation buttons above.
    /// </summary>
    public void PUp(GameObject btn)
    {
        StartCoroutine(StartAdjustMode("PUp", btnDelayTime));
    }

    public void LUp(GameObject btn)
    {
        StopAllCoroutines();
        isMoveUp = false;
    }

    public void PDown(GameObject btn)
    {
        StartCoroutine(StartAdjustMode("PDown", btnDelayTime));
    }

    public void LDown(GameObject btn)
    {
        StopAllCoroutines();
        isMoveDown = false;
    }

    public void PRight(GameObject btn)
    {
        StartCoroutine(StartAdjustMode("PRight", btnDelayTime));
    }

    public void LRight(GameObject btn)
    {
        StopAllCoroutines();
        isMoveRight = false;
    }

    public void PLeft(GameObject btn)
    {
        StartCoroutine(StartAdjustMode("PLeft", btnDelayTime));
    }

    public void LLeft(GameObject btn)
    {
        StopAllCoroutines();
        isMoveLeft = false;
    }

    public void PScaleAdd(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PScaleAdd", btnDelayTime));
    }

    public void LScaleAdd(GameObject _btn)
    {
        StopAllCoroutines();
        isScaleAdd = false;
    }

    public void PScaleSub(GameObject _btn)
    {
        StartCoroutine(StartAdjustMode("PScaleSub", btnDelayTime));
    }

    public void LScaleSub(GameObject _btn)
    {
        StopAllCoroutines();
        isScaleSub = false;
    }
    #endregion
    #endregion

    #region copy 、delete  物體
    /// <summary>
    /// Clones the target one unit further along each world axis with the same rotation, placing the
    /// clone at the scene root; optionObj still refers to the original afterwards.
    /// </summary>
    public void CopyObj()
    {
	    Transform newTransform = (Instantiate(optionObj, new Vector3(optionObj.position.x + 1, optionObj.position.y + 1, optionObj.position.z + 1), optionObj.rotation) as Transform);
    }

    /// <summary>
    /// Destroys the GameObject that carries the target's Collider, so a Collider on optionObj is
    /// required; once it is gone, optionObj reads as null and both update methods return early.
    /// </summary>
    public void DeleteObj()
    {
        Destroy(optionObj.GetComponent<Collider>().gameObject);
    }
    #endregion


    #region  顏色  、光亮   效果調整
    /// <summary>
    /// Turns the light about its local x axis by 100 degrees per unit of slider change: from 0.2 to
    /// 0.5 it turns 30 degrees. Because of the -1.3 starting value, a first call at 0.5 turns it
    /// 180 degrees.
    /// </summary>
    public void ChangeLightX()
    {
      
        float value = UIProgressBar.current.value;
	    MainLight.transform.Rotate((value - oldXValue) * 100, 0, 0, Space.Self);
        oldXValue = value;

    }
    /// <summary>
    /// Same delta scheme as ChangeLightX, but about the light's local y axis.
    /// </summary>
    public void ChangeLightY()
    {
        float value = UIProgressBar.current.value;
	    MainLight.transform.Rotate(0, (value - oldYValue) * 100, 0, Space.Self);
        oldYValue = value;
    }
    public void LightIntensity()
    {
        // Light intensity follows the slider eight to one, so a slider at 0.5 gives 4.
        MainLight.GetComponent<Light>().intensity = UIProgressBar.current.value * 8;
    }
    public void LightDaytime()
    {
        // Only the red channel follows the slider: at 0 the light is white, and at 1 it is cyan.
        MainLight.GetComponent<Light>().color = new Color(1 - UIProgressBar.current.value,1,1);
    }

    #endregion

    /// <summary>
    /// Classifies a press near a collider's outline: the touch is projected to the depth of the
    /// bounds centre and must lie between the smallest extent minus 0.1 and the largest extent plus
    /// 0.1 from that centre.
    /// </summary>
    EventTouchState GetPressRotationState(Vector3 _touchPos, Collider _targetCollider) {
        float tempDepth = Camera.main.transform.InverseTransformPoint(_targetCollider.bounds.center).z;

        worldTouchPos = Camera.main.ScreenToWorldPoint(new Vector3(_touchPos.x, _touchPos.y, tempDepth));

        float[] tempBoundsScales = new float[]{_targetCollider.bounds.extents.x, _targetCollider.bounds.extents.y, _targetCollider.bounds.extents.z};
        float tempMinBoundScales = Mathf.Min(tempBoundsScales);
        float tempMaxBoundScales = Mathf.Max(tempBoundsScales);
        float tempDistToCenter = Vector3.Distance(worldTouchPos, _targetCollider.bounds.center);
        if(tempDistToCenter > tempMinBoundScales - touchAreaErrorValue && tempDistToCenter < tempMaxBoundScales+touchAreaErrorValue) {
            // The screen-space band is 20% of screen width. With a 1000-pixel width the band is
            // 200, so a touch 50 pixels right of and 300 pixels above the centre returns
            // rotate_x_add.
            float tempDistToContour = Screen.width * 0.2f;
            Vector3 tempCenterScreenPos = Camera.main.WorldToScreenPoint(_targetCollider.bounds.center);
            float tempDiffX = Mathf.Abs(tempCenterScreenPos.x - _touchPos.x);
            float tempDiffY = Mathf.Abs(tempCenterScreenPos.y - _touchPos.y);
            if(tempDiffX < tempDistToContour && tempDiffY > tempDistToContour) {
                if(_touchPos.y > tempCenterScreenPos.y) {
                    return EventTouchState.rotate_x_add;
                } else {
                    return EventTouchState.rotate_x_sub;
                }
            } else if(tempDiffY < tempDistToContour  && tempDiffX > tempDistToContour) {
                if(_touchPos.x < tempCenterScreenPos.x) {
                    return EventTouchState.rotate_y_add;
                } else {
                    return EventTouchState.rotate_y_sub;
                }
            } else {
                // Touches near both centre lines, or far from both, are not classified.
                return EventTouchState.none;
            }
        } else {
            return EventTouchState.none;
        }
    }
}
