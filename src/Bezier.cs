using UnityEngine;

// A cubic Bezier curve through p0 and p3, shaped by p1 and p2.
[System.Serializable]
public class Bezier
{
	public Vector3 p0, p1, p2, p3;

	public Vector3 GetPoint(float t)
	{
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
	}
}
