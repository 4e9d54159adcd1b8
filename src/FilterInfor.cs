/*
 * Holds the selected colour filter and applies it to a CC_Vintage effect on the same object,
 * alongside a levels and brightness-contrast-gamma pair used as a beauty effect. The component
 * registers itself as the static instance in Awake. While enabled it also listens to
 * CaptureScreen's show and hide events: hide switches the effect to None and show restores
 * _currentFilter, so the chosen filter comes back after the capture view returns. Filter names are
 * matched to enum values one by one in ChangeFilter.
 */
using UnityEngine;

public class FilterInfor : MonoBehaviour
{
	/// <summary>
	/// ChangeFilter does not write this field, so it keeps its last assigned value while the effect
	/// is switched to None.
	/// </summary>
	public string _currentFilter = "None";
	public string _storeFilter = "None";
	private static FilterInfor _filterInfor;
	
	public CC_Vintage _filterCamera;
	public CC_Levels _ccLevels;
	public CC_BrightnessContrastGamma _ccBCG;
	
	#region instance
	public static FilterInfor GetInstance
	{
		get { return _filterInfor; }
	}
	#endregion

	#region unity func
	void Awake()
	{
		_filterInfor = this;
		
		_filterCamera = GetComponent<CC_Vintage> ();
		_ccBCG = GetComponent<CC_BrightnessContrastGamma> ();
		_ccLevels = GetComponent<CC_Levels> ();
		
		// The GetComponent calls above must run first, since BeautySwitch uses both beauty
		// references; the beauty effect starts off.
		BeautySwitch (false);
	}
	
	void OnEnable()
	{
		CaptureScreen.CaptureHide += HandleCaptureHide;
		CaptureScreen.CaptureShow += HandleCaptureShow;
	}
	
	/// <summary>
	/// Unsubscribing here keeps the static events from calling into a disabled or destroyed
	/// component.
	/// </summary>
	void OnDisable()
	{
		CaptureScreen.CaptureHide -= HandleCaptureHide;
		CaptureScreen.CaptureShow -= HandleCaptureShow;
	}
	#endregion

	#region tool func
	void HandleCaptureShow ()
	{
		ManageFilter (true);
	}
	
	void HandleCaptureHide ()
	{
		ManageFilter (false);
	}

	public void ManageFilter(bool on)
	{
		if(on)
		{
			ChangeFilter (_currentFilter);
		}	
		else
		{
			ChangeFilter ("None");
		}
	}

	/// <summary>
	/// An unknown name leaves the current filter unchanged, and matching is case-sensitive, so "bw"
	/// matches nothing.
	/// </summary>
	public void ChangeFilter(string filterName)
	{
		if(filterName.Equals("None")){
			_filterCamera.filter = CC_Vintage.Filter.None;
		}else if(filterName.Equals("F1977")){
			_filterCamera.filter = CC_Vintage.Filter.F1977;
		}else if(filterName.Equals("Brannan")){
			_filterCamera.filter = CC_Vintage.Filter.Brannan;
		}else if(filterName.Equals("Hefe")){
			_filterCamera.filter = CC_Vintage.Filter.Hefe;
		}else if(filterName.Equals("Hudson")){
			_filterCamera.filter = CC_Vintage.Filter.Hudson;
		}else if(filterName.Equals("Inkwell")){
			_filterCamera.filter = CC_Vintage.Filter.Inkwell;
		}else if(filterName.Equals("Kelvin")){
			_filterCamera.filter = CC_Vintage.Filter.Kelvin;
		}else if(filterName.Equals("LoFi")){
			_filterCamera.filter = CC_Vintage.Filter.LoFi;
		}else if(filterName.Equals("BW")){
			_filterCamera.filter = CC_Vintage.Filter.BW;
		}else if(filterName.Equals("Beauty")){
			_filterCamera.filter = CC_Vintage.Filter.Beauty;	
		}else if(filterName.Equals("Dusk")){
			_filterCamera.filter = CC_Vintage.Filter.Dusk;
		}else if(filterName.Equals("Fall")){
			_filterCamera.filter = CC_Vintage.Filter.Fall;
		}else if(filterName.Equals("Gothic")){
			_filterCamera.filter = CC_Vintage.Filter.Gothic;
		}else if(filterName.Equals("Japan")){
			_filterCamera.filter = CC_Vintage.Filter.Japan;
		}else if(filterName.Equals("Memory")){
			_filterCamera.filter = CC_Vintage.Filter.Memory;
		}else if(filterName.Equals("Movie")){
			_filterCamera.filter = CC_Vintage.Filter.Movie;
		}else if(filterName.Equals("Nature")){
			_filterCamera.filter = CC_Vintage.Filter.Nature;
		}else if(filterName.Equals("Negative")){
			_filterCamera.filter = CC_Vintage.Filter.Negative;
		}else if(filterName.Equals("Pink")){
			_filterCamera.filter = CC_Vintage.Filter.Pink;
		}else if(filterName.Equals("Sweet")){
			_filterCamera.filter = CC_Vintage.Filter.Sweet;
		}else if(filterName.Equals("Vintage")){
			_filterCamera.filter = CC_Vintage.Filter.Vintage;
		}else if(filterName.Equals("Young")){
			_filterCamera.filter = CC_Vintage.Filter.Young;
		}else if(filterName.Equals("Relax")){
			_filterCamera.filter = CC_Vintage.Filter.Relax;
		}
	}

	public void BeautySwitch(bool _isOpen)
	{
		_ccLevels.enabled = _isOpen;
		_ccBCG.enabled = _isOpen;
	}

	public void BeautySet(float _value)
	{
		// Maps one slider value to both settings: 0.5 gives inputGammaL 1.3 and contrast 19, while
		// 0 gives 1 and 0.
		_ccLevels.inputGammaL = 1f + 0.6f * _value;
		_ccBCG.contrast = _value * 38;
	}

	public void OnFilterStrengthSliderValueChanged(float _value)
	{
		// This looks up the same CC_Vintage component that Awake stores in _filterCamera.
		GetComponent<CC_Vintage> ().amount = _value;
	}
	#endregion
}
