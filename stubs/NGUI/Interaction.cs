// Stand-in for NGUI's controls and layout (NGUI UI plug-in): UIProgressBar, UISlider, UIInput, UIGrid, UIScrollView,
// UIDragScrollView, UIDragObject.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;
	public int numberOfSteps;
	// Setting a new value (snapped to the steps, if more than one) runs onChange with `current` set to this bar.
	public float value
	{
		get => mValue;
		set
		{
			float v = Mathf.Clamp01(value);
			if (numberOfSteps > 1) v = (float)Mathf.RoundToInt(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			if (v == mValue) return;
			mValue = v;
			var prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); } finally { current = prev; }
		}
	}
}

// Dragging the slider's object moves its value by the drag along its width.
public class UISlider : UIProgressBar
{
	void OnDrag(Vector2 delta)
	{
		var w = GetComponent<UIWidget>();
		if (enabled && w != null && w.width > 0) value += delta.x * UIRoot.AdjustmentFor(gameObject) / w.width;
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	[SerializeField] string mValue = "";
	[SerializeField] UITexture mCaret;
	public bool isSelected { get; set; }
	public string value { get => mValue; set { mValue = value ?? ""; if (label != null) label.text = mValue; } }
	public void SetSelect(bool selected) => isSelected = selected;
	// The blinking caret, a child widget made on first use.
	public UITexture caret
	{
		get
		{
			if (mCaret == null)
			{
				var go = new GameObject("Caret") { layer = gameObject.layer };
				go.transform.SetParent(transform, false);
				mCaret = go.AddComponent<UITexture>();
				mCaret.enabled = false;
			}
			return mCaret;
		}
	}
}

// Lays out its children (the active ones when hideInactive) in cells from the top-left, maxPerLine per row or column.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool hideInactive = true, repositionNow;
	void Start() => Reposition();
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }
	public List<Transform> GetChildList()
	{
		var l = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			var t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) l.Add(t);
		}
		return l;
	}
	public void Reposition()
	{
		int a = 0, b = 0;
		foreach (var t in GetChildList())
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * a, -cellHeight * b, z) : new Vector3(cellWidth * b, -cellHeight * a, z);
			if (++a >= maxPerLine && maxPerLine > 0) { a = 0; ++b; }
		}
	}
}

// Scrolls by moving its panel; the panel's clip offset moves the other way so the visible window stays put.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public Movement movement = Movement.Horizontal;
	public UIPanel panel => GetComponent<UIPanel>();

	void Move(Vector3 local)
	{
		if (movement == Movement.Horizontal) local.y = 0f;
		else if (movement == Movement.Vertical) local.x = 0f;
		transform.localPosition += local;
		var p = panel;
		if (p != null) p.clipOffset -= (Vector2)local;
	}
	public void Drag(Vector2 screenDelta)
	{
		var sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		Vector3 before = transform.localPosition;
		transform.position += UICamera.WorldDelta(transform.position, screenDelta);
		Vector3 d = transform.localPosition - before;
		transform.localPosition = before;
		Move(d);
	}
	// Brings the content's top-left corner to the top-left of the clip window.
	public void ResetPosition()
	{
		var sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		var p = panel;
		if (p == null || p.baseClipRegion.z <= 0f) return;
		float minX = float.MaxValue, maxY = float.MinValue;
		foreach (var w in GetComponentsInChildren<UIWidget>())
			foreach (var c in w.worldCorners)
			{
				var l = transform.InverseTransformPoint(c);
				minX = Mathf.Min(minX, l.x); maxY = Mathf.Max(maxY, l.y);
			}
		if (minX == float.MaxValue) return;
		var r = p.baseClipRegion;
		Move(new Vector3(r.x + p.clipOffset.x - r.z * 0.5f - minX, r.y + p.clipOffset.y + r.w * 0.5f - maxY, 0f));
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
	void OnDrag(Vector2 delta)
	{
		var sv = scrollView != null ? scrollView : GetComponentInParent<UIScrollView>();
		if (enabled && sv != null) sv.Drag(delta);
	}
}

// Moves the target with the finger.
public class UIDragObject : MonoBehaviour
{
	public Transform target;
	void OnDrag(Vector2 delta)
	{
		if (enabled && target != null) target.position += UICamera.WorldDelta(target.position, delta);
	}
}
