/*
 * Forwards an NGUI slider's value by SendMessage to a method, named by string, on a target object.
 * onInit sets the start value, the target and the method, and adds the change hook; each call adds
 * one more hook. ResetValue only moves the slider.
 */
using UnityEngine;

public class SliderSendMessage : MonoBehaviour {
	public GameObject messageToSend;

	public string message = string.Empty;
	
	public void OnChangeValue()
	{
		if (messageToSend == null) {
				Debug.LogError ("no messageToSend!");
				return;
		}

		var sliderValue = GetComponent<UISlider>().value;
		
		// DontRequireReceiver means a misspelled or missing method fails silently instead of
		// logging an error.
		messageToSend.SendMessage(message, sliderValue, SendMessageOptions.DontRequireReceiver);
	}
	
	// Use this for initialization
	public void onInit (GameObject _messageToSend, string _callBackMethod, float _startValue) {
		GetComponent<UISlider>().value = _startValue;
		messageToSend = _messageToSend;
		message = _callBackMethod;
		
		EventDelegate _valueChanged = new EventDelegate(OnChangeValue);
		
		GetComponent<UISlider>().onChange.Add(_valueChanged);
			
	}

	public  void ResetValue ( float _startValue) {
		GetComponent<UISlider>().value = _startValue;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
