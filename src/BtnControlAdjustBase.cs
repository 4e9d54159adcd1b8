/*
 * Base for hold-to-adjust buttons. OnPress records whether the button is held, and each fixed step
 * while it is held ramps currentSpeed from lowSpeed toward hightSpeed and passes it to
 * DoSomeThing, which subclasses override to act on target. Releasing the button snaps the speed
 * back to lowSpeed, so each new press starts slow.
 */
using UnityEngine;

public class BtnControlAdjustBase : MonoBehaviour {
	
	public Transform target;
	
	protected bool isPressing = false;
	
	protected bool isPressingTemp = false;
	
	public bool isPositive = true;
	
	protected float lowSpeed =1f;
	protected float hightSpeed = 3f;
	
	protected float currentSpeed = 1f;
	protected float valueChangSpeed = 2f;
	
	public virtual void Init(Transform _target, float _lowS , float _hightS)
	{
		target = _target;
		lowSpeed = _lowS;
		hightSpeed = _hightS;
		
		isPressing = false;
		isPressingTemp = false;
	}
	
	/// <summary>
	/// Calls the three-argument Init, which is virtual and so runs any subclass override, and then
	/// sets valueChangSpeed.
	/// </summary>
	public virtual void Init(Transform _target, float _lowS , float _hightS, float _valueSpeed)
	{
		Init(_target,_lowS,_hightS);
		valueChangSpeed = _valueSpeed;
	}
	
	void FixedUpdate () {

		if(isPressing)
		{
			// Eases toward hightSpeed by a fraction of deltaTime*2 per step; with low 2, high 30
			// and a 0.02 step, the first step gives 2 + 28*0.04 = 3.12.
			currentSpeed = Mathf.Lerp(currentSpeed,hightSpeed,Time.deltaTime * 2f);
			DoSomeThing(currentSpeed);
		}else{
			currentSpeed = lowSpeed;


		}
		
		isPressingTemp = isPressing;
		
	}
	
	public virtual  void OnPress(bool isPressed)
	{
		isPressing = isPressed;

	}
	
	public virtual void DoSomeThing(float _currentSpeed)
	{
		Debug.Log("DoSomeThing-_currentSpeed = "+_currentSpeed);
	}
}
