/*
 * Boots the first scene. It chooses platform paths for the saved series list and the character
 * asset folder. On Android it reads launch state from a Java class and then waits for openCamera;
 * outside iOS and Android it goes straight to the local list. GetSeriesInfoList posts the stored
 * token and list version, and the reply either confirms the local copy or replaces it.
 * CheckCharacterFilesBySeriesList then marks each character by whether its asset bundle file
 * exists, saves the marked XML and loads scene 1. Token, list version and target series live in
 * PlayerPrefs, and SubmitPicture uploads the chosen photo separately.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Xml;

public class NativeScene : MonoBehaviour {

	/// <summary>
	/// Set in Start, so GetInstance returns null until this component's Start has run.
	/// </summary>
	private static NativeScene _ctr;
	private AsyncOperation async;
	/// <summary>
	/// Created in Start only on Android and read by openCamera, so openCamera relies on Start
	/// having run on Android first.
	/// </summary>
	private AndroidJavaClass jc;

	public static NativeScene GetInstance
	{
		get{
			return _ctr;
		}
	}
	
	public string SeriesInfoListPath = "series_info_list.txt";
	public string SeriesInfoListUrl = "https://www.photo-service.example/index.php/Api/Getmemberxml/get_xml.html";
	
	public string TotalXmlPath = string.Empty;
	public string BasicCheckFilePath = string.Empty;

	string android_token = string.Empty;
	/// <summary>
	/// hasExist records that focus was lost, so the next regain of focus re-runs Start.
	/// isClickToChangeScene, set by openCamera, makes CheckToInit ignore focus changes once a scene
	/// load has begun.
	/// </summary>
	private bool hasExist;
	private bool isClickToChangeScene;

	/// <summary>
	/// Appended directly to a directory path, so it keeps its leading slash.
	/// </summary>
	public string _kPicName = "/Choosed.png";

		// Use this for initialization
	void Start () {
		
		_ctr = this;
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iOSBinding.callNative();
		}
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			SeriesInfoListPath = Application.persistentDataPath + "/series_info_list.txt";
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			SeriesInfoListPath = Application.persistentDataPath + "/series_info_list.txt";
		}
		else
		{
			SeriesInfoListPath = Application.dataPath + "/series_info_list.txt";
		}
		
		PrepareCheckFilesPath();
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			Debug.Log("lsl--------the first scene");
			if(jc==null){
				jc = new AndroidJavaClass("com.lorbefen.charactercamera.bottommenu.StateData");
			}
			Debug.Log("current platform is Android");
			
			// The marks "0" and "1" pick which native page to open; any other value opens neither.
			if(jc.GetStatic<string>("open_activity_mark").Equals("0")){
				
				ToolScript.getInstance.openActivityPage();
				
			}else if(jc.GetStatic<string>("open_activity_mark").Equals("1")){
				
				ToolScript.getInstance.openEventPage();
			}
			Debug.Log("current platform is Android");

			// The locale codes HK, ZH and EN map to language names; any other code leaves the
			// current language unchanged.
			string localLanguage = ToolScript.getInstance.loacalLanguage();
			if (localLanguage.Equals("HK")) {
				LanguageController.ChangeLanguage("Chinese_Traditional");
			} else if (localLanguage.Equals("ZH")) {
				LanguageController.ChangeLanguage("Chinese_Simplified");
			} else if (localLanguage.Equals("EN")) {
				LanguageController.ChangeLanguage("English");
			}
		}else{
			
			// With no native caller here, a fixed series is chosen and the local list is checked
			// at once, without contacting the server.
			PlayerPrefs.SetString("targetserie","5");
			GetSeriesInfoListVersionSame();
		} 

        isClickToChangeScene = false;
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
		StartCoroutine(CheckToInit(focusStatus));	 
	}

	/// <summary>
	/// Waits half a second before acting, so a focus loss followed by a regain runs as two separate
	/// steps. The loss sets hasExist, and the later regain with hasExist set re-runs Start on
	/// Android to re-read launch state, then clears the flag.
	/// </summary>
	IEnumerator CheckToInit(bool focusStatus)
	{
		Debug.Log("isClickToChangeScene = " + isClickToChangeScene +  "\nfocusStatus = " + focusStatus + "\nhasExist = " + hasExist);
		yield return new WaitForSeconds(0.5f);
		Debug.Log("yield return  new WaitForSeconds ---------------\nisClickToChangeScene = " + isClickToChangeScene +  "\nfocusStatus = " + focusStatus + "\nhasExist = " + hasExist);
		if(isClickToChangeScene)
		{
			yield break;
		}
		if(!focusStatus)
		{
			hasExist = true;
			Debug.Log("-----------OnApplicationFocus= " + focusStatus);
		}
		if(focusStatus && hasExist)
		{
			Debug.Log("-----------OnApplicationFocus= " + focusStatus);
			
			if(Application.platform == RuntimePlatform.Android)
			{
                Start();
			}
			
			hasExist = false;
		}
	}
	
	void Update () {
		
	}

	/// <summary>
	/// Acts only for the argument "1" on Android. It reads the sid and token set on the Java side
	/// and stores them, then clears the Java flag and sid so the same request is not replayed. The
	/// list update it starts ends in a scene load, which is why isClickToChangeScene is set first.
	/// </summary>
	public void openCamera(string str){

		if(Application.platform == RuntimePlatform.Android && str.Equals("1")){
			
			string sid = jc.GetStatic<string>("sid");
			
			Debug.Log("lsl---sid:::" + sid);
			
			android_token = jc.GetStatic<string>("token");
			
			if (!string.IsNullOrEmpty(android_token))
			{
				SetUserToken(android_token);
			}
			
			if(!string.IsNullOrEmpty(sid))
			{
				// An empty sid still overwrites targetserie, so a series left from an earlier
				// launch is not reused.
				PlayerPrefs.SetString("targetserie",sid);
			}
			else
			{
				PlayerPrefs.SetString("targetserie",string.Empty);
			}
			
			jc.SetStatic("flag",string.Empty); 

            isClickToChangeScene = true;
            hasExist = false;
			UpdateSeriesInfoList();

			
			jc.SetStatic("sid",string.Empty);
		}
	}

	public void LoadMainScene()
	{
		StartCoroutine(loadCaptureScene());
	}

	IEnumerator  loadCaptureScene(){
		// Loads scene index 1 and reports progress once per fixed update until the load finishes.
		async = Application.LoadLevelAsync(1);
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		
		while (!async.isDone) {
			string progress = async.progress.ToString("F2");
			Debug.Log("async.progress:" + progress);
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				// Progress is rounded to two decimals and scaled to a percentage. For example, 0.9
				// becomes "0.90" and then 90, which is sent as the second dialog argument.
				float rp = float.Parse(progress)*100;
				ToolScript.getInstance.uploadDialog(new System.Object[]{
					true,(int)rp,1
				});
			}
			yield return new WaitForFixedUpdate();
		}
		Debug.LogError("Camera has been prepared!");
		yield return async;
		Debug.Log("NativeScene~~~~~~~~~~~~~~load scene complete!!");
	}
	
	private void PrepareCheckFilesPath()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			BasicCheckFilePath = Application.persistentDataPath + "/CharacterCamera";
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			BasicCheckFilePath = Application.persistentDataPath + "/CharacterCamera";
		}
		else
		{
			// In the editor and on desktop builds, bundles are looked up under StreamingAssets
			// inside the data folder.
			BasicCheckFilePath = Application.dataPath + "/StreamingAssets/CharacterCamera";
		}
	}

	public void UpdateSeriesInfoList()
	{
		StartCoroutine(GetSeriesInfoList());
	}
	
	/// <summary>
	/// Posts the token and the stored list version. A reply of "1" makes the code use the local
	/// file; if that file is missing, the version is reset to "0" and the request is repeated. Any
	/// other reply is taken as the new list XML. On a network error the local file is used if it is
	/// present.
	/// </summary>
	IEnumerator GetSeriesInfoList()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iOSBinding.callHubWithNote(Localization.Get("Notice_GetCharacterInfo"));
		}
		WWWForm form = new WWWForm();

		Debug.Log("GetUserToken(): " + (string.IsNullOrEmpty(GetUserToken()) ? "<empty>" : "<set>"));
		form.AddField("token",GetUserToken());
		form.AddField("version",GetSeriesListVersion());
		WWW getData = new WWW(SeriesInfoListUrl,form);

		if(Application.platform == RuntimePlatform.IPhonePlayer){
		iOSBinding.callHubWithNote(Localization.Get("Notice_GetCharacterInfo"));
		}


		if(Application.platform == RuntimePlatform.Android){

			ToolScript.getInstance.uploadDialog(new System.Object[]{
				true,0,2
			});
			ToolScript.getInstance.showMsg(Localization.Get("Notice_GetCharacterInfo"));
		}

		// Yielding a bool waits only one frame; the later yield on the WWW object is what waits
		// for the request to finish.
		yield return getData.isDone;
		Debug.Log("XML has been downloaded!");
		yield return getData;
		if(getData.error!=null)
		{
			Debug.Log(getData.error + "!!!!!!!!!!!!!!!!!!!!ERROR!!!!!");
			if(ES2.Exists(SeriesInfoListPath))
			{
				Debug.Log("native-GetSeriesInfoListVersionSame!");
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					iOSBinding.callAlertView(Localization.Get("Notice_NetError_CanNotLoadCharacterInfo"),"GetXML");
				}
				GetSeriesInfoListVersionSame();
			}
			else
			{
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					iOSBinding.callAlertView(Localization.Get("Notice_NetError_CanNotLoadCharacterInfo"),"GetXML");
				}
			}
		}
		else
		{
			Debug.Log(getData.text);
			if(getData.text.Equals("1")){
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					Debug.Log("removeHub!");
					iOSBinding.removeHub("UpdateXML","0");
				}
				if(!ES2.Exists(SeriesInfoListPath))
				{
					// Resetting to "0" before retrying means the repeated request sends version
					// "0".
					SetSeriesListVersion("0");
					Debug.Log("native-UpdateSeriesInfoList!");
					UpdateSeriesInfoList();
				}
				else
				{
					Debug.Log("native-GetSeriesInfoListVersionSame!");
					GetSeriesInfoListVersionSame();
				}
			}
			else
			{
				Debug.Log("native-GetSeriesInfoListVersionDifferent!");
				GetSeriesInfoListVersionDifferent(getData.text);
			}
		}
	}

	private void GetSeriesInfoListVersionSame()
	{
		CheckCharacterFilesBySeriesList();
	}
	
	private void GetSeriesInfoListVersionDifferent(string t)
	{
		// The new list is saved first, then CheckCharacterFilesBySeriesList reloads it, marks it
		// and saves it again.
		ES2.Save<string>(t,SeriesInfoListPath);
		Debug.Log(ES2.Load<string>(SeriesInfoListPath));

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iOSBinding.forbiddeniCloud(SeriesInfoListPath);
		}
		
		CheckCharacterFilesBySeriesList();
	}
	
	/// <summary>
	/// Expects a root element named series_list whose children are all elements. Series children
	/// hold serie elements with serie_id, and their children are character elements with
	/// character_id. Each character gets character_exist "1" or "0" from CheckCatalogAndFile, the
	/// marked XML overwrites the list file, and the capture scene loads. Nothing happens when no
	/// list file exists.
	/// </summary>
	public void CheckCharacterFilesBySeriesList()
	{
		Debug.Log("CheckCharacterFilesBySeriesList");
		if(ES2.Exists(SeriesInfoListPath))
		{
			Debug.Log("ES2.Exists(SeriesInfoListPath)");
			XmlDocument xml = new XmlDocument();
			// A null resolver stops XmlDocument from fetching external DTDs or entities named in
			// the downloaded text.
			xml.XmlResolver = null;
			string s = ES2.Load<string>(SeriesInfoListPath);
			Debug.Log("CheckCharacterFilesBySeriesList" + s);
			xml.LoadXml(s);
			XmlNodeList listNodelist = xml.SelectSingleNode("series_list").ChildNodes;

			foreach (XmlElement listDOM in listNodelist) {
				if(listDOM.Name.Equals("series")){
					XmlNodeList serieNodelist = listDOM.ChildNodes;
						
						foreach (XmlElement serieDOM in serieNodelist) {
							SerieItem sItem = new SerieItem();
							sItem._serie_id = serieDOM.GetAttribute("serie_id");
							sItem._lightPresetType = serieDOM.GetAttribute("light_xml");
							XmlNodeList cList = serieDOM.ChildNodes;

							foreach (XmlElement cDOM in cList) {
								CharacterItem cItem = new CharacterItem();

								cItem._character_id =  cDOM.GetAttribute("character_id");

								if(CheckCatalogAndFile(sItem._serie_id,cItem._character_id))
								{
									cDOM.SetAttribute("character_exist", "1");
								}
								else
								{
									cDOM.SetAttribute("character_exist", "0");
								}
							}
					}
				}else if(listDOM.Name.Equals("light_preset_list")){
					// Light preset elements are passed on unchanged; only series elements are
					// marked.
					SetPresetXML.GetLightPresetDictionary(listDOM);
				}
			}
			
			Debug.Log("inner +" + xml.InnerXml);
			ES2.Save<string>(xml.InnerXml,SeriesInfoListPath);
			
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				iOSBinding.forbiddeniCloud(SeriesInfoListPath);
			}
			
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Debug.Log("removeHub!");
				iOSBinding.removeHub("UpdateXML","0");
			}
			
			StartCoroutine(loadCaptureScene());
		} else {
			return;
		}
	}
	
	/// <summary>
	/// Builds the bundle path from both ids and reports whether that file exists. For example,
	/// serie "5" and character "12" give BasicCheckFilePath + "/s5c12/s5c12.assetbundle".
	/// </summary>
	public	bool CheckCatalogAndFile (string _serieId,string _characterId){
		
		if(File.Exists(BasicCheckFilePath + "/s" + _serieId + "c" + _characterId + "/s" + _serieId + "c" + _characterId + ".assetbundle")){
			return true;
		}else {
			return false;
		}
	}
	
	/// <summary>
	/// Returns the parsed saved list. When no list is saved it starts a download and returns null,
	/// so callers must handle null; on success that download goes on to load the capture scene.
	/// </summary>
	public XmlDocument PrepareDataForLoadSeriesInfoList()
	{
		Debug.Log("PrepareDataForLoadSeriesInfoList");
		if(ES2.Exists(SeriesInfoListPath))
		{
			XmlDocument t = new XmlDocument();
			t.XmlResolver = null;
			string s = ES2.Load<string>(SeriesInfoListPath);
			t.LoadXml(s);
			return t;
		}
		else
		{
			StartCoroutine(GetSeriesInfoList());
			return null;
		}
	}
	
	public void SetUserToken(string token)
	{
		PlayerPrefs.SetString("user_token",token);
		Debug.Log("nativeScene.android_token:::" + (string.IsNullOrEmpty(token) ? "<empty>" : "<set>"));
	}
	
	public void SetSeriesListVersion(string version)
	{
		PlayerPrefs.SetString("series_list_version",version);
	}
	
	/// <summary>
	/// Both getters return an empty string when their key was never set.
	/// </summary>
	public string GetUserToken()
	{
		return PlayerPrefs.GetString("user_token",string.Empty);
	}
	
	public string GetSeriesListVersion()
	{
		return PlayerPrefs.GetString("series_list_version",string.Empty);
	}
	
	public	void SetTargetSerie (string targetserie) {
		PlayerPrefs.SetString("targetserie",targetserie);
	}
	
	public void Submit(string contestid)
	{
		StartCoroutine(SubmitPicture(contestid));
	}
	
	/// <summary>
	/// On devices the photo is read from the persistent data folder, elsewhere from the data
	/// folder. It is posted with the contest id and the token from TestUserInfoCtr, not this
	/// class's stored token.
	/// </summary>
	IEnumerator SubmitPicture(string contestid)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iOSBinding.callHubWithProgress(Localization.Get("IOSBinding_Submit_SubmittingPhoto"));
		}
		byte[] bytes;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			bytes = File.ReadAllBytes(Application.persistentDataPath + _kPicName);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			bytes = File.ReadAllBytes(Application.persistentDataPath + _kPicName);
		}
		else
		{
			bytes = File.ReadAllBytes(Application.dataPath + _kPicName);
		}
		WWWForm form = new WWWForm();
		form.AddField("token",TestUserInfoCtr.GetInstance.GetUserToken());
		form.AddField("contestid",contestid);
		form.AddField("description",string.Empty);
		form.AddField("characterid",string.Empty);
		form.AddBinaryData("photo",bytes);
		WWW submit = new WWW("https://www.photo-service.example/index.php/Api/Uploadphoto/upload.html",form);
		string progress = string.Empty;
		
		while(!submit.isDone)
		{
			progress = submit.uploadProgress.ToString("F2");
			Debug.Log("submit.progress:" + submit.uploadProgress);
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				iOSBinding.callHubUpdateProgress(progress);
			}
			
			yield return new WaitForFixedUpdate();
		}
		
		yield return submit.isDone;
		Debug.Log("Photo has been uploaded!");
		yield return submit;
		
		iOSBinding.removeHub("SubmitPhoto","0");
		if(submit.error!=null)
		{
			Debug.Log(submit.error);
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				iOSBinding.callAlertView(string.Empty,string.Empty);
			}
		}
		else
		{
			if(submit.text!=null)
			{
				Debug.Log(submit.text);
				string tag;
				
				// Replies longer than five characters are parsed as a JSON array whose first
				// element becomes the tag and whose second is the URL. Shorter replies are the tag
				// itself: "1" gives tag "1" and shows the completion alert.
				if(submit.text.Length>5)
				{
				SimpleJSON.JSONNode resultNode = SimpleJSON.JSON.Parse(submit.text);
				SimpleJSON.JSONArray resultArray = resultNode.AsArray;
					tag = resultArray[0] + string.Empty;
					string url = resultArray[1]+ string.Empty;
					Debug.Log(tag + ";" + url);
				}
				else
				{
					tag = submit.text ;
					Debug.Log("tag:"+ tag);
				}
			
			
				if(tag.Equals("1"))
				{
					Debug.Log("callAlertView");
					iOSBinding.callAlertView(Localization.Get("IOSBinding_UploadPhoto_Complete"),"submit");
                } else if (tag.Equals("-9")) {
				Debug.Log("callAlertView");
				}else
				{
					Debug.Log("callAlertView");
			}
		}
		}

		bytes = null;
	}
	
	/// <summary>
	/// Drops the Java class reference; openCamera needs Start to create it again.
	/// </summary>
	void OnDestroy(){

		if(Application.platform == RuntimePlatform.Android)
		{
			Debug.Log("Script was destroyed");  
			jc = null;
		}
	}
}
