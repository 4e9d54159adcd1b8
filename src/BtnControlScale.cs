/*
 * While its button is held, grows or shrinks target uniformly: each step multiplies its scale by 1
 * plus or minus deltaTime times the ramped speed, and clamps the result between MinScale and
 * MaxScale.
 */
using UnityEngine;

public class BtnControlScale : BtnControlAdjustBase {
	
	
	public float MaxScale = 3f;
	public float MinScale = 0.2f;

	
	public override void Init (Transform _target, float _lowS, float _hightS)
	{
		base.Init (_target, _lowS, _hightS);
	}
	
	public override void OnPress(bool isPressed)
	{
		base.OnPress(isPressed);

	}
	
	public override void DoSomeThing (float _currentSpeed)
	{
		// Only the x component is read, so any non-uniform scale is replaced by a uniform one.
		float _current = target.localScale.x;
		if(isPositive)
		{
			// For example, scale 1 with a step of 0.02 and speed 2 gives 1 * 1.04 = 1.04.
			_current *= 1f + Time.deltaTime * _currentSpeed;
		}else{
			_current *= 1f - Time.deltaTime * _currentSpeed;
		}
		_current = Mathf.Clamp(_current,MinScale,MaxScale);
		
		target.localScale = Vector3.one * _current;
	}
	
	void Start()
	{

		// A starting speed of 0.005 keeps the first changes tiny; the ramp then climbs toward 2.
		Init(target,0.005f,2f,0.05f);	
		
		
	}
	
	void Update()
	{
		
	}
}
