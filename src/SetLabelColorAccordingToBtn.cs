/*
 * Makes a label follow its button's hover colour. While the button is hovered, each FixedUpdate
 * copies the current value of the button's TweenColor to the label, and when hover ends the label
 * is reset to a fixed grey. If neither parentBtn nor the parent object provides a button, the
 * component disables itself.
 */
using UnityEngine;

public class SetLabelColorAccordingToBtn : MonoBehaviour
{
	public UIButton parentBtn;
	private TweenColor tc;
	private bool startSet = false;
		
	// Use this for initialization
	void Start () {

		if (parentBtn == null) {
			parentBtn = transform.parent.GetComponent<UIButton>();
		}

		if (parentBtn == null) {
			this.enabled = false;
			return;
		}

		// Assigning with = replaces any hover handler already set on that listener.
		UIEventListener.Get (parentBtn.gameObject).onHover = onHover;

	}

	void onHover(GameObject go, bool state)
	{
		if (state) {
			startSet = true;
		}
		else {
			startSet = false;
			gameObject.GetComponent<UILabel>().color = new Color(110/255f, 108/255f, 118/255f);
		}
	}

	void FixedUpdate()
	{
		if (startSet && parentBtn.gameObject.GetComponent<TweenColor>()) {
			gameObject.GetComponent<UILabel>().color = parentBtn.gameObject.GetComponent<TweenColor>().value;
		}
	}
}
