// Stand-in for NGUI's widgets (NGUI UI plug-in): UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIPanel,
// UIRoot, UIAtlas, UISpriteData. Nothing is drawn: they hold size, colour, alpha (combined with parent rects) and content.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
	public UIRect parent => transform.parent != null ? transform.parent.GetComponentInParent<UIRect>() : null;
	// The alpha seen on screen: this rect's own alpha times that of every rect above it.
	public virtual float finalAlpha { get { var p = parent; return alpha * (p != null ? p.finalAlpha : 1f); } }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public Color color = Color.white;
	public int width = 100, height = 100;
	public override float alpha { get => color.a; set => color.a = value; }
	public virtual Texture mainTexture { get => null; set { } }
	public bool isVisible => enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f;
	// Local corners: bottom-left, top-left, top-right, bottom-right, about the centre.
	public Vector3[] localCorners
	{
		get
		{
			float x0 = -0.5f * width, y0 = -0.5f * height;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y0 + height), new Vector3(x0 + width, y0 + height), new Vector3(x0 + width, y0) };
		}
	}
	public Vector3[] worldCorners => localCorners.Select(c => transform.TransformPoint(c)).ToArray();
	public Vector3 worldCenter { get { var c = localCorners; return transform.TransformPoint((c[0] + c[2]) * 0.5f); } }
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }
	public Flip flip = Flip.Nothing;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
	public UISpriteData GetAtlasSprite() => atlas != null ? atlas.GetSprite(spriteName) : null;
	public override Texture mainTexture { get => atlas != null ? atlas.texture : null; set { } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	public override Texture mainTexture { get => mTexture; set => mTexture = value; }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16, maxLineCount;
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	// Clip region (centre x, y, size z, w); a panel with no size shows the whole screen.
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
	public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
	public override float finalAlpha => enabled ? base.finalAlpha : 0f;
	public float width => baseClipRegion.z > 0 ? baseClipRegion.z : Screen.width * UIRoot.AdjustmentFor(gameObject);
	public float height => baseClipRegion.w > 0 ? baseClipRegion.w : Screen.height * UIRoot.AdjustmentFor(gameObject);
}

// Keeps its transform at 2/activeHeight so that an orthographic camera of size 1 shows activeHeight UI units top to bottom.
public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
	public static List<UIRoot> list = new List<UIRoot>();
	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720, minimumHeight = 320, maximumHeight = 1536;
	public int activeHeight
	{
		get
		{
			bool mobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
			if (scalingStyle == Scaling.Constrained || scalingStyle == Scaling.ConstrainedOnMobiles && mobile) return manualHeight;
			return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
		}
	}
	public float pixelSizeAdjustment => Screen.height > 0 ? (float)activeHeight / Screen.height : 1f;
	public static float AdjustmentFor(GameObject go) { var r = go.GetComponentInParent<UIRoot>(); return r != null ? r.pixelSizeAdjustment : 1f; }
	void OnEnable() { list.Add(this); Update(); }
	void OnDisable() { list.Remove(this); }
	void Update() { float s = 2f / activeHeight; transform.localScale = new Vector3(s, s, s); }
}

[System.Serializable]
public class UISpriteData
{
	public string name;
	public int width, height;
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public Texture texture => spriteMaterial != null ? spriteMaterial.mainTexture : null;
	public UISpriteData GetSprite(string name) => spriteList.Find(s => s.name == name);
	// For prefab text and the player: entries "name" or "name=WxH".
	public List<string> sprites
	{
		get => spriteList.Select(s => s.name + "=" + s.width + "x" + s.height).ToList();
		set => spriteList = value.Select(e =>
		{
			string[] p = e.Trim().Split('='), wh = p.Length > 1 ? p[1].Split('x') : new[] { "0", "0" };
			return new UISpriteData { name = p[0], width = int.Parse(wh[0]), height = int.Parse(wh[1]) };
		}).ToList();
	}
}
