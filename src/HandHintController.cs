using UnityEngine;

// A hint (a hand over what to touch, on "HandHint" and "EraseHint") that fades in, stays showTime seconds and fades
// out; it hides at once when asked or when the screen is captured.
public class HandHintController : MonoBehaviour
{
	public float showTime = 3f;
	private float fadeTime = 0.15f;
	private float shownTime;
	private bool isShowing;
	private UIWidget widget;

	void Start()
	{
		widget = GetComponent<UIWidget>();
		if (!isShowing)
			widget.alpha = 0f;
	}

	void OnEnable()
	{
		CaptureScreen.CaptureHide += HandleCaptureHide;
	}

	void OnDisable()
	{
		CaptureScreen.CaptureHide -= HandleCaptureHide;
	}

	void Update()
	{
		if (!isShowing)
			return;
		shownTime += Time.deltaTime;
		// Rises over fadeTime, holds at 1, and falls over the last fadeTime of showTime.
		widget.alpha = Mathf.Clamp01(Mathf.Min(shownTime, showTime - shownTime) / fadeTime);
		if (shownTime >= showTime)
			isShowing = false;
	}

	public void ShowHandHint()
	{
		isShowing = true;
		shownTime = 0f;
	}

	public void HideHandHintImmediately()
	{
		isShowing = false;
		if (widget != null)
			widget.alpha = 0f;
	}

	public void HandleCaptureHide()
	{
		HideHandHintImmediately();
	}
}
