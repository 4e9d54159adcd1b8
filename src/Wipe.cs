/*
 * Lets the user erase or restore alpha in a UITexture under the pointer, and records each stroke
 * for undo. ResetTexture must run first, because it creates the writable copy and sets the sizes
 * CheckPoint uses. In Update, painting happens only while _canEraser is set and isMove is not. A
 * press inside touchRect then opens a new EraserOption, and each painted point is added to it.
 * EraserUndo replays the newest stroke with goback flipped. The static fields are settings shared
 * by all instances, and GetInstance returns the instance that last ran Start.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One recorded stroke: the mode, goback flag and brush size in effect when it began, plus each
/// screen point painted during it.
/// </summary>
public class EraserOption
{
	public string _mode;
	public List<Vector3> _dots;
	public bool _goback;
	public int _brushSize;
}

public class Wipe : MonoBehaviour
{
	private static Wipe _wipe;
	public GameObject mainTexture;
	public UITexture uiTex;
	public  Texture2D t;
	private Texture2D tex;
	private int mWidth;
	private int mHeight;
	/// <summary>
	/// CheckPoint treats "Square" as a full square brush and "Alpha" as a distance-based fade. Any
	/// other value, such as this default, gives a hard circle.
	/// </summary>
	public static string mode = "Circle";
	static public bool _canEraser;
	static public bool isMove;
	static public bool half_aplpha;
	public bool isMoving;
	static public bool goback;
	static public int brushSize;
	private Vector3 centerScreenPos;
	private Rect touchRect;

	private EraserOption _currentEraserOption;
	private List<EraserOption> _eraserOptionsList;
	/// <summary>
	/// Index of the newest stroke still counted as applied, where -1 means there is nothing to
	/// undo. Undone strokes stay in the list, and a new stroke is inserted right after this index,
	/// which pushes them one place later.
	/// </summary>
	public int _eraserOptionIndex = -1;
	public bool mouseMode;

	public static Wipe GetInstance {
		get {
			return _wipe;
		}
	}

	void Start ()
	{
		_wipe = this;

		if (mainTexture != null) {
			uiTex = GetComponentInChildren<UITexture> ();
		}
		brushSize = 20;
		touchRect = CaptureScreen.CaculateCameraViewRect ();

		_currentEraserOption = new EraserOption ();
		_currentEraserOption._dots = new List<Vector3> ();

		_eraserOptionsList = new List<EraserOption> ();
	}

	private int xishu = 2;

	public void bigger ()
	{
		transform.localScale = new Vector3 (transform.localScale.x + 0.1f, transform.localScale.y + 0.1f);
	}

	public Vector3 currentPos;
	public Vector3 tempPos;
	public Bezier myBezier;
	public Camera _uiCamera;
	public UILabel _posLab;
	public void EraserUndo ()
	{
		Debug.Log (_eraserOptionsList.Count);
		if (_eraserOptionIndex < 0) {
			return;
		}

		// The stroke's points are painted again with goback flipped. An erasing stroke is set back
		// to full alpha rather than to its earlier values, and a restoring stroke is erased again.
		EraserOption undoOption = _eraserOptionsList [_eraserOptionIndex];
		_eraserOptionIndex--;
		Debug.Log (undoOption._mode + "//" + !undoOption._goback + "//" + undoOption._brushSize);
		foreach (Vector3 dot in undoOption._dots) {
			CheckPoint (dot, undoOption._mode, !undoOption._goback, undoOption._brushSize);
		}
		NoticeUICtr.GetInstance.ShowNotice (Localization.Get ("Notice_Undo_Complete"), 1.5f);
	}

	public void TTTTTTTTT ()
	{
		Vector3 v1 = new Vector3 (300, 800, 0);
		Vector3 v2 = new Vector3 (400, 900, 0);
		for (int i = 0; i <= 100; i++) {
			Vector3 v3 = new Vector3 (v1.x + i, v1.y + (v2.y - v1.y) / 100 * i, 0);
			CheckPoint (v3, mode, goback, brushSize);
		}
	}

	void Update ()
	{
		if (_canEraser) {
			if (isMove) {
				GetComponent<UIDragObject> ().enabled = true;
				GetComponent<InputCtrl> ().EnableTwoFingerScale = true;
				CaptureUI.GetInstance.SetBigger (false);
				//移动的时候就不走涂擦了
			} else {
				GetComponent<UIDragObject> ().enabled = false;
				GetComponent<InputCtrl> ().EnableTwoFingerScale = false;

				// Mouse input is read only in the macOS editor; every other platform uses a single
				// touch.
				if (Application.platform == RuntimePlatform.OSXEditor) {
					if (Input.mousePosition.x > touchRect.x &&
						Input.mousePosition.x < touchRect.x + touchRect.width &&
						Input.mousePosition.y > touchRect.y &&
						Input.mousePosition.y < touchRect.y + touchRect.height) {


						// After a release inside the rectangle, mouseMode is false on the next
						// press frame, so this branch is skipped and the down branch opens the new
						// stroke. Points are added here on the held frames that follow.
						if (Input.GetMouseButton (0) && mouseMode) {
							CheckPoint (Input.mousePosition, mode, goback, brushSize);
							_currentEraserOption._dots.Add (Input.mousePosition);
						}
						if (Input.GetMouseButtonDown (0)) {
							Debug.Log ("GETMOUSEDOWN");
							_currentEraserOption = new EraserOption { _mode = mode, _goback = goback, _brushSize = brushSize, _dots = new List<Vector3> () };
							_eraserOptionsList.Insert (++_eraserOptionIndex, _currentEraserOption);
							CheckPoint (Input.mousePosition, mode, goback, brushSize);
							_currentEraserOption._dots.Add (Input.mousePosition);
							mouseMode = true;
						}

						if (Input.GetMouseButtonUp (0)) {
							mouseMode = false;

							Debug.Log ("GETMOUSEUP");
						}
					}
				} else {
					if (Input.touchCount == 1) {
						if (Input.GetTouch (0).position.x > touchRect.x && 
							Input.GetTouch (0).position.x < touchRect.x + touchRect.width &&
							Input.GetTouch (0).position.y > touchRect.y &&
							Input.GetTouch (0).position.y < touchRect.y + touchRect.height) {

							if (Input.GetTouch (0).phase == TouchPhase.Moved) {
								CheckPoint (Input.GetTouch (0).position, mode, goback, brushSize);
								_currentEraserOption._dots.Add (Input.GetTouch (0).position);
							} else if (Input.GetTouch (0).phase == TouchPhase.Began) {
								_currentEraserOption = new EraserOption { _mode = mode, _goback = goback, _brushSize = brushSize, _dots = new List<Vector3> () };
								_eraserOptionsList.Insert (++_eraserOptionIndex, _currentEraserOption);
								if (Input.GetTouch (0).position.x > touchRect.x &&
									Input.GetTouch (0).position.x < touchRect.x + touchRect.width &&
									Input.GetTouch (0).position.y > touchRect.y &&
									Input.GetTouch (0).position.y < touchRect.y + touchRect.height) {
									CheckPoint (Input.GetTouch (0).position, mode, goback, brushSize);
									_currentEraserOption._dots.Add (Input.GetTouch (0).position);
								}
							}

						}
					}
				}
			}
		}

		if (half_aplpha) {
			GetComponent<UITexture> ().color = new Color (1, 1, 1, 0.5f);
		} else {
			GetComponent<UITexture> ().color = new Color (1, 1, 1, 1);
		}


	}

	/// <summary>
	/// Steps one unit along the longer axis and a proportional fraction along the other, walking
	/// from the second point toward the first. A 10 by 4 gap gives 11 points, with y moving 0.4
	/// each step. The spans come from currentPos and tempPos, while the start points and directions
	/// mix those fields with c and t.
	/// </summary>
	public void setBeizer (Vector3 c, Vector3 t)
	{
		float lengthY = Mathf.Abs (currentPos.y - tempPos.y);
		float lengthX = Mathf.Abs (currentPos.x - tempPos.x);

		if (lengthX > lengthY) {
			//如果 横坐标的长度大于纵坐标的长度，则把两点之间纵坐标每一单位长度用横坐标的值和他们的比值表示出来
			for (int i = 0; i <= lengthX; i++) {			
				float x;
				if (currentPos.x < tempPos.x) {
					x = tempPos.x - i;
				} else {
					x = tempPos.x + i;
				}	
				float y;
				if (currentPos.y < tempPos.y) {
					y = t.y - lengthY / lengthX * i;

				} else {
					y = t.y + lengthY / lengthX * i;

				}					
				Vector3 v = new Vector3 (x, y, 0);
				CheckPoint (v, mode, goback, brushSize);	
			}
		} else {
			//否者把横坐标按照纵坐标的长度分份，以纵坐标的值表示处理所对于的横坐标的值
			for (int i = 0; i <= (int)lengthY; i++) {
		
				float x;
				if (c.x < t.x) {
					x = t.x - lengthX / lengthY * i;
					
				} else {
					x = t.x + lengthX / lengthY * i;
					
				}
				float y;
				if (c.y < t.y) {
					y = t.y - i;
					
				} else {
					y = t.y + i;
					
				}	
				Vector3 v = new Vector3 (x, y, 0);
				CheckPoint (v, mode, goback, brushSize);	

			}
		}

	}


	/// <summary>
	/// Maps a screen point through the UI camera into the texture's local space, whose origin is
	/// the texture centre, then scales it by Screen.height / 1136. On a 568-pixel-high screen this
	/// halves the offsets. Returns true and edits pixels only when the point lands inside the
	/// texture.
	/// </summary>
	private bool CheckPoint (Vector3 pScreenPos, string pMode, bool pGoBack, int pBrushSize)
	{
		pScreenPos.z = 0;
		Vector3 tWorldPos = _uiCamera.ScreenToWorldPoint (pScreenPos);
		Vector3 tPos = uiTex.gameObject.transform.InverseTransformPoint (tWorldPos);
		tPos = new Vector3 (tPos.x * Screen.height / 1136, tPos.y * Screen.height / 1136, tPos.z);

		if (tPos.x > -(mWidth / 2) && tPos.x < mWidth / 2 && tPos.y > -(mHeight / 2) && tPos.y < mHeight / 2) {
			// The loops cover [x - size, x + size) on each axis, so a size of 20 visits 40 by 40
			// positions, and modes other than Square keep only those within the radius.
			for (int i = (int)tPos.x - pBrushSize; i < (int)tPos.x + pBrushSize; i++) {
				for (int j = (int)tPos.y - pBrushSize; j < (int)tPos.y + pBrushSize; j++) {
					if (!pMode.Equals ("Square") &&
						Mathf.Pow (i - tPos.x, 2) + Mathf.Pow (j - tPos.y, 2) > Mathf.Pow (pBrushSize, 2))
						continue;

					// The upper limits use mWidth - mWidth / 2 so odd sizes fit: a width of 5
					// allows i from -2 to 2, which maps to columns 0 to 4.
					if (i < -(mWidth / 2) || i >= mWidth - mWidth / 2 || j < -(mHeight / 2) || j >= mHeight - mHeight / 2)
						continue;
					Color pixel = tex.GetPixel (i + mWidth / 2, j + mHeight / 2);
					if (pGoBack == true)
						pixel.a = 1;
					else if (pMode.Equals ("Alpha")) {
						
						Vector2 v1 = new Vector2 (tPos.x, tPos.y);
						
						Vector2 v2 = new Vector2 (i, j);

						float distance = (v1 - v2).magnitude;
						// Alpha grows by 0.03 per unit of distance, so it is 0 at the centre and
						// 0.6 at 20 units. Min never raises an alpha that is already lower.
						pixel.a = Mathf.Min (distance * 0.03f, pixel.a);
					} else
						pixel.a = 0.0f;

					tex.SetPixel (i + mWidth / 2, j + mHeight / 2, pixel);
				}
			}
			tex.Apply ();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Copies the image the UITexture currently shows into a new writable ARGB32 texture and
	/// displays that copy, so edits never reach the source. GetPixels32 needs the source to be
	/// readable. A second call starts from the edited copy.
	/// </summary>
	public void ResetTexture ()
	{
		t = (Texture2D)(uiTex.mainTexture);
		mWidth = t.width;
		mHeight = t.height;
		tex = new Texture2D (mWidth, mHeight, TextureFormat.ARGB32, false);
		tex.SetPixels32 (t.GetPixels32 ());
		tex.Apply ();
		uiTex.mainTexture = tex;
	}
}
