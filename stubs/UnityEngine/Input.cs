// Stand-in for UnityEngine.Input, Touch, TouchPhase, KeyCode, Gyroscope, Screen and LayerMask (Unity engine): the phone's input and screen, set by the host.
// Touches drive the mouse as on a phone (first touch = mouse button 0). Engine.Step calls Input.EndFrame after each frame:
// Began/Moved touches become Stationary, Ended/Canceled ones go, a pressed key is down for that one frame.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27, A = 97, S = 115 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get; set; } = Quaternion.identity;
	}

	public static class Input
	{
		static Touch[] cur = new Touch[0];
		static bool mouse, mouseDown, mouseUp;
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static int touchCount => cur.Length;
		public static Touch[] touches => (Touch[])cur.Clone();
		public static Touch GetTouch(int i) => cur[i];
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int b) => b == 0 && mouse;
		public static bool GetMouseButtonDown(int b) => b == 0 && mouseDown;
		public static bool GetMouseButtonUp(int b) => b == 0 && mouseUp;
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static Gyroscope gyro { get; } = new Gyroscope();

		// host: the touches of the coming frame; a Moved touch given no delta gets it from the same finger's last position
		public static void SetTouches(params Touch[] t)
		{
			t = (Touch[])t.Clone();
			for (int i = 0; i < t.Length; i++)
				if (t[i].phase == TouchPhase.Moved && t[i].deltaPosition == Vector2.zero)
					foreach (Touch p in cur) if (p.fingerId == t[i].fingerId) t[i].deltaPosition = t[i].position - p.position;
			cur = t;
			if (t.Length > 0) SetMouse(t[0].position, t[0].phase != TouchPhase.Ended && t[0].phase != TouchPhase.Canceled);
			else if (mouse) SetMouse(mousePosition, false);
		}
		public static void SetMouse(Vector3 pos, bool pressed)
		{
			mousePosition = pos;
			if (pressed && !mouse) mouseDown = true;
			if (!pressed && mouse) mouseUp = true;
			mouse = pressed;
		}
		public static void PressKey(KeyCode k) => down.Add(k);
		public static void EndFrame()
		{
			var next = new List<Touch>();
			foreach (Touch t in cur)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch n = t; n.phase = TouchPhase.Stationary; n.deltaPosition = Vector2.zero; next.Add(n);
			}
			cur = next.ToArray();
			mouseDown = mouseUp = false;
			down.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		static readonly string[] table = new string[32];
		static LayerMask() { Array.Copy(names, table, names.Length); }
		public static void SetName(int layer, string name) => table[layer] = name;
		public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(table, name);
	}
}
