/*
 * Singleton holding three popup references; Awake stores the instance and hides the edit-more and
 * warning popups, leaving the add-character popup unchanged.
 */
using UnityEngine;

public class PopController : MonoBehaviour
{
	private static PopController popCtrl;
	
	public PopFunctions pop_addCharacter;
	public PopFunctions pop_editMore;
	public PopFunctions pop_warning;
	public static PopController GetInstance{
		get{return popCtrl;}
	}
	void  Awake()
	{
		popCtrl = this;
		
		pop_editMore.SpriteShowHide(false);
		pop_warning.SpriteShowHide(false);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
