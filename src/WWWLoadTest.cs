/*
 * Loads a character asset bundle on Android or iOS. A GUI button starts GetInfoFromServer, which
 * fills g_assetInfo with a version and the server URLs of an XML file and a bundle. LoadAsset then
 * compares that version with the one in a locally saved copy of the XML. When the server is newer
 * or nothing is stored locally, the XML is downloaded, stamped and saved before the bundle is
 * fetched; otherwise the bundle URL stored in the local XML is used. In both cases a TextAsset
 * inside the bundle is DES-decrypted into a second bundle, which is loaded from memory and
 * instantiated. Each step appends to stateInfo, which OnGUI draws as a label.
 */
using UnityEngine;
using System.Collections;
using Encryption;
using System.IO;
using System.Xml;

public class WWWLoadTest : MonoBehaviour
{
    System.Text.Encoding encoding = System.Text.Encoding.UTF8;
    string stateInfo = string.Empty;
    /// <summary>
    /// GetInfoFromServer fills this and LoadAsset reads it, and its version string is parsed as an
    /// int, so it must stay numeric.
    /// </summary>
    public GlobleAssetManager.AssetInfo g_assetInfo = new GlobleAssetManager.AssetInfo();
    /// <summary>
    /// Nothing clears stateInfo, so the lines from successive loads keep piling up in the label.
    /// </summary>
    private void AddStateInfo(string newValue)
    {
        stateInfo += newValue + "\n";
    }
    void Start()
    {

    }
    void OnGUI()
    {
        if (GUILayout.Button(string.Empty , GUILayout.Height(50)))
        {

        }
        if (GUILayout.Button("StartLoad", GUILayout.Height(50)))
        {
            // Only Android and iOS players start a load, with the platform folder "os" or "ios";
            // on any other platform the button does nothing.
            if (Application.platform == RuntimePlatform.Android)
            {
                StartCoroutine(GetInfoFromServer("001", "os"));
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                StartCoroutine(GetInfoFromServer("001", "ios"));
            }
        }

        GUILayout.Label(stateInfo);
    }

    void ResetAssetInfo(ref GlobleAssetManager.AssetInfo _assetInfo)
    {
        _assetInfo.assetBundleName = string.Empty;
        _assetInfo.assetBundleURL = string.Empty;
        // "-1" is the empty marker because LoadAsset treats a version of "-1" as no server info.
        _assetInfo.version = "-1";
        _assetInfo.id = "-1";
        _assetInfo.xmlURL = string.Empty;
    }

    public IEnumerator GetInfoFromServer(string _id, string _platFrom)
    {
        AddStateInfo("--------------------Step1 GetInfo from server--------------");

        g_assetInfo.version = "1";
        // For id "001" on Android this ends in "/os/001/maidou.assetbundle"; the XML URL differs
        // only in its final file name.
        g_assetInfo.assetBundleURL = "http://assets.example/characterCamera/" + _platFrom + "/" + _id + "/maidou.assetbundle";
        g_assetInfo.xmlURL = "http://assets.example/characterCamera/" + _platFrom + "/" + _id + "/charactersInfo.xml";

        AddStateInfo("assetInfo.xmlURL = " + g_assetInfo.xmlURL);
        AddStateInfo("assetInfo.version = " + g_assetInfo.version);
        AddStateInfo("assetInfo.assetBundleURL = " + g_assetInfo.assetBundleURL);
        Debug.Log("assetInfo.xmlURL = " + g_assetInfo.xmlURL);
        Debug.Log("assetInfo.version = " + g_assetInfo.version);
        Debug.Log("assetInfo.assetBundleURL = " + g_assetInfo.assetBundleURL);

        // LoadAsset runs at the end of the frame, after the step-1 lines have been added.
        yield return new WaitForEndOfFrame();
        LoadAsset(_id, g_assetInfo);

    }

    //载入资源
    public void LoadAsset(string _requestID, GlobleAssetManager.AssetInfo _assetInfo)
    {
        AddStateInfo("--------------------Step2 CompareAsset and start load--------------");
        Debug.Log("--------------------Step2 CompareAsset and start load--------------");

        //本地是否有文件
        string localFilePath = HasDownLoaded(_requestID);
        if (!localFilePath.Equals(string.Empty))
        {
            string assetPathFromXml = string.Empty;
            int versionFromXml = GetVersionFromXML(new System.Uri(localFilePath).LocalPath, ref assetPathFromXml);

            AddStateInfo("version from xml = " + versionFromXml);
            AddStateInfo("assetPathFromXml = " + assetPathFromXml);
            Debug.Log("version from xml = " + versionFromXml);
            Debug.Log("assetPathFromXml = " + assetPathFromXml);

            //和服务器版本比较
            if (int.Parse(_assetInfo.version) > 0 && !_assetInfo.version.Equals(versionFromXml.ToString()))
            {
                //比较失败意味着服务器上有新的
                StartCoroutine(StartLoadAsset(_assetInfo.xmlURL, _assetInfo.assetBundleURL, int.Parse(_assetInfo.version), _requestID));
            }
            else if (!assetPathFromXml.Equals(string.Empty) && versionFromXml > 0)
            {
                //否则就是本地有且是最新的
                StartCoroutine(StartLoadAsset(assetPathFromXml, versionFromXml));
            }
            else
            {
                AddStateInfo("Error: no info from server and local");
                Debug.LogError("no info from server and local");
                return;
            }

        }
        else if(!_assetInfo.version.Equals("-1"))
        {
            //如果本地没有文件，就从服务器下载
            StartCoroutine(StartLoadAsset(_assetInfo.xmlURL, _assetInfo.assetBundleURL, int.Parse(_assetInfo.version), _requestID));
        }
        else
        {
            AddStateInfo("Error: no info from server and local");
            Debug.LogError("no info from server and local");
            return;
        }
    }

    //返回文件路径格式为:url file://
    public string HasDownLoaded(string _id)
    {
        // The file name is appended directly, so the save path returned for the id has to end with
        // a separator.
        string path = GlobleAssetManager.GetCharacterAssetSavePath(_id) + "charactersInfo.xml";

        if (System.IO.File.Exists(path))
        {
            // LoadAsset strips this prefix again through Uri.LocalPath before the file is read.
            return "file://" + path;
        }
        else
        {
            return string.Empty;
        }
    }

    //int :<0 出现错误  >0 正确	
    public int GetVersionFromXML(string xmlFilePath, ref string _assetUrl)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, DTDs and external entities named in the file are not fetched.
        xmlDoc.XmlResolver = null;
        if (!File.Exists(xmlFilePath))
        {
            AddStateInfo("Error: ------no file path");
            Debug.LogError("------no file path");
            return -2;
        }
        xmlDoc.Load(xmlFilePath);

        // The first child node must be the root element, so any declaration or comment placed
        // before it makes this cast throw.
        XmlElement el = (XmlElement)xmlDoc.ChildNodes[0];
        if (el.HasAttribute("assetbundleUrl"))
        {
            _assetUrl = el.GetAttribute("assetbundleUrl");
        }
        else
        {
            _assetUrl = string.Empty;
        }

        if (el.HasAttribute("version"))
        {
            // int.Parse throws if the attribute is not an integer.
            return int.Parse(el.GetAttribute("version"));
        }
        else
        {
            AddStateInfo("Error: ------------no element");
            Debug.LogError("------no element");
            return -2;
        }
    }

    IEnumerator StartLoadAsset(string assetUrl, int version)
    {
        AddStateInfo("--------------------Step3 Load asset from local--------------");
        Debug.Log("--------------------Step3 Load asset from local--------------");

        // Unity's cache is keyed by URL and version, so the same version returns the stored bundle
        // and a different one downloads it again.
        WWW www = WWW.LoadFromCacheOrDownload(assetUrl, version);

        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("-------------" + www.error);
            yield break;
        }

        // The asset name is the bundle file name without its extension, so "maidou.assetbundle"
        // gives "maidou"; the bundle must hold a TextAsset of that name.
        int start = assetUrl.LastIndexOf('/') + 1;
        int end = assetUrl.LastIndexOf('.');
        string encodedAssetName = assetUrl.Substring(start, end - start);

        AddStateInfo("encodedAssetName = " + encodedAssetName);
        Debug.Log("encodedAssetName = " + encodedAssetName);

        TextAsset txt = www.assetBundle.LoadAsset(encodedAssetName, typeof(TextAsset)) as TextAsset;
        byte[] data = txt.bytes;
        // Unloading with false keeps the TextAsset already loaded, and its bytes were read just
        // before.
        www.assetBundle.Unload(false);
        byte[] decryptedData = Decryption(data);

        AddStateInfo("decryptedData length:" + decryptedData.Length);
        Debug.Log("decryptedData length:" + decryptedData.Length);

        StartCoroutine(LoadBundle(decryptedData, encodedAssetName));
        yield return new WaitForEndOfFrame();
    }

    IEnumerator StartLoadAsset(string xmlUrl, string assetUrl, int version , string requestID)
    {
        AddStateInfo("--------------------Step3 load asset from server--------------");
        Debug.Log("--------------------Step3 load asset from server--------------");

        WWW wwwXml = new WWW(xmlUrl);

        AddStateInfo("-----------xmlUrl=" + xmlUrl);
        AddStateInfo("-----------assetUrl=" + assetUrl);
        AddStateInfo("-----------version=" + version );
        AddStateInfo("-----------requestID=" + requestID);
        Debug.Log("-----------xmlUrl=" + xmlUrl);
        Debug.Log("-----------assetUrl=" + assetUrl);
        Debug.Log("-----------version=" + version);
        Debug.Log("-----------requestID=" + requestID);

        yield return wwwXml;
        if (!string.IsNullOrEmpty(wwwXml.error))
        {
            AddStateInfo("Error : wwwXml.error: " + wwwXml.error);
            Debug.LogError("wwwXml.error: " + wwwXml.error);
            yield break;
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(wwwXml.text);
        XmlElement el = (XmlElement)xmlDoc.ChildNodes[0];
        // Recording the server version and bundle URL on the root lets GetVersionFromXML read them
        // back on the next run.
        el.SetAttribute("version", version.ToString());
        el.SetAttribute("assetbundleUrl", assetUrl); 

        //save charactersInfo.xml

        string path = GlobleAssetManager.GetCharacterAssetSavePath(requestID);
        string FilePath = path + "charactersInfo.xml";

        AddStateInfo("path = " + path);
        AddStateInfo("FilePath = " + FilePath);

        // The directory has to exist before Save, which does not create it.
        DirectoryInfo myDirectoryInfo = new DirectoryInfo(path);
        if (myDirectoryInfo.Exists)
        {
            AddStateInfo("this file already exists!");
            Debug.Log("this file already exists!");
        }
        else
        {
            Directory.CreateDirectory(path);
            AddStateInfo("create file.txt!");
            Debug.Log("create file.txt!");
        }

        // The XML is saved before the bundle request, so a later run can take the local branch
        // even if this download fails; that branch still passes the stored server URL to
        // LoadFromCacheOrDownload.
        xmlDoc.Save(FilePath);

        //start load asset

        WWW www = WWW.LoadFromCacheOrDownload(assetUrl, version);

        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("-------------" + www.error);
            yield break;
        }

        int pos1 = assetUrl.LastIndexOf('/') + 1;
        int pos2 = assetUrl.LastIndexOf('.');
        string encodedAssetName = assetUrl.Substring(pos1, pos2 - pos1);
        Debug.Log("encodedAssetName = " + encodedAssetName);

        AddStateInfo("encodedAssetName = " + encodedAssetName);

        TextAsset txt = www.assetBundle.LoadAsset(encodedAssetName, typeof(TextAsset)) as TextAsset;
        byte[] data = txt.bytes;
        www.assetBundle.Unload(false);
        byte[] decryptedData = Decryption(data);

        Debug.Log("decryptedData length:" + decryptedData.Length);

        AddStateInfo("decryptedData length:" + decryptedData.Length);
        

        StartCoroutine(LoadBundle(decryptedData, encodedAssetName));

    }

    IEnumerator LoadBundle(byte[] decryptedData, string assetName)
    {
        // The decrypted bytes must form a complete asset bundle whose asset carries the same name
        // as the outer TextAsset and is a GameObject.
        AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory(decryptedData);
        yield return acr;
        AssetBundle bundle = acr.assetBundle;
        GameObject ch = Instantiate(bundle.LoadAsset(assetName)) as GameObject;
        ch.AddComponent<AnimationController_Base>().Init("pose");
        // Unloading with false keeps the assets the instantiated object already uses.
        bundle.Unload(false);

        Debug.Log("--------------------Step4 Over--------------");
        AddStateInfo("--------------------Step4 Over--------------");

    }

    private byte[] Decryption(byte[] data)
    {
        MD5 m = new MD5();
        // ***** Decryption *****
        byte[] decryptedData = m.DecryptString_byte(data, MD5.GetICMkey());

        return decryptedData;
    }
}
