/*
 * Drives a photo-submission screen. PrepareSubmit loads the captured photo from a
 * platform-specific path into a preview texture. It also fetches the contest list for the current
 * series and fills a scrollable grid, and it copies the selected character IDs. Submit stores the
 * token, contest, description and character IDs through ToolScript on Android, then asks
 * ToolScript to upload on every platform. SubmitPicture posts the same fields plus the photo bytes
 * itself and reports the server's reply through iOS alerts. Share toggles keep four booleans in
 * step with their button sprites, and GetSocialShareList turns those booleans into a comma list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class SubmitCtr : MonoBehaviour {

	/// <summary>
	/// Assigned in Start rather than Awake, so GetInstance returns null to any caller that runs
	/// before this component's Start.
	/// </summary>
	private static SubmitCtr _submitctr;
	public static SubmitCtr GetInstance{
		get {
			return _submitctr;
		}
	}

    private List<CContest> contestList;

	public UIButton submitBtn;

	/// <summary>
	/// The contest sent with a submission; GetMatchList sets it to the first contest received,
	/// ClearSubmit resets it to null, and senders fall back to an empty contest id while it is
	/// null.
	/// </summary>
	public CContest currentcontest;

	public UITexture currentTexture;

	public UIInput curreninput;

	public List<string> characters;

	private AsyncOperation async;

	private AndroidJavaClass jc;

	void Start () {

		_submitctr = this;

		// The 4x4 size is only a placeholder; refreshTexture loads the photo into this same
		// texture, and that call replaces its size and pixels.
		submitTexture = new Texture2D (4, 4, TextureFormat.ARGB32, false);

		characters = new List<string>();

		// All four share buttons go to one handler, which tells them apart by GameObject name.
		UIEventListener.Get (wxtimeline.gameObject).onClick = WhenShareBtnOnClick;
		UIEventListener.Get (sinaweibo.gameObject).onClick = WhenShareBtnOnClick;
		UIEventListener.Get (facebook.gameObject).onClick = WhenShareBtnOnClick;
		UIEventListener.Get (qq.gameObject).onClick = WhenShareBtnOnClick;

        qq.gameObject.SetActive(false);


        if (Application.platform == RuntimePlatform.Android)
		{
			jc = new AndroidJavaClass("com.lorbefen.charactercamera.bottommenu.StateData");
		}

    }
	

	/// <summary>
	/// Starts both coroutines in the same frame, so the preview photo and the contest list load
	/// independently and may finish in either order.
	/// </summary>
	public void PrepareSubmit(){
		StartCoroutine (GetMatchList());

        StartCoroutine(refreshTexture());

		// Replaces the list instead of appending to it, so a submission carries only the
		// characters the controller reports at this moment.
		characters = CCharacterController.GetInstance.GetAllCharactersID ();

	}

    
    /// <summary>
    /// Undoes PrepareSubmit: it removes every contest row found by tag and empties the character
    /// list, the selected contest, the preview texture and the description input.
    /// </summary>
    public void ClearSubmit()
    {
        GameObject[] items = GameObject.FindGameObjectsWithTag("ContestUIItem");
        foreach (GameObject item in items)
        {
            if (item != null)
            {
                Destroy(item);
            }
        }

        characters.Clear();
        currentcontest = null;

        currentTexture.mainTexture = null;
        curreninput.value = string.Empty;
    }

    public UIGrid contestGrid;

    public UIScrollView contestScroll;



	/// <summary>
	/// Appended to a platform base directory, so it must keep its leading slash; both
	/// refreshTexture and SubmitPicture build paths from it.
	/// </summary>
	public string _kPicName = "/screenshot.jpg";

	public UIButton wxtimeline;

	public UIButton qq;

	public UIButton facebook;

	public UIButton sinaweibo;

	/// <summary>
	/// Current on/off state of each share toggle, kept in step with the button sprites by the
	/// Set*BtnUI methods and read by GetSocialShareList.
	/// </summary>
	public bool sharewx = false;

	public bool shareqq = false;

	public bool sharefb = false;

	public bool sharewb = false;

	public string weiboPlat = "Weibo";

	public string wechatPlat = "Wechat"; 

	public string fbPlat = "Facebook";

	/// <summary>
	/// One texture reused across refreshes; it is created in Start, so refreshTexture needs Start
	/// to have run first.
	/// </summary>
	Texture2D submitTexture;

	private IEnumerator refreshTexture()
	{


        string photoPath = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            photoPath = "file://" + Application.persistentDataPath + _kPicName;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            photoPath = "file://" + checkModle.imagePath;
        }
        else
        {
            photoPath = "file://" + Application.dataPath + _kPicName;
        }

        Debug.Log("photoPath: " + photoPath);

        WWW www = new WWW(photoPath);


		// On iOS a native progress overlay stays up while the file loads and is removed once the
		// request completes.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			iOSBinding.callHubWithNote(Localization.Get("IOSBinding_Submit_PreparePhoto"));
		}

		yield return www;

		Debug.Log ("Photo has been prepared!");

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			iOSBinding.removeHub ("GetSubmitPhoto", "0");
		}


		yield return www;

		// Loading into the shared texture and then assigning it makes the preview show the newly
		// read photo.
		www.LoadImageIntoTexture (submitTexture);  

		currentTexture.mainTexture = submitTexture;


		www.Dispose();
	}

	/// <summary>
	/// Builds a JSON string array from the characters field by concatenation, e.g. ["a","b"] gives
	/// "[\"a\",\"b\"," and, once the trailing comma is cut, ["a","b"]; an empty list gives "[]".
	/// </summary>
	private string CreatJsonCharacters(){

		string result = "[";

		foreach(string str in characters){

			result = result + "\"" + str + "\",";
		}

		if (result.EndsWith (",")) {
			result = result.Substring (0, result.Length - 1);
		}
		result += "]";

        return result;
	}

	/// <summary>
	/// Same construction as the parameterless version, but over the list passed in rather than the
	/// characters field.
	/// </summary>
	private string CreatJsonCharacters(List<string> c)
	{

		string result = "[";

		foreach (string str in c)
		{

			result = result + "\"" + str + "\",";
		}

		if (result.EndsWith(","))
		{
			result = result.Substring(0, result.Length - 1);
		}
		result += "]";

		return result;
	}

    void Update () {
		

	}

	/// <summary>
	/// Posts the current series id (or "0" when no series item is selected) and turns each contest
	/// in the JSON array reply into a row of contestGrid.
	/// </summary>
	private IEnumerator GetMatchList(){
		yield return new WaitForEndOfFrame();
		WWWForm form = new WWWForm ();

        if (CCharacterController.GetInstance.currentSerieItem != null)
        {
            form.AddField("serieid", CCharacterController.GetInstance.currentSerieItem._serie_id);
        }
        else
        {
            form.AddField("serieid", "0");
        }

		WWW getData = new WWW ("http://www.app.example/index.php/Api/Uploadphoto/get_contests_info.html", form); 


		yield return getData.isDone;
		Debug.Log ("Matchlist has been get!");

		yield return getData;

		if (getData.error != null)
		{
			Debug.Log (getData.error);
			if (Application.platform == RuntimePlatform.Android)
			{
				ToolScript.getInstance.loadSceneDialog (false);
			}

        }else{
			Debug.Log (getData.text);

			// The literal text "null" counts as no contests, so the grid and currentcontest are
			// left untouched.
			if (getData.text != null && !getData.text.Equals ("null")) {

				JSONNode contestNode = JSON.Parse(getData.text);
				JSONArray contestArray = contestNode.AsArray;

				Debug.Log (contestArray.Count);

				for(int i=0 ; i<contestArray.Count ; i++){

					CContest contest = new CContest ();

					string id = (string)contestArray [i] ["contestid"];
					string name = (string)contestArray [i] ["name"];
					string zh_name = (string)contestArray [i] ["zh_name"];
					string en_name = (string)contestArray [i] ["en_name"];

					contest.contest_id = id;

					// Chooses the display name by UI language: English uses en_name,
					// Chinese_Traditional uses zh_name, and every other language uses name.
					if (Localization.language.Equals ("English")) {
						contest.contest_name = en_name;
					} else if (Localization.language.Equals ("Chinese_Traditional")) {
						contest.contest_name = zh_name;
					} else if (Localization.language.Equals ("Chinese_Simplified")) {
						contest.contest_name = name;
					} else {
						contest.contest_name = name;
					}

					Debug.Log (contest.contest_id + ":" + contest.contest_name + "!");

					// Each row comes from the ContestItem prefab in Resources and is parented to
					// the grid at zero offset and unit scale, so the grid's layout decides where
					// it goes.
					GameObject contestItem =
						(GameObject)Instantiate (Resources.Load ("ContestItem"));

					contestItem.transform.parent = contestGrid.gameObject.transform;
					contestItem.transform.localPosition = new Vector3 (0, 0, 0);
					contestItem.transform.localScale = new Vector3 (1, 1, 1);

					contestItem.GetComponentInChildren<UILabel> ().text = contest.contest_name;

					// Raises the grid by one cell height per added row, so with three contests and
					// a cellHeight of 80 the grid ends 240 units higher than it started.
					contestGrid.transform.localPosition = new Vector3 (contestGrid.transform.localPosition.x, contestGrid.transform.localPosition.y + contestGrid.cellHeight, contestGrid.transform.localPosition.z);
					contestGrid.repositionNow = true;

					contestItem.GetComponent<ContestItemCtr> ()._contest = contest;

					// The first contest in the reply is the default selection, and its row is
					// tinted with the highlight color.
					if (i == 0) {
						currentcontest = contest;

						// Tints the second UISprite found in the row's children, so this relies on
						// the prefab's child order.
						contestItem.GetComponentsInChildren<UISprite> () [1].color = 
							ColorCtr.GetInstance._hightLightBtnColor;

						Debug.Log ("currentcontest:" + currentcontest.contest_name);
					}

				}

				// Done once after every row is added, so the scroll view clamps to the grid's
				// final content.
				contestScroll.ResetPosition ();

			}

			// On Android the loading dialog is closed on both the error path and the success path.
			if (Application.platform == RuntimePlatform.Android)
			{
				ToolScript.getInstance.loadSceneDialog (false);
			}			

		}
	}

	/// <summary>
	/// Disabling the collider ignores further clicks on the submit button; this method does not
	/// turn the collider back on.
	/// </summary>
	public void Submit(){
		
		submitBtn.gameObject.GetComponent<BoxCollider> ().enabled = false;

		if (Application.platform == RuntimePlatform.Android)
		{
			// On Android the upload fields are saved before uploadPic is called, and an empty
			// contest id is sent when no contest is selected.
			ToolScript.getInstance.saveRecData (new object[] {
				TestUserInfoCtr.GetInstance.GetUserToken(),
				currentcontest == null ? string.Empty : currentcontest.contest_id,
				curreninput.value,
				CreatJsonCharacters()
			});
		}

		ToolScript.getInstance.uploadPic ();


	}

	/// <summary>
	/// Seconds the upload in SubmitPicture may take; each run resets it to 180 and counts it down
	/// while waiting.
	/// </summary>
	public float timeLimit = 180;

	/// <summary>
	/// Reads the photo bytes from the same platform paths as refreshTexture and posts them with
	/// token, contest, description and character IDs. It waits with a time limit and then reacts to
	/// the server's reply, re-enabling the submit collider on timeout and on each completed path.
	/// </summary>
	IEnumerator SubmitPicture()
	{
		timeLimit = 180;

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iOSBinding.callHubWithProgress(Localization.Get("IOSBinding_Submit_SubmittingPhoto"));
		}

		byte[] bytes;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			bytes = System.IO.File.ReadAllBytes(Application.persistentDataPath + _kPicName);

           

            string checkPath = Application.persistentDataPath + _kPicName;


                System.IO.FileInfo fileInfo = null;
                fileInfo = new System.IO.FileInfo(checkPath);

                
                System.Diagnostics.FileVersionInfo info;
                info = System.Diagnostics.FileVersionInfo.GetVersionInfo(checkPath);

            // Rounds the size up to whole kilobytes, e.g. 1500 bytes is 1.46 KB, which logs as 2
            // KB.
            Debug.Log("文件大小=" + System.Math.Ceiling(fileInfo.Length / 1024.0) + " KB");

        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            bytes = System.IO.File.ReadAllBytes(checkModle.imagePath);
            Debug.Log("lsl_byts::" + bytes.Length);
        }
		else
		{
			bytes = System.IO.File.ReadAllBytes(Application.dataPath + _kPicName);

		}

		WWWForm form = new WWWForm();

		form.AddField ("token", TestUserInfoCtr.GetInstance.GetUserToken());
		form.AddField ("contestid", currentcontest == null ? string.Empty : currentcontest.contest_id);
		form.AddField ("description", curreninput.value);

		Debug.Log (CreatJsonCharacters());

		// Sends the character IDs as one JSON array string in a single form field, not as repeated
		// fields.
		form.AddField ("characterid", CreatJsonCharacters ());

		form.AddBinaryData("photo", bytes);

		WWW submit = new WWW ("https://www.app.example/index.php/Api/Uploadphoto/upload.html", form);


		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iOSBinding.callHubWithProgress(Localization.Get("IOSBinding_Submit_SubmittingPhoto"));
		}


		string progress = string.Empty;

		// Polls once per fixed-update step, pushing the progress to the iOS overlay with two
		// decimals, so 0.5 shows as "0.50".
		while (!submit.isDone){

			Debug.Log ("submit.uploadProgress:" + submit.uploadProgress.ToString ());

			progress = submit.uploadProgress.ToString ("F2");

			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				iOSBinding.callHubUpdateProgress (progress);
			} else if (Application.platform == RuntimePlatform.Android) {
				Debug.Log ("submit.uploadProgress Android:" + submit.uploadProgress.ToString ("G"));
			}

			yield return new WaitForFixedUpdate ();
			timeLimit -= Time.deltaTime;

			// Once the time limit runs out, the request is disposed and the coroutine ends early;
			// on iOS the overlay is removed and an alert is shown, and the button is usable again.
			if (timeLimit < 0){
				Debug.LogError("Request time out....");

				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					iOSBinding.removeHub ("SubmitPhoto", "0");
					iOSBinding.callAlertView (string.Empty, string.Empty);
				}

				submitBtn.gameObject.GetComponent<BoxCollider> ().enabled = true;
				submit.Dispose ();
				yield break;
			}

		}

		Debug.Log ("Photo has been uploaded!");

		yield return submit;

		iOSBinding.removeHub ("SubmitPhoto", "0");
		if (submit.error != null)
		{
			Debug.Log (submit.error);

			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				iOSBinding.removeHub ("SubmitPhoto", "0");

				iOSBinding.callAlertView (string.Empty, string.Empty);
			}

			submitBtn.gameObject.GetComponent<BoxCollider> ().enabled = true;

		}
		else
		{
			if (submit.text != null)
			{
				Debug.Log (submit.text);

				string tag = string.Empty;
				string url = string.Empty;
				string qrurl = string.Empty;
				string shareurl = string.Empty;
				string eventurl = string.Empty;

				// A reply longer than five characters is read as a JSON array of tag, url, qrurl,
				// shareurl and eventurl. A shorter reply such as "-9" is used whole as the tag.
				if (submit.text.Length > 5) {
					JSONNode resultNode = JSON.Parse(submit.text);
					JSONArray resultArray = resultNode.AsArray;


                    // Appending string.Empty turns a null cast result into "", so the tag
                    // comparisons below do not meet null.
                    tag = (string)resultArray[0] + string.Empty;
					url = (string)resultArray[1] + string.Empty;
					qrurl = (string)resultArray[2] + string.Empty;
					shareurl = (string)resultArray[3] + string.Empty;
					eventurl = (string)resultArray[4] + string.Empty;
				}
				else
				{
					tag = submit.text;
				}


				// Tag "1" means success: it stores the "me" bar index, the image URL and the share
				// list in iOS user defaults before showing the success alert; "-9" shows a
				// localized alert, and any other tag shows the failure alert.
				if (tag.Equals("1"))
				{
					Debug.Log ("setIOSUserDefaults");

					iOSBinding.setIOSUserDefaults ("barIndex", "me");

					iOSBinding.setIOSUserDefaults("imgUrl",url + string.Empty);

					iOSBinding.setIOSUserDefaults ("shareList", GetSocialShareList ());

					Debug.Log ("callAlertView");

					iOSBinding.callAlertView ("照片上传成功！", "submit");
                }
				else if (tag.Equals("-9"))
				{
					Debug.Log ("callAlertView");

					iOSBinding.callAlertView (Localization.Get ("IOSBinding_AlreadyHaveThreePhoto"), "submit");

                }else{
					Debug.Log ("callAlertView");

					iOSBinding.callAlertView ("照片上传失败！", "submit");

                }


            }

			// Runs after any non-error reply, including a null body, so the button is only left
			// disabled on paths that never reach here.
			submitBtn.gameObject.GetComponent<BoxCollider> ().enabled = true;
		}

		bytes = null;
	}




	public void loadTheNativScene(){

		StartCoroutine (loadNativeScene ());
	}


	/// <summary>
	/// 载入本地场景
	/// </summary>
	/// <returns>The native scene.</returns>
	private IEnumerator loadNativeScene(){
		// Loads the scene at build index 0 asynchronously; both loadTheNativScene and
		// lslMsg("dismiss") start this.
		async = UnityEngine.Application.LoadLevelAsync (0);

		yield return async;
	}

	/// <summary>
	/// 第三方登录状态  最外面的按钮
	/// </summary>
	/// <param name="state">State.</param>
	public void SetShareBtns(string state){
		// Four layout states are handled. "WxAndQQ" spaces four buttons 110 apart from x = -165,
		// "Wx" or "QQ" show three buttons at -110, 0 and 110, and "None" shows two at -55 and 55,
		// all at y = -349. Any other string changes nothing.
		if (state.Equals ("WxAndQQ")) {
			wxtimeline.gameObject.GetComponent<UISprite> ().enabled = true;
			qq.gameObject.GetComponent<UISprite>().enabled = true;

			wxtimeline.gameObject.transform.localPosition = new Vector3 (-165, -349, 0);
			qq.gameObject.transform.localPosition = new Vector3 (-55, -349, 0);
			sinaweibo.gameObject.transform.localPosition = new Vector3 (55, -349, 0);
			facebook.gameObject.transform.localPosition = new Vector3 (165, -349, 0);
		} else if (state.Equals ("Wx")) {
			wxtimeline.gameObject.GetComponent<UISprite> ().enabled = true;
			qq.gameObject.GetComponent<UISprite>().enabled = false;

			wxtimeline.gameObject.transform.localPosition = new Vector3 (-110, -349, 0);
			sinaweibo.gameObject.transform.localPosition = new Vector3 (0, -349, 0);
			facebook.gameObject.transform.localPosition = new Vector3 (110, -349, 0);
		} else if (state.Equals ("QQ")) {
			wxtimeline.gameObject.GetComponent<UISprite> ().enabled = false;
			qq.gameObject.GetComponent<UISprite>().enabled = true;

			qq.gameObject.transform.localPosition = new Vector3 (-110, -349, 0);
			sinaweibo.gameObject.transform.localPosition = new Vector3 (0, -349, 0);
			facebook.gameObject.transform.localPosition = new Vector3 (110, -349, 0);
		} else if (state.Equals ("None")) {
			wxtimeline.gameObject.GetComponent<UISprite> ().enabled = false;
			qq.gameObject.GetComponent<UISprite>().enabled = false;

			sinaweibo.gameObject.transform.localPosition = new Vector3 (-55, -349, 0);
			facebook.gameObject.transform.localPosition = new Vector3 (55, -349, 0);
		}


	}

	/// <summary>
	/// 分享微信按钮状态
	/// </summary>
	/// <param name="state">State.</param>
	public void SetWechatBtnUI(string state){
		// Only the exact string "Yes" turns sharing on; any other value, including a different
		// case, shows the off sprite and clears the flag.
		if (state.Equals ("Yes")) {
			wxtimeline.normalSprite = "wechat";
			sharewx = true;
		} else {
			wxtimeline.normalSprite = "unwechat";
			sharewx = false;
		}


	}

	/// <summary>
	/// 分享QQ按钮状态
	/// </summary>
	/// <param name="state">State.</param>
	public void SetQQBtnUI(string state){
		if (state.Equals ("Yes")) {
			qq.normalSprite = "QQ";
			shareqq = true;
		}else{
			qq.normalSprite = "unQQ";
			shareqq = false;
		}


	}

	/// <summary>
	/// 分享微博按钮状态
	/// </summary>
	/// <param name="state">State.</param>
	public void SetWeiboBtnUI(string state){
		if (state.Equals ("Yes")) {
			sinaweibo.normalSprite = "weibo";
			sharewb = true;
		}else{
			sinaweibo.normalSprite = "unweibo";
			sharewb = false;
		}


	}
	/// <summary>
	/// 分享facebook按钮状态
	/// </summary>
	/// <param name="state">State.</param>
	public void SetFacebookBtnUI(string state){
		if (state.Equals ("Yes")) {
			facebook.normalSprite = "facebook";
			sharefb = true;
		}else{
			facebook.normalSprite = "unfacebook";
			sharefb = false;
		}


	}

	/// <summary>
	/// Toggles the clicked share button by its GameObject name. On Android the WeChat, Weibo and
	/// Facebook toggles also add or remove the matching platform through ToolScript, using the
	/// wechatPlat, weiboPlat and fbPlat strings.
	/// </summary>
	public void WhenShareBtnOnClick(GameObject obj){

		if (Application.platform == RuntimePlatform.Android) {
			if (obj.name.Equals ("ShareWechat")) {
				if (sharewx) {
					SetWechatBtnUI ("No");

					Debug.Log ("wechat 1");

					ToolScript.getInstance.delPlat (wechatPlat);

				}else{
					SetWechatBtnUI ("Yes");

					ToolScript.getInstance.addPlat (wechatPlat);

					Debug.Log ("wechat 2");
				}
			} else if (obj.name.Equals ("ShareQQ")) {
				if (shareqq) {
					SetQQBtnUI ("No");

					Debug.Log ("QQ 1");
				} else {
					Debug.Log ("QQ 2");
				}
			}else if (obj.name.Equals ("ShareWeibo")) {
				if (sharewb) {
					SetWeiboBtnUI ("No");

					ToolScript.getInstance.delPlat (weiboPlat);

				}else{
					SetWeiboBtnUI ("Yes");

					ToolScript.getInstance.addPlat (weiboPlat);

				}
			}else if (obj.name.Equals ("ShareFacebook")) {
				if (sharefb) {
					SetFacebookBtnUI ("No");

					ToolScript.getInstance.delPlat (fbPlat);

				}else{
					SetFacebookBtnUI ("Yes");

					ToolScript.getInstance.addPlat (fbPlat);

				}
			}


		} else {
			if (obj.name.Equals ("ShareWechat")) {
				if (sharewx) {
					SetWechatBtnUI ("No");

					Debug.Log ("wechat 1");

				}else{
					SetWechatBtnUI ("Yes");

					Debug.Log ("wechat 2");
				}
			} else if (obj.name.Equals ("ShareQQ")) {
				if (shareqq) {
					SetQQBtnUI ("No");

					Debug.Log ("QQ 1");
				} else {
					SetQQBtnUI ("Yes");

					Debug.Log ("QQ 2");
				}
			}else if (obj.name.Equals ("ShareWeibo")) {
				if (sharewb) {
					SetWeiboBtnUI ("No");

				}
			}else if (obj.name.Equals ("ShareFacebook")) {
				if (sharefb) {
					SetFacebookBtnUI ("No");

				}
			}
		}
		

	}

	/// <summary>
	/// Appends a code for each enabled toggle in a fixed order (Wb, Fb, Wx, QQ), each followed by a
	/// comma; with Weibo and WeChat on the result is "Wb,Wx,", and with none on it is empty.
	/// </summary>
	public string GetSocialShareList(){
		string result = string.Empty;

		if (sharewb) {
			result += "Wb,";
		}
		if (sharefb) {
			result += "Fb,";
		}
		if (sharewx) {
			result += "Wx,";
		}
		if (shareqq) {
			result += "QQ,";
		}

		return result;

	}







	/// <summary>
	/// Only the message "dismiss" has an effect; it returns to the scene at build index 0.
	/// </summary>
	public void lslMsg(string str){
		
		if (str.Equals ("dismiss")) {

			StartCoroutine (loadNativeScene ());

		}

	}

}
