/*
 * Casts a ray from rayCamera at each new mouse press in the macOS editor, or at each new first
 * touch elsewhere, and raises the static OnRayHit event with the transform of the nearest collider
 * hit. The event is static, so its handlers stay attached beyond any one controller instance.
 */
using UnityEngine;

public class UIRayController : MonoBehaviour {

    public delegate void TransFunction(Transform trans);
    public static event TransFunction OnRayHit;

    public Camera rayCamera;
    private Transform rayTrans;

	// Use this for initialization
	void Start () {
        rayTrans = null;
	}
	
	// Update is called once per frame
	void Update () {
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                rayTrans = null;
                rayTrans = GetRayHitTransfrom(Input.mousePosition);
                if (rayTrans != null)
                {
                    if (OnRayHit != null)
                    {
                        OnRayHit(rayTrans);
                    }
                }
            }
        }
        else
        {
            if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
            {
                rayTrans = null;
                // Both branches read Input.mousePosition, not the touch's own position.
                rayTrans = GetRayHitTransfrom(Input.mousePosition);
                if (rayTrans != null)
                {
                    if (OnRayHit != null)
                    {
                        OnRayHit(rayTrans);
                    }
                }
            }
        }
	}

    Transform GetRayHitTransfrom(Vector3 screenPos)
    {
        if (rayCamera == null)
        {
            Debug.LogError("rayCamera is null");
            return null;
        }

        Ray ray = rayCamera.ScreenPointToRay(screenPos);
        RaycastHit hit;

        // Only colliders within 100 units of the camera count; a miss or a missing rayCamera
        // returns null and no event fires.
        if (Physics.Raycast(ray, out hit, 100))
        {
            return hit.transform;
        }
        return null;
    }
}
