/*
 * Drives one scene light, its shadow and their UI from a single LightAndShadowQuality record,
 * LASS_current. OnEnable registers the instance as the shared controller and hooks the two
 * pickers. Start fills the presets and wires the sliders. After that, every slider, picker or
 * preset change writes into LASS_current and then calls ChangeLight or UpdateLightDirection, which
 * rebuild the light from the whole record. The shadow style, intensity and height go through
 * currentShadowController when one is assigned, and the shadow-level handlers also switch the
 * related slider colliders and label highlights on or off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LightAndShadowController : MonoBehaviour
{
	/// <summary>
	/// Shadow levels used by ChangeShadowQuality; the shadow-level slider positions 0, 0.5 and 1
	/// map to 0, 1 and 3.
	/// </summary>
	public const int shadowLevel_noShadow = 0;
	public const int shadowLevel_simpleShadow = 1;
	public const int shadowLevel_highShadow = 3;

	private static LightAndShadowController s_controller;


	public UIColorPicker colorPicker;
	public UIColorPicker shadowPicker;

	public UISprite shadowPickerThumb;

	public GameObject sliderShadowIntensity;

	public UISprite sliderShadowIntensityThumb;

	public GameObject sliderShadowLevel;
	public GameObject sliderShadowHeight;
	public UISprite sliderShadowHeightThumb;

	public GameObject sliderLightAndEnvironmentAdjust;
	public GameObject sliderLightBrightness_custom;
	
	public GameObject sliderEnvironmentIntensity;

	/// <summary>
	/// Settings for one lighting look. In the shadow-only presets, -1 marks a field for SetValues
	/// to skip. The presets never set environmentIntensity, so it stays 0 and SetValues'
	/// greater-than-zero check skips it too.
	/// </summary>
	public struct LightAndShadowQuality
	{
		public float lightDirection_H;
		public float lightDirection_V;
		public float modelBrightness;
		public float lightColor;
		public float lightColorSaturation;
		public float shadowIntensity;
		public float shadowQuality;

		public float lightIntensity;
		public float environmentIntensity;
		
		public float shadowAngle;
		public float shadowDistance;

		public float lightColorSaturationNew;
	}

	float v;
	float h;
	Light mainLight;

	GetColorLinear getColor;
	
	public ShadowController currentShadowController;
	/// <summary>
	/// Scales the combined slider: with bias 1 the adjustment runs from -1 to +1.
	/// </summary>
	private float biasValue_LightIntensityAndEnvironment = 1f;
	private float adjustValue_LightIntensityAndEnvironment;

	private LightAndShadowQuality LASS_sun;
	private LightAndShadowQuality LASS_cloudy;
	private LightAndShadowQuality LASS_night;
	private LightAndShadowQuality LASS_shadow_none;
	private LightAndShadowQuality LASS_shadow_simple;

	public LightAndShadowQuality LASS_current;

	private static float lightIntensity = 0.8f;

	public Transform SunCenter;
	public Transform floorPlaneTrans;

	public static LightAndShadowController GetInstance {
		get {
			return s_controller;
		}
	}

	public static float LightIntensity {
		get {
			return lightIntensity;
		}
	}
	
	void OnEnable(){

		// Set before Start runs, so other objects can reach this instance through GetInstance.
		s_controller = this;
		
		colorPicker.SetDelegate (ColorPickerValueChanged);	

		shadowPicker.SetDelegate(ShadowPickerValueChanged);	
	}

	/// <summary>
	/// Copies all twelve fields of the struct one by one.
	/// </summary>
	void CopyLASS(ref LightAndShadowQuality _source , ref LightAndShadowQuality _target){
		
		_target.lightDirection_H = _source.lightDirection_H;
		_target.lightDirection_V = _source.lightDirection_V ;
		_target.modelBrightness = 	_source.modelBrightness;
		_target.lightColor = _source.lightColor ;
		_target.lightColorSaturation = _source.lightColorSaturation;
		_target.shadowIntensity = _source.shadowIntensity ;
		_target.shadowQuality = _source.shadowQuality;
		_target.lightIntensity = _source.lightIntensity;
		_target.environmentIntensity = _source.environmentIntensity;
		_target.shadowAngle = _source.shadowAngle;
		_target.shadowDistance = _source.shadowDistance;
		_target.lightColorSaturationNew = _source.lightColorSaturationNew;
	}
	
	private List < SliderController > sliderControllers = new List<SliderController>() ;
	
	// Use this for initialization
	void Start ()
	{	
		// Places SunCenter on the controlled character's floor before any light direction is
		// computed from it.
		UpdateSunCenterRotation();

		QualitySettings.SetQualityLevel(4, false);

		LASS_current = new LightAndShadowQuality();
		
		LASS_current.lightDirection_H = 0.78f;	
		LASS_current.lightDirection_V = 0.66f;	
		LASS_current.modelBrightness = 1;
		LASS_current.lightColor = 0.685f;
		LASS_current.lightColorSaturation = 0.04f;
		LASS_current.shadowIntensity = 0.5f + 0.2f;
		LASS_current.shadowQuality = 1;
		LASS_current.lightIntensity = 0.202f;
		LASS_current.shadowAngle = 270;
		LASS_current.shadowDistance = 0.5f;
		// The Saturation field counts up toward grey; the New field is its complement and is what
		// ChangeLight and the colour picker use, e.g. 0.04 gives 0.96.
		LASS_current.lightColorSaturationNew = 1f - LASS_current.lightColorSaturation;

		LASS_sun = new LightAndShadowQuality();
		LASS_sun.lightDirection_H = 0.78f;	
		LASS_sun.lightDirection_V = 0.66f;	
		LASS_sun.modelBrightness = 1;
		LASS_sun.lightColor = 0.685f;
		LASS_sun.lightColorSaturation = 0.04f;
		LASS_sun.shadowIntensity = 0.5f + 0.2f;
		LASS_sun.shadowQuality = 1;
		LASS_sun.lightIntensity = 0.202f;
		LASS_sun.shadowAngle = 270;
		LASS_sun.shadowDistance = 0.5f;
		LASS_sun.lightColorSaturationNew = 1f - LASS_sun.lightColorSaturation;

		LASS_cloudy = new LightAndShadowQuality();
		
		LASS_cloudy.lightDirection_H = 0.56f;	
		LASS_cloudy.lightDirection_V = 0.66f;	
		LASS_cloudy.modelBrightness = 0.5f + 0.25f;
		LASS_cloudy.lightColor = 0.844f;
		LASS_cloudy.lightColorSaturation = 0.605f;
		LASS_cloudy.shadowIntensity = 0.35f;
		LASS_cloudy.shadowQuality = 1f / 3f;
		LASS_cloudy.lightIntensity = 0.398f;
		LASS_cloudy.shadowAngle = 270;
		LASS_cloudy.shadowDistance = 0.5f;
		LASS_cloudy.lightColorSaturationNew = 1f - LASS_cloudy.lightColorSaturation;

		LASS_night = new LightAndShadowQuality();
		
		LASS_night.lightDirection_H = 0.78f;	
		LASS_night.lightDirection_V = 0.66f;	
		LASS_night.modelBrightness = 0.244f;
		LASS_night.lightColor = 0.314f;
		LASS_night.lightColorSaturation = 1f;
		LASS_night.shadowIntensity = 0.21f;
		LASS_night.shadowQuality = 1f / 3f;
		LASS_night.lightIntensity = 0.345f;
		LASS_night.shadowAngle = 270;
		LASS_night.shadowDistance = 0.5f;
		LASS_night.lightColorSaturationNew = 1f - LASS_night.lightColorSaturation;

		LASS_shadow_none = new LightAndShadowQuality();
		LASS_shadow_none.lightDirection_H = -1;	
		LASS_shadow_none.lightDirection_V = -1;	
		LASS_shadow_none.modelBrightness = -1f;
		LASS_shadow_none.lightColor = -1f;
		LASS_shadow_none.lightColorSaturation = -1f;
		LASS_shadow_none.shadowIntensity = 0;
		LASS_shadow_none.shadowQuality = 0;
		LASS_shadow_none.lightIntensity = -1f;
		LASS_shadow_none.shadowAngle = 270;
		LASS_shadow_none.shadowDistance = 0.5f;
		LASS_shadow_none.lightColorSaturationNew =  -1;

		LASS_shadow_simple = new LightAndShadowQuality();
		LASS_shadow_simple.lightDirection_H = -1;	
		LASS_shadow_simple.lightDirection_V = -1;	
		LASS_shadow_simple.modelBrightness = -1f;
		LASS_shadow_simple.lightColor = -1f;
		LASS_shadow_simple.lightColorSaturation = -1f;
		LASS_shadow_simple.shadowIntensity = 0.21f;
		LASS_shadow_simple.shadowQuality = 0.33f;
		LASS_shadow_simple.lightIntensity = -1;
		LASS_shadow_simple.shadowAngle = 270;
		LASS_shadow_simple.shadowDistance = 0.5f;
		LASS_shadow_simple.lightColorSaturationNew =  -1;

		// mainLight and getColor must exist before InitSettingButtons, because each of its
		// handlers ends in ChangeLight, which uses both.
		mainLight = GetComponent<Light>();
		getColor = gameObject.AddComponent<GetColorLinear>();

		InitSettingButtons();

		// Only controllers whose controllType is "light" are kept, and each is seeded with the
		// current model brightness.
		for(int i = 0; i < SliderController.AllControllers.Count ; i++){
			if(SliderController.AllControllers[i].controllType.Equals("light")){
				sliderControllers.Add(SliderController.AllControllers[i]);
				SliderController.AllControllers[i].onInit(LASS_current.modelBrightness);
			}
		}

		colorPicker.isEnable = false;
		shadowPicker.isEnable = true;
	}

	/// <summary>
	/// For each slider that is assigned, the first call adds a SliderSendMessage wired by method
	/// name to the matching Change method, and later calls only reset the slider. Each block then
	/// calls the handler directly, so the start value takes effect however the slider reports the
	/// change.
	/// </summary>
	public void InitSettingButtons(){
		if (sliderShadowIntensity) {
				SliderSendMessage s1 = sliderShadowIntensity.GetComponent<SliderSendMessage>();
				float shadowIntensity = LASS_current.shadowIntensity;
				if (s1 == null) {
						s1 = sliderShadowIntensity.AddComponent<SliderSendMessage>();
						s1.onInit(gameObject, "ChangeShadowIntensity", shadowIntensity);
				} else {
						s1.ResetValue(shadowIntensity);
				}
				ChangeShadowIntensity(shadowIntensity);
		}
		if (sliderLightAndEnvironmentAdjust) {
				SliderSendMessage s1 = sliderLightAndEnvironmentAdjust.GetComponent<SliderSendMessage>();
				// 0.5 is the neutral point of the combined light and environment slider, giving an
				// adjustment of zero.
				float _value = 0.5f;
				if (s1 == null) {
						s1 = sliderLightAndEnvironmentAdjust.AddComponent<SliderSendMessage>();
						s1.onInit(gameObject, "ChangeLightIntensityAndEnvironment", _value);
				} else {
						s1.ResetValue(_value);
				}
				
				ChangeLightIntensityAndEnvironment(_value);
		}
		if (sliderLightBrightness_custom) {
				SliderSendMessage s1 = sliderLightBrightness_custom.GetComponent<SliderSendMessage>();
				float _value = LASS_current.lightIntensity;
				if (s1 == null) {
						s1 = sliderLightBrightness_custom.AddComponent<SliderSendMessage>();
						s1.onInit(gameObject, "ChangeLightIntensity", _value);
				} else {
						s1.ResetValue(_value);
				}
				
				ChangeLightIntensity(_value);
		}
		if (sliderEnvironmentIntensity) {
				SliderSendMessage s1 = sliderEnvironmentIntensity.GetComponent<SliderSendMessage>();
				float _value = 0.5f;
				// Stored before the handler runs, so the first ChangeLight already sees it.
				LASS_current.environmentIntensity = _value;
				if (s1 == null) {
						s1 = sliderEnvironmentIntensity.AddComponent<SliderSendMessage>();
						s1.onInit(gameObject, "ChangeEnvironmentIntensity", _value);
				} else {
						s1.ResetValue(_value);
				}
				
				ChangeEnvironmentIntensity(_value);
		}
		if (sliderShadowLevel) {
				SliderSendMessage s1 = sliderShadowLevel.GetComponent<SliderSendMessage>();
				// 1 selects the high real-time shadow style through ChangeShadowLevel.
				float _value = 1f;
				if (s1 == null) {
						s1 = sliderShadowLevel.AddComponent<SliderSendMessage>();
						s1.onInit(gameObject, "ChangeShadowLevel", _value);
				} else {
						s1.ResetValue(_value);
				}
				
				ChangeShadowLevel(_value);
		}
		if (sliderShadowHeight) {
				SliderSendMessage s1 = sliderShadowHeight.GetComponent<SliderSendMessage>();
				float _value = 0;
				if (s1 == null) {
						s1 = sliderShadowHeight.AddComponent<SliderSendMessage>();
						s1.onInit(gameObject, "ChangeShadowHeight", _value);
				} else {
						s1.ResetValue(_value);
				}
				
				ChangeShadowHeight(_value);
		}

		SetUIBtnEnable(shadowPicker.gameObject, true);
		SetUIWidgetColor(shadowPickerThumb, true);

		shadowPicker.isEnable = true;
	}

	public void ChangeShadowHeight(float _Value){
		if (currentShadowController != null) {
			// Slider 0 keeps the shadow at the origin; slider 1 lowers it to local y = -0.5.
			float _localY = _Value * -0.5f;
			currentShadowController.transform.localPosition = new Vector3(0, _localY, 0);
		}
	}

	public void SetShadowHeightSlider(float _ShadowHeight){
		if (sliderShadowHeight != null) {
			// Inverse of ChangeShadowHeight: a height of -0.25 puts the slider at 0.5.
			sliderShadowHeight.GetComponent<UISlider>().value = _ShadowHeight / -0.5f;
		}
	}

	public void ChangeLightIntensity(float _intensityValue){
			
			LASS_current.lightIntensity = _intensityValue;
				ChangeLight();
	}

	public void ChangeLightIntensityAndEnvironment(float _intensityValue){
			
			// Maps slider 0..1 to -1..+1: 0.5 gives 0, 1 gives +1 (light and ambient doubled), 0
			// gives -1 (both zeroed).
			adjustValue_LightIntensityAndEnvironment =( _intensityValue - 0.5f ) * 2 * biasValue_LightIntensityAndEnvironment;

				ChangeLight();
	}


	/// <summary>
	/// Rebuilds intensity, ambient and colour from LASS_current each time, so calling it after any
	/// field change is enough.
	/// </summary>
	void ChangeLight(){

		// With the start values 0.202 × 0.8 × (1 + 0), the intensity is 0.1616.
		mainLight.intensity = LASS_current.lightIntensity * 0.8f * (1f + adjustValue_LightIntensityAndEnvironment);

		RenderSettings.ambientIntensity = LASS_current.environmentIntensity * (1f + adjustValue_LightIntensityAndEnvironment);

		// Equals (1 − New) × 0.33, so New 0.96 gives 0.0132 and New 1 gives 0 saturation.
		float _saturation = -1f * (LASS_current.lightColorSaturationNew - 1f) * 0.33f;
		getColor.OnSliderColorChange_Saturation(_saturation);

		// The saturation is set before the hue, and the final colour is read only after both.
		getColor.OnSliderChange_Color(LASS_current.lightColor);
		mainLight.color = getColor.ColorFinal();
	}
	
	/// <summary>
	/// The x value is hue and the y value is the saturation complement, matching how SetValues
	/// packs them.
	/// </summary>
	public void ColorPickerValueChanged(Vector2 _value){

		LASS_current.lightColor = _value.x;
		LASS_current.lightColorSaturationNew = _value.y;
			
				ChangeLight();
	}
	
	/// <summary>
	/// The x value is an angle in degrees and the y value is the distance ratio that
	/// GetSpherePosition uses.
	/// </summary>
	public void ShadowPickerValueChanged(Vector2 _value){
		
		LASS_current.shadowAngle = _value.x;
		LASS_current.shadowDistance = _value.y;
		
		UpdateLightDirection();
	}

	public void ChangeShadowIntensity( float _shadowStrength) {

				LASS_current.shadowIntensity = _shadowStrength;
				// Applied to the light and to the shadow controller alike, so both kinds of shadow
				// follow the slider.
				mainLight.shadowStrength = _shadowStrength;

				if (currentShadowController != null) {
					currentShadowController.ChangeShadowIntensity (_shadowStrength);
				}
	}

	public void UpdateShadow () {
		StartCoroutine (startUpdate());
	}

	/// <summary>
	/// Intensity to restore after the blink, and the time when the current blink ends.
	/// </summary>
	float currentShadowIntensity, shadowUpdateEnd;
	/// <summary>
	/// Hides the shadow for half a second and then restores the saved intensity.
	/// </summary>
	IEnumerator startUpdate(
		){
		// A call within an earlier one's half second keeps that one's saved value, not its zero.
		if (Time.time >= shadowUpdateEnd)
			currentShadowIntensity = LASS_current.shadowIntensity;
		// Extends the window, so back-to-back calls keep saving the same original value.
		shadowUpdateEnd = Time.time + 0.5f;
		ChangeShadowIntensity(0);
		yield return new WaitForSeconds(0.5f);
		ChangeShadowIntensity(currentShadowIntensity);
	}

	public void ChangeShadowQuality(int _value){
		Debug.Log("ChangeShadowQuality: _value = " + _value);
		// Without a shadow controller nothing changes, including the slider and its labels.
		if (currentShadowController == null) {
				return;
		}
		
		if (_value == shadowLevel_noShadow) {
			currentShadowController.ChangeShadowStyle(ShadowController.ShadowStyle.none);
			// Setting the slider here keeps it matched when the level comes from ChangeShadowLevel
			// or from outside.
			sliderShadowLevel.GetComponent<UISlider>().value = 0;
		} else if (_value == shadowLevel_simpleShadow){
			currentShadowController.ChangeShadowStyle(ShadowController.ShadowStyle.simple);
			sliderShadowLevel.GetComponent<UISlider>().value = 0.5f;
		} else if ( _value== shadowLevel_highShadow) {
			currentShadowController.ChangeShadowStyle(ShadowController.ShadowStyle.realTime_high);
			sliderShadowLevel.GetComponent<UISlider>().value = 1;
		}

		// Any other int sets no style, but it still reaches the collider and label update, which
		// also ignores it.
		SetShadowControllSliderEnabled(_value);
	}
	public void ChangeEnvironmentIntensity(float _intensity){
				LASS_current.environmentIntensity = _intensity;
				ChangeLight();
	}
	public void ChangeShadowLevel(float _level){
		Debug.Log("ChangeShadowLevel : _level = " + _level);
		LASS_current.shadowQuality = _level;
		// Only 0, 0.5 and 1 (within float tolerance) pick a style. Other values, such as the
		// presets' 1/3, are stored but leave the style as it was.
		if(Mathf.Approximately(0,_level)){
			ChangeShadowQuality(shadowLevel_noShadow);
		}else if(Mathf.Approximately(0.5f,_level)){
			ChangeShadowQuality(shadowLevel_simpleShadow);
		}else if(Mathf.Approximately( 1 ,_level)){
			ChangeShadowQuality(shadowLevel_highShadow);
		}

	}
	/// <summary>
	/// Applies a preset by pushing it through the same handlers the UI uses. The guarded steps
	/// below skip negative fields, and environment intensity must be above zero; the two pickers
	/// apply their values with no such check.
	/// </summary>
	public void SetValues (ref LightAndShadowQuality _lass) {

		if (colorPicker != null) {
			Vector2 _value = new Vector2(_lass.lightColor, _lass.lightColorSaturationNew);
			colorPicker.SetValue(_value);
			ColorPickerValueChanged(_value);
		}
		if (shadowPicker != null) {
			Vector2 _value = new Vector2(_lass.shadowAngle, _lass.shadowDistance);
			shadowPicker.SetValue(_value);
			ShadowPickerValueChanged(_value);
		}
		
		if (sliderShadowIntensity && _lass.shadowIntensity >=0) {
			sliderShadowIntensity.GetComponent<UISlider>().value = _lass.shadowIntensity;
		}
		if (sliderShadowLevel && _lass.shadowQuality >=0) {
			ChangeShadowLevel(_lass.shadowQuality);
		}
		
		if(_lass.lightIntensity >= 0){
				ChangeLightIntensity(_lass.lightIntensity);
			sliderLightBrightness_custom.GetComponent<UISlider>().value = _lass.lightIntensity;
		}
		if (sliderEnvironmentIntensity && _lass.environmentIntensity > 0) {
						sliderEnvironmentIntensity.GetComponent<UISlider>().value = _lass.environmentIntensity;
						ChangeEnvironmentIntensity (_lass.environmentIntensity);
		}
	}

	public void ResetCurrentShadow () {
		// When a light preset is selected, its shadow level is reused; otherwise level 1 gives the
		// high style.
		if (LightPresetCtr.currentSelectedCtr) {
			Debug.Log (LightPresetCtr.currentSelectedCtr.shadowQuality);
			ChangeShadowLevel(LightPresetCtr.currentSelectedCtr.shadowQuality);
		}
		else {
			ChangeShadowLevel(1);
		}
	}

	public void CloseCurrentShadow () {
		ChangeShadowLevel(0);
	}

	void UpdateLightDirection()
	{
		// Moves the light onto a sphere around SunCenter and turns it to face the centre, so the
		// angle and distance set the shadow direction.
		transform.position = GetSpherePosition(LASS_current.shadowAngle , LASS_current.shadowDistance , SunCenter);
		transform.LookAt(SunCenter);
	}

	public void UpdateSunCenterRotation () {
		if (floorPlaneTrans == null) {
			// Created on demand, so a scene without a floor reference still has a frame to work
			// from.
			floorPlaneTrans = (new GameObject ("floorPlaneTrans")).transform;
		}

		// Unparented so that setting its world position and rotation below isn't altered by a
		// parent.
		SunCenter.parent = null;

						if (CCharacter.CurrentControlled != null) {

								// Uses the character's facing turned 180° about Y; with no
								// character, the frame stays wherever it last was.
								floorPlaneTrans.rotation = (CCharacter.CurrentControlled.transform.rotation) * Quaternion.Euler (0, 180, 0);
								floorPlaneTrans.position = (CCharacter.CurrentControlled.transform.position);
						}
						
						SunCenter.position = floorPlaneTrans.position;
						// The frame keeps the floor's up axis, and its forward axis points toward
						// the top of the screen along the floor.
						SunCenter.rotation = MakeOriginOfCoordinate (floorPlaneTrans.up);
	}
	
	/// <summary>
	/// Scales the distance by 1.2, and values up to 1 give points above the centre. Past 1, the
	/// distance folds back as 2 − d and the height turns negative. Example: angle 270° and distance
	/// 0.5 become 0.6, so x ≈ 0, y = 1.2 × sin 270° = −1.2, z = √(4 − 1.44) = 1.6, which gives
	/// local (0, 1.6, −1.2) with radius 2.
	/// </summary>
	Vector3 GetSpherePosition(float angle, float distance, Transform relativeTo)
	{
		float distance_ratio = 0.2f;
		distance *=  (1 + distance_ratio);
		float radius = 2;
		float x, y, z;
		if (distance <= 1) {
			angle *= Mathf.Deg2Rad;
			x = distance * radius * Mathf.Cos(angle);
			y = distance * radius * Mathf.Sin(angle);
			z = Mathf.Sqrt(radius * radius - (x * x + y * y));
		} else {
			distance = 1 - (distance - 1);
			angle *= Mathf.Deg2Rad;
			x = distance * radius * Mathf.Cos(angle);
			y = distance * radius * Mathf.Sin(angle);
			z = -1 * Mathf.Sqrt(radius * radius - (x * x + y * y));
		}

		if (relativeTo == null) {
			// The height goes into the y slot and the planar y into z, so the point is measured in
			// SunCenter's up-aligned frame.
			return new Vector3(x, z, y);
		} else {
			return relativeTo.TransformPoint(new Vector3(x, z, y));
		}		
		
	}

	
	Quaternion MakeOriginOfCoordinate(Vector3 upDir){
		// Two screen points 100 pixels apart vertically, at depth 10, give the world direction of
		// screen-up.
		Vector3 p1 = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10));
		Vector3 p2 = Camera.main.ScreenToWorldPoint(new Vector3(0, 100, 10));
		Vector3 forwardDir = p2 - p1;
		// Flattening onto the floor plane keeps the forward axis horizontal relative to upDir.
		forwardDir = Vector3.ProjectOnPlane( forwardDir, upDir).normalized;
		Quaternion _value = Quaternion.identity;
		_value.SetLookRotation( forwardDir,  upDir);
		return _value;
	}

	#region ShadowController Enabled
	/// <summary>
	/// Level 0 turns off the intensity and height sliders and greys their thumbs; levels 1 and 3
	/// turn them back on. Each branch highlights exactly one of the three label children. Other
	/// values change nothing.
	/// </summary>
	public void SetShadowControllSliderEnabled (int _shadowLevel) {
		if (_shadowLevel ==shadowLevel_noShadow) {
			SetUIBtnEnable(sliderShadowIntensity,false);
			SetUIWidgetColor(sliderShadowIntensityThumb, false);
			SetUIBtnEnable(sliderShadowHeight, false);
			SetUIWidgetColor(sliderShadowHeightThumb, false);


			SetUIWidgetColor(sliderShadowLevel.transform.FindChild("LabelClose").GetComponent<UIWidget>(),true);
			SetUIWidgetColor(sliderShadowLevel.transform.FindChild("LabelBlur").GetComponent<UIWidget>(),false);
			SetUIWidgetColor(sliderShadowLevel.transform.FindChild("LabelClear").GetComponent<UIWidget>(),false);



		} else if (_shadowLevel == shadowLevel_simpleShadow) {
			SetUIBtnEnable(sliderShadowIntensity,true);
			SetUIWidgetColor(sliderShadowIntensityThumb, true);
			SetUIBtnEnable(sliderShadowHeight, true);
			SetUIWidgetColor(sliderShadowHeightThumb, true);


			
			SetUIWidgetColor(sliderShadowLevel.transform.FindChild("LabelClose").GetComponent<UIWidget>(),false);
			SetUIWidgetColor(sliderShadowLevel.transform.FindChild("LabelBlur").GetComponent<UIWidget>(),true);
			SetUIWidgetColor(sliderShadowLevel.transform.FindChild("LabelClear").GetComponent<UIWidget>(),false);


		}else if (_shadowLevel == shadowLevel_highShadow) {
			SetUIBtnEnable(sliderShadowIntensity,true);
			SetUIWidgetColor(sliderShadowIntensityThumb, true);
			SetUIBtnEnable(sliderShadowHeight, true);
			SetUIWidgetColor(sliderShadowHeightThumb, true);



			SetUIWidgetColor(sliderShadowLevel.transform.FindChild("LabelClose").GetComponent<UIWidget>(),false);
			SetUIWidgetColor(sliderShadowLevel.transform.FindChild("LabelBlur").GetComponent<UIWidget>(),false);
			SetUIWidgetColor(sliderShadowLevel.transform.FindChild("LabelClear").GetComponent<UIWidget>(),true);


		}
	}

	void SetUIBtnEnable(GameObject fatherObject, bool isShow){
		// The true argument includes inactive children, so hidden controls are switched as well.
		Collider[] childColliders= fatherObject.GetComponentsInChildren<Collider>(true);
		for(int index=0; index<childColliders.Length; index++){
			childColliders[index].enabled= isShow;
		}
	}

	void SetUIWidgetColor(UIWidget widget, bool isOpen){
		if(isOpen){
			// Fades over 0.3 seconds to the shared highlight or dimmed colour.
			TweenColor.Begin(widget.gameObject, 0.3f, ColorCtr.GetInstance._hightLightBtnColor );
		}else{
			TweenColor.Begin(widget.gameObject, 0.3f, ColorCtr.GetInstance._unhightLightBtnColor );
		}
	}
	#endregion
}
