/*
 * Fits an object to a square screen region. MakeFull places three hidden helper cubes at the
 * region's corners at the given depth and parents them beside the target. It then derives the
 * target's scale and centre from their local positions and removes them.
 */
using UnityEngine;

public class MakeFullScreen : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// 让一个物体全屏（让屏幕宽度和物体宽度一样）
	/// </summary>
	public static void MakeFull(Camera relativeCamera,GameObject targetObj,float depth)
	{
		Transform topLeftPoint = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
		Transform topRight = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
		Transform bottomLeft = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
		Vector3 _targetScale,_targetPosition;
		topLeftPoint.gameObject.layer=10;
		topLeftPoint.name="topLeft";
		topRight.gameObject.layer=10;
		topRight.name="topRight";
		bottomLeft.gameObject.layer=10;
		bottomLeft.name="bottomLeft";
		topLeftPoint.GetComponent<Renderer>().enabled=false;
		topRight.GetComponent<Renderer>().enabled=false;
		bottomLeft.GetComponent<Renderer>().enabled=false;



		#region //计算出相机Rect的左上角
		Rect cameraViewRec=CaculateCameraViewRect();
		float rectLeft=cameraViewRec.x/Screen.width;
		float rectRight=(cameraViewRec.x+cameraViewRec.width)/Screen.width;
		// The top edge uses a fixed viewport height rather than the top of the computed rect.
		float rectTop=0.92077464f;
		float rectBottom=cameraViewRec.y/Screen.height;
		topLeftPoint.position=relativeCamera.ViewportToWorldPoint(new Vector3(rectLeft,rectTop,depth));
		topRight.position=relativeCamera.ViewportToWorldPoint(new Vector3(rectRight,rectTop,depth));
		bottomLeft.position=relativeCamera.ViewportToWorldPoint(new Vector3(rectLeft,rectBottom,depth));
		// Assigning parent keeps world positions, so the cubes' localPosition values are now in
		// the target's parent space and can be used directly for the target.
		topLeftPoint.parent=targetObj.transform.parent;
		topRight.parent=targetObj.transform.parent;
		bottomLeft.parent=targetObj.transform.parent;
		#endregion

		#region //计算人铺底的缩放以及位置
		float distance_LeftToBottomLeft = Vector3.Distance (topLeftPoint.position, bottomLeft.position);
		// Both x and y take the left edge's height, so the target stays square.
		_targetScale=new Vector3(distance_LeftToBottomLeft,distance_LeftToBottomLeft,1);
		_targetPosition=new Vector3((topLeftPoint.localPosition.x+topRight.localPosition.x)*0.5f,(topLeftPoint.localPosition.y+bottomLeft.localPosition.y)*0.5f+0.01f,depth);
		#endregion

		#region//设置铺底缩放和位置
		targetObj.transform.localScale = _targetScale;
		targetObj.transform.localPosition =_targetPosition;
		#endregion

		#region //删除点
		Destroy (topLeftPoint.gameObject);
		Destroy (topRight.gameObject);
		Destroy (bottomLeft.gameObject);
		#endregion
	}

	/// <summary>计算出当前相机视口</summary>
	static Rect CaculateCameraViewRect()
	{
		// The screen is measured in units where its height is 1136. The region is 640 units wide
		// and high, centred horizontally and 408 units above the bottom, then converted to pixels.
		// On a 640x1136 screen this gives Rect(0, 408, 640, 640).
		float viewWidth=1136f*Screen.width/Screen.height;//当前屏幕的比率下对应的宽度值
		float viewHeight=1136;//假定屏幕高度比率为 640:1136
		float viewX=(1136f*Screen.width/Screen.height-640)*0.5f;
		float viewY=408;
		viewX=Mathf.FloorToInt(Screen.width*viewX/viewWidth);
		viewY=Mathf.FloorToInt(Screen.height*viewY/viewHeight);
		float newWidth=Mathf.FloorToInt(Screen.width*640f/viewWidth);

		return new Rect(viewX,viewY,newWidth,newWidth);
	}


	// Update is called once per frame
	void Update () {}
}
