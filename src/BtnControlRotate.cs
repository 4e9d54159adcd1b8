/*
 * While its button is held, turns target about its local z axis by deltaTime times the ramped
 * speed, in degrees per step, with the sign chosen by isPositive.
 */
using UnityEngine;

public class BtnControlRotate : BtnControlAdjustBase {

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
		if(isPositive)
		{
			target.Rotate (0f, 0f, Time.deltaTime * _currentSpeed);
		}else{
			target.Rotate (0f, 0f, -Time.deltaTime * _currentSpeed);
		}
		
	}
	
	void Start()
	{
		// Reuses the target assigned in the Inspector; the speed ramps from 2 toward 30.
		Init(target,2f,30f,10f);	
	}
	
	void Update()
	{
		
	}
}
