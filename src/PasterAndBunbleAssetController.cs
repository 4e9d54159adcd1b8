/*
 * Loads the sticker and background UI atlases from one encrypted asset bundle and prefers a cached
 * copy. onInit stores the remote URLs and the expected version, then calls CheckAsset. CheckAsset
 * uses the local cache only when both cached files exist and the cached XML's version attribute
 * matches; otherwise the XML and the bundle are downloaded and written under GetCharacterRootPath.
 * Both load paths decrypt the bytes, build the bundle in memory, fetch each atlas's prefab,
 * texture and material, and link them, leaving pasterAtlas and bunbleAtlas filled. The instance
 * registers itself as the singleton in Awake.
 */
using UnityEngine;
using System.Collections;
using Encryption;

using System.Xml;
using System.IO;

/// <summary>
/// 贴纸和背景素材控制点
/// </summary>
public class PasterAndBunbleAssetController : MonoBehaviour {

	/// <summary>
	/// Set in Awake; if more than one instance wakes, the last one wins and GetInstance returns it.
	/// </summary>
	private static PasterAndBunbleAssetController _instance;
	
	private string paster_bunble_xml_url = string.Empty;
	private string paster_bunble_xml_version = string.Empty;
	private string paster_bunble_ios_url = string.Empty;
	private string paster_bunble_android_url = string.Empty;
	
	/// <summary>
	/// Built in Awake under GetCharacterRootPath; the file names match the ones LoadAtlasFromServer
	/// writes.
	/// </summary>
	public string xmlLocalPath = string.Empty;
	private string assetLocalPath = string.Empty;
	
	
	
	// 素材处理
	private GameObject pasterAtlasPrefab = null;
	private Material pasterMat = null;
	private Texture pasterImage = null;
	
	private GameObject bunbleAtalsPrefab = null;
	private Material bunbleMat = null;
	private Texture bunbleImage = null;
	
	public UIAtlas pasterAtlas = null;
	public UIAtlas bunbleAtlas = null;
	
	
	// 辅助参数
	private static System.Text.Encoding encoding = System.Text.Encoding.UTF8;
	
	
	
	
	public static PasterAndBunbleAssetController GetInstance
	{
		get{return _instance;}
	}
	
	void Awake()
	{
		_instance = this;
		xmlLocalPath = GlobleAssetManager.GetCharacterRootPath + "PasterAndBunbleAtlas.xml";
		assetLocalPath = GlobleAssetManager.GetCharacterRootPath + "PasterAndBunble.assetbundle";
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void onInit(string _xmlUrl,string _xmlVersion,string _iosAssetUrl,string _androidAssetUrl)
	{
		paster_bunble_xml_url = _xmlUrl;
		paster_bunble_xml_version = _xmlVersion;
		paster_bunble_ios_url = _iosAssetUrl;
		paster_bunble_android_url = _androidAssetUrl;
		CheckAsset();
	}
	
	private void CheckAsset()
	{
		if(File.Exists(xmlLocalPath) && File.Exists(assetLocalPath))
		{
			byte[] bytes = CFileFunctions.ReadFile(xmlLocalPath);
			if(bytes != null)
			{
				XmlDocument _xmlDoc = new XmlDocument();
				// A null resolver stops the parser from fetching external entities or DTDs
				// referenced by the cached file.
				_xmlDoc.XmlResolver = null;
				_xmlDoc.LoadXml(encoding.GetString(bytes));
				
				XmlElement _xmlRoot = (XmlElement)_xmlDoc.ChildNodes[0];
				// A missing version attribute counts as a mismatch and sends control on to the
				// server download.
				if(_xmlRoot.HasAttribute("version") && _xmlRoot.GetAttribute("version").Equals(paster_bunble_xml_version))
				{
					Debug.Log ("~~~~~~~load from local");
					StartCoroutine(LoadAtlasFromLocal());
					return ;
				}
			}
		}
		Debug.Log ("~~~~~~~load from server");
		StartCoroutine(LoadAtlasFromServer());
	}
	
	// 从服务器获取
	private IEnumerator LoadAtlasFromServer ()
	{
		string xmlUrl = string.Empty;
		string assetBundleUrl = string.Empty;
		
		// In the OS X editor, the server role is played by the project's StreamingAssets folder;
		// on platforms outside the three branches, both URLs stay empty.
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			// 编辑器
			xmlUrl = "file://" + Application.dataPath + "/StreamingAssets/PasterAndBunbleAtlas.xml";
			assetBundleUrl = "file://" + Application.dataPath + "/StreamingAssets/PasterAndBunble.assetbundle";
		}else if(Application.platform == RuntimePlatform.Android)
		{
			xmlUrl = paster_bunble_xml_url;
			assetBundleUrl = paster_bunble_android_url;
		}else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			xmlUrl = paster_bunble_xml_url;
			assetBundleUrl = paster_bunble_ios_url;
		}
		
		string savePath = GlobleAssetManager.GetCharacterRootPath;
		
		WWW w_xml = new WWW(xmlUrl);
		yield return w_xml;
		// A failed XML request stops here, before the bundle is requested, so nothing is written
		// to the cache.
		if (!string.IsNullOrEmpty (w_xml.error)) 
		{
			Debug.LogError (w_xml.error);
			yield break;
		}
		
	
		
		
		
		
		WWW w = new WWW (assetBundleUrl);
		yield return w;
		// If the bundle download fails, the XML already downloaded is discarded and the cache is
		// left unchanged.
		if (!string.IsNullOrEmpty (w.error)) {
			Debug.LogError (w.error);
			yield break;
		}
		
		
		
		
		// 取得纯数据
		byte[] data = w.bytes;
		
		
		Debug.Log("PasterAndBunble.assetbundle created");
		// The cached bytes are still encrypted, which is why LoadAtlasFromLocal decrypts them
		// again; the XML carrying the version that CheckAsset compares is written after the
		// bundle.
		CFileFunctions.CreateFile(savePath,"PasterAndBunble","assetbundle",data);
		Debug.Log ("PasterAndBunbleAtlas.xml created");
		CFileFunctions.CreateFile(savePath,"PasterAndBunbleAtlas","xml",w_xml.bytes);
		
		
		// 解析数据
		byte[] decryptedData = DES.Decrypt_lit (data, MD5.GetICMkey ());
		
		// Builds the bundle in memory from the decrypted bytes and waits for the request to finish
		// before reading assetBundle.
		AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory (decryptedData);
		yield return acr;
		AssetBundle bundle = acr.assetBundle;
		
		// 构造prefab
		pasterAtlasPrefab = bundle.LoadAssetAsync ("paster_atlas_prefab").asset as GameObject;
		pasterImage = (Texture)bundle.LoadAssetAsync ("paster_atlas_image").asset;
		pasterMat = (Material)bundle.LoadAssetAsync ("paster_atlas_material").asset;
		// The prefab's UIAtlas component is what callers use; LinkAtlasPrefab then points it at
		// the loaded material and texture.
		pasterAtlas = pasterAtlasPrefab.GetComponent<UIAtlas>();
		LinkAtlasPrefab(pasterAtlas,pasterMat,pasterImage);
		
		bunbleAtalsPrefab = bundle.LoadAssetAsync ("bunble_atlas_prefab").asset as GameObject;
		bunbleImage = (Texture)bundle.LoadAssetAsync ("bunble_atlas_image").asset;
		bunbleMat = (Material)bundle.LoadAssetAsync ("bunble_atlas_material").asset;
		bunbleAtlas = bunbleAtalsPrefab.GetComponent<UIAtlas>();
		LinkAtlasPrefab(bunbleAtlas,bunbleMat,bunbleImage);
		
		data = null;
		decryptedData = null;
		
		// Unload(false) frees the bundle's data but keeps the objects already loaded from it, so
		// the atlases, materials and textures stay valid.
		bundle.Unload (false);
		
		// Releases assets no longer referenced and forces a collection, so the large byte arrays
		// set to null just above can be reclaimed.
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
		
	}
	
	private IEnumerator LoadAtlasFromLocal()
	{
		WWW w = new WWW ("file://" + assetLocalPath);
		yield return w;
		if (!string.IsNullOrEmpty (w.error)) {
			Debug.LogError (w.error);
			yield break;
		}
		byte[] data = w.bytes;
		
		// 解析数据
		byte[] decryptedData = DES.Decrypt_lit (data, MD5.GetICMkey ());
		
		AssetBundleCreateRequest acr = AssetBundle.CreateFromMemory (decryptedData);
		yield return acr;
		AssetBundle bundle = acr.assetBundle;
		
		// 构造prefab
		pasterAtlasPrefab = bundle.LoadAssetAsync ("paster_atlas_prefab").asset as GameObject;
		pasterImage = (Texture)bundle.LoadAssetAsync ("paster_atlas_image").asset;
		pasterMat = (Material)bundle.LoadAssetAsync ("paster_atlas_material").asset;
		pasterAtlas = pasterAtlasPrefab.GetComponent<UIAtlas>();
		LinkAtlasPrefab(pasterAtlas,pasterMat,pasterImage);
		
		bunbleAtalsPrefab = bundle.LoadAssetAsync ("bunble_atlas_prefab").asset as GameObject;
		bunbleImage = (Texture)bundle.LoadAssetAsync ("bunble_atlas_image").asset;
		bunbleMat = (Material)bundle.LoadAssetAsync ("bunble_atlas_material").asset;
		bunbleAtlas = bunbleAtalsPrefab.GetComponent<UIAtlas>();
		LinkAtlasPrefab(bunbleAtlas,bunbleMat,bunbleImage);
		
		data = null;
		decryptedData = null;
		
		bundle.Unload (false);
		
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}
	
	
	/// <summary>
	/// Sets the atlas's sprite material and makes that material display the atlas texture; the
	/// material object is changed in place.
	/// </summary>
	private void LinkAtlasPrefab(UIAtlas atlas,Material mat,Texture tex)
	{
		atlas.spriteMaterial = mat;
		mat.mainTexture = tex;
	}
}
