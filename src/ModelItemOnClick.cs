/*
 * On click, points CCharacterController at the clicked model's folder and prefab, built from the
 * series name and this object's name, then tells CaptureUI a model was chosen; series "paka" and
 * object "a" give folder "series_paka/a/" and prefab "a".
 */
using UnityEngine;

public class ModelItemOnClick : MonoBehaviour {

	public string _seriesName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		CCharacterController.GetInstance.folder_character_path = "series_"+ _seriesName + "/" + gameObject.name + "/";
		CCharacterController.GetInstance.file_character_prefab = gameObject.name;
		Debug.Log (CCharacterController.GetInstance.folder_character_path + CCharacterController.GetInstance.file_character_prefab);
		GameObject.Find ("UIManager").GetComponent<CaptureUI> ().WhenModelItemOnClick ();
	}
}
