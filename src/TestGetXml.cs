/*
 * Once at start, posts a fixed token and version form to the series XML endpoint, then logs either
 * the request error or the response text.
 */
using UnityEngine;
using System.Collections;

public class TestGetXml : MonoBehaviour {

	private string url = "http://www.app.example/index.php/Api/Getseriesxml/get_xml";

	void Start () {
		StartCoroutine (GetXml());
	}

	void Update () {
		
	}

	private IEnumerator GetXml(){

		WWWForm form = new WWWForm ();
		form.AddField ("token", "0");
		form.AddField ("version", "series_info_list_ug0_v1.0.0.01");

		WWW getData = new WWW (url, form);

		yield return getData;

		if (getData.error != null)
		{
			Debug.Log (getData.error);

		}else{
			Debug.Log (getData.text);
		}
	}

}
