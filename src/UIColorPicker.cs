using UnityEngine;

// A pad that picks a Vector2 by touch. A plain pad gives x and y from 0 to 1 across it (the light's colour and its
// saturation); a polar pad gives the angle in degrees around its centre and the distance from it, 0 to 1 at the
// rim (where the light stands, for the shadow). The thumb marks the value; while isEnable is off touches are ignored.
public class UIColorPicker : MonoBehaviour
{
	public delegate void ValueChangedFunction(Vector2 _value);

	public bool isEnable = true;
	public bool polar;
	public Transform thumb;
	public Vector2 value;
	private ValueChangedFunction onValueChanged;

	public void SetDelegate(ValueChangedFunction _function)
	{
		onValueChanged = _function;
	}

	// Moves the thumb only; the owner applies the value itself.
	public void SetValue(Vector2 _value)
	{
		value = _value;
		PlaceThumb();
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
			Pick();
	}

	void OnDrag(Vector2 delta)
	{
		Pick();
	}

	void Pick()
	{
		if (!isEnable)
			return;
		Vector3[] c = GetComponent<UIWidget>().worldCorners;
		Ray ray = UICamera.currentRay;
		float dist;
		if (!new Plane(c[0], c[1], c[3]).Raycast(ray, out dist))
			return;
		Vector3 p = transform.InverseTransformPoint(ray.GetPoint(dist));
		Vector3 min = transform.InverseTransformPoint(c[0]), max = transform.InverseTransformPoint(c[2]);
		if (polar)
		{
			Vector3 d = p - (min + max) * 0.5f;
			float angle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
			value = new Vector2(angle < 0 ? angle + 360f : angle, Mathf.Min(1f, new Vector2(d.x, d.y).magnitude * 2f / (max.x - min.x)));
		}
		else
		{
			value = new Vector2(Mathf.InverseLerp(min.x, max.x, p.x), Mathf.InverseLerp(min.y, max.y, p.y));
		}
		PlaceThumb();
		if (onValueChanged != null)
			onValueChanged(value);
	}

	void PlaceThumb()
	{
		if (thumb == null)
			return;
		Vector3[] c = GetComponent<UIWidget>().worldCorners;
		Vector3 min = transform.InverseTransformPoint(c[0]), max = transform.InverseTransformPoint(c[2]);
		Vector3 local;
		if (polar)
		{
			float a = value.x * Mathf.Deg2Rad, r = value.y * (max.x - min.x) * 0.5f;
			local = (min + max) * 0.5f + new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, 0f);
		}
		else
		{
			local = new Vector3(Mathf.Lerp(min.x, max.x, value.x), Mathf.Lerp(min.y, max.y, value.y), 0f);
		}
		thumb.position = transform.TransformPoint(local);
	}
}
