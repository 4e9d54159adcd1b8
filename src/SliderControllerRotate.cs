/*
 * Turns the object between two local Euler rotations as the slider value rises from 0. onInit runs
 * only once, while ResetValues rebuilds the end rotations on every call.
 */
using UnityEngine;

public class SliderControllerRotate : SliderController
{
	public Vector3 rotationFrom;
	public Vector3 rotationTo;

	Quaternion quaFrom;
	Quaternion quaTo;

	bool hasInit=false;

	public override void onInit(float _value)
	{
		if (hasInit)
		{
			return;
		}

		base.onInit(_value);
		quaFrom = Quaternion.Euler(rotationFrom.x, rotationFrom.y, rotationFrom.z);
		quaTo = Quaternion.Euler(rotationTo.x, rotationTo.y, rotationTo.z);

		onUpdateValue(_value);
		Debug.Log("onInit, rotate " + gameObject.name);
		hasInit = true;
	}

	public void ResetValues(float _value)
	{
		base.onInit(_value);
		quaFrom = Quaternion.Euler(rotationFrom.x, rotationFrom.y, rotationFrom.z);
		quaTo = Quaternion.Euler(rotationTo.x, rotationTo.y, rotationTo.z);

		onUpdateValue(_value);
		Debug.Log ("ResetValues " + gameObject.name);
	}

	public override void onUpdateValue(float _value)
	{
		base.onUpdateValue(_value);

		// RotateTowards moves at most _value * adjustValue degrees from quaFrom and stops at
		// quaTo; with z going from 45 to -45 and a span of 90, a value of 0.5 gives z 0.
		transform.localRotation = Quaternion.RotateTowards(quaFrom, quaTo, _value * adjustValue);
	}
}
