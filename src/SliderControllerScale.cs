/*
 * Scales the object by slider value, with scaleFrom at the middle of the range and scaleTo at both
 * ends.
 */
using UnityEngine;

public class SliderControllerScale : SliderController
{
	public Vector3 scaleFrom;
	public Vector3 scaleTo;

	bool hasInit=false;

    void Rescale(Vector3 _scale)
    {

        float scaleRate = 1.732f;

        scaleFrom = _scale;
        scaleTo = new Vector3(scaleFrom.x * scaleRate, scaleFrom.y * scaleRate, 1f);
        valueFrom = scaleFrom.x;
        valueTo = scaleTo.x;

        onInit (valueCurrent);
    }

    public override void onInit(float _value)
    {
        if (hasInit)
        {
            return;
        }
        base.onInit(_value);

        onUpdateValue(_value);

        Debug.Log("onInit, scale " + gameObject.name);
        hasInit = true;
    }

    public override void onUpdateValue(float _value)
    {
        // Maps 0..1 to -1..1 and takes the absolute value, so 0 and 1 give scaleTo, 0.5 gives
        // scaleFrom, and 0.25 gives a halfway lerp.
        _value *= 2;
        _value--;

        base.onUpdateValue(_value);

        transform.localScale = Vector3.Lerp(scaleFrom, scaleTo, Mathf.Abs(_value));
    }
}
