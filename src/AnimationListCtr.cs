using UnityEngine;
using System.Collections.Generic;

// Fills the model bar's pose list ("PoseItem" items: picture from animation_image_url) and mood list ("MoodItem",
// "AnimationItem" prefab: the name in the app's language) for the controlled character. Each item is named by its
// clip, which is how the selected pose and face are found again.
public class AnimationListCtr : MonoBehaviour
{
	private static AnimationListCtr _animationlistctr;
	public static AnimationListCtr GetInstance
	{
		get { return _animationlistctr; }
	}

	public UIGrid _poseGrid;
	public UIGrid _moodGrid;

	void Awake()
	{
		_animationlistctr = this;
	}

	// Replaces the items of this type; name is not used (the pictures come with each animation).
	public void LoadAnimationsList(string name, List<CAnimations> animations, string itemType)
	{
		bool isPose = itemType.Equals("PoseItem");
		UIGrid grid = isPose ? _poseGrid : _moodGrid;
		foreach (GameObject o in GameObject.FindGameObjectsWithTag(itemType))
		{
			Destroy(o);
		}
		for (int i = 0; i < animations.Count; i++)
		{
			CAnimations anim = animations[i];
			GameObject item = (GameObject)Instantiate(Resources.Load(isPose ? "PoseItem" : "AnimationItem"));
			item.name = anim.clip_name;
			item.tag = itemType;
			item.GetComponent<AnimationItemOnClick>()._animation = anim;
			item.transform.parent = grid.transform;
			item.transform.localPosition = new Vector3(i * grid.cellWidth, 0, 0);
			item.transform.localScale = Vector3.one;
			UILabel label = item.GetComponentInChildren<UILabel>();
			if (label != null)
				label.text = GetAnimationName(anim);
			AsyncGetImage image = item.GetComponentInChildren<AsyncGetImage>();
			if (image != null && !string.IsNullOrEmpty(anim.animation_image_url))
				image.SetAsyncImage(anim.animation_image_url, image.GetComponent<UITexture>());
		}
		UIScrollView scroll = grid.GetComponentInParent<UIScrollView>();
		if (scroll != null)
			scroll.ResetPosition();
	}

	static string GetAnimationName(CAnimations anim)
	{
		if (Localization.language.Equals("Chinese_Traditional"))
			return anim.animation_name_zh;
		if (Localization.language.Equals("Chinese_Simplified"))
			return anim.animation_name_cn;
		return anim.animation_name_en;
	}
}
