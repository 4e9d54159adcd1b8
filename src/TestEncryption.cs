/*
 * A Unity test component that on start builds a local XML path under the data folder, cuts the
 * file name out of it and creates the helper objects. Pressing S only logs a message. LoadXml
 * requests an XML file over HTTP and logs the error, if any, and then the text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Encryption;

public class TestEncryption : MonoBehaviour
{
    public byte[] bSource, bEncrypt, bDecrypt;
    public string strSource = "hello world!";
    public string strEncrypt = string.Empty;
    public string strDecrypt = string.Empty;
    Encoding encoding = Encoding.UTF8;
    DES des;
    MD5 md5;
    public string path;
    public string name;
    // Use this for initialization
    void Start()
    {
        path = Application.dataPath + "/StreamingAssets/series_maidou/maidou/charactersInfo.xml";
        des = new DES();
        md5 = new MD5();
        int pos1 = path.LastIndexOf('/') + 1;
        int pos2 = path.LastIndexOf('.');
        // The name is the text between the last '/' and the last '.', so this path gives
        // "charactersInfo".
        name =  path.Substring(pos1, pos2 - pos1);
        // Leading zeros are ignored, so "001" parses to 1.
        int i = int.Parse("001");
        Debug.Log(" i = " + i);
    }
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyDown(KeyCode.S))
        {
            Debug.Log("load~~~~~~");
        }
	}
    IEnumerator LoadXml()
    {
        string url = "http://assets.example/characterCamera/os/001/charactersInfo.xml";
        Debug.Log(url);
        WWW www = new WWW(url);

        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
        }

        Debug.Log(www.text);
    }
}
