/*
 * Singleton set in Awake that holds the user token, region and series-list settings. Each setter
 * writes its value to PlayerPrefs, and SetUserToken and SetSeriesListVersion also copy it to iOS
 * user defaults on iOS. The region, MD5 and version getters reload from PlayerPrefs with fixed
 * defaults.
 */
using UnityEngine;

public class TestUserInfoCtr : MonoBehaviour {

	private static TestUserInfoCtr _testUserInfoCtr; 
	public static TestUserInfoCtr GetInstance{
		get {
			return _testUserInfoCtr;
		}
	}

	public string _userToken;

	public string _seriesListMD5;

	public string _seriesListVersion;

	public string _userRegion;

	public string[] _userRegionList;

	void Awake () {
		_testUserInfoCtr = this;
	}

	void Update () {}

	public void SetUserInfor(string token,string region,string version){

		SetUserToken (token);

		SetUserRegion (region);

		SetSeriesListVersion (version);

	}

	public string GetUserToken(){

		// The returned token always comes from MainUICtr.android_token, not from the value
		// SetUserToken saved to PlayerPrefs.
		_userToken = MainUICtr.android_token;

		return _userToken;
	}

	public void GetUserRegion(){

		_userRegion = PlayerPrefs.GetString ("user_region", "1,86,852");

		// With the default "1,86,852" the list holds three entries: "1", "86" and "852".
		_userRegionList = _userRegion.Split (new char[] { ',' });

	}

	public void GetSeriesListMD5(){

		_seriesListMD5 = PlayerPrefs.GetString ("series_list_md5", "0");
	}

	public string GetSeriesListVersion(){

		_seriesListVersion = PlayerPrefs.GetString ("series_list_version", "series_info_list_u0_v1.0.0.01");

		return _seriesListVersion;

	}

	public void SetUserToken(string token){

		Debug.Log ("SetUserToken:" + token);

			PlayerPrefs.SetString ("user_token", token);

			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				iOSBinding.setIOSUserDefaults ("token", token);
			}
			_userToken = token;

		// Reads the token back from PlayerPrefs to log it, with "0" shown if nothing was stored.
		Debug.Log ("SetUserToken:" + PlayerPrefs.GetString ("user_token","0"));

	}

	public void SetSeriesListMD5(string md5){

		PlayerPrefs.SetString ("series_list_md5", md5);

		_seriesListMD5 = md5;
	}

	public void SetSeriesListVersion(string version){

		PlayerPrefs.SetString ("series_list_version", version);

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			iOSBinding.setIOSUserDefaults ("version", version);
		}

		_seriesListVersion = version;

	}

	public void SetUserRegion(string region){

		PlayerPrefs.SetString ("user_region", region);

		_userRegion = region;

		_userRegionList = region.Split (new char[]{ ',' });

	}

}
