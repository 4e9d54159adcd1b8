// Stand-in for UnityEngine.Component and Behaviour (Unity engine): a part of a GameObject; everything is forwarded to it.
using System;
namespace UnityEngine
{
	public partial class Component : Object
	{
		[ThreadStatic] internal static GameObject owner;
		readonly GameObject go;
		// Components are made only by GameObject.AddComponent, which sets the owner first.
		public Component() { go = owner; }
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go?.name; set { if (go != null) go.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public Component GetComponent(Type t) => go.GetComponent(t);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => go.SendMessage(method, value, o);
	}

	public partial class Behaviour : Component
	{
		internal bool enabledRaw = true;
		public bool enabled
		{
			get => enabledRaw;
			set
			{
				if (value == enabledRaw) return;
				enabledRaw = value;
				if (this is MonoBehaviour m && m.awoken && !destroyed && gameObject.activeInHierarchy) Engine.Lifecycle(m, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => enabledRaw && gameObject.activeInHierarchy;
	}
}
