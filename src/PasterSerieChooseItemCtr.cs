/*
 * On click, passes the held info to PasterAssetController.LoaAssetBundleFromLocalInit. It then
 * sets every label tagged PasterSerieUIItem to the unhighlighted colour and this item's label to
 * the highlighted one.
 */
using UnityEngine;

public class PasterSerieChooseItemCtr : MonoBehaviour {
    public CPasterAssetInfo _cp;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick()
    {
        PasterAssetController.GetInstance.LoaAssetBundleFromLocalInit(_cp);

        GameObject[] gArray = GameObject.FindGameObjectsWithTag("PasterSerieUIItem");
        foreach (GameObject g in gArray)
        {
            g.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;
        }
        this.GetComponentInChildren<UILabel>().color = ColorCtr.GetInstance._hightLightTextColor;
    }
}
