using UnityEngine;

/// <summary>
/// Very simple script that can be attached to any widget that will make it scalable and rotatable by dragging.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Drag-Resize Widget")]
public class UIDragScaleAndRotate : MonoBehaviour
{
	//allow scale or rotation. are independent
	public bool _allowScale;
	public bool _allowRotate;

	public UIWidget target;
	public UIWidget.Pivot pivot = UIWidget.Pivot.BottomRight;
	public int minWidth = 100;
	public int minHeight = 100;
	public int maxWidth = 100000;
	public int maxHeight = 100000;

    /// <summary>
    /// Static flag that ray-casting code can check. It is never changed in this file.
    /// </summary>
    public static bool isScalingOrRotation = false;//for RayCasting when setting signboard

	Plane mPlane;
	Vector3 mRayPosStart;
	Vector3 mLocalPos;
	int mWidth, mHeight;

	Vector3 targetCenter;	//target center
    float distanceStart;

	Vector3 lastDragDirection;

	/// <summary>
	/// Degrees of turn applied per degree of drag angle. The default is 0.6 and some platforms
	/// lower it.
	/// </summary>
	float rotateSpeed = 0.6f;

	public bool mDragging;


    private void OnEnable()
	{
		//init rotate speed
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			rotateSpeed = 0.4f;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			rotateSpeed = 0.2f;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
		}
	}

	void OnPress (bool state)
	{
		mDragging = state;
	}

	void OnDragStart ()
	{
        // Blocks other touch input while resizing. This is reversed in OnDragEnd.
        TouchCtrlUI.GetInstance.canInputCtrl = false;

        if (target != null) {
			Vector3[] corners = target.worldCorners;
			targetCenter=target.worldCenter;

			// Builds the drag plane from three of the widget's corners, so every ray hit lies in
			// the widget's plane.
			mPlane = new Plane(corners[0], corners[1], corners[3]);

			Ray ray = UICamera.currentRay;
			float dist;

			// If the ray misses the plane, no start point is recorded. mDragging may still be true
			// from OnPress.
			if (mPlane.Raycast(ray, out dist)) {
				mRayPosStart = ray.GetPoint(dist);
                distanceStart = Vector3.Distance(targetCenter, mRayPosStart);

				mLocalPos = target.transform.localPosition;
				mWidth = target.width;
				mHeight = target.height;

				lastDragDirection=mRayPosStart-targetCenter;

				mDragging=true;
			}
		}
	}

	/// <summary>
	/// Drag the object around based on how far the mouse has moved.
	/// </summary>
	void OnDrag (Vector2 delta)
	{
		if (mDragging && target != null)  {

			float dist;
			Ray ray = UICamera.currentRay;

			if (mPlane.Raycast(ray, out dist)) {
				Vector3 rayPosNow = ray.GetPoint(dist);

				Vector3 curDragDirection=rayPosNow-targetCenter;

				float rotateDif=Vector3.Angle(curDragDirection,lastDragDirection);

                float distanceNow = Vector3.Distance(targetCenter, rayPosNow);

                // Size scales with the ratio of the pointer's distance from the centre. Starting
                // 50 units out and moving to 100 doubles the width and height. A start exactly on
                // the centre makes this divide by zero.
                float distanceScale = distanceNow / distanceStart;

				if(_allowScale)
                if (mPlane.Raycast(ray, out dist))
				{
					// Always scales from the size at drag start, not the previous frame, so errors
					// don't build up. The result is clamped to the min and max fields.
					target.width = Mathf.Clamp(Mathf.CeilToInt(mWidth * distanceScale), minWidth, maxWidth);
					target.height = Mathf.Clamp(Mathf.CeilToInt(mHeight * distanceScale), minHeight, maxHeight);

					// Puts the widget back at its original position, because a width change can
					// move it depending on the pivot.
					target.transform.localPosition=mLocalPos;
				}

				if(_allowRotate)
				{
					// Vector3.Angle has no sign, so the Z of the cross product decides the
					// direction of the turn.
					if(Vector3.Cross(curDragDirection,lastDragDirection).z < 0){
						target.transform.Rotate(target.transform.forward,rotateDif*rotateSpeed);

					}else{
						target.transform.Rotate(target.transform.forward,-rotateDif*rotateSpeed);
					}
	
					
					target.transform.localPosition=mLocalPos;

					// Rotation is applied in steps from the previous frame's direction, unlike
					// scaling, which uses the start of the drag.
					lastDragDirection=curDragDirection;
				}
			}
		}
	}

	void OnDragEnd()
	{
        // Reenables touch input even if the drag never got a plane hit, and has it take the new size.
        TouchCtrlUI.GetInstance.canInputCtrl = true;
        TouchCtrlUI.GetInstance.OptionObjectChange();
		mDragging = false;
	}
}
