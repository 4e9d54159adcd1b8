// Stand-in for UnityEngine.Camera (Unity engine): projection between world, viewport and screen, perspective and
// orthographic, from the camera's transform (position and rotation; looking along its +z). Nothing renders.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public partial class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5, depth;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		// Every camera made, kept so that Camera.main need not search the scene.
		static readonly List<Camera> made = new List<Camera>();
		public Camera() { made.Add(this); }
		static IEnumerable<Camera> Live()
		{
			made.RemoveAll(c => c.destroyed);
			foreach (Camera c in made.ToArray())
				if (c.isActiveAndEnabled) yield return c;
		}
		public static Camera main { get { foreach (Camera c in Live()) if (c.CompareTag("MainCamera")) return c; return null; } }

		public Rect pixelRect
		{
			get
			{
				float x = Mathf.Clamp01(rect.x), y = Mathf.Clamp01(rect.y);
				return new Rect(x * Screen.width, y * Screen.height, (Mathf.Clamp01(rect.x + rect.width) - x) * Screen.width, (Mathf.Clamp01(rect.y + rect.height) - y) * Screen.height);
			}
		}
		/// <summary>
		/// Here aspect is read-only, taken from pixelRect, and falls back to 1 when that rect has
		/// no height. Unity's aspect can also be set.
		/// </summary>
		public float aspect { get { Rect p = pixelRect; return p.height > 0 ? p.width / p.height : 1; } }

		// half extents of the view at camera-space depth z
		Vector2 Half(float z)
		{
			float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector2(h * aspect, h);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = Half(l.z);
			return new Vector3(0.5f + 0.5f * l.x / h.x, 0.5f + 0.5f * l.y / h.y, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 h = Half(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2 * h.x, (v.y - 0.5f) * 2 * h.y, v.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.rotation * Vector3.forward : o - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
	}
}
