using UnityEngine;

public class PasterSerieUIItemCtr : MonoBehaviour {

    public CPasterAssetInfo _ps;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Starts the download for the info that LoadPasterInfo assigned to _ps.
    /// </summary>
    void OnClick()
    {
        Debug.Log("DownloadPasterSerie!!!");
        PasterAssetController.GetInstance.DownLoadAssetInit(_ps);
    }
}
