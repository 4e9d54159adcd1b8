// Stand-in for UnityEngine.Bounds (Unity engine): an axis-aligned box (center, extents), with ray intersection.
using System;
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public void Encapsulate(Vector3 p) { Vector3 a = Vector3.Min(min, p), b = Vector3.Max(max, p); extents = (b - a) * 0.5f; center = a + extents; }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		// slab test for a ray that starts outside the box (as Physics counts hits)
		internal bool HitFromOutside(Ray ray, out float distance)
		{
			Vector3 o = ray.origin, d = ray.direction, a = min, b = max;
			float tmin = 0, tmax = float.PositiveInfinity; bool entered = false;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-12f) { if (o[i] < a[i] || o[i] > b[i]) return false; continue; }
				float t1 = (a[i] - o[i]) / d[i], t2 = (b[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; entered = true; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			distance = tmin;
			return entered;
		}
		public override string ToString() => "Center: " + center + ", Extents: " + extents;
	}
}
