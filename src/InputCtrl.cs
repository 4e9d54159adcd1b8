/*
 * Lets touch gestures move, spin and scale Target relative to relativeCamera each frame. One
 * finger drags Target in the camera's x-y plane at a speed scaled to its depth, so a drag tracks
 * the finger similarly near and far. With two fingers, Update decides each frame between rotating
 * about world z and scaling uniformly, from how fast the line between the fingers turns. Pinch
 * direction comes from isEnlarge, which compares against positions stored from the previous
 * two-finger frame. On Android the rates are multiplied by 7.
 */
using UnityEngine;

public class InputCtrl : MonoBehaviour {

    public Transform Target;
    public bool EnableTwoFingerRotate = true;//双指旋转功能
    public bool EnableOneFingerMove = true;//单指移动功能
    public bool EnableTwoFingerScale = true;//双指缩放功能
    public float scaleMax = 50f;
    public float scaleMin = 1f;
    public Camera relativeCamera;
    private Vector2 oldPosition1;
    private Vector2 oldPosition2;
	
    /// <summary>
    /// Recomputed in every Update from Target's depth, so this starting value is replaced before
    /// use.
    /// </summary>
    private float moveSpeed = 0.05f;//移动速度，与屏幕大小有关
    private float xyRatio = 1f;//屏幕长宽比
    
    private float xLimit;//十字坐标系长边长度

    private float yLimit;//十字坐标系短边长度
	
    private Vector3 relativePosition;//相对摄像机的位置

	private float cameraAngle;//摄像机角度

    private float lowSpeed =1f;//低系数
    private float hightSpeed = 3f;//高系数
	private float currentSpeed = 1f;//当前系数
	private float angle;
	private bool bIsRotating = false;

	// Use this for initialization
	void OnEnable () {
	    Initial();
	}
	//初始化变量


    private void Initial()
    {
        if (relativeCamera == null)
        {
            relativeCamera = Camera.main;
        }
        // cameraAngle is half the vertical field of view in radians; xyRatio widens it for the
        // horizontal limit.
        xyRatio = Screen.width * 1f / Screen.height;
        cameraAngle = Mathf.Deg2Rad * 0.5f * relativeCamera.fieldOfView;
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }
    void Update()
    {
		float _speedK = 1.0f;
		if(Application.platform == RuntimePlatform.Android)
		{
			// Makes Android rates seven times higher and cuts Android's rotation threshold to 1/7
			// radian per second.
			_speedK = 7.0f;
		}
	
        #region check contain
        if (Target == null)
        {
            return;
        }
        #endregion

        // Working in camera space lets a drag change x and y while Target's depth z stays fixed.
        relativePosition = relativeCamera.transform.InverseTransformPoint(Target.position);
        // Example: z = 10 and a 60 degree field of view give yLimit 5.77. On a 1136x640 screen
        // xyRatio is 1.775, so xLimit is about 13.4 and moveSpeed about 0.47.
        yLimit = relativePosition.z * Mathf.Tan(cameraAngle);
        xLimit = relativePosition.z * Mathf.Tan(cameraAngle * xyRatio);
        moveSpeed = 40 * xLimit / Screen.width;

        if (Input.touchCount == 1)//单点拖拽
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (!EnableOneFingerMove)
                {
                    return;
                }
                // At that speed, a 10 pixel move over a 0.016 second frame shifts Target about
                // 0.075 units.
                float tempXMove = Input.GetTouch(0).deltaPosition.x * Time.deltaTime * moveSpeed * _speedK;
                float tempYMove = Input.GetTouch(0).deltaPosition.y * Time.deltaTime * moveSpeed * _speedK;

                Vector3 tempMove = new Vector3(tempXMove * (float)touchAffectX, tempYMove * (float)touchAffectY, 0);
                relativePosition += tempMove;

                Target.position = relativeCamera.transform.TransformPoint(relativePosition);
            }
        }
        if (Input.touchCount > 1)//双指操作
        {
            // A second finger coming down starts a new pinch from where both fingers are now.
            if (Input.GetTouch(1).phase == TouchPhase.Began) { oldPosition1 = Input.GetTouch(0).position; oldPosition2 = Input.GetTouch(1).position; }
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                Vector2 tempPosition1 = Input.GetTouch(0).position;
                Vector2 tempPosition2 = Input.GetTouch(1).position;
                Vector2 tempDeltaPosition1 = Input.GetTouch(0).deltaPosition;
                Vector2 tempDeltaPosition2 = Input.GetTouch(1).deltaPosition;
                Vector2 deltaCheck = (tempPosition1 - tempPosition2);
                Vector2 lastCheck = (tempPosition1 - tempDeltaPosition1) - (tempPosition2 - tempDeltaPosition2);
                Vector3 deltaCheck3 = new Vector3(deltaCheck.x, deltaCheck.y, 0);
                Vector3 lastCheck3 = new Vector3(lastCheck.x, lastCheck.y, 0);
                float dot = Vector3.Dot(deltaCheck3.normalized, lastCheck3.normalized);
                Debug.Log(Vector3.Dot(deltaCheck3.normalized, lastCheck3.normalized).ToString());

                // On Android this is a rotation when the finger line turns faster than 1/7 radian
                // per second; on iPhone, when the cosine drops below 0.998, about 3.6 degrees per
                // frame. On any other platform neither test holds, so two fingers always scale.
                if ((Mathf.Acos(dot) / Time.deltaTime > 1/_speedK && Application.platform == RuntimePlatform.Android) || (Vector3.Dot(deltaCheck3.normalized, lastCheck3.normalized) < 0.998f && Application.platform == RuntimePlatform.IPhonePlayer))//旋转操作
                {
                    if (!EnableTwoFingerRotate)
                    {
                        return;
                    }
                    // The sign of the cross product's z gives the turn direction, and Target spins
                    // 100 degrees per second times touchAffectX in that direction.
                    if (Vector3.Cross(deltaCheck3, lastCheck3).z > 0)
                    {
                        Target.transform.Rotate(0, 0, -Time.deltaTime * 100f * (float)touchAffectX, Space.World);//rotateSpeed
                    }
                    else
                    {
                        Target.transform.Rotate(0, 0, Time.deltaTime * 100f * (float)touchAffectX, Space.World);//rotateSpeed
                    }
                }
                else//缩放操作
                {
                    if (!EnableTwoFingerScale)
                    {
                        return;
                    }
                    // Scale changes by 1.4 × 8 × modeSpeed × _speedK per second: 2.24 on iPhone
                    // and 7.84 on Android.
                    float modeSpeed = 0.2f;
                    if (Application.platform == RuntimePlatform.Android)
                        modeSpeed = 0.1f;
					
                    // oldPosition1 and oldPosition2 are from the last two-finger frame, or from
                    // where the fingers came down.
                    if (isEnlarge(oldPosition1, oldPosition2, tempPosition1, tempPosition2) == 0)
                    {
                        Debug.Log("relative z:" + relativePosition.z.ToString());
                        Debug.Log("enlarging!");
						
						Vector3 tempScale = Target.transform.localScale;
				
						tempScale += new Vector3(1.4f,1.4f,1.4f) * Time.deltaTime * _speedK * 8.0f *modeSpeed ;
						tempScale.x = Mathf.Clamp(tempScale.x,scaleMin,scaleMax);
						// y and z are both taken from the clamped x, so the scale stays uniform
						// between scaleMin and scaleMax.
						tempScale.y = Mathf.Clamp(tempScale.x,scaleMin,scaleMax);
						tempScale.z = Mathf.Clamp(tempScale.x,scaleMin,scaleMax);
						Target.transform.localScale = tempScale ;
						

                    }
                    else if (isEnlarge(oldPosition1, oldPosition2, tempPosition1, tempPosition2) == 1)
                    {
                       Debug.Log("shrinking!");
						
						Vector3 tempScale = Target.transform.localScale;
						
						tempScale -= new Vector3(1.4f,1.4f,1.4f) * Time.deltaTime * _speedK * 8.0f*modeSpeed ;
						tempScale.x = Mathf.Clamp(tempScale.x,scaleMin,scaleMax);
						tempScale.y = Mathf.Clamp(tempScale.x,scaleMin,scaleMax);
						tempScale.z = Mathf.Clamp(tempScale.x,scaleMin,scaleMax);
						Target.transform.localScale = tempScale ;
						
                    }
                }
                // Updated only on frames where a finger moved; frames where neither moved keep the
                // earlier baseline.
                oldPosition1 = tempPosition1;
                oldPosition2 = tempPosition2;
            }
        }
    }
    /// <summary>
    /// 判断是否是放大
    /// 0 = 放大,1=缩小，2=不变
    /// </summary>
    /// <param name="oP1"></param>
    /// <param name="oP2"></param>
    /// <param name="nP1"></param>
    /// <param name="nP2"></param>
    /// <returns></returns>
    private int isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //函数传入上一次触摸两点的位置与本次触摸两点的位置计算与上一次的位置变化关系
        //function to determine whether it's enlaged
        //Function of incoming touch positions of these two points on the last time to compare the position changes on this time with the last time
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        Debug.Log(leng1.ToString() + "__" + leng2.ToString());
        if (leng1 < leng2)
        {
            return 0;
            //放大手势
            //Enlarging gesture
        }
        else if (leng1 > leng2)
        {
            return 1;
            //缩小手势
            //Shrinking gesture
        }
        else
        {
            return 2;
            //不变
            //Unchanged
        }
    }
	/// <summary>
	/// Static multipliers shared by every instance and applied to drags and rotation; -1 mirrors
	/// the response on that axis.
	/// </summary>
	static public int touchAffectX = 1 ;
	static public int touchAffectY = 1 ;
	

	/// <summary>
	/// Wraps an angle by 360 at most once before clamping: -370 becomes -10, and Mathf.Clamp then
	/// bounds it to min..max.
	/// </summary>
	static float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
	#region Ex interface
	public void RotatingBtn(bool isPlus){
		if(Target == null)
		 	return;
	}
	public void ScaleBtn(bool isPlus){
		if(Target == null)
		 	return;
	}
	#endregion
}
