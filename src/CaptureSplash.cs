/*
 * Shows a brief opaque flash of a sprite that fades out over 0.2 s; GetInstance returns whichever
 * instance woke last.
 */
using UnityEngine;
using System.Collections;

public class CaptureSplash : MonoBehaviour {
	static CaptureSplash splash;
	UISprite sprite ;
	public static CaptureSplash GetInstance
	{
		get{return splash;}
	}
	// Use this for initialization
	void Awake () {
		splash = this;
		sprite = GetComponent<UISprite>();
		sprite.color = new Color(1,1,1,0);
	}
	
	public void Show()
	{
		StartCoroutine(startShow());
	}

	IEnumerator startShow()
	{
		sprite.color = new Color(1,1,1,1);
		yield return new WaitForEndOfFrame();
		TweenAlpha.Begin(gameObject,0.2f,0);
	}
}
