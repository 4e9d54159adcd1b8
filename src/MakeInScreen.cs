/*
 * Keeps the GameObject inside a rectangle, given as screen fractions of Camera.main, every frame.
 * When _IsAlwaysLookForward is set, it also turns the object on the horizontal plane to face the
 * bottom-centre of the screen. The rectangle is static and shared by every instance: CheckInit
 * builds the limited set (x 0.2–0.9, y 0.2–0.75) and the limitless set (x −0.5–1.5, y 0–1) once,
 * and ChangeBoundaryType switches all instances between them. MakeCenterPose starts an eased move
 * to the point at 50% width and 40% height, at depth CenterPosZ. That move runs inside the
 * per-frame clamp until the object is close enough.
 */
using UnityEngine;

public class MakeInScreen : MonoBehaviour
{
    
    /// <summary>
    /// Distance from the camera, in world units, at which corrected and centred positions are
    /// placed.
    /// </summary>
    public float CenterPosZ
    { 
        get
        {
            return centerPosZ; 
        }
        set
        {
            centerPosZ = value;
        }
    }
    private float centerPosZ = 2f;

    public bool _IsAlwaysLookForward = true;
    //是否必须强制在视野范围内
    public static bool forceMakingIn = false;
    Vector3 targetPosCenter;
    bool isMovingToCenter = false;

    public struct st_Boundary
    {
        public float xMin;
        public float xMax;
        public float yMin;
        public float yMax;
    }

    static bool hasInitBoundary = false;
    static st_Boundary screenBoundary_limit;
    static st_Boundary screenBoundary_limitless;
    static st_Boundary screenBoundary_current;
    Transform target;



    void OnEnable()
    {
        target = transform;
    }

    void Start()
    {
        CheckInit();
    }

    /// <summary>
    /// The body runs once while hasInitBoundary stays set; the current boundary starts as the
    /// limited set.
    /// </summary>
    static void CheckInit()
    {
        if (!hasInitBoundary)
        {
            screenBoundary_limit = new st_Boundary();
            screenBoundary_limit.xMin = 0.2f;
            screenBoundary_limit.xMax = 0.9f;
            screenBoundary_limit.yMin = 0.2f;
            screenBoundary_limit.yMax = 0.75f;

            screenBoundary_limitless = new st_Boundary();
            screenBoundary_limitless.xMin = -0.5f;
            screenBoundary_limitless.xMax = 1.5f;
            screenBoundary_limitless.yMin = 0f;
            screenBoundary_limitless.yMax = 1f;

            screenBoundary_current = screenBoundary_limit;
            hasInitBoundary = true;
        }
    }

    public static void ChangeBoundaryType(bool isLimited)
    {
        // Initializing first means a choice made before any Start is not later overwritten by
        // CheckInit resetting current to the limited set.
        CheckInit();
        if (isLimited)
        {
            // Struct assignment copies the four values into the current boundary.
            screenBoundary_current = screenBoundary_limit;
            Debug.Log("ChangeBoundaryType== limited");
        }
        else
        {
            screenBoundary_current = screenBoundary_limitless;
            Debug.Log("ChangeBoundaryType== limitless");
        }
        Debug.Log("screenBoundary_current = ("
                                        + screenBoundary_current.xMin + ","
                                        + screenBoundary_current.xMax + ","
                                        + screenBoundary_current.yMin + ","
                                        + screenBoundary_current.yMax + ")");
    }

    void Update()
    {
        MakeTargetInScreen();
        if (_IsAlwaysLookForward)
        {
            SetLookCamera();
        }
    }

    public void SetLookCamera()
    {
        //一直看着相机垂直位置的目标点
        Vector3 posTemp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 1f));
        Vector3 forwardTemp = posTemp-target.position;
        forwardTemp.y = 0f;
        target.forward = forwardTemp;
    }

    public void MakeTargetInScreen()
    {
        if (target == null)
        {
            return;
        }
        if (Camera.main == null)
        {
            return;
        }
        // Each axis is checked against the screen position taken before any correction, and
        // corrections put the target at depth CenterPosZ, not its current depth; a y correction
        // keeps the x that an x correction set.
        Vector3 targetPosInScreen = Camera.main.WorldToScreenPoint(target.position);
        // Worked example: on a 1000-pixel-wide screen with the limited set, xMin is 200 px. A
        // target at screen x 150 is moved to x 200 at depth CenterPosZ and keeps its old screen y.
        if (targetPosInScreen.x < screenBoundary_current.xMin * Screen.width)
        {
            target.position = Camera.main.ScreenToWorldPoint(new Vector3(screenBoundary_current.xMin * Screen.width, targetPosInScreen.y, CenterPosZ));
        }

        if (targetPosInScreen.x > screenBoundary_current.xMax * Screen.width)
        {
            target.position = Camera.main.ScreenToWorldPoint(new Vector3(screenBoundary_current.xMax * Screen.width, targetPosInScreen.y, CenterPosZ));
        }

        if (targetPosInScreen.y < screenBoundary_current.yMin * Screen.height)
        {
            target.position = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.WorldToScreenPoint(target.position).x, screenBoundary_current.yMin * Screen.height, CenterPosZ));
        }

        if (targetPosInScreen.y > screenBoundary_current.yMax * Screen.height)
        {
            target.position = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.WorldToScreenPoint(target.position).x, screenBoundary_current.yMax * Screen.height, CenterPosZ));
        }


        if (isMovingToCenter)
        {
            // A lerp factor of deltaTime × 10 covers about one sixth of the remaining distance per
            // frame at 60 fps. The move therefore eases in and stops once it is within 0.02 units.
            targetPosCenter = Camera.main.ScreenToWorldPoint(new Vector3(0.5f * Screen.width, 0.4f * Screen.height, CenterPosZ));
            target.position = Vector3.Lerp(target.position, targetPosCenter, Time.deltaTime * 10);
            if (Vector3.Distance(target.position, targetPosCenter) < 0.02f)
            {
                isMovingToCenter = false;
            }
        }
    }

    public void MakeCenterPose()
    {
        // This only sets the flag; the move happens in later MakeTargetInScreen calls, after that
        // frame's boundary clamp.
        isMovingToCenter = true;
        SetLookCamera();
        Debug.Log("=========MakeCenterPose");
    }

    public Vector3 GetTargetPosCenter()
    {
        // Also stores the point in targetPosCenter, the same point the centring move heads for.
        targetPosCenter = Camera.main.ScreenToWorldPoint(new Vector3(0.5f * Screen.width, 0.4f * Screen.height, CenterPosZ));
        return targetPosCenter;
    }


}
