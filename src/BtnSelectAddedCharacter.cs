using UnityEngine;

// One slot of the bar of added characters: it shows the character's picture and, clicked, makes it the controlled one.
// An empty slot has no name and shows nothing.
public class BtnSelectAddedCharacter : MonoBehaviour
{
	public string characterName = string.Empty;

	public void SetBtn(Texture _tex, string _name)
	{
		characterName = _name;
		UITexture picture = GetComponentInChildren<UITexture>();
		picture.mainTexture = _tex;
		picture.enabled = !string.IsNullOrEmpty(_name);
	}

	public void CopyToBtn(ref BtnSelectAddedCharacter _target)
	{
		_target.SetBtn(GetComponentInChildren<UITexture>().mainTexture, characterName);
	}

	void OnClick()
	{
		if (!string.IsNullOrEmpty(characterName))
			MainUICtr.GetInstance.WhenAddedCharacterOnClick(gameObject);
	}
}
