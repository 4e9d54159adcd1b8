/*
 * Spawns a Bunble when a list item is clicked. It instantiates the Bunble prefab and gives it the
 * large texture keyed by this item's name. It then places it at the origin of PlaceHolder with
 * unit scale, copies that name's text-size ratios into its TextInputScale, and shows a localized
 * hint for 1.5 seconds.
 */
using UnityEngine;

public class BunbleItemOnClick : MonoBehaviour
{

	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	void OnClick()
	{
		//Bunble
		GameObject item = (GameObject)Instantiate(Resources.Load("Bunble"));
		item.name = "Bunble";
		
		//取得装饰物素材
		Texture largeTexture = PrepareBubbleList.LoadLargePicture (this.gameObject.name);
		if (largeTexture != null)
		{
			item.GetComponentInChildren<UITexture>().mainTexture = largeTexture;
		}
		
		//实例化bunble的父物体
		item.transform.parent = GameObject.Find("PlaceHolder").transform;
		//重置位置
		item.transform.localPosition = new Vector3(0f,0f,0f);
		//重置缩放
		item.transform.localScale = new Vector3(1f,1f,1f);
		
		TextInputScale tScale = item.GetComponentInChildren<TextInputScale>();
		if (tScale != null)
		{
			TextInputScale.sTextSize tSize = TextInputScale.GetTextSizeValue(this.gameObject.name);
			
			// The size values are applied only when the lookup returns a non-empty spriteName;
			// otherwise the prefab's own TextInputScale settings stay.
			if (!string.IsNullOrEmpty(tSize.spriteName))
			{
				tScale.widthRatio = tSize.widthRatio;
				tScale.heightRatio = tSize.heightRatio;
				tScale.posXbias = tSize.posXbias;
				tScale.posYbias = tSize.posYbias;
				
				tScale.ResetSize();
			}
		}

		//提示
		NoticeUICtr.GetInstance.ShowNotice(Localization.Get("Notice_DoubleClick_EditText"),1.5f);
	}
}
