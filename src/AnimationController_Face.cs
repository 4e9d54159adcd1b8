/*
 * Animator-driven face controller whose Init and ChangePose defer entirely to
 * AnimationController_Base; it adds only a public float, current, that defaults to 0.3.
 */
using UnityEngine;

[RequireComponent (typeof (Animator))]
public class AnimationController_Face : AnimationController_Base {
	public float current = 0.3f;
	
	public AnimationController_Face ()
	{
	}
	
	public override void Init(string _state_name)
	{
		base.Init(_state_name);
	}
	
	public override void ChangePose(int _index)
	{
		base.ChangePose (_index);
	}
	
	
	// Use this for initialization
	void Start () {
		
	}

}
