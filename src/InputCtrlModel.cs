/*
 * Drives a Target transform from touch input each frame, relative to relativeCamera, which falls
 * back to Camera.main. One moving finger slides Target in the camera's view plane at a speed that
 * grows with its depth. Two fingers either spin Target about its local z axis or pinch-scale it
 * uniformly, depending on how fast the line between the fingers turns. The static touchAffectX and
 * touchAffectY multiply the move and rotation directions for every instance. Initial, run from
 * OnEnable, caches the aspect ratio and half field of view that the per-frame speed math uses.
 */
using UnityEngine;

public class InputCtrlModel : MonoBehaviour {


	public Transform Target;//模型

	public bool EnableTwoFingerRotate = true;//是否启用两指旋转
	public bool EnableOneFingerMove = true;//是否启用单指移动
	public bool EnableTwoFingerScale = true;//是否启用两指缩放

    public Camera relativeCamera;

	public float scaleMax = 50f;
	public float scaleMin = 1f;
    Vector2 oldPosition1,oldPosition2;

    float moveSpeed = 0.05f;
    /// <summary>
    /// xLimit and yLimit are half the visible width and height at Target's depth, recomputed every
    /// frame; xyRatio is screen width over height.
    /// </summary>
    float xLimit, yLimit,xyRatio=1f;
    Vector3 relativePosition;
    float cameraAngle,angle;
    bool bIsRotating;
    float lowSpeed = 1f,hightSpeed=3f;
    float currentSpeed = 1f;

    public static int touchAffectX = 1;
    public static int touchAffectY = 1;

    void OnEnable()
    {
        Initial();
    }

    void Initial()
    {
        if (relativeCamera == null)
        {
            relativeCamera = Camera.main;
        }
        xyRatio = Screen.width * 1f / Screen.height;
        // Half the vertical field of view in radians; a 60° camera gives about 0.524.
        cameraAngle = Mathf.Deg2Rad * relativeCamera.fieldOfView / 2f;
        // Rotation on a Rigidbody is frozen so physics adds no rotation of its own to the model.
        if (this.GetComponent<Rigidbody>())
        {
            this.GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

	void Update () 
	{
        // On Android the drag and pinch steps are multiplied by 7, and the rotate threshold below
        // becomes 1/7 rad per second.
        float speedFacotr = 1f;
        if (Application.platform == RuntimePlatform.Android)
            speedFacotr = 7f;
		if(Target == null)
			return;
        
        // Target's position in camera space; z is its distance in front of the camera.
        relativePosition = relativeCamera.transform.InverseTransformPoint(Target.position);

        yLimit = relativePosition.z * Mathf.Tan(cameraAngle);
        xLimit = relativePosition.z * Mathf.Tan(cameraAngle * xyRatio);
        // Worked example: depth 10, a 60° camera and a 16:9 screen give an angle of 0.524 × 1.78 ≈
        // 0.93 rad and tan ≈ 1.34, so xLimit ≈ 13.4. On a 1920-pixel-wide screen that makes
        // moveSpeed ≈ 40 × 13.4 / 1920 ≈ 0.28.
        moveSpeed = 40*xLimit / Screen.width;

		if (Input.touchCount == 1)
		{
			//if touch was moved, move it
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				// Returning here ends the whole Update for this frame.
				if(EnableOneFingerMove == false)
					return;
                float moveX = Input.GetTouch(0).deltaPosition.x * Time.deltaTime *moveSpeed * speedFacotr;
                float moveY = Input.GetTouch(0).deltaPosition.y * Time.deltaTime *moveSpeed * speedFacotr;
                Vector3 offset = new Vector3(moveX * touchAffectX, moveY * touchAffectY, 0);
                // The offset is applied in camera space and converted back, so the model moves
                // parallel to the screen and keeps its depth.
                relativePosition += offset;
                Target.position = relativeCamera.transform.TransformPoint(relativePosition);
			}
		}

        if (Input.touchCount > 1)
        {
            // A second finger coming down starts a new pinch from where both fingers are now.
            if (Input.GetTouch(1).phase == TouchPhase.Began) { oldPosition1 = Input.GetTouch(0).position; oldPosition2 = Input.GetTouch(1).position; }
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                Vector2 oP1 = Input.GetTouch(0).position;
                Vector2 oP2 = Input.GetTouch(1).position;
                Vector2 delta1 = Input.GetTouch(0).deltaPosition;
                Vector2 delta2 = Input.GetTouch(1).deltaPosition;
                Vector2 fingerVector = oP1 - oP2;
                // This is the finger vector before this frame's movement, rebuilt by subtracting
                // each touch's delta from its position.
                Vector2 preFingerVector = (oP1 - delta1) - (oP2 - delta2);
                Vector3 fingerVector3 = new Vector3(fingerVector.x, fingerVector.y, 0f);
                Vector3 preFingerVector3 = new Vector3(preFingerVector.x, preFingerVector.y, 0f);
                float dot = Vector3.Dot(fingerVector3.normalized, preFingerVector3.normalized);
                Debug.Log(Vector3.Dot(fingerVector3.normalized, preFingerVector3.normalized).ToString());
                // On Android the step counts as a rotation when the angle between the two vectors
                // (acos of dot, in radians) divided by deltaTime exceeds 1/7 rad per second. On
                // iPhone it counts when dot < 0.998, about 3.6° in one frame. On any other
                // platform the condition is false, so the gesture always scales.
                if ((Mathf.Acos(dot) / Time.deltaTime > (1 / speedFacotr) && Application.platform == RuntimePlatform.Android) || ( Vector3.Dot(fingerVector3.normalized, preFingerVector3.normalized) < 0.998f && Application.platform == RuntimePlatform.IPhonePlayer))//uint rotation
                {
                    if (EnableTwoFingerRotate == false)
                        return;
                    // A positive cross z means the fingers turned clockwise on screen since the
                    // last frame, which gives a negative z turn of 100° per second times
                    // touchAffectX.
                    if (Vector3.Cross(fingerVector3, preFingerVector3).z > 0)
                        Target.transform.Rotate(0f, 0f, -Time.deltaTime * 100 * touchAffectX, Space.Self);
                    else
                        Target.transform.Rotate(0f, 0f, Time.deltaTime * 100 * touchAffectX, Space.Self);
                }else//uint scale
                {
                    if (EnableTwoFingerScale == false)
                        return;
                    // Each scale step is 1.4 × deltaTime × speed factor × 2 × scaleSpeed. That is
                    // about 0.56 per second off Android and 1.96 per second on Android (1.4 × 7 ×
                    // 2 × 0.1).
                    float scaleSpeed = 0.2f;
                    if(Application.platform == RuntimePlatform.Android)
                        scaleSpeed = 0.1f;
                    // oldPosition values are from the previous two-finger step, or from where
                    // the fingers came down.
                    if(isEnlarge(oldPosition1,oldPosition2,oP1,oP2) == 0)
                    {
                        Debug.Log("relative z:" + relativePosition.z.ToString());
                        Debug.Log("enlarging!");
                        Vector3 v = Target.transform.localScale;
                        v += new Vector3(1.4f, 1.4f, 1.4f) * Time.deltaTime * speedFacotr * 2 * scaleSpeed;
                        // Every axis is set from the clamped x, so the scale ends up uniform
                        // within scaleMin to scaleMax (1 to 50 by default).
                        v.x = Mathf.Clamp(v.x, scaleMin, scaleMax);
                        v.y = Mathf.Clamp(v.x, scaleMin, scaleMax);
                        v.z = Mathf.Clamp(v.x, scaleMin, scaleMax);
                        Target.transform.localScale = v;
                    }
                    else if (isEnlarge(oldPosition1, oldPosition2, oP1, oP2) == 1)
                    {
                        Debug.Log("shrinking!");
                        Vector3 v = Target.transform.localScale;
                        v -= new Vector3(1.4f, 1.4f, 1.4f) * Time.deltaTime * speedFacotr * 2 * scaleSpeed;
                        v.x = Mathf.Clamp(v.x, scaleMin, scaleMax);
                        v.y = Mathf.Clamp(v.x, scaleMin, scaleMax);
                        v.z = Mathf.Clamp(v.x, scaleMin, scaleMax);
                        Target.transform.localScale = v;
                    }
                }
                // Stored so the next frame's pinch compares against this frame's finger positions.
                oldPosition1 = oP1;
                oldPosition2 = oP2;
            }
        }

	}

    /// <summary>
    /// 判断旧距离比新距离大还是小
    /// </summary>
    /// <param name="oP1">旧点1</param>
    /// <param name="oP2">旧点2</param>
    /// <param name="nP1">新点1</param>
    /// <param name="nP2">新点2</param>
    /// <returns>大0小1</returns>
    int isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        Debug.Log(leng1.ToString()+"__"+leng2.ToString());
        // There is no tolerance, so any change in finger distance, however small, counts as a
        // pinch.
        if (leng1 < leng2)
        {
            //放大手势
            return 0;
        }
        else if(leng1 > leng2)
        {
            //缩小手势
            return 1;
        }
        else
        {
            //不做处理
            return 2;
        }
    }

	/// <summary>
	/// Wraps by at most one turn: -400 becomes -40 before clamping, while -800 only reaches -440
	/// and is then clamped to min.
	/// </summary>
	private static float ClampAngle(float angle, float min, float max) {
		if (angle < -360){angle += 360;}
		if (angle > 360){angle -= 360;}
		return Mathf.Clamp (angle, min, max);
	}
	
	public void RotatingBtn(bool isPlus)
	{
		if(Target == null)
			return;
		if(isPlus)
		{
		}
		else
		{
		}
	}
	
	public void ScaleBtn(bool isPlus)
	{
		if(Target == null)
			return;
		if(isPlus)
		{
		}
		else
		{
		}
	}

}
