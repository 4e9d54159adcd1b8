/*
 * Static helpers that attach NGUI event delegates, each built from a target script and a method
 * name, to a button's click list, a slider's change list, or an event trigger's press and release
 * lists. Each helper logs an error and returns without changing anything when its target is null.
 */
using UnityEngine;

public class AddUIEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static void AddBtnClickEvent (UIButton _targetBtn, MonoBehaviour _script, string _funName)
	{
		if (_targetBtn == null) {
			Debug.LogError("no btn target");
			return;
		}

		EventDelegate eve = new EventDelegate (_script, _funName);
		_targetBtn.onClick.Add (eve);
	}            

	public static void AddSliderEvent (UISlider _slider, MonoBehaviour _script, string _funName, bool isClearOther)
	{
		if (_slider == null) {
			Debug.LogError("no slider target");
			return;
		}
		
		EventDelegate eve = new EventDelegate (_script, _funName);
		
		// Clearing first makes the new delegate the slider's only change handler; without it the
		// delegate is appended after any existing ones.
		if (isClearOther) {
			_slider.onChange.Clear();
		}
		_slider.onChange.Add (eve);
		
	} 

	public static void AddEventTrigger(GameObject _btnObj, MonoBehaviour _script, string _func_P_Name, string _func_L_Name)
	{
		if(_btnObj == null)
		{
			Debug.LogError("no btn to edit");
			return;
		}
		
		EventDelegate eve_P = new EventDelegate(_script, _func_P_Name);
		EventDelegate eve_L = new EventDelegate(_script, _func_L_Name);
		
		// An existing trigger is reused, so repeated calls add more delegates to the same
		// component instead of adding a second trigger.
		UIEventTrigger uiet = _btnObj.GetComponent<UIEventTrigger>();
		
		if(uiet == null)
		{
			uiet = _btnObj.AddComponent<UIEventTrigger>();
		}
		
		uiet.onPress.Add(eve_P);
		uiet.onRelease.Add(eve_L);
		
		
	}
}
