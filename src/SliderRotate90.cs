using UnityEngine;

/// <summary>
/// Steps the object's local z rotation by -90 degrees per Rotate90 call and re-centres the
/// SliderControllerRotate on the new angle, so that slider can then turn the object 45 degrees
/// either way around it.
/// </summary>
public class SliderRotate90 : MonoBehaviour
{
	SliderControllerRotate scr;
	
	bool hasInit = false;
	
	Quaternion currentRotation = Quaternion.identity;
	
	float scrInitValue = 0.5f;
	
	public void onInit()
	{
		if (hasInit)
		{
			return;
		}
		
		currentRotation = transform.localRotation;
		
		if (scr == null)
		{
			scr = GetComponent<SliderControllerRotate>();
		}
		
		hasInit = true;
	}
	
	public void Rotate90()
	{
		ResetSliderController();
		
		currentRotation *= Quaternion.Euler(0f, 0f, -90f);
		transform.localRotation = currentRotation;
		
		ReInitSliderController();
	}
	
	public void ResetRotate90()
	{
		ResetSliderController();
		
		transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		
		currentRotation = transform.localRotation;
		
		ReInitSliderController();
	}
	
	void ResetSliderController()
	{
		CCameraController.GetInstance.SetSliderValue(CCameraController.GetInstance.sliderRotateBg, scrInitValue);
		Debug.Log("ResetSliderController");
	}
	
	void ReInitSliderController()
	{
		if (scr)
		{
			// With eulerZ 270 the range becomes 315 to 225; ResetValues at 0.5 with a span of 90
			// rotates 45 degrees from 315, leaving the object at 270, so the reset itself does not
			// move it.
			int eulerZ = Mathf.RoundToInt(transform.localRotation.eulerAngles.z);
			scr.valueFrom = eulerZ + 45;
			scr.valueTo = eulerZ - 45;
			
			scr.rotationFrom = new Vector3(0, 0, scr.valueFrom);
			scr.rotationTo = new Vector3(0, 0, scr.valueTo);
			
			scr.ResetValues(scrInitValue);
			
		}
		Debug.Log("ReInitSliderController");
	}
	
	void OnEnable()
	{
		onInit();
	}
	
	void Start()
	{
		
	}
}
