// Stand-in for UnityEngine.Transform and Space (Unity engine): the hierarchy and local/world position, rotation, scale.
// World values are the chain of local translate-rotate-scale steps up to the root.
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
	public enum Space { World, Self }

	public partial class Transform : Component, IEnumerable
	{
		Transform par;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get => par; set => SetParent(value, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == par || (p != null && p.IsChildOf(this))) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 pos = position, sc = lossyScale; Quaternion rot = rotation;
			SetParentRaw(p);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				var ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
			}
			bool now = gameObject.activeInHierarchy;
			if (was && !now) Engine.Deactivated(gameObject);
			else if (!was && now) Engine.Wake(gameObject);
		}
		internal void SetParentRaw(Transform p)
		{
			par?.children.Remove(this);
			par = p;
			p?.children.Add(this);
		}
		static float Div(float a, float b) => b == 0 ? a : a / b;
		public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		internal IEnumerable<Transform> Walk()
		{
			yield return this;
			foreach (var c in children.ToArray()) foreach (var d in c.Walk()) yield return d;
		}
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.par) if (t == p) return true; return false; }
		public Transform Find(string path)
		{
			var t = this;
			foreach (var s in path.Split('/'))
			{
				if (s == "") continue;
				t = t.children.Find(c => c.name == s);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) => Find(path);

		public Vector3 position
		{
			get => par != null ? par.TransformPoint(localPosition) : localPosition;
			set => localPosition = par != null ? par.InverseTransformPoint(value) : value;
		}
		public Quaternion rotation
		{
			get => par != null ? par.rotation * localRotation : localRotation;
			set => localRotation = par != null ? Quaternion.Inverse(par.rotation) * value : value;
		}
		/// <summary>
		/// This is read-only here, while Unity's Transform.eulerAngles can also be set.
		/// </summary>
		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => par != null ? Vector3.Scale(par.lossyScale, localScale) : localScale;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

		public Vector3 TransformPoint(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return par != null ? par.TransformPoint(p) : p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (par != null) p = par.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);

		public void Rotate(Vector3 euler, Space s = Space.Self)
		{
			var q = Quaternion.Euler(euler);
			if (s == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z, Space s = Space.Self) => Rotate(new Vector3(x, y, z), s);
		public void Rotate(Vector3 axis, float angle, Space s = Space.Self)
		{
			if (s == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 p, Vector3 up) { if (p != position) rotation = Quaternion.LookRotation(p - position, up); }
	}
}
