/*
 * Drives a sliding panel that shows a list of series and, for a chosen series, its characters,
 * plus a tab bar and a model edit bar. Start wires the buttons, selects the "like" tab and fetches
 * three ordered id lists ("new", "like", "hot") from a web service. The panel's local position is
 * the page state: (w/2, 0) is the series page, (-w/2, 0) the character page, and anything else is
 * hidden, so PopUpMCZFinished chooses what to load by reading that position. LoadSeries parses the
 * series XML from FilesCheckCtr into serieList, and UpdateUISerieList then builds one UI item for
 * each id in the current tab's list that has a match in serieList. UI items are named
 * "SerieItem"+id and "CharacterItem"+id, and later lookups and download callbacks find them by
 * those names, while the PlayerPrefs key "targetserie" holds a series id to open automatically.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;

public class MCZCtr : MonoBehaviour {
	/// <summary>
	/// Tab identifiers stored in CurrentSerieType; UpdateUISerieList maps each one to its own id
	/// list, and GetSerieTypeList maps each to its order string.
	/// </summary>
	public const int SerieType_like = 0;
	public const int SerieType_hot =1 ;
	public const int SerieType_new  =2 ;

	/// <summary>
	/// Assigned in Start, so GetInstance returns null until this component's Start has run.
	/// </summary>
	private static MCZCtr _mczctr;
	public static MCZCtr GetInstance{
		get{
			return _mczctr;
		}
	}
	//Rect rects of mcz.
	public int w, h;
	/// <summary>
	/// The series whose inner image, characters and title are loaded when the panel stops at the
	/// character position; Start gives it an empty instance.
	/// </summary>
	public SerieItem _tempSerie;
	/// <summary>
	/// Set from the series redirect url by GetCurrentSerieWebURL and handed to the iOS web view.
	/// </summary>
	public string serieweburl;
	
	/// <summary>
	/// Root of the sliding panel; its localPosition is compared exactly against w/2, -w/2 and 0 to
	/// tell which page is showing.
	/// </summary>
	public UIWidget _mcz;
	
	public UIWidget _sZone, _cZone;
	
	public UITexture _sTop, _cTop;
	
	public UIWidget _vipZone;
	public UIWidget _innerZone;
	
	public UIButton _mczCloseBtn;
	public UIButton _mczBackBtn;
	public UIButton _mczSerieWebBtn;
	
	public UIGrid _sGrid;
	
	public UIGrid _cGrid;
	
	public UIScrollView _sScroll;
	public UIScrollView _cScroll;
	
	public GameObject _innerTex;
	
	
	//Series and characters list,which could be destoryed.
	public List<SerieItem> serieList;
	public List<CharacterItem> characterList;
	
	bool allDownloadedFromLocalCache;
	bool Updatedate;
	
	public UILabel _characterLab;
	
	/// <summary>
	/// The three id lists must exist before the coroutines that append to them start, and
	/// SerieTypeChange(btn_like) sets CurrentSerieType before any response arrives, so the response
	/// check in GetSerieTypeList can tell which list to draw.
	/// </summary>
	void Start(){
		_mczctr = this;
		
		seriesList_new = new List<string>();
		seriesList_like = new List<string>();
		seriesList_hot = new List<string>();
		
		UIEventListener.Get(_mczSerieWebBtn.gameObject).onClick = WhenMCZWebBtnOnClick;
		UIEventListener.Get(_mczCloseBtn.gameObject).onClick = WhenMCZCloseBtnOnClick;
		UIEventListener.Get(_mczBackBtn.gameObject).onClick = WhenMCZBackBtnOnClick;
		UIEventListener.Get(ModelEditBar).onClick = WhenModelEditBarOnClick;
		
		serieList = new List<SerieItem>();
		characterList = new List<CharacterItem>();
		_tempSerie = new SerieItem();
		
		
		
		StartCoroutine(DelayToShowTargetSerie());
		
		
		// On Android, PopUpMCZFinished is called once after one second, whatever the panel
		// position is at that moment.
		if(Application.platform == RuntimePlatform.Android){
			Invoke ("PopUpMCZFinished", 1f);
		}
		
		UIEventListener.Get(btn_like).onClick = WhenSerieTypeSelectOnClick;
		UIEventListener.Get(btn_hot).onClick = WhenSerieTypeSelectOnClick;
		UIEventListener.Get(btn_new).onClick = WhenSerieTypeSelectOnClick;
		
		SerieTypeChange(btn_like);
		
		String token= TestUserInfoCtr.GetInstance.GetUserToken();
		
		
		// The three requests run side by side; only the one matching the current tab redraws the
		// list when it returns.
		StartCoroutine(GetSerieTypeList ("new", token, seriesList_new ));
		StartCoroutine(GetSerieTypeList ("like", token, seriesList_like));
		StartCoroutine(GetSerieTypeList ("hot", token, seriesList_hot));
		
	}
	
	//if sth during switching scenes, early enter this scene, and the files handler function could not been called,show the last target.
	bool ShowTargetSerie = true;
	/// <summary>
	/// Each yield of a plain object only resumes on a later frame and does not wait for that object
	/// to be set; the one-second wait follows, and the flag makes the preset series open at most
	/// once.
	/// </summary>
	IEnumerator DelayToShowTargetSerie(){
		yield return UIStateCtr.GetInstance;
		yield return MainUICtr.GetInstance;
		yield return _mczctr;
		
		//wait until all init
		yield return new WaitForSeconds(1f);
		
		if(ShowTargetSerie){
			ShowPresetSerie();
			
			ShowTargetSerie = false;
		}
		
	}
	
	
	void OnGUI(){
		
	}
	
	/// <summary>
	/// The web view is opened only on the iPhone player; on other platforms the click only logs.
	/// </summary>
	public void WhenMCZWebBtnOnClick(GameObject btn){
		Debug.Log("call serie Web"+serieweburl);
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			iOSBinding.callSerieWebView(serieweburl);
		
	}
	
	public void GetCurrentSerieWebURL(SerieItem serie){
		serieweburl = serie._serie_redirect_url;
	}
	
	public void ChangeCharacterTitle(string serieName){
		_characterLab.text = serieName;
	}
	
	//Show the last target serie(determinated by PlayerPrefs.).
	public void ShowPresetSerie(){
		// The panel pops up only when "targetserie" holds a non-empty id.
		Debug.Log("ShowPresetSerie!");
		if(!PlayerPrefs.GetString("targetserie",string.Empty).Equals(string.Empty)){
			PopUpMCZ();
			
		}
		
	}
	
	/// <summary>
	/// Returns the UI to the Capture state, with the ModelCtr sub state when the model controller
	/// is showing, then slides the panel down out of view.
	/// </summary>
	public void WhenMCZCloseBtnOnClick(GameObject obj){
		
		if(MainUICtr.GetInstance.ModelCtrIsShow()){
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture,UIStateCtr.UISubState.ModelCtr);
		}
		else{
			UIStateCtr.GetInstance.SetUIState(UIStateCtr.UIState.Capture,UIStateCtr.UISubState.Capture);
		}
		
		
		PackUpMCZ ();
		
	}
	
	/// <summary>
	/// Clearing "targetserie" keeps IntoTargetSerie and ShowPresetSerie from reopening the same
	/// series on the next pop-up.
	/// </summary>
	public void WhenMCZBackBtnOnClick(GameObject obj){
		MCZPushToSeries ();
		
		//clear the target serie which fitted the last call mcz with serieid.
		PlayerPrefs.SetString("targetserie",string.Empty);
		
		Debug.Log("WhenMCZBackBtnOnClick");
	}
	
	
	void Update(){
		
	}
	
	
	/// <summary>
	/// Every branch sets 640 by 1136; these values drive the page positions (w/2, -w/2, -h) and the
	/// series cell size.
	/// </summary>
	public void InitItemsRectAndSize(){
		if(Application.platform == RuntimePlatform.Android){
			w = 640;
			h = 1136;
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer){
			w = 640;
			h = 1136;
		}
		else{
			w = 640;
			h = 1136;
		}
	}
	
	/// <summary>
	/// After one second, finds the series item by its "SerieItem"+id name and triggers its click,
	/// then clears the key so this fires once.
	/// </summary>
	IEnumerator IntoTargetSerie(){
		yield return new WaitForSeconds(1f);
		string keyValue = PlayerPrefs.GetString("targetserie",string.Empty);
		if(!string.IsNullOrEmpty(keyValue)){
			GameObject.Find("SerieItem"+keyValue).GetComponent<SerieUIItemCtr>().OnClick();
			
			PlayerPrefs.SetString("targetserie",string.Empty);
		}
		
	}
	
	/// <summary>
	/// Dispatches on the panel position, compared exactly, so it is only meaningful once a tween
	/// has finished. With w = 640: x = 320, y = 0 is the series page; x = -320, y = 0 is the
	/// character page; after PackUpMCZ, y is -1136, which reaches the last branch and destroys the
	/// series items.
	/// </summary>
	public void PopUpMCZFinished(){
		
		
		if(_mcz.gameObject.transform.localPosition.x == w/2 &&
			_mcz.gameObject.transform.localPosition.y == 0){
			
			Debug.Log("SerieListShow");
			// Series info is requested again only when no series items exist yet.
			if(GameObject.FindGameObjectsWithTag("SerieUIItem").Length<1){
			FilesCheckCtr.GetInstance.GetSeriesInfoListVersionSame();
			
			
			}
			
			
			// When "targetserie" names an item already in the list, that series is opened after a
			// delay.
			GameObject _targetSerieObj = GameObject.Find("SerieItem"+PlayerPrefs.GetString("targetserie",string.Empty));
			if(_targetSerieObj!=null){
				Debug.Log("Finde name is : "+_targetSerieObj.name);
				StartCoroutine(IntoTargetSerie());
			}
			
		}
		else if(_mcz.gameObject.transform.localPosition.x == -w/2 &&
				_mcz.gameObject.transform.localPosition.y == 0){
			
			Debug.Log("CharacterListShow");
			
			// Character items already present mean this series is loaded, so nothing is built
			// twice.
			if(GameObject.FindGameObjectsWithTag("CharacterUIItem").Length>0){
				return;
			}
			
			GetCurrentSerieWebURL(_tempSerie);
			
			LoadSerieInner(_tempSerie);
			LoadCharacters(_tempSerie);
			
			
			
			// The title follows the Localization language, and any language not listed falls back
			// to the English name.
			if(Localization.language.Equals("English")){
				ChangeCharacterTitle(_tempSerie._serie_name_en);
			}
			else if(Localization.language.Equals("Chinese_Traditional")){
				ChangeCharacterTitle(_tempSerie._serie_name_zh);
			}else if(Localization.language.Equals("Chinese_Simplified")){
				ChangeCharacterTitle(_tempSerie._serie_name_cn);
			}else{
				ChangeCharacterTitle(_tempSerie._serie_name_en);
			}
			
			
		}
		else{
			Debug.Log("Other");
			
			//Destory all the series in the UI
			if(GameObject.FindGameObjectsWithTag("SerieUIItem").Length>0){
			foreach(GameObject _gameObject in GameObject.FindGameObjectsWithTag("SerieUIItem")){
				Destroy(_gameObject);
			}
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Both branches do the same thing: slide the panel up to y = 0 while keeping its current x,
	/// request the series info, and set isFinishedFromPopUpMCZ.
	/// </summary>
	public void PopUpMCZ(){
			
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			TweenPosition tween = TweenPosition.Begin(_mcz.gameObject, 0.2f,new Vector3(_mcz.gameObject.transform.localPosition.x,0)); 
			tween.PlayForward();
			
			FilesCheckCtr.GetInstance.GetSeriesInfoListVersionSame();
			isFinishedFromPopUpMCZ = true;
		}
		else{
			
			TweenPosition tween = TweenPosition.Begin(_mcz.gameObject, 0.2f,new Vector3(_mcz.gameObject.transform.localPosition.x,0)); 
			tween.PlayForward();
			
			FilesCheckCtr.GetInstance.GetSeriesInfoListVersionSame();
			
			isFinishedFromPopUpMCZ = true;
		}
	
	}
	
	public void PackUpMCZ(){
		// Keeps x and moves y to -h, so the page the panel was on is kept for the next pop-up.
		TweenPosition tween = TweenPosition.Begin(_mcz.gameObject, 0.2f,new Vector3(_mcz.gameObject.transform.localPosition.x,-h)); 
		tween.PlayForward();
	}
	
	
	//prepare for pop up
	public void RestMCZPos(){
		// Places the panel at the series x below the screen, so a following PopUpMCZ ends at (w/2,
		// 0), the series page.
		_mcz.transform.localPosition = new Vector3(w/2,-h);
	}
	public void MCZPushToSeries(){
			// Horizontal slide only; y is kept, so the pop-up state does not change.
			TweenPosition tween = TweenPosition.Begin(_mcz.gameObject,0.2f,new Vector3(w/2,_mcz.gameObject.transform.localPosition.y));
		
			tween.PlayForward();
	}
	
	public void MCZPushToCharacteres(){
		Debug.Log("MCZPushToCharacteres");
			TweenPosition tween = TweenPosition.Begin(_mcz.gameObject,0.2f,new Vector3(-w/2,_mcz.gameObject.transform.localPosition.y));
			tween.PlayForward();
	}
	
	/// <summary>
	/// Rebuilds serieList from the series XML and then redraws the current tab.
	/// </summary>
	public void LoadSeries(){
	
		Debug.Log("LoadSeries");
		_sGrid.cellWidth = w;
		// Integer arithmetic scales a 150-unit height at width 640; with w = 640 the cell height
		// is 150.
		_sGrid.cellHeight = 150*w/640;
		
		//clean then reload
		serieList.Clear();
		Resources.UnloadUnusedAssets();
		
		
		//Split by xml meaning.
		XmlDocument xmlDoc = FilesCheckCtr.GetInstance.PrepareDataForLoadSeriesInfoList();
		
		Debug.Log("FilesCheckCtr.GetInstance.PrepareDataForLoadSeriesInfoList()");
		// With no XML document, serieList stays empty and the UI is left as it was.
		if(xmlDoc == null){
			
			return;
			
		}
		
		Debug.Log("xmlDoc is not null");
		
		// Expects a root "series_list" whose children are "version" and "series" elements; each
		// series element holds one element per series, and each of those holds one element per
		// character. The foreach casts every child to XmlElement.
		XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("series_list").ChildNodes;
		foreach(XmlElement node in xmlNodeList){
			if(node.Name.Equals("version")){
				
				//Store the version
				Debug.Log(node.GetAttribute("version"));
				TestUserInfoCtr.GetInstance.SetSeriesListVersion(node.GetAttribute("version"));
			}else if(node.Name.Equals("series")){
				Debug.Log(node.GetAttribute("series--")+"");
				foreach(XmlElement node_inner in node.ChildNodes){
					
					//Test if current serie is out of date.
					
					DateTime _currentDT = DateTime.Now;
					// Round-tripping through the short date string drops the time of day.
					// dateCount is the number of days to the end date plus one: an end date of
					// today gives 0 + 1 = 1 and is kept, while yesterday gives -1 + 1 = 0 and is
					// dropped. A missing attribute is an empty string, and Convert.ToDateTime
					// throws a FormatException on it.
					DateTime _currentDate = Convert.ToDateTime(_currentDT.ToShortDateString());
					DateTime _deadDate = Convert.ToDateTime(node_inner.GetAttribute("serie_expiry_end_date"));
					
					TimeSpan span = _deadDate.Subtract(_currentDate);
					int dateCount = span.Days+1;
					
					if(dateCount >0 ){
						SerieItem _sItem = new SerieItem();
						_sItem._serie_id = node_inner.GetAttribute("serie_id");
						_sItem._serie_name_cn = node_inner.GetAttribute("serie_name_cn");
						_sItem._serie_name_zh = node_inner.GetAttribute("serie_name_zh");
						_sItem._serie_name_jp = node_inner.GetAttribute("serie_name_jp");
						_sItem._serie_name_en = node_inner.GetAttribute("serie_name_en");
						_sItem._serie_list_image_url = node_inner.GetAttribute("serie_list_image_url");
						_sItem._serie_inner_image_url = node_inner.GetAttribute("serie_inner_image_url");
						_sItem._serie_redirect_url = node_inner.GetAttribute("serie_redirect_url");
						_sItem._serie_stamp_id = node_inner.GetAttribute("serie_stamp_id");
						_sItem._serie_frame_id = node_inner.GetAttribute("serie_frame_id");
						_sItem._serie_bubble_id = node_inner.GetAttribute("serie_bubble_id");
						_sItem._serie_expiry_start_date = node_inner.GetAttribute("serie_expiry_start_date");
						_sItem._serie_expiry_end_date = node_inner.GetAttribute("serie_expiry_end_date");
						_sItem._serie_if_offline = node_inner.GetAttribute("serie_if_offline");
						_sItem._serie_access_type = node_inner.GetAttribute("serie_access_type");	//"internal" or "external"
						_sItem._serie_access_region = node_inner.GetAttribute("serie_access_region");
						_sItem._serie_watermark_url = node_inner.GetAttribute("serie_watermark_url");		
						
						
						_sItem._serie_multiple_flag = node_inner.GetAttribute("serie_multiple_flag");
						_sItem._serie_light_flag = node_inner.GetAttribute("serie_light_flag");
						_sItem._serie_earse_flag = node_inner.GetAttribute("serie_earse_flag");
						_sItem._serie_filter_flag = node_inner.GetAttribute("serie_filter_flag");
						
						_sItem._lightPresetType =node_inner.GetAttribute("light_xml");
						
						// Each kept series gets its own character list, filled in XML order.
						_sItem._serie_character_list = new List<CharacterItem>();
						
						// Every child element of a series element becomes one CharacterItem.
						foreach(XmlElement node_deep in node_inner.ChildNodes){
							CharacterItem _cItem = new CharacterItem();
							_cItem._character_id = node_deep.GetAttribute("character_id");
							_cItem._serie_id = node_deep.GetAttribute("serie_id");
							_cItem._character_version = node_deep.GetAttribute("character_version");
							_cItem._character_info_xml_url = node_deep.GetAttribute("character_info_xml_url");
							
							_cItem._character_ios_assetbunle_url = node_deep.GetAttribute("character_ios_assetbundle_url");
							_cItem._character_android_assetbundle_url = node_deep.GetAttribute("character_android_assetbundle_url");
							_cItem._character_u3d_assetbundle_url = node_deep.GetAttribute("character_u3d_assetbundle_url");
							_cItem._character_name_cn = node_deep.GetAttribute("character_name_cn");
							_cItem._character_name_zh = node_deep.GetAttribute("character_name_zh");
							_cItem._character_name_en = node_deep.GetAttribute("character_name_en");
							_cItem._character_name_jp = node_deep.GetAttribute("character_name_jp");
							_cItem._character_list_image_url = node_deep.GetAttribute("character_list_image_url");
							_cItem._character_expiry_start_date = node_deep.GetAttribute("character_expiry_start_date");
							_cItem._character_expiry_end_date = node_deep.GetAttribute("character_expiry_end_date");
							_cItem._character_if_offline = node_deep.GetAttribute("character_if_offline");
							_cItem._character_access_region_type = node_deep.GetAttribute("character_access_region_type");	//"internal" or "external"
							_cItem._character_access_region = node_deep.GetAttribute("character_access_region");
							_cItem._character_exist = node_deep.GetAttribute("character_exist");
							
							_sItem._serie_character_list.Add(_cItem);
							Debug.Log("forEach inner Over");
						}
						
						serieList.Add(_sItem);
					}
					
					
					
				}
				
				Debug.Log("forEachOver");
			}//end if
		}
		
		//then load into the list_seriealbum
		UpdateUISerieList();
		
		
	}
	
	 /// <summary>
	 /// A linear search by id. On a miss it returns a sentinel with id "null", which LoadSerieItem
	 /// skips, so ids from the web list that have no kept XML entry, such as expired ones, produce
	 /// no item.
	 /// </summary>
	 SerieItem GetSerieItemFromSerieList(string _id){
		for(int i = 0;i<serieList.Count;i++){
			if(_id.Equals(serieList[i]._serie_id)){
				return serieList[i];
			}
		}
		
		return new SerieItem{_serie_id="null",_serie_character_list =new List<CharacterItem>()};
		
	}
	
	//According to current serieType state, update serieList
	void UpdateUISerieList(){
		
		// Adds items in the order of the current tab's id list and does not remove old ones;
		// callers run ClearUISerieList first.
		Debug.Log("UpdateUISerieList");
		// If CurrentSerieType matches no tab, the empty list is used and nothing is added.
		List<string> temp_list = new List<string>();
		if(CurrentSerieType == SerieType_like){
			temp_list = seriesList_like;
			
		}else if(CurrentSerieType == SerieType_hot){
			temp_list = seriesList_hot;
			
		}else if(CurrentSerieType == SerieType_new){
			temp_list = seriesList_new;
		}
		
		Debug.Log("LoadSerieItem loop");
		for(int i = 0;i< temp_list.Count;i++){
			LoadSerieItem(GetSerieItemFromSerieList(temp_list[i]));
		}
		Debug.Log("LoadSerieItem loop over");
		
		_sScroll.ResetPosition();
	}
	
	void ClearUISerieList(){
		//回收所有ui serieitem
		GameObject[] _temp = GameObject.FindGameObjectsWithTag("SerieUIItem");
		foreach(GameObject _g in _temp){
			Destroy (_g);
		}
		
		_sGrid.transform.localPosition = new Vector3(0f,0f,0f);
	}
	
	void LoadSerieItem(SerieItem s){
		
		
		// Skips the sentinel returned for ids that are not in serieList.
		if(s._serie_id.Equals("null")){
			return;
		}
		
		Debug.Log("LoadSerieItem + id = "+s._serie_id);
		// The "SerieItem"+id name is how IntoTargetSerie and PopUpMCZFinished find this item
		// later.
		GameObject temp = (GameObject)Instantiate(Resources.Load("SerieItem"));
		
		temp.GetComponent<SerieUIItemCtr>()._serie = s;
		temp.name = "SerieItem"+s._serie_id;
		
		temp.transform.parent = _sGrid.gameObject.transform;
		temp.transform.localPosition = new Vector3(0f,0f,0f);
		temp.transform.localScale = new Vector3(1f,1f,1f);
		
		//variate the repositionNow
		_sGrid.transform.localPosition = new Vector3( _sGrid.transform.localPosition.x,
													 _sGrid.transform.localPosition.y + _sGrid.cellHeight,
													 _sGrid.transform.localPosition.z);
		// The grid was just raised by one cell height for this item, so with three items and
		// 150-unit cells it ends 450 units above its reset position before the grid repositions
		// its children.
		_sGrid.repositionNow = true;
		
		//download the list image,try local first,then net
		temp.GetComponentInChildren<UITexture>().gameObject.GetComponent<AsyncGetImage>().
	    		SetAsyncImage(s._serie_list_image_url,temp.GetComponentInChildren<UITexture>().gameObject.GetComponent<UITexture>());
		
		//get the watermark if is needed
		if(!string.IsNullOrEmpty(s._serie_watermark_url)){
			// A watermark is requested only when the series has a watermark url; the struct
			// carries the series id with no image yet and goes, with the watermark controller's
			// object, to the image loader.
			AsyncGetImage.Struct_WaterMark _watermark = new AsyncGetImage.Struct_WaterMark();
			_watermark.serieID = s._serie_id;
			_watermark.waterMarkImage = null;
			
			Debug.Log("watermarkurl ="+s._serie_watermark_url);
			
			temp.GetComponentInChildren<UITexture>().gameObject.GetComponent<AsyncGetImage>().
				SetAsyncImage(s._serie_watermark_url, WaterMarkController.GetInstance.gameObject, _watermark);
		
		}
		
	}
	
	//call from serie and character
	public void LoadSerieInner(SerieItem _currentSerie){
		//Get image
		_innerTex.GetComponent<AsyncGetImage>().
    		SetAsyncImage(_currentSerie._serie_inner_image_url,_innerTex.GetComponent<UITexture>());
		
		//Set time label.
		_innerTex.GetComponentInChildren<UILabel>().text = "倒计时："+((Convert.ToDateTime(_currentSerie._serie_expiry_end_date)-DateTime.Today).Days+1)+"天";
	}
	
	/// <summary>
	/// Builds one item per character of the given series in a 212 by 212 grid.
	/// </summary>
	public void LoadCharacters(SerieItem _currentSerie){
		
		_cGrid.cellWidth =  212f;
		_cGrid.cellHeight = 212f;
		characterList.Clear();
		Resources.UnloadUnusedAssets();
		
		// Each item is named "CharacterItem"+id, the name the download progress and finish
		// callbacks match against.
		foreach(CharacterItem _characterItem in _currentSerie._serie_character_list){
		
			GameObject temp = (GameObject)Instantiate(Resources.Load("CharacterItem"));
			
			temp.name = "CharacterItem"+_characterItem._character_id;
			temp.GetComponent<CharacterUIItemCtr>()._character = _characterItem;
			
			temp.transform.parent = _cGrid.gameObject.transform;
			temp.transform.localPosition = new Vector3(0f,0f,0f);
			temp.transform.localScale = new Vector3(1f,1f,1f);
		
			//Only when character is exist in current device.
			
			if(_characterItem._character_exist.Equals("0")){
				// An existence flag of "0" means the character is not on the device: the item is
				// greyed and its label shown, and the fourth child sprite is shown only when the
				// asset is not the latest version. A value of "1" shows that sprite only when the
				// asset is outdated, and any other value takes neither branch.
				temp.GetComponent<UITexture>().color = new Color(0.5f,0.5f,0.5f,1f);
				temp.GetComponentInChildren<UILabel>().enabled = true;
				
				bool isInLatestVersion = CCharacterController.GetInstance.isCharacterAssetInLatestVersion(_characterItem);
				
				Debug.LogError(temp.name+" unexist "+ isInLatestVersion);
				if(!isInLatestVersion && (temp.GetComponentsInChildren<UISprite>()[3] != null)){
					temp.GetComponentsInChildren<UISprite>()[3].enabled = true;
				}
				
			}else if(_characterItem._character_exist.Equals("1")){
				bool isInLatestVersion = CCharacterController.GetInstance.isCharacterAssetInLatestVersion(_characterItem);
				Debug.Log(temp.name+" exist "+ isInLatestVersion);
				if(isInLatestVersion){
					if(temp.GetComponentsInChildren<UISprite>()[3] != null){
						temp.GetComponentsInChildren<UISprite>()[3].enabled = false;
					}
				}else{
					if(temp.GetComponentsInChildren<UISprite>()[3] != null){
						temp.GetComponentsInChildren<UISprite>()[3].enabled = true;
					}
				}
			}
			
			
			//download the list image thumbnail
			temp.GetComponent<AsyncGetImage>().SetAsyncImage(_characterItem._character_list_image_url,temp.GetComponent<UITexture>());
		
		}
		
		// Moves the grid one cell to the left and raises it by (count % 3 + 1) cells; for 4
		// characters that is 4 % 3 + 1 = 2 cells, or 424 units.
		_cGrid.transform.localPosition = new Vector3(-_cGrid.cellWidth,
													_cGrid.transform.localPosition.y+
													 (_currentSerie._serie_character_list.Count%3+1)*_cGrid.cellHeight,
													_cGrid.transform.localPosition.z);
		_cGrid.repositionNow = true;
		_cScroll.ResetPosition();
		
	}
	
	/// <summary>
	/// For the item named "CharacterItem"+name, hides the label, shows the progress bar with the
	/// given value, and hides the fourth child sprite; if no item has that name, nothing happens.
	/// </summary>
	public void UpdateCharacterDownloadProgress(string name, float progress){
		GameObject[] _cGO = GameObject.FindGameObjectsWithTag("CharacterUIItem");
		foreach(GameObject _g in _cGO){
			if(_g.name.Equals(("CharacterItem"+name))){
				_g.GetComponentInChildren<UILabel>().enabled = false;
				_g.GetComponentInChildren<UIProgressBar>().gameObject.GetComponent<UISprite>().alpha = 1f;				
				_g.GetComponentInChildren<UIProgressBar>().value = progress;
				if(_g.GetComponentsInChildren<UISprite>()[3] != null && 
					_g.GetComponentsInChildren<UISprite>()[3].enabled == true){
					_g.GetComponentsInChildren<UISprite>()[3].enabled =false;
				}
			}
		}
	}
	
	/// <summary>
	/// On success the item regains full colour, its bar is hidden, its flag becomes "1", and the
	/// XML at TotalXmlPath is updated for that name. On failure the bar is hidden, the flag becomes
	/// "0", and the label shows a fixed message again.
	/// </summary>
	public void UpdateCharacterDownloadFinished(bool finished, string name){
		if(finished){
			GameObject[] _cGO = GameObject.FindGameObjectsWithTag("CharacterUIItem");
			foreach(GameObject _g in _cGO){
				if(_g.name.Equals(("CharacterItem"+name))){
					_g.GetComponent<UITexture>().color = new Color(1f,1f,1f,1f);
					
					_g.GetComponentInChildren<UIProgressBar>().gameObject.GetComponent<UISprite>().alpha = 0f;

					_g.GetComponent<CharacterUIItemCtr>()._character._character_exist = "1";
					
					FilesCheckCtr.GetInstance.EditSeriesInfoListWhenFileDownloaded(FilesCheckCtr.TotalXmlPath,name);
				}
			}
		}else{
			GameObject[] _cGO = GameObject.FindGameObjectsWithTag("CharacterUIItem");
			foreach(GameObject _g in _cGO){
				if(_g.name.Equals(("CharacterItem"+name))){
					_g.GetComponentInChildren<UIProgressBar>().gameObject.GetComponent<UISprite>().alpha = 0f;

					_g.GetComponent<CharacterUIItemCtr>()._character._character_exist = "0";
					_g.GetComponentInChildren<UILabel>().text = "请重新下载";
					_g.GetComponentInChildren<UILabel>().enabled = true;
				}
			}
		}
	}
	
	
	public GameObject ModelEditBar;
	
	public GameObject modelEditGrid;
	
	public UIWidget SerieTypeSelectZone;
	public GameObject btn_like,btn_hot,btn_new,yellowLine;
	
	bool isFinishedFromPopUpMCZ;
	
	
	bool isOpenEditBar;
	EventDelegate ed;
	public bool isTweeningEditBar;
	/// <summary>
	/// Tween targets for the edit bar; TweenPosFinished compares the bar's position to these
	/// exactly to tell which tween ended.
	/// </summary>
	Vector3 posIn = new Vector3(-200f,0f,0f), posOut = new Vector3(-800f,0f,0f);

	
	/// <summary>
	/// Toggles the edit bar; the finish delegate is created once and reused. Clicks are ignored
	/// while a tween runs. Opening enables the bar's colliders only after the tween ends, while
	/// closing disables them at once.
	/// </summary>
	public void WhenModelEditBarOnClick(GameObject go){
		
		if(ed == null){
			ed = new EventDelegate(TweenPosFinished);
		}
		
		if(isTweeningEditBar == true)
			return;
		
		isOpenEditBar = !isOpenEditBar;
		
		if(isOpenEditBar){
			TweenPosition _tp = TweenPosition.Begin(modelEditGrid, 0.2f, posIn);
			_tp.AddOnFinished(ed);
			
			isTweeningEditBar = true;
		
			//change the whole color , indicate the edit bar is open
			ModelEditBar.GetComponent<UISprite>().color = ColorCtr.GetInstance._hightLightBtnColor;
		}else{
			TweenPosition _tp = TweenPosition.Begin(modelEditGrid, 0.2f, posOut);
			_tp.AddOnFinished(ed);
			
			isTweeningEditBar = true;
			BtnSwitch(modelEditGrid,false);
			
			
			ModelEditBar.GetComponent<UISprite>().color = ColorCtr.GetInstance._unhightLightBtnColor;
		}
	}
	
	/// <summary>
	/// Clears the tweening flag at either end position and re-enables the buttons only at the open
	/// position.
	/// </summary>
	public void TweenPosFinished(){
		if(modelEditGrid.transform.localPosition == posIn){
			isTweeningEditBar = false;
			
			
			BtnSwitch(modelEditGrid,true);
		
		}else if(modelEditGrid.transform.localPosition == posOut){
			isTweeningEditBar = false;
			
		}
	}
	
	/// <summary>
	/// Turns on or off every collider on the active children of parentObj, which switches their
	/// buttons' input.
	/// </summary>
	void BtnSwitch(GameObject parentObj, bool isOpen){
		
			Collider[] _colliders = parentObj.GetComponentsInChildren<Collider>();
			foreach(Collider _collider in _colliders){
					_collider.enabled = isOpen;
		}

	}
	
	/// <summary>
	/// Clicking the tab that is already active does nothing; any other tab switches the type,
	/// clears the items and rebuilds them from that tab's id list.
	/// </summary>
	public void WhenSerieTypeSelectOnClick(GameObject btn){
		//if different type is working
		
		if((btn == btn_like && CurrentSerieType == SerieType_like)
			||( btn == btn_hot && CurrentSerieType == SerieType_hot)
			||(btn == btn_new && CurrentSerieType == SerieType_new)){
			Debug.Log("same type");
			return;
		}
		SerieTypeChange(btn);
		ClearUISerieList();
		UpdateUISerieList();
		
	}
	
	//current serietype
	public int CurrentSerieType;
	
	/// <summary>
	/// The underline moves to the selected button's position, lowered by half the tab zone's
	/// height; with a zone height of 80 it sits 40 units below the button. A button that is none of
	/// the three changes nothing except computing that position.
	/// </summary>
	void SerieTypeChange(GameObject _selectedBtn){
		
		//change ui and update reset serielist
		
		Vector3 _tempPos = _selectedBtn.transform.localPosition - 
			new Vector3(0f, SerieTypeSelectZone.height/2,0f);
		
		if(_selectedBtn == btn_like){
			CurrentSerieType = SerieType_like;
			
			btn_like.GetComponent<UILabel>().color = ColorCtr.GetInstance._hightLightTextColor;
			btn_hot.GetComponent<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;
			btn_new.GetComponent<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;
			
			TweenPosition.Begin(yellowLine, 0.1f, _tempPos);
		}else if(_selectedBtn == btn_hot){
			
			CurrentSerieType = SerieType_hot;
			
			btn_like.GetComponent<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;
			btn_hot.GetComponent<UILabel>().color = ColorCtr.GetInstance._hightLightTextColor;
			btn_new.GetComponent<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;
			
			
			TweenPosition.Begin(yellowLine, 0.1f, _tempPos);
			
		}else if(_selectedBtn == btn_new){
			CurrentSerieType = SerieType_new;
			
			btn_like.GetComponent<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;
			btn_hot.GetComponent<UILabel>().color = ColorCtr.GetInstance._unhightLightTextColor;
			btn_new.GetComponent<UILabel>().color = ColorCtr.GetInstance._hightLightTextColor;
			
			TweenPosition.Begin(yellowLine, 0.1f, _tempPos);
		}
	}
	
	/// <summary>
	/// Ordered series ids for each tab, created in Start and appended to by GetSerieTypeList.
	/// </summary>
	List<string> seriesList_new ;
	List<string> seriesList_like;
	List<string> seriesList_hot;
	
	
	/// <summary>
	/// Base query address; the order and the escaped token are appended to it.
	/// </summary>
	string getSerieTypeListUrl = "https://www.api-host.example/index.php/Api/Index/get_series_list.html?";
	/// <summary>
	/// Fetches one tab's ordered ids and appends them to the given list.
	/// </summary>
	IEnumerator GetSerieTypeList(string _order, string _token, List<string> _list){
		
		string url = getSerieTypeListUrl + "order="+_order+"&token="+WWW.EscapeURL(_token);
			
		WWW w = new WWW(url);
		yield return w;

		// On a request error the list is left unchanged and nothing is redrawn.
		if (!string.IsNullOrEmpty(w.error))
		{
		    Debug.LogError("_order error:\n" + w.error);
		    yield break;
		} 
		
		// Expects a JSON array of objects, each with a "serie_id"; the array order becomes the
		// display order for that tab.
		SimpleJSON.JSONNode orderNode =  SimpleJSON.JSON.Parse(w.text);
		SimpleJSON.JSONArray orderArray = orderNode.AsArray;
		
		Debug.Log("url = "+getSerieTypeListUrl);
		Debug.Log(_order+"~~~~~~~~");
		for(var i=0;i<orderArray.Count;i++)
		{
			string serie_id = (string)orderArray[i]["serie_id"];
			_list.Add(serie_id);
			
			Debug.Log(i+" : serie "+serie_id);
			
		}
		
		// Because && binds tighter than ||, this redraws only when the response belongs to the tab
		// currently shown.
		if(CurrentSerieType == SerieType_hot &&  _order.Equals("hot") ||
				CurrentSerieType == SerieType_new && _order.Equals("new") ||
					CurrentSerieType == SerieType_like && _order.Equals("like")){
			ClearUISerieList();
			UpdateUISerieList();
		}
		
		
		
	}
	
	
}
