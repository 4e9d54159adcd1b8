/*
 * On click, destroys every CharacterUIItem object and hides and clears MCZCtr's inner texture. It
 * then stores this item's serie in MCZCtr and has MCZCtr push its characters.
 */
using UnityEngine;

public class SerieUIItemCtr : MonoBehaviour {
    public SerieItem _serie = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick()
    {
        Debug.Log(gameObject.name + "SerieUIItemCtr.OnClick");

        GameObject[] _characterItems = GameObject.FindGameObjectsWithTag("CharacterUIItem");
        for (int i = 0; i < _characterItems.Length; i++)
        {
            Destroy(_characterItems[i]);
        }

        MCZCtr.GetInstance._innerTex.GetComponent<UITexture>().alpha = 0;
        MCZCtr.GetInstance._innerTex.GetComponent<UITexture>().mainTexture = null;

        // Set before MCZPushToCharacteres so the push sees the chosen serie.
        MCZCtr.GetInstance._tempSerie = _serie;

        MCZCtr.GetInstance.MCZPushToCharacteres();
    }


}
