// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass (Unity engine): the Android app around Unity is the host.
// Java static fields are kept per class name; every Call goes to the host's Handler(className, method, args).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public partial class AndroidJavaObject
	{
		public static Func<string, string, object[], object> Handler;
		static readonly Dictionary<string, Dictionary<string, object>> statics = new Dictionary<string, Dictionary<string, object>>();
		public readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		static T As<T>(object v) => v == null ? default : v is T t ? t : (T)Convert.ChangeType(v, typeof(T));
		Dictionary<string, object> Statics { get { lock (statics) { if (!statics.TryGetValue(className, out var d)) statics[className] = d = new Dictionary<string, object>(); return d; } } }
		public T GetStatic<T>(string field)
		{
			var d = Statics;
			lock (statics)
			{
				if (!d.TryGetValue(field, out var v) && typeof(T) == typeof(AndroidJavaObject)) d[field] = v = new AndroidJavaObject(field);
				return As<T>(v);
			}
		}
		public void SetStatic<T>(string field, T value) { lock (statics) Statics[field] = value; }
		public void Call(string method, params object[] args) => Handler?.Invoke(className, method, args);
		public T Call<T>(string method, params object[] args) => As<T>(Handler?.Invoke(className, method, args));
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
