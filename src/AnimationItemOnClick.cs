using UnityEngine;

// A pose or mood item: clicked, the controlled character plays its animation and the item is marked as the selected
// one of its list (its last sprite, the highlight, shows).
public class AnimationItemOnClick : MonoBehaviour
{
	public CAnimations _animation;

	void OnClick()
	{
		if (_animation == null || CCharacter.CurrentControlled == null)
			return;
		CCharacterController.GetInstance.ChangeCharacterAnimation(_animation.clip_name);
		SetBtnSelectedState(gameObject);
	}

	public void SetBtnSelectedState(GameObject _btn)
	{
		foreach (GameObject item in GameObject.FindGameObjectsWithTag(_btn.tag))
		{
			Highlight(item, false);
		}
		Highlight(_btn, true);
	}

	static void Highlight(GameObject _item, bool _on)
	{
		UISprite[] sprites = _item.GetComponentsInChildren<UISprite>();
		if (sprites.Length > 1)
			sprites[sprites.Length - 1].enabled = _on;
	}
}
