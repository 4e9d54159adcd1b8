/*
 * Manages sticker-series asset bundles. It keeps a local XML list of series, builds the
 * series-choice UI from it, merges a server XML list to flag new versions, downloads
 * platform-specific bundles to disk, and loads an atlas either from Resources or from a decrypted
 * bundle. Start sets the paths and calls InitCheck, which seeds a default entry if no XML exists,
 * reads the XML into LocalPasterAssetList and rebuilds the UI. A download ends in
 * DownLoadAssetOver, which merges the entry into that list, rewrites the XML and rebuilds the UI.
 * CurrentBundle and currentPasterSeriesInfo are shared state: each new load releases the previous
 * bundle, and GetLargePasterImage reads from whichever source the last request recorded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Security;
using System.Text;
using System.IO;
using Encryption;

public class PasterAssetController : MonoBehaviour
{

	//================    DATA    ================
	private const string state_unDownload = "undownload";
	private const string state_newVersion = "new_version";
	private const string state_downloaded = "downloaded";
	private const string state_downloading = "downloading";
	
	/// <summary>
	/// loadfrom values: "0" takes the built-in atlas from Resources, "1" reads and decrypts a
	/// bundle file under assetInfoLocalPath.
	/// </summary>
	private const string loadFrom_Resource = "0";
	private const string loadFrom_DataPath = "1";
	
	//================    singleton    ================
	private static PasterAssetController _instance;
	
	
	//================    FIELD    ================
	public string assetInfoLocalPath = string.Empty;
	public string assetInfoServerPath = string.Empty;
	public string xmlLocalPath;
	
	public string assetName = string.Empty;
	
	/// <summary>
	/// In-memory mirror of the local XML: LoadPasterAssetInfoFromLocal replaces its contents,
	/// DownLoadAssetOver adds or updates entries, and SaveXMLFile writes it back.
	/// </summary>
	public List<CPasterAssetInfo> LocalPasterAssetList = new List<CPasterAssetInfo>();
	
	// request loading object
	private CPasterAssetInfo currentPasterSeriesInfo = new CPasterAssetInfo();
	
	//================    for asset bundle    ================
	
	private GameObject pasterAssetInfoReceiver;
	private string pasterAssetInfoMethod;
	private GameObject pasterAssetDownLoadOverReciver;
	private string pasterAssetDownLoadOverMethod;
	
	/// <summary>
	/// The single bundle kept loaded at a time; SafeReleaseBundle unloads it before another bundle
	/// or Resources atlas is used, and on destroy.
	/// </summary>
	private AssetBundle CurrentBundle;
	private UIAtlas basicAtlas;
	/// <summary>
	/// True while LoadAssetBundleFromLocal runs, so a second load request is refused instead of
	/// competing for CurrentBundle.
	/// </summary>
	private bool isLoadingAssetFromLocal = false;
	
	
	//================    singleton    ================
	public static PasterAssetController GetInstance {
		get{ return _instance; }
	}
	void Awake ()
	{
		// Set in Awake so other components can use GetInstance from their own Start.
		_instance = this;
	}
	
	//================    MONO    ================
	void Start ()
	{
		assetInfoServerPath = "http://assets.example/test/testpaster/pasterAssetInfo.xml";
		
		// Editors read and write inside the project's StreamingAssets, devices use
		// persistentDataPath; on any other platform assetInfoLocalPath stays empty and
		// xmlLocalPath is just the file name.
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){
			assetInfoLocalPath =  Application.dataPath + "/StreamingAssets/CharacterCamera/pasterasset/";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer){
			assetInfoLocalPath =  Application.persistentDataPath + "/CharacterCamera/pasterasset/";
		}
		else if(Application.platform == RuntimePlatform.Android){
			assetInfoLocalPath =  Application.persistentDataPath + "/CharacterCamera/pasterasset/";
		}
		xmlLocalPath = assetInfoLocalPath + "pasterAssetInfo.xml";
		
		InitCheck();
	}
	
	private void InitCheck(){
		Debug.Log(" InitCheck : xmlLocalPath = " + xmlLocalPath);
		bool isHas = File.Exists(xmlLocalPath);
		//没找到的时候新建一个
		//仅新建一个默认的贴纸数据
		if(!isHas){
			
			CPasterAssetInfo _default = new CPasterAssetInfo();
			_default.id = "ps1";
			_default.version = "v0.000";
			_default.state = PasterAssetController.state_downloaded;
			_default.name_cn = "默认";
			_default.name_zh = "默認";
			_default.name_en = "Default";
			_default.loadfrom = PasterAssetController.loadFrom_Resource;
			
			LocalPasterAssetList.Add(_default);
			
			// The default entry is saved first so the read below finds a file and the built-in
			// series, loaded from Resources, is listed.
			SaveXMLFile(LocalPasterAssetList, xmlLocalPath);
		}
		// Order matters: the UI is built from LocalPasterAssetList, so the list must be read
		// first.
		LoadPasterAssetInfoFromLocal();
		LoadPasterSerieChooseList();
	}
	
	
	//删除显示出来的其他item，
	//将本地的贴纸数量显示出来
	private void LoadPasterSerieChooseList(){
		// Existing items are destroyed before new ones are created, so a rebuild after a download
		// does not duplicate items.
		GameObject[] GOs = GameObject.FindGameObjectsWithTag("PasterSerieUIItem");
		for(int i = 0; i < GOs.Length; i++){
			if(GOs[i] != null){
				GameObject.Destroy(GOs[i]);
			}
		}
		int index = 0;
		
		foreach(CPasterAssetInfo pasterInfo in LocalPasterAssetList){
			GameObject newPasterSeriesChooseItem = (GameObject)GameObject.Instantiate(Resources.Load("PasterSerieUIItem"));
			newPasterSeriesChooseItem.GetComponent<PasterSerieChooseItemCtr>()._cp = pasterInfo;
			newPasterSeriesChooseItem.name = "PasterSerieUIItem" + pasterInfo.id;
			newPasterSeriesChooseItem.transform.parent = PasterManagerCtr.GetInstance._serieChooseGrid.gameObject.transform;
			// Items are laid out left to right by index, e.g. index 2 with cellWidth 100 gives x =
			// 200; repositionNow also asks the grid to lay them out again.
			newPasterSeriesChooseItem.transform.localPosition = new Vector3(index * PasterManagerCtr.GetInstance._serieChooseGrid.cellWidth, 0, 0);
			newPasterSeriesChooseItem.transform.localScale = new Vector3(1, 1, 1);
			
			//*********** 在这里区分 语言 ***********//
			if(Localization.language.Equals("English"))
			{
				newPasterSeriesChooseItem.GetComponentInChildren<UILabel>().text = pasterInfo.name_en;
			}
			else if(Localization.language.Equals("Chinese_Traditional"))
			{
				newPasterSeriesChooseItem.GetComponentInChildren<UILabel>().text = pasterInfo.name_zh;
			}
			else if(Localization.language.Equals("Chinese_Simplified"))
			{
				newPasterSeriesChooseItem.GetComponentInChildren<UILabel>().text = pasterInfo.name_cn;
			}
			else
			{										
				newPasterSeriesChooseItem.GetComponentInChildren<UILabel>().text = pasterInfo.name_en;
			}
			PasterManagerCtr.GetInstance._serieChooseGrid.repositionNow = true;

			// The first item is clicked automatically, so a series is selected whenever the list
			// is not empty.
			if(index == 0){
				newPasterSeriesChooseItem.GetComponent<PasterSerieChooseItemCtr>().OnClick();
			}
			index++;
		}
		PasterManagerCtr.GetInstance._serieChooseScroll.ResetPosition();
	}
	
	/* 获取asset的本地存储位置 */
	public string GetAssetLocalPath(string _id){
		
		// The name joins the id with a platform suffix, e.g. id "3" on Android gives
		// "paster_s3_android.assetbundle"; on any other platform fileName stays empty and the
		// folder path itself is returned.
		string fileName = string.Empty;
		if(Application.platform == RuntimePlatform.OSXEditor) {
			fileName = "paster_s" + _id + "_u3d.assetbundle";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			 fileName = "paster_s" + _id + "_ios.assetbundle";
		}
		else if(Application.platform == RuntimePlatform.Android) {
			fileName = "paster_s" + _id + "_android.assetbundle";
		}
		return assetInfoLocalPath + fileName;
	}
	
	//================    服务器交互    ================
	
	public void GetPasterAssetInfoInit(){
		StartCoroutine(GetPasterAssetInfoFromServer());
	}
	/// <summary>
	/// Fetches the server XML; on a request error it logs and stops without calling LoadPasterInfo.
	/// XmlResolver = null keeps the parser from fetching external resources.
	/// </summary>
	private IEnumerator GetPasterAssetInfoFromServer(){	// 获取文件
		List<CPasterAssetInfo> _list = new List<CPasterAssetInfo>();
		
		WWW wXml = new WWW(assetInfoServerPath);
		yield return wXml;
		if (!string.IsNullOrEmpty(wXml.error)){
			Debug.LogError("wXml.error: " + wXml.error);
			yield break;
		}
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(wXml.text);
		wXml.Dispose();
		
		// Expects a root element paster_asset_info; a missing attribute reads as an empty string.
		XmlNodeList nodeList = xmlDoc.SelectSingleNode("paster_asset_info").ChildNodes;

		foreach(XmlElement xe in nodeList){
			CPasterAssetInfo infoTemp = new CPasterAssetInfo();
			infoTemp.id = xe.GetAttribute("id");
			infoTemp.version = xe.GetAttribute("version");
			infoTemp.name_zh = xe.GetAttribute("name_zh");
			infoTemp.name_cn = xe.GetAttribute("name_cn");
			infoTemp.name_en = xe.GetAttribute("name_en");
			infoTemp.state = xe.GetAttribute("state");
			infoTemp.image_url = xe.GetAttribute("image_url");
			infoTemp.ios_url = xe.GetAttribute("ios_url");
			infoTemp.android_url = xe.GetAttribute("android_url");
			infoTemp.u3d_url = xe.GetAttribute("u3d_url");
			infoTemp.loadfrom = xe.GetAttribute("loadfrom");

			//根据 本地版本信息，重写 state 数据
			CPasterAssetInfo localAssetObj = GetPasterAssetObjFromList(LocalPasterAssetList, infoTemp.id);
			if(localAssetObj != null){
				if(!infoTemp.version.Equals(localAssetObj.version)){
					infoTemp.state = PasterAssetController.state_newVersion;
				}else{
					infoTemp.state = PasterAssetController.state_downloaded;
				}
			}
			_list.Add(infoTemp);
		}
		// The merged list goes to PasterManagerCtr; LocalPasterAssetList itself is not changed
		// here.
		PasterManagerCtr.GetInstance.LoadPasterInfo(_list);
	}
	//test
	private void TestGetMessage(List<CPasterAssetInfo> _list){
		foreach (CPasterAssetInfo _cpai in _list){
			Debug.Log("name : " + _cpai.name_cn + " ;\n version : " + _cpai.version + ";\nstate : " + _cpai.state);
		}
	}
	
	/// <summary>
	/// Linear search returning the first entry whose id matches exactly; a null list or no match
	/// returns null.
	/// </summary>
	private CPasterAssetInfo GetPasterAssetObjFromList(List<CPasterAssetInfo> _list, string _searchId){
		if(_list == null){ return null; }
		
		int len = _list.Count;
		for (int i = 0; i < len; i++)
		{
			if(_list[i].id.Equals(_searchId)){
				return _list[i];
			}
		}
		return null;
	}
	
	//================    从Local 获取版本信息    ================
	private void LoadPasterAssetInfoFromLocal (){
		
		// read the version date from xml 
		byte[] data = CFileFunctions.ReadFile(xmlLocalPath);
		// On a failed read the list keeps its previous contents.
		if(data == null){
			Debug.LogError("read pasterAssetInfo error");
			return;
		}
		
		string str = Encoding.UTF8.GetString(data);
		
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(str);
		XmlNodeList nodeList = xmlDoc.SelectSingleNode("paster_asset_info").ChildNodes;
		
		
		// Cleared only after the XML has parsed, then fully refilled from it.
		LocalPasterAssetList.Clear();
		
		foreach(XmlElement xe in nodeList){
			CPasterAssetInfo infoTemp = new CPasterAssetInfo();
			infoTemp.id = xe.GetAttribute("id");
			infoTemp.version = xe.GetAttribute("version");
			infoTemp.name_zh = xe.GetAttribute("name_zh");
			infoTemp.name_cn = xe.GetAttribute("name_cn");
			infoTemp.name_en = xe.GetAttribute("name_en");
			infoTemp.state = xe.GetAttribute("state");
			infoTemp.image_url = xe.GetAttribute("image_url");
			infoTemp.ios_url = xe.GetAttribute("ios_url");
			infoTemp.android_url = xe.GetAttribute("android_url");
			infoTemp.u3d_url = xe.GetAttribute("u3d_url");
			infoTemp.loadfrom = xe.GetAttribute("loadfrom");
			
			LocalPasterAssetList.Add(infoTemp);
		}
		
		for(int i = 0; i < LocalPasterAssetList.Count; i++){
			LocalPasterAssetList[i].LogData();
		}
	}
	
	
	//================    下载资源    ================ download pasterAsset
	//从本地文件中找到状态是undownload或者new_version状态的对象
	//传到新的Coroutine中，完成下载
	public void DownLoadAssetInit(CPasterAssetInfo _assetInfo){
		
		// Only entries not yet downloaded or with a newer server version can start a download;
		// anything else, including one already downloading, is logged and ignored.
		if(_assetInfo.state == PasterAssetController.state_unDownload || _assetInfo.state == PasterAssetController.state_newVersion){
			Debug.Log("DownLoadAssetInit-- ~~~requestInfo:");
			_assetInfo.LogData();
			StartCoroutine(DowLoadAsset(_assetInfo));
		}
		else{
			Debug.Log("can not download, because the request obje's state = " + _assetInfo.state);
		}
	}
	
	//下载资源，完成后调用方法DownLoadAssetOver(_assetInfo);
	private IEnumerator DowLoadAsset(CPasterAssetInfo _assetInfo){
		
		// Set before the first yield so a repeated request for the same object is refused while
		// this runs.
		_assetInfo.state = PasterAssetController.state_downloading;
		
		Debug.Log("-------DowLoadAsset-------");
		_assetInfo.LogData();
		string _wPath = string.Empty;
		// The URL is picked per platform, matching the suffixes in GetAssetLocalPath.
		if(Application.platform == RuntimePlatform.OSXEditor) {
			_wPath = _assetInfo.u3d_url;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			_wPath = _assetInfo.ios_url;
		}
		else if(Application.platform == RuntimePlatform.Android) {
			_wPath = _assetInfo.android_url;
		}
		
		WWW w = new WWW(_wPath);
		// Polls once per frame and updates the item named "PasterDownloadItem" + id; its third
		// label shows the percentage, e.g. progress 0.456 gives 45.6 and the cast shows "45%".
		while (!w.isDone){
			
			Debug.Log(w.progress);
			GameObject.Find("PasterDownloadItem"+_assetInfo.id).GetComponentInChildren<UISlider>().gameObject.GetComponent<UISprite>().alpha = 1.0f;
			GameObject.Find("PasterDownloadItem"+_assetInfo.id).GetComponentInChildren<UISlider>().value = w.progress;
			float f = w.progress*100;
			GameObject.Find("PasterDownloadItem"+_assetInfo.id).GetComponentsInChildren<UILabel>()[2].text = (int)f + "%";
			yield return new WaitForEndOfFrame();
		}
		
		// On failure the progress UI is reset and the state goes back to undownload, so the user
		// can retry.
		if (!string.IsNullOrEmpty(w.error)){
			Debug.LogError(w.error);
			GameObject.Find("PasterDownloadItem"+_assetInfo.id).GetComponentInChildren<UISlider>().gameObject.GetComponent<UISprite>().alpha = 0.0f;
			GameObject.Find("PasterDownloadItem"+_assetInfo.id).GetComponentInChildren<UISlider>().value = 0;
			GameObject.Find("PasterDownloadItem"+_assetInfo.id).GetComponentsInChildren<UILabel>()[2].text = "点击下载";
			_assetInfo.state = PasterAssetController.state_unDownload;
			
		}
		else {
			string localAssetPath = GetAssetLocalPath(_assetInfo.id);
			// The bytes are written only when the target path resolves inside assetInfoLocalPath;
			// otherwise the same reset as a failed download is applied.
			if(IsInAssetFolder(localAssetPath)){
				CFileFunctions.CreateFile(localAssetPath, w.bytes);
				_assetInfo.state = PasterAssetController.state_downloaded;
				DownLoadAssetOver(_assetInfo);
			}
			else {
				Debug.LogError("invalid asset path for id: " + _assetInfo.id);
				GameObject.Find("PasterDownloadItem"+_assetInfo.id).GetComponentInChildren<UISlider>().gameObject.GetComponent<UISprite>().alpha = 0.0f;
				GameObject.Find("PasterDownloadItem"+_assetInfo.id).GetComponentInChildren<UISlider>().value = 0;
				GameObject.Find("PasterDownloadItem"+_assetInfo.id).GetComponentsInChildren<UILabel>()[2].text = "点击下载";
				_assetInfo.state = PasterAssetController.state_unDownload;
			}
		}
		// Disposed after either branch.
		w.Dispose();
	}
	
	/// <summary>
	/// Both paths are normalised with GetFullPath, and the base gets a trailing separator so a
	/// sibling folder sharing a prefix, such as ".../pasterasset2/x" against ".../pasterasset/",
	/// does not match. An empty path counts as the current directory; any exception returns false.
	/// </summary>
	private bool IsInAssetFolder(string _path){
		try{
			string basePath = Path.GetFullPath(string.IsNullOrEmpty(assetInfoLocalPath) ? "." : assetInfoLocalPath);
			if(!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())){
				basePath += Path.DirectorySeparatorChar;
			}
			string fullPath = Path.GetFullPath(string.IsNullOrEmpty(_path) ? "." : _path);
			return fullPath.StartsWith(basePath, System.StringComparison.Ordinal);
		}
		catch(System.Exception){
			return false;
		}
	}
	
	//下载完成后，这时没有从网络重新获取数据，所以传递过来的是没下载资源前的对象
	//要向将下载好的资源对象配置到 serieController 中，还得显示改变，可能在下载完成后的文件信息中也有改变的信息，所以还要重写信息！
	private void DownLoadAssetOver(CPasterAssetInfo _assetInfo){
	
		//查找到 LocalList，用这个列表覆盖本地的 localList text
		CPasterAssetInfo assetInLocalList = GetPasterAssetObjFromList(LocalPasterAssetList, _assetInfo.id);
		//刚下完，肯定已经下载在了本地列表中，所以会有上面的代码
		if(assetInLocalList == null){
			// A new id adds the caller's own object; a known id is overwritten field by field with
			// CopyTo, so existing references to that entry see the new data.
			_assetInfo.state = PasterAssetController.state_downloaded;
			LocalPasterAssetList.Add(_assetInfo);
		}else{
			//hasAsset
			assetInLocalList.state = PasterAssetController.state_downloaded;
			_assetInfo.CopyTo(ref assetInLocalList);
		}
		
		// Saved before the UI changes so the XML matches the list even if a UI lookup below fails.
		SaveXMLFile(LocalPasterAssetList, xmlLocalPath);
		
		//显示版本下载按钮以及界面上当前item的变化
		GameObject downloadItem = GameObject.Find("PasterDownloadItem"+_assetInfo.id);
		// Restores the item's full-colour texture, hides the progress bar and turns off the "new"
		// and "update" badges.
		downloadItem.GetComponentInChildren<UITexture>().color = new Color (1.0f,1.0f,1.0f,1.0f);
		downloadItem.GetComponentInChildren<UISlider>().gameObject.GetComponent<UISprite>().alpha = 0.0f;
		foreach (UISprite sprite in  downloadItem.GetComponentsInChildren<UISprite>())
		{
			if (sprite.gameObject.name.Equals("new")){
				
				sprite.enabled = false;
			}
		}
		
		foreach (UISprite sprite in downloadItem.GetComponentsInChildren<UISprite>())
		{
			if (sprite.gameObject.name.Equals("update")){
				sprite.enabled = false;
			}
		}
		// The third label gets the localised text for a finished download.
		GameObject.Find("PasterDownloadItem"+_assetInfo.id).GetComponentsInChildren<UILabel>()[2].text =Localization.Get("Btn_Paster_DownLoadCtr_HasDownload");
		
		//从本地在次加载列表
		LoadPasterSerieChooseList();
	}
	
	//================    使用资源    ================ load AssetBundle from local to use
	/* 从本地 dataPath 中获取 asset bundle，将 atls 取出，送给 prepare 列表准备！ */
	public void LoaAssetBundleFromLocalInit(CPasterAssetInfo _assetInfo){
		// Refused while a bundle load runs; a Resources load finishes synchronously and never sets
		// the flag.
		if(isLoadingAssetFromLocal){
			Debug.LogError("there is a request onloading ! ");
			return;
		}
		// A loadfrom other than "0" or "1" loads nothing, but the entry is still copied below.
		if (_assetInfo.loadfrom.Equals(loadFrom_Resource)){
			SafeReleaseBundle();
			LoadAtlasFromResources();
			Debug.Log("LoaAssetBundleFromLocalInit: Resources");
		}
		else if(_assetInfo.loadfrom.Equals(loadFrom_DataPath)){
			StartCoroutine(LoadAssetBundleFromLocal(_assetInfo));
			Debug.Log("LoaAssetBundleFromLocalInit: dataPath");
		}
		
		// The entry is copied at request time, before any coroutine finishes, so later edits to
		// the caller's object do not change currentPasterSeriesInfo.
		_assetInfo.CopyTo(ref this.currentPasterSeriesInfo);// 这里用base模式，因为要保存地址！
	}
	
	private void LoadAtlasFromResources(){
		
		string resourceName = "paster_basic/pasterAtlas_prefab";
		// The Resources atlas is cached after its first successful load and reused.
		if(basicAtlas == null){
			
			//found in resourece
			GameObject atlasObj = (GameObject)Resources.Load(resourceName);
			if(atlasObj != null){
				basicAtlas = atlasObj.GetComponent<UIAtlas>();
			}else{
				Debug.LogError("atlasObj is not a UIAtlas object");
			}
		}
		
		if(basicAtlas == null){
			Debug.LogError("LoadAtlasFromResources: _atlas = null at path: "+ resourceName);
			return;
		}
		
		PreparePasterList.GetInstance.UpdatePasterList(basicAtlas);
	}
	
	/// <summary>
	/// Unload(false) drops the bundle data but keeps assets already loaded from it;
	/// UnloadUnusedAssets and GC.Collect then reclaim whatever is no longer referenced.
	/// </summary>
	private void SafeReleaseBundle(){
		if(CurrentBundle != null){
			CurrentBundle.Unload(false);
			Resources.UnloadUnusedAssets ();
			System.GC.Collect ();
		}
	}
	
	/* 解密，资源提取，保存引用 */
	private IEnumerator LoadAssetBundleFromLocal(CPasterAssetInfo _assetInfo){
		
		isLoadingAssetFromLocal = true;
		// release the old bundle
		SafeReleaseBundle();
		// load
		string localAssetPath = GetAssetLocalPath(_assetInfo.id);
		// The file is read only when its path passes IsInAssetFolder; otherwise data stays null
		// and the error branch clears the flag.
		byte [] data = IsInAssetFolder(localAssetPath) ? CFileFunctions.ReadFile(localAssetPath) : null;
		if(data != null){
			// The file is decrypted with DES.Decrypt_lit and the key from MD5.GetICMkey, then the
			// bundle is built in memory; the flag is cleared once the atlas has been handed on.
			byte [] decryptedData = DES.Decrypt_lit(data, MD5.GetICMkey());
			AssetBundleCreateRequest request = AssetBundle.CreateFromMemory(decryptedData);
			yield return request;
			CurrentBundle = request.assetBundle;
			
			LoadAtlasFromCurrentAssetBundle();
			data = null;
			decryptedData = null;
			isLoadingAssetFromLocal = false;
		}else{
			Debug.LogError("Read asset bundle file failed!");
			isLoadingAssetFromLocal = false;
			yield break;
		}
	}
	
	/* 从指定的 bundle 中，获取所有 atlas 元素prefab！ */
	private void LoadAtlasFromCurrentAssetBundle(){
		// if bundle has been inited!
		if(CurrentBundle != null){
			
			// All three assets must be present; each is fetched with LoadAssetAsync and its asset
			// read right away.
			if(CurrentBundle.Contains("pasterAtlas_prefab") && CurrentBundle.Contains("pasterAtlas_image") && CurrentBundle.Contains("pasterAtlas_material")){
				
				GameObject atlasPrefab = CurrentBundle.LoadAssetAsync("pasterAtlas_prefab").asset as GameObject;
				Texture img = CurrentBundle.LoadAssetAsync("pasterAtlas_image").asset as Texture;
				Material mat = CurrentBundle.LoadAssetAsync("pasterAtlas_material").asset as Material;
				UIAtlas _atlas = atlasPrefab.GetComponent<UIAtlas>();
				LinkAtlasPrefab(_atlas, mat, img);
				PreparePasterList.GetInstance.UpdatePasterList(_atlas);
				
			}
			else{
				Debug.LogError("not have the asset , \npasterAtlas_prefab = "+CurrentBundle.Contains("pasterAtlas_prefab") +"\npasterAtlas_image = "+CurrentBundle.Contains("pasterAtlas_image") +"\npasterAtlas_material = "+CurrentBundle.Contains("pasterAtlas_material"));
			}
		}else{
			Debug.LogError("CurrentBundle == null");
		}
	}

	/// <summary>
	/// The texture goes into the material and the material into the atlas, so the atlas prefab
	/// draws with the bundle's image.
	/// </summary>
	private void LinkAtlasPrefab(UIAtlas _Atlas, Material _Mat, Texture _image){
		_Mat.mainTexture = _image;
		_Atlas.spriteMaterial = _Mat;
	}

	/// <summary>
	/// The key maps to key + "_large", e.g. "star" becomes "star_large", read from Resources under
	/// paster_basic/ when the current series uses "0", otherwise from CurrentBundle; a missing
	/// texture returns null.
	/// </summary>
	public Texture GetLargePasterImage(string _keyName){
		string spriteName = GetSpriteName(_keyName);
		Debug.Log("GetLargePasterImage : _keyName = " + _keyName + "\n loadfrom = " + currentPasterSeriesInfo.loadfrom);
		if(currentPasterSeriesInfo.loadfrom.Equals(loadFrom_Resource)){
			string resourceName = "paster_basic/" + spriteName;
			Texture _tex = (Texture)Resources.Load(resourceName);
			if(_tex != null){
				return _tex;
			}else{
				Debug.LogError("there is not have the picture : " + resourceName);
				return null;
			}
		}else{
			// get texture from the current bundle.
			if(CurrentBundle != null){
				if(CurrentBundle.Contains(spriteName)){
					
					return CurrentBundle.LoadAssetAsync(spriteName).asset as Texture;
	
				}else{
					Debug.LogError("not have the asset : " + spriteName );
					return null;
				}
			}else{
				Debug.LogError("CurrentBundle == null");
				return null;
			}
		}
	}
	
	private string GetSpriteName(string _keyName){
		return _keyName + "_large";
	}
	
	//================    保存 version 信息到local    ================
	/* 保存基础信息到磁盘里 */
	private void SaveXMLFile(List<CPasterAssetInfo> _list, string _path){
		// Writes one paster element per entry with the same eleven attributes both readers parse;
		// a null list produces just the empty root.
		XmlDocument xmlDoc = new XmlDocument();
		XmlElement _root = xmlDoc.CreateElement("paster_asset_info");
		if (_list != null){
			for (int i = 0; i < _list.Count; i++){
				XmlElement _pasterSeriesInfo = xmlDoc.CreateElement("paster");
				_pasterSeriesInfo.SetAttribute("id", _list[i].id);
				_pasterSeriesInfo.SetAttribute("version", _list[i].version);
				_pasterSeriesInfo.SetAttribute("name_zh", _list[i].name_zh);
				_pasterSeriesInfo.SetAttribute("name_cn", _list[i].name_cn);
				_pasterSeriesInfo.SetAttribute("name_en", _list[i].name_en);
				_pasterSeriesInfo.SetAttribute("state", _list[i].state);
				_pasterSeriesInfo.SetAttribute("image_url", _list[i].image_url);
				_pasterSeriesInfo.SetAttribute("ios_url", _list[i].ios_url);
				_pasterSeriesInfo.SetAttribute("android_url", _list[i].android_url);
				_pasterSeriesInfo.SetAttribute("u3d_url", _list[i].u3d_url);
				_pasterSeriesInfo.SetAttribute("loadfrom", _list[i].loadfrom);
				
				_root.AppendChild(_pasterSeriesInfo);
			}
		}
		xmlDoc.AppendChild(_root);
		
		// The folder is the text before the last '/', as the paths here are built with '/'; it is
		// passed to FindFile before the document is saved.
		string folderPath = _path.Substring(0, _path.LastIndexOf('/'));
		Debug.Log("folderPath = " + folderPath);
		CFileFunctions.FindFile(folderPath, true);
		
		xmlDoc.Save(_path);
		Debug.Log("save over at: " + _path);
	}
	
	void OnDestroy ()
	{
		// Releases the loaded bundle when the controller is destroyed.
		SafeReleaseBundle();
	}
}


/// <summary>
/// Plain record for one sticker series, carried between the XML files, the UI and the download and
/// load steps.
/// </summary>
public class CPasterAssetInfo{
	public string id;
	public string version;
	public string name_zh;
	public string name_cn;
	public string name_en;
	public string state;
	public string image_url;
	public string ios_url;
	public string android_url;
	public string u3d_url;
	public string loadfrom;
	
	public CPasterAssetInfo(){}
	
	/// <summary>
	/// Copies every field onto an existing object instead of replacing it, so other references to
	/// the target see the new values.
	/// </summary>
	public void CopyTo(ref CPasterAssetInfo _target){
		_target.id = this.id;
		_target.version = this.version;
		_target.name_zh = this.name_zh;
		_target.name_cn = this.name_cn;
		_target.name_en = this.name_en;
		_target.state = this.state;
		_target.image_url = this.image_url;
		_target.ios_url = this.ios_url;
		_target.android_url = this.android_url;
		_target.u3d_url = this.u3d_url;
		_target.loadfrom = this.loadfrom;
	}
	
	/* log */
	public void LogData(){
		Debug.Log(
		"id = " + this.id +
		"\nversion = " + this.version +
		"\nname_zh = " + this.name_zh +
		"\nname_cn = " + this.name_cn +
		"\nname_en = " + this.name_en +
		"\nstate = " + this.state +
		"\nimage_url = " + this.image_url +
		"\nios_url = " + this.ios_url +
		"\nandroid_url = " + this.android_url +
		"\nu3d_url = " + this.u3d_url +
		"\nloadfrom = " + this.loadfrom
		);
	}
}
