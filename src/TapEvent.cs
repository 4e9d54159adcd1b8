using UnityEngine;

// On the CCharacterController object: a double tap on a character in the 3D view makes it the controlled one (a single
// tap only shows Notice_DoubleClick_ChangeCharacter). Off while input is switched off.
public class TapEvent : MonoBehaviour
{
	public bool canInputCtrl = true;
	public float doubleTapTime = 0.4f;
	private GameObject lastTapped;
	private float lastTapTime;

	void Update()
	{
		if (!canInputCtrl || Input.touchCount != 1 || Camera.main == null)
			return;
		Touch touch = Input.GetTouch(0);
		if (touch.phase != TouchPhase.Began)
			return;
		GameObject tapped = null;
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit, 100) && hit.transform.GetComponent<CCharacter>() != null)
			tapped = hit.transform.gameObject;
		if (tapped != null && tapped == lastTapped && Time.time - lastTapTime <= doubleTapTime)
		{
			if (tapped.GetComponent<CCharacter>() != CCharacter.CurrentControlled)
				CCharacterController.GetInstance.DoubleClickObject(tapped);
			tapped = null;
		}
		lastTapped = tapped;
		lastTapTime = Time.time;
	}
}
