// Stand-in for NGUI's tweens (NGUI UI plug-in): UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor and SpringPanel.
// A tween runs while enabled, in its Update, from Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each tween builds up a factor from 0 to 1 at 1/duration per second once its delay has passed.
/// Loop wraps the factor and PingPong reflects it and flips direction. Once clamps it at the end,
/// disables the tween and runs onFinished. Sample eases the factor and passes it to the subclass's
/// OnUpdate. Each static Begin reuses or adds the component, takes the current value as from, and
/// with zero duration jumps straight to the end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }
	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay, duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor, mStartTime, mDirection = 1f;
	bool mStarted;

	float amountPerDelta => duration > 0f ? 1f / duration : 1000f;

	protected virtual void Update()
	{
		if (!mStarted) { mStarted = true; mStartTime = Time.time + delay; }
		if (Time.time < mStartTime) return;
		mFactor += amountPerDelta * mDirection * Time.deltaTime;
		if (style == Style.Loop) { if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor); }
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
		}
		bool done = style == Style.Once && (duration <= 0f || (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f));
		if (done) mFactor = duration <= 0f ? (mDirection > 0f ? 1f : 0f) : Mathf.Clamp01(mFactor);
		Sample(mFactor, done);
		if (done) { enabled = false; EventDelegate.Execute(onFinished); }
	}

	public void Sample(float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) f = 1f - Mathf.Cos(f * Mathf.PI * 0.5f);
		else if (method == Method.EaseOut) f = Mathf.Sin(f * Mathf.PI * 0.5f);
		else if (method == Method.EaseInOut) f = 0.5f - 0.5f * Mathf.Cos(f * Mathf.PI);
		OnUpdate(f, isFinished);
	}
	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward) { mDirection = forward ? 1f : -1f; enabled = true; }
	public void PlayForward() => Play(true);
	public void PlayReverse() => Play(false);
	public void AddOnFinished(EventDelegate del) => EventDelegate.Add(onFinished, del);

	// Reuses the object's tween of that type (or adds one) and restarts it forward from factor 0.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
	protected static T Finish<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 value { get => transform.localPosition; set => transform.localPosition = value; }
	protected override void OnUpdate(float f, bool done) => value = Vector3.Lerp(from, to, f);
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var c = Begin<TweenPosition>(go, duration);
		c.from = c.value; c.to = pos;
		return Finish(c, duration);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get => transform.localScale; set => transform.localScale = value; }
	protected override void OnUpdate(float f, bool done) => value = Vector3.Lerp(from, to, f);
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var c = Begin<TweenScale>(go, duration);
		c.from = c.value; c.to = scale;
		return Finish(c, duration);
	}
}

// Drives the object's UIRect alpha, else its renderer's material, else the first UIRect below it.
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	UIRect Rect => GetComponent<UIRect>() ?? (GetComponent<Renderer>() == null ? GetComponentInChildren<UIRect>() : null);
	public float value
	{
		get { var r = Rect; var m = r == null ? GetComponent<Renderer>()?.material : null; return r != null ? r.alpha : m != null ? m.color.a : 1f; }
		set
		{
			var r = Rect;
			if (r != null) { r.alpha = value; return; }
			var m = GetComponent<Renderer>()?.material;
			if (m != null) { var c = m.color; c.a = value; m.color = c; }
		}
	}
	protected override void OnUpdate(float f, bool done) => value = Mathf.Lerp(from, to, f);
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		var c = Begin<TweenAlpha>(go, duration);
		c.from = c.value; c.to = alpha;
		return Finish(c, duration);
	}
}

// Drives the object's widget colour, else its light's, else its renderer's material colour.
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	public Color value
	{
		get
		{
			var w = GetComponent<UIWidget>(); if (w != null) return w.color;
			var l = GetComponent<Light>(); if (l != null) return l.color;
			var m = GetComponent<Renderer>()?.material; return m != null ? m.color : Color.white;
		}
		set
		{
			var w = GetComponent<UIWidget>(); if (w != null) { w.color = value; return; }
			var l = GetComponent<Light>(); if (l != null) { l.color = value; return; }
			var m = GetComponent<Renderer>()?.material; if (m != null) m.color = value;
		}
	}
	protected override void OnUpdate(float f, bool done) => value = Color.Lerp(from, to, f);
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		var c = Begin<TweenColor>(go, duration);
		c.from = c.value; c.to = color;
		return Finish(c, duration);
	}
}

// Eases the object's local position to a target (a scroll view's panel: its clip offset moves the other way).
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos; sp.strength = strength; sp.enabled = true;
		return sp;
	}
	void Update()
	{
		Vector3 before = transform.localPosition, after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
		if ((after - target).sqrMagnitude < 1e-4f) { after = target; enabled = false; }
		transform.localPosition = after;
		var p = GetComponent<UIPanel>();
		if (p != null) p.clipOffset -= (Vector2)(after - before);
	}
}
