// Stand-in for UnityEngine.MonoBehaviour, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate,
// CustomYieldInstruction, Coroutine and AsyncOperation (Unity engine). The loop itself is in Engine.cs.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
namespace UnityEngine
{
	public partial class YieldInstruction { }
	public sealed partial class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public sealed partial class WaitForFixedUpdate : YieldInstruction { }
	public partial class CustomYieldInstruction : YieldInstruction { public virtual bool keepWaiting => false; }
	public partial class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Anyone can set isDone and progress here, while Unity's AsyncOperation exposes both as
		/// read-only values that the engine updates.
		/// </summary>
		public bool isDone { get; set; }
		public float progress { get; set; }
	}
	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object wait;
		internal int frame, phase;
		internal float until;
		internal bool done;
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var mi = Engine.FindMethod(GetType(), methodName);
			if (mi == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var args = mi.GetParameters().Length == 0 ? null : new[] { Engine.Convert(value, mi.GetParameters()[0].ParameterType) };
			return Engine.StartCoroutine(this, mi.Invoke(this, args) as IEnumerator);
		}
		public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);
	}
}
