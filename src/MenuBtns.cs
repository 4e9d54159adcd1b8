using UnityEngine;

public class MenuBtns : MonoBehaviour {
    // Use this for initialization
    void Start(){}
	
	// Update is called once per frame
	void Update () {
	
}

	/// <summary>
	/// Only a button named CharacterCamera reacts, loading the scene that has that same name.
	/// </summary>
	void OnClick()
	{
		if (this.gameObject.name.Equals("CharacterCamera"))
		{
			Application.LoadLevel(this.gameObject.name);
		}
	}
}
