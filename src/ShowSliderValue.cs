using UnityEngine;

public class ShowSliderValue : MonoBehaviour {

	private bool showValue;

	// Use this for initialization
	void Start () {
	
	}
	

	void OnEnable()
	{
		showValue = true;
	}
	
	void OnDisable()
	{
		showValue = false;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		// The flag follows enable state, so the label text is rewritten from the parent slider's
		// value every frame only while this component is active.
		if (showValue)
		{
			this.GetComponent<UILabel>().text = transform.parent.gameObject.GetComponent<UISlider>().value + string.Empty;
		}
	}
}
