/*
 * Shows a hint sprite with a localized caption while a touch event reports a drag or a rotation,
 * and fades it in or out over timeAll seconds. Touch-state callbacks choose the sprite and
 * caption, then call HintSwitch to set the fade direction. Update advances timeAccumulate each
 * frame and maps it to alpha. Screen-capture callbacks force the sprite fully transparent while a
 * capture runs. The handlers subscribed in OnEnable are removed again in OnDisable.
 */
using UnityEngine;

public class GestureHinter : MonoBehaviour
{
	private void Start()
	{
		this.thisSprite = base.gameObject.GetComponent<UISprite>();
		this.uiCamera = GameObject.Find("uiCamera").GetComponent<Camera>();
		// Sizes the widget to the atlas sprite's native pixel dimensions.
		this.thisSprite.width = this.thisSprite.GetAtlasSprite().width;
		this.thisSprite.height = this.thisSprite.GetAtlasSprite().height;
	}

	private void OnEnable()
	{
		// These events are static, so the matching removals in OnDisable stop them from calling
		// into a disabled component.
		EvenTouch_new.OnTouchHint += new EvenTouch_new.EventTouchDelegate(this.HandleOnEventTouchStateChange);
		CaptureScreen.CaptureHide += new CaptureScreen.VoidFunction(this.HandleCaptureHide);
		CaptureScreen.CaptureShow += new CaptureScreen.VoidFunction(this.HandleCaptureShow);
	}

	private void OnDisable()
	{
		EvenTouch_new.OnTouchHint -= new EvenTouch_new.EventTouchDelegate(this.HandleOnEventTouchStateChange);
		CaptureScreen.CaptureHide -= new CaptureScreen.VoidFunction(this.HandleCaptureHide);
		CaptureScreen.CaptureShow -= new CaptureScreen.VoidFunction(this.HandleCaptureShow);
	}

	private void HandleCaptureHide()
	{
		this.isCapturingScreen = true;
	}

	private void HandleCaptureShow()
	{
		this.isCapturingScreen = false;
	}

	private void HandleOnEventTouchStateChange(EvenTouch_new.EventTouchState _currentState, EvenTouch_new.EventTouchState _lastState)
	{
		Debug.Log("_currentState = " + _currentState);
		if (_currentState == EvenTouch_new.EventTouchState.move)
		{
			this.thisSprite.spriteName = "gesture_01";
			this.thisSprite.height = 80;
			// Keeps the atlas aspect ratio at a fixed height of 80. For example, a 120x60 atlas
			// sprite gives 80*120/60 = 160. Multiplying before the integer division keeps
			// precision.
			this.thisSprite.width = 80 * this.thisSprite.GetAtlasSprite().width / this.thisSprite.GetAtlasSprite().height;
			this.HintSwitch(true);
			this.isDoingHint = true;
			base.gameObject.GetComponentInChildren<UILabel>().text = Localization.Get("Label_Help_Drag");
		}
		else if (_currentState == EvenTouch_new.EventTouchState.rotate_x_add || _currentState == EvenTouch_new.EventTouchState.rotate_x_sub || _currentState == EvenTouch_new.EventTouchState.rotate_y_add || _currentState == EvenTouch_new.EventTouchState.rotate_y_sub)
		{
			this.thisSprite.spriteName = "gesture_05";
			this.thisSprite.height = 80;
			this.thisSprite.width = 80 * this.thisSprite.GetAtlasSprite().width / this.thisSprite.GetAtlasSprite().height;
			this.HintSwitch(true);
			this.isDoingHint = true;
			base.gameObject.GetComponentInChildren<UILabel>().text = Localization.Get("Label_Help_Rotate");
		}
		else
		{
			// Every other touch state fades the hint out.
			this.HintSwitch(false);
			this.isDoingHint = false;
		}
	}

	private void HintSwitch(bool _isShow)
	{
		Debug.Log("HintSwitch: " + _isShow);
		// Clamping timeAccumulate to 0..timeAll lets a reversed fade continue from the current
		// alpha instead of jumping.
		if (this.timeAccumulate < 0f)
		{
			this.timeAccumulate = 0f;
		}
		if (this.timeAccumulate > this.timeAll)
		{
			this.timeAccumulate = this.timeAll;
		}
		this.isTweeningAlpha = true;
		if (_isShow)
		{
			this.fadeDirection = 1;
		}
		else
		{
			this.fadeDirection = -1;
		}
	}

	private void Update()
	{
		// While capturing, the tween is stopped and alpha is held at 0 every frame. After
		// CaptureShow, the hint stays hidden until HintSwitch runs again.
		if (this.isCapturingScreen)
		{
			this.isTweeningAlpha = false;
			this.thisSprite.alpha = 0f;
		}
		if (this.isTweeningAlpha)
		{
			// With timeAll 0.15 and deltaTime 0.05, fading in gives alpha 0.33, then 0.67, then
			// reaches 0.15 and stops at 1.
			this.timeAccumulate += (float)this.fadeDirection * Time.deltaTime;
			if (this.timeAccumulate < 0f)
			{
				this.isTweeningAlpha = false;
				this.thisSprite.alpha = 0f;
			}
			else if (this.timeAccumulate >= this.timeAll)
			{
				this.isTweeningAlpha = false;
				this.thisSprite.alpha = 1f;
			}
			else
			{
				this.thisSprite.alpha = this.timeAccumulate / this.timeAll;
			}
		}
	}

	private bool isDoingHint;

	private UISprite thisSprite;

	private Camera uiCamera;

	private bool isCapturingScreen;

	private bool isTweeningAlpha;

	private float timeAccumulate;

	/// <summary>
	/// Fade duration in seconds.
	/// </summary>
	private float timeAll = 0.15f;

	private int fadeDirection = 1;

	private float maxScale = 3f;
}
