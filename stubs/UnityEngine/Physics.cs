// Stand-in for UnityEngine.Physics, Collider, BoxCollider, CapsuleCollider and Rigidbody (Unity engine):
// ray casts against the enabled colliders of active objects (boxes exactly, the others by their world bounds); no simulation.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] h = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = h.Length > 0 ? h[0] : default;
			return h.Length > 0;
		}
		// nearest first
		static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.Hit(ray, out float d) && d <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = d });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}

	public partial class Collider : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>
		/// A collider type that doesn't override this gets empty bounds at its position, unlike
		/// Unity, where bounds always enclose the collider's shape.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		internal virtual bool Hit(Ray ray, out float distance) => bounds.HitFromOutside(ray, out distance);
		// world bounds of a box given in local space
		internal Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f))));
			return b;
		}
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds => WorldBox(center, size);
		// exact: the box in its own space, the ray taken there
		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin), e = transform.InverseTransformPoint(ray.GetPoint(1));
			distance = 0;
			if (!new Bounds(center, size).HitFromOutside(new Ray(o, e - o), out float t)) return false;
			Vector3 p = transform.TransformPoint(o + (e - o).normalized * t);
			distance = Vector3.Distance(ray.origin, p);
			return true;
		}
	}

	public partial class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		public override Bounds bounds
		{
			get { Vector3 s = Vector3.one * (2 * radius); s[direction] = Math.Max(height, 2 * radius); return WorldBox(center, s); }
		}
	}

	public partial class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
		public bool freezeRotation { get; set; }
	}
}
