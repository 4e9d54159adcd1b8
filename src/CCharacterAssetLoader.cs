using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Encryption;

// Gets a catalogue character into the scene. Its detail XML and platform bundle are downloaded into its folder
// (GlobleAssetManager, s{serie}c{character}/) unless the folder holds the catalogue's version already; the list item
// shows the progress. The bundle holds a TextAsset named after the bundle's file, whose bytes are the DES-encrypted
// bundle of the model (the prefab of the same name); the model is handed to CCharacterController.
public class CCharacterAssetLoader : MonoBehaviour
{
	private const string file_character_detail = "charactersInfo.xml";
	private static CCharacterAssetLoader _loader;
	public static CCharacterAssetLoader GetInstance
	{
		get { return _loader; }
	}

	// Ids of the characters being downloaded or opened.
	private List<string> loading = new List<string>();

	void Awake()
	{
		_loader = this;
	}

	public bool IsDownLoading(string _idName)
	{
		return loading.Contains(_idName);
	}

	public void ItemCharacterClicked(CharacterItem _chItem)
	{
		string idName = GlobleAssetManager.GetIDName(_chItem._serie_id, _chItem._character_id);
		loading.Add(idName);
		StartCoroutine(GetCharacter(_chItem, idName));
	}

	IEnumerator GetCharacter(CharacterItem _chItem, string _idName)
	{
		string bundleUrl = Application.platform == RuntimePlatform.Android ? _chItem._character_android_assetbundle_url
			: Application.platform == RuntimePlatform.IPhonePlayer ? _chItem._character_ios_assetbunle_url : _chItem._character_u3d_assetbundle_url;
		try
		{
			if (!isCharacterLocalAssetInLatestVersion(_chItem))
			{
				WWW wXml = new WWW(_chItem._character_info_xml_url);
				yield return wXml;
				WWW wBundle = null;
				if (string.IsNullOrEmpty(wXml.error))
				{
					wBundle = new WWW(bundleUrl);
					while (!wBundle.isDone)
					{
						MCZCtr.GetInstance.UpdateCharacterDownloadProgress(_chItem._character_id, wBundle.progress);
						yield return null;
					}
				}
				bool saved = wBundle != null && string.IsNullOrEmpty(wBundle.error) && SaveCharacter(_chItem, _idName, wXml.text, wBundle.bytes);
				MCZCtr.GetInstance.UpdateCharacterDownloadFinished(saved, _chItem._character_id);
				if (!saved)
				{
					Debug.LogError("download of " + _idName + " failed: " + (wBundle == null ? wXml.error : wBundle.error));
					yield break;
				}
			}
			yield return StartCoroutine(OpenCharacter(_idName, Path.GetFileNameWithoutExtension(bundleUrl)));
		}
		finally
		{
			loading.Remove(_idName);
		}
	}

	// The XML is kept with the catalogue's version on its root element (and nothing before it, as CCharacter reads
	// it); the bundle as s{S}c{C}.assetbundle, the file that marks the character downloaded.
	bool SaveCharacter(CharacterItem _chItem, string _idName, string _xml, byte[] _bundle)
	{
		try
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(_xml.TrimStart('\uFEFF'));
			xmlDoc.DocumentElement.SetAttribute("version", _chItem._character_version);
			string folder = GlobleAssetManager.GetCharacterAssetSavePath(_idName);
			CFileFunctions.CreateFile(folder + file_character_detail, Encoding.UTF8.GetBytes(xmlDoc.DocumentElement.OuterXml));
			CFileFunctions.CreateFile(folder, _idName, "assetbundle", _bundle);
			return true;
		}
		catch (System.Exception e)
		{
			Debug.LogError("can not save " + _idName + ": " + e.Message);
			return false;
		}
	}

	IEnumerator OpenCharacter(string _idName, string _assetName)
	{
		// CCharacter has five layers for characters.
		if (CCharacter.AllCharacterList.Count >= 5)
		{
			Debug.LogError("Reach the max num of 5!");
			yield break;
		}
		if (Application.platform == RuntimePlatform.Android)
			ToolScript.getInstance.loadSceneDialog(true);
		AssetBundle outer = null, inner = null;
		byte[] data = CFileFunctions.ReadFile(GlobleAssetManager.GetCharacterAssetSavePath(_idName) + _idName + ".assetbundle");
		if (data != null)
		{
			AssetBundleCreateRequest request = AssetBundle.CreateFromMemory(data);
			yield return request;
			outer = request.assetBundle;
		}
		TextAsset txt = outer != null ? outer.LoadAsset(_assetName, typeof(TextAsset)) as TextAsset : null;
		byte[] decrypted = txt != null ? DES.Decrypt_lit(txt.bytes, MD5.GetICMkey()) : null;
		if (decrypted != null)
		{
			AssetBundleCreateRequest request = AssetBundle.CreateFromMemory(decrypted);
			yield return request;
			inner = request.assetBundle;
		}
		GameObject prefab = inner != null ? inner.LoadAsset(_assetName) as GameObject : null;
		GameObject model = prefab != null ? Instantiate(prefab) : null;
		if (outer != null)
			outer.Unload(false);
		if (inner != null)
			inner.Unload(false);
		if (model == null)
		{
			Debug.LogError("can not open the character bundle of " + _idName);
			if (Application.platform == RuntimePlatform.Android)
				ToolScript.getInstance.loadSceneDialog(false);
			yield break;
		}
		MCZCtr.GetInstance.PackUpMCZ();
		CCharacterController.LoadNewCharacterFromLocal(model, _idName);
	}

	// The detail XML kept for the character (s{S}c{C}), or an empty string.
	public static string ReadXmlFromLocal(string _roleId)
	{
		byte[] data = CFileFunctions.ReadFile(GlobleAssetManager.GetCharacterAssetSavePath(_roleId) + file_character_detail);
		return data == null ? string.Empty : Encoding.UTF8.GetString(data);
	}

	// Whether the character's bundle is kept and its XML carries the catalogue's version.
	public bool isCharacterLocalAssetInLatestVersion(CharacterItem _chItem)
	{
		string idName = GlobleAssetManager.GetIDName(_chItem._serie_id, _chItem._character_id);
		string xml = ReadXmlFromLocal(idName);
		if (xml.Length == 0 || !File.Exists(GlobleAssetManager.GetCharacterAssetSavePath(idName) + idName + ".assetbundle"))
			return false;
		try
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(xml);
			return xmlDoc.DocumentElement.GetAttribute("version").Equals(_chItem._character_version);
		}
		catch (XmlException)
		{
			return false;
		}
	}
}
