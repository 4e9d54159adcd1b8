/*
 * Switches between a simple shadow plane and a real-time one, activating at most one of them, and
 * sets the simple plane's opacity. Both real-time styles activate the same plane, so mid and high
 * differ only in the stored currentStyle.
 */
using UnityEngine;

public class ShadowController : MonoBehaviour {

	
	public GameObject shadowPlane_realTime;
	
	
	public GameObject shadowPlane_simple;
	
	
	
	public enum ShadowStyle
	{
		none = 0,
		simple = 1,
		realTime_mid = 2,
		realTime_high = 3
	}
	
	
	public ShadowStyle currentStyle = ShadowStyle.simple;
	
	public void ChangeShadowStyle(ShadowStyle _style)
	{
		// If either plane is unassigned, the call returns before currentStyle is updated, so the
		// stored style keeps its old value.
		if(shadowPlane_realTime == null || shadowPlane_simple == null)
		{
			return ;
		}
		currentStyle = _style;
		switch(_style)
		{
		case ShadowStyle.none :
			
			if(shadowPlane_simple)
			{
				shadowPlane_simple.SetActive(false);
			}
			if(shadowPlane_realTime)
			{
				shadowPlane_realTime.SetActive(false);
			}
			
			break;
		case ShadowStyle.simple :
			
			if(shadowPlane_simple)
			{
				shadowPlane_simple.SetActive(true);
			}
			if(shadowPlane_realTime)
			{
				shadowPlane_realTime.SetActive(false);
			}
			break;
		case ShadowStyle.realTime_mid :
		case ShadowStyle.realTime_high :
			if(shadowPlane_simple)
			{
				shadowPlane_simple.SetActive(false);
			}
			if(shadowPlane_realTime)
			{
				shadowPlane_realTime.SetActive(true);
			}
			
			break;
			
		default:
			break;
		}
	}
	
	
	public void ChangeShadowIntensity(float _intensity)
	{
		// Keeps the colour's RGB and replaces only alpha with _intensity; reading .material gives
		// this renderer its own material instance.
		Color tempColor = shadowPlane_simple.GetComponent<Renderer>().material.color;
		tempColor = new Color(tempColor.r,tempColor.g,tempColor.b,_intensity);
		shadowPlane_simple.GetComponent<Renderer>().material.color = tempColor;
		
	}
	
	public void UpdateThisLayer()
	{
		// Passing true includes inactive children, and the result also contains this object's own
		// transform, so it and every descendant take the parent's layer; the object must have a
		// parent.
		Transform[] trans = gameObject.GetComponentsInChildren<Transform>(true);
		foreach(Transform t in trans)
		{
			t.gameObject.layer = transform.parent.gameObject.layer;
		}
	}
}
