using UnityEngine;

// A character of the open series in the list; clicked, it asks for that character (downloaded first if needed), its
// series becoming the current one when it arrives.
public class CharacterUIItemCtr : MonoBehaviour
{
	public CharacterItem _character;

	void OnClick()
	{
		CCharacterController.GetInstance.tempSerieItem = MCZCtr.GetInstance._tempSerie;
		CCharacterController.GetInstance.RequestANewCharacter(_character, GetComponent<UITexture>().mainTexture);
	}
}
