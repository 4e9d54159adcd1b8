/*
 * Keeps a local XML list of series and characters in step with a server, and marks which
 * characters already have an asset bundle on disk. Start picks the storage paths for each
 * platform. UpdateSeriesInfoList posts the user token and list version: a reply of "1" keeps the
 * local copy, and any other reply is saved as the new list. Both paths then call
 * CheckCharacterFilesBySeriesList to rewrite each character's character_exist attribute, and then
 * MCZCtr.LoadSeries. All reads and writes of the list go through ES2, and on iOS each save is
 * passed to iOSBinding.forbiddeniCloud.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
/*
文件检查控制器，负责文件更新与读取（series_info_list.txt）
*/
public class FilesCheckCtr : MonoBehaviour
{
	static FilesCheckCtr _filecheckctr;
	/// <summary>
	/// Replaced in Start with a full path: under persistentDataPath on iOS and Android, and under
	/// dataPath elsewhere.
	/// </summary>
	public static string SeriesInfoListPath = "series_info_list.txt";
	public static string SeriesInfoListUrl =  "https://api.seriesdata.example/index.php/Api/Getmemberxml/get_xml.html";
	public static string TotalXmlPath = string.Empty;
	/// <summary>
	/// Root folder for character bundles, set by PrepareCheckFilesPath.
	/// </summary>
	public static string BasicCheckFilePath = string.Empty;
	public static FilesCheckCtr GetInstance
    {
		get
        {
			return _filecheckctr;
		}
	}
	void Start()
	{
		// The singleton and both paths are set only in Start, so calls made before then use the
		// default values.
		_filecheckctr = this;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{	
			SeriesInfoListPath = Application.persistentDataPath+"/series_info_list.txt";
		}
		else if(Application.platform == RuntimePlatform.Android)
		{	
			SeriesInfoListPath = Application.persistentDataPath+"/series_info_list.txt";
		}
		else 
		{
			SeriesInfoListPath = Application.dataPath+"/series_info_list.txt";
		}
		PrepareCheckFilesPath();
	}
	public void UpdateSeriesInfoList()
	{
		StartCoroutine(GetSeriesInfoList());
	}
/// <summary>
/// Posts the token and current list version, then picks the next step from the reply text.
/// </summary>
IEnumerator GetSeriesInfoList()
{
	WWWForm form = new WWWForm ();
	form.AddField ("token", TestUserInfoCtr.GetInstance.GetUserToken());
	form.AddField ("version", TestUserInfoCtr.GetInstance.GetSeriesListVersion());
	WWW getData = new WWW(SeriesInfoListUrl, form);
	if(Application.platform == RuntimePlatform.IPhonePlayer)
	{
		iOSBinding.callHubWithNote (Localization.Get ("Notice_GetCharacterInfo"));
	}
	string progress = string.Empty;
	// Waits until the request finishes; the iOS progress overlay is shown before this and removed
	// after it.
	yield return getData;
	Debug.Log ("XML has been download!");
	if(Application.platform == RuntimePlatform.IPhonePlayer)
	{
		iOSBinding.removeHub ("UpdateXML", "0");
		Debug.LogError ("XML has been download!");
	}
	yield return getData;
	// On a network error the saved list is used if it exists. With no saved list nothing further
	// happens.
	if (getData.error != null)
	{
		Debug.Log (getData.error);
			if (ES2.Exists(SeriesInfoListPath))
			{
				GetSeriesInfoListVersionSame();
			}
	}
	else
	{
		Debug.Log (getData.text);
		// A reply of "1" means the version is unchanged. If the file is missing anyway, the
		// version is reset to "0" and a new request starts, so the server sends a full list.
		if(getData.text.Equals("1"))
		{
			if (!ES2.Exists(SeriesInfoListPath))
			{
				TestUserInfoCtr.GetInstance.SetSeriesListVersion("0");
				UpdateSeriesInfoList();
				
			}
			else
			{
				GetSeriesInfoListVersionSame();
			}
		}
		else
		{
			// Any other reply is taken as the complete list XML.
			GetSeriesInfoListVersionDifferent(getData.text);
		}
	}
}
	public void GetSeriesInfoListVersionSame()
	{
		//加载完字库后进行比对
		CheckCharacterFilesBySeriesList();
		MCZCtr.GetInstance.LoadSeries();
	}
	/// <summary>
	/// Overwrites the saved list with the downloaded text before checking files, so the check reads
	/// the new content.
	/// </summary>
	public void GetSeriesInfoListVersionDifferent(string t)
	{
			ES2.Save<string>(t, SeriesInfoListPath);
			Debug.Log(ES2.Load<string>(SeriesInfoListPath));
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iOSBinding.forbiddeniCloud(SeriesInfoListPath);
		}
			CheckCharacterFilesBySeriesList();
			MCZCtr.GetInstance.LoadSeries();

	}
	//整理path
	void PrepareCheckFilesPath()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			BasicCheckFilePath = Application.persistentDataPath+"/CharacterCamera";
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			BasicCheckFilePath = Application.persistentDataPath+"/CharacterCamera";
		}
		else
		{
			BasicCheckFilePath = Application.dataPath+"/StreamingAssets/CharacterCamera";
		}
	}
	/// <summary>
	/// Writes the document as indented XML into memory and reads it back as a string. With a null
	/// encoding XmlTextWriter writes UTF-8, which matches the reader.
	/// </summary>
	public string ConvertXmlToString(XmlDocument xmlDoc) 
	{
		Debug.Log ("ConvertXmlToString");
		MemoryStream stream = new MemoryStream(); 
		XmlTextWriter writer = new XmlTextWriter(stream, null); 
		writer.Formatting = System.Xml.Formatting.Indented; 
		xmlDoc.Save(writer); 
		StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8); 
		// Save leaves the stream at its end, so it must be rewound or ReadToEnd returns nothing.
		stream.Position = 0;
		string xmlString = sr.ReadToEnd(); 
		sr.Close(); 
		stream.Close();
		Debug.Log ("ConvertXmlToString"+xmlString);
		return xmlString;
	}
	//检查文件，对比当前角色卡片词条信息表
	public void CheckCharacterFilesBySeriesList()
	{
		//总文件（series_info_list.txt）
		if(ES2.Exists(SeriesInfoListPath))
		{
			XmlDocument xmlDoc = new XmlDocument ();
			// With no resolver, parsing does not fetch external DTDs or entities.
			xmlDoc.XmlResolver = null;
			string xmlstring = ES2.Load<string>(SeriesInfoListPath);
			Debug.Log ("CheckCharacterFilesBySeriesList"+xmlstring);
            xmlDoc.LoadXml(xmlstring);	
            // Expected shape: series_list, then series, then serie nodes with serie_id, then
            // character nodes with character_id.
            XmlNodeList xLs = xmlDoc.SelectSingleNode("series_list").ChildNodes;
			   foreach (XmlElement node in xLs)
               {
				if (node.Name.Equals("series"))
			       {
                      foreach (XmlElement serieNode in node.ChildNodes)
                      {
						    SerieItem item = new SerieItem ();
						    item._serie_id = serieNode.GetAttribute("serie_id");
							foreach (XmlElement characterNode in serieNode.ChildNodes)
							{
								CharacterItem chaItem = new CharacterItem ();
                                chaItem._character_id = characterNode.GetAttribute ("character_id");
								// Every character gets character_exist set to "1" or "0",
								// overwriting any value that came from the server.
								if(CheckCatalogAndFile(item._serie_id, chaItem._character_id))
								{
									characterNode.SetAttribute("character_exist","1");
								}
								else
								{
									characterNode.SetAttribute("character_exist","0");
								}
							}
					}
				}
			}
			Debug.Log("inner +"+xmlDoc.InnerXml);
			// The updated document is saved back to the same path, replacing the previous text.
			ES2.Save<string>(xmlDoc.InnerXml, SeriesInfoListPath);
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				iOSBinding.forbiddeniCloud(SeriesInfoListPath);
			}
		}
		else
		{
			return;
		}
		
	}
	//加载一个列表文件表
	public void EditSeriesInfoListWhenFileDownloaded(string xmlpath, string name)
	{
		Debug.Log("EditSeriesInfoListWhenFileDownloaded");
		if(ES2.Exists(SeriesInfoListPath))
		{
			Debug.Log("ES2.Exists(SeriesInfoListPath)");
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			string s = ES2.Load<string>(SeriesInfoListPath);
			Debug.Log ("EditSeriesInfoListWhenFileDownloaded"+s);
	        xmlDoc.LoadXml(s);	
			//加载文件
			XmlNodeList xLs = xmlDoc.SelectSingleNode("series_list").ChildNodes;
			   foreach (XmlElement node in xLs)
               {
				if (node.Name.Equals("series"))
			       {
                      foreach (XmlElement serieNode in node.ChildNodes)
                      {
						    foreach (XmlElement characterNode in serieNode.ChildNodes)
							{
									// Matches on character_id alone, so the same id under several
									// series is marked in every one.
									if(characterNode.GetAttribute("character_id").Equals(name))
									{
										Debug.Log("---------->name"+name);
										characterNode.SetAttribute("character_exist","1");
										Debug.Log("---------->name.exist"+characterNode.GetAttribute("character_exist"));
									}
							}
					}
				}
			}
			ES2.Save<string>(xmlDoc.InnerXml, SeriesInfoListPath);
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				iOSBinding.forbiddeniCloud(SeriesInfoListPath);
			}
		}
		else
		{
			return;
		}
	}
	//只能在第一层次使用，后面没有实现检查文件完整的代码
	public bool CheckCatalogAndFile(string _serieId, string _characterId)
	{
		// For serie "3" and character "12" this checks BasicCheckFilePath/s3c12/s3c12.assetbundle;
		// only the file's existence is tested.
		if(File.Exists(BasicCheckFilePath+"/"+"s"+_serieId+"c"+_characterId+"/"+"s"+_serieId+"c"+_characterId+".assetbundle"))
		{
			return true;
		}
		return false;
	}
	//应该放在MCZ这个功能脚本中去
	public XmlDocument PrepareDataForLoadSeriesInfoList()
	{
		Debug.Log("PrepareDataForLoadSeriesInfoList");
		if(ES2.Exists(SeriesInfoListPath))
		{
			Debug.Log("ES2.Exists(SeriesInfoListPath)");
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			string s = ES2.Load<string>(SeriesInfoListPath);
	        xmlDoc.LoadXml(s);	
			return xmlDoc;
		}
		// With no saved list, a download starts and null is returned at once, so callers must
		// handle null.
		StartCoroutine(GetSeriesInfoList());
		return null;
	}
	//下载总文件
IEnumerator GetSeriesInfoList(bool auto)
{
	Debug.Log("GetSeriesInfoList");
	// A plain GET with no token or version. The whole reply replaces the saved list.
	WWW www = new WWW(SeriesInfoListUrl);

	if(Application.platform == RuntimePlatform.IPhonePlayer)
	{
	   	iOSBinding.callHubWithProgress (Localization.Get ("Notice_GetCharacterInfo"));
	}
	string progress = string.Empty;
	// Polls once per fixed update, passing progress as a two-decimal string to the iOS overlay.
	while(!www.isDone)
	{
		progress = www.progress.ToString("F2");
		Debug.Log("www.progress:" + progress);
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iOSBinding.callHubUpdateProgress(progress);
		}
        yield return new WaitForFixedUpdate();
	}
	yield return www.isDone;
	Debug.Log ("XML has been download!");
	if(Application.platform == RuntimePlatform.IPhonePlayer)
	{
		iOSBinding.removeHub ("UpdateXML", "0");
		Debug.LogError ("XML has been download!");
	}
	yield return www;
	Debug.Log ("GetSeriesInfoList"+www.text);
	ES2.Save<string>(www.text, SeriesInfoListPath);
	yield return ES2.Exists(SeriesInfoListPath);
	Debug.Log(ES2.Load<string>(SeriesInfoListPath));
	if(Application.platform == RuntimePlatform.IPhonePlayer)
	{
		iOSBinding.forbiddeniCloud(SeriesInfoListPath);
	}
		CheckCharacterFilesBySeriesList();

	// The file check always runs, but series are loaded only when auto is true.
	if (auto)
		{
			MCZCtr.GetInstance.LoadSeries();
		}
}
	void Update()
	{
	}
}
