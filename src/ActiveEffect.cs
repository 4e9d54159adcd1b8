/*
 * Flashes an object's material to mark it as selected, and can brighten its colour. On enable it
 * takes the Renderer's material, uses it as both the old and new material, and saves its colour.
 * ShowEffect ping-pongs that colour toward white and schedules DeleteEffect, which removes the
 * tween and writes the saved colour back. ChangeColorIntensity scales the saved colour into the
 * same material.
 */
using UnityEngine;

/// <summary>
///  选中效果脚本
/// </summary>
public class ActiveEffect : MonoBehaviour {
	private Material newMaterial;
	private Material oldMaterial;
	private Renderer sm;

	float spaceTime = 0.2f;				// 闪光一次的时间
	int loopTimes = 3;					// 选中后闪光的次数
	Color oldColer=new Color();

	void OnInit(){
		Debug.Log("ActiveEffect on init");
		sm = gameObject.GetComponent<Renderer>();
		if(sm)
		{
			oldMaterial = sm.material;
			if(newMaterial==null)
			{
				newMaterial = oldMaterial;
			}
			
			oldColer.r = newMaterial.color.r;
			oldColer.g = newMaterial.color.g;
			oldColer.b = newMaterial.color.b;
			oldColer.a = newMaterial.color.a;
			
			sm.material = newMaterial;
		}
		else
		{
			// Without a Renderer there is nothing to tint, so the component removes itself.
			Debug.LogError("Destroy(this);");
			Destroy(this);
		}

	}
	
	// Use this for initialization
	void OnEnable () {
		if(newMaterial ==null||oldMaterial ==null||sm==null)
		{
			OnInit();
		}

	}
	void OnDestroy()
	{
		Debug.Log("ActiveEffect was deleted");
		if(newMaterial)
		{
			Destroy(newMaterial);
		}
	}

	public void ShowEffect()
	{
		if(newMaterial)
		{
			Debug.Log("----------------ShowEffect");
			sm.material = newMaterial;

			TweenColor tw = sm.GetComponent<TweenColor>();
			if(tw)
			{
				// DestroyImmediate is used instead of Destroy, which waits until the end of the
				// frame, so the old tween is gone before Begin adds one and GetComponent fetches
				// it below.
				DestroyImmediate(tw);
			}
			
			TweenColor.Begin(sm.gameObject,spaceTime,Color.white);
			
			tw = sm.gameObject.GetComponent<TweenColor>();
			tw.style = UITweener.Style.PingPong;
			// Each flash goes to white and back, so three flashes of 0.2 s legs end after 0.2*3*2
			// = 1.2 s.
			Invoke("DeleteEffect",spaceTime*loopTimes*2);
		}
	}
	
	public void DeleteEffect()
	{
		TweenColor tw = sm.gameObject.GetComponent<TweenColor>();
		if(tw)
		{
			Destroy(tw);
		}
		if(oldMaterial)
		{
			newMaterial.color = oldColer;
		}
	}

	// 改变颜色亮度
	public void ChangeColorIntensity(float _intensity){

		if(CCharacter.CurrentControlled!=null){
			// With no controlled character the factor is tripled: 0.5 becomes 1.5, so a saved red
			// of 0.4 is written as 0.6, while alpha keeps its saved value.
			_intensity *= CCharacter.CurrentControlled.ColorIntensityStrength;
		}else{
			_intensity *=3;
		}
		float r = oldColer.r*_intensity;
		float g = oldColer.g*_intensity;
		float b = oldColer.b*_intensity;
		float a = oldColer.a;
		newMaterial.color = new Color(r,g,b,a);
	}
}
