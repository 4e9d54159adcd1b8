/*
 * Exposes native functions compiled into the iOS app to C#. Each one has a private extern and a
 * public static wrapper that forwards its arguments unchanged. The "__Internal" library name binds
 * to symbols linked into the player binary itself, so they exist only in the iOS build. Each
 * wrapper first checks that the app is running as an iPhone player and otherwise returns without
 * doing anything, so callers may use them on any platform. No wrapper returns a value, and numbers
 * such as progress, delays and times cross the boundary as strings.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class iOSBinding
{
	//主页封面点击CountUI相关
	[DllImport ("__Internal")]
	private static extern void _countSerieChoosed (string _serieid);

	public static void countSerieChoosed (string serieid)
	{

		// Without this check, calling the extern in the editor or on another platform fails with
		// an entry-point-not-found exception, because the symbol does not exist there.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_countSerieChoosed (serieid);
		}

	}

	[DllImport ("__Internal")]
	private static extern void _countCharacterChoosed (string _characterid);

	public static void countCharacterChoosed (string characterid)
	{
		
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_countCharacterChoosed (characterid);
		}
		
	}

	//iCloud同步相关

	[DllImport ("__Internal")]
	private static extern void _uploadFinishedInNative ();

	/// <summary>
	/// Passes nothing and gets nothing back; it is a plain signal to the native side.
	/// </summary>
	public static void uploadFinishedInNative ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_uploadFinishedInNative ();
		}
	}

	[DllImport ("__Internal")]
	private static extern void _forbiddeniCloud (string _path);

	public static void forbiddeniCloud (string path)
	{
		// The path is forwarded as given, with no check here that it exists.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_forbiddeniCloud (path);
		}
	}

	/**
	 * 完整版和迷你版相关
	 * **/
	[DllImport ("__Internal")]
	private static extern void _callSerieWebView (string _url);

	public static void callSerieWebView (string url)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callSerieWebView (url);
		}
	}

	//iOS原生提示框
	[DllImport ("__Internal")]
	private static extern void _callAlertView (string _note ,string _type);

	/// <summary>
	/// Both strings cross in this order, note then type, matching the extern's parameters, and a
	/// swap at a call site would not be caught.
	/// </summary>
	public static void callAlertView (string note ,string type)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callAlertView (note , type);
		}
	}

	/**
	 * 主页弹出提示框
	 * **/
	[DllImport ("__Internal")]
	private static extern void _callHomePageAlertView (string _note);

	public static void callHomePageAlertView (string note)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callHomePageAlertView (note);
		}
	}

	/**
	 * iOS原生画面全部
	 * **/
	[DllImport ("__Internal")]
	private static extern void _callNative ();

	public static void callNative ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callNative ();
		}
	}

	[DllImport ("__Internal")]
	private static extern void _dismissiOSNative ();

	public static void dismissiOSNative ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {

			_dismissiOSNative ();
		}
	}

	/**
	 * 进行截图并存储的专辑是iCreativity，存储前打开截图选择专辑
	 * **/

	[DllImport ("__Internal")]
	private static extern void _callAlbum ();

	public static void callAlbum ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callAlbum ();
		}
	}
	/**
	 * 直接保存
	 * **/
	[DllImport ("__Internal")]
	private static extern void _callSavePhotoToAlbum (string _photoName, string _albumName);

	/// <summary>
	/// Nothing comes back to C#, so a caller cannot learn here whether the save succeeded.
	/// </summary>
	public static void callSavePhotoToAlbum (string photoName, string albumName)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callSavePhotoToAlbum (photoName, albumName);
		}
	}

	/**
	 * ************loading界面
	 * 带有Indicator的
	 * ***********/
	[DllImport ("__Internal")]
	private static extern void _callHubWithProgress (string _note);

	public static void callHubWithProgress (string note)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callHubWithProgress (note);
		}
	}

	/**
	 * 不带有Indicator的
	 * ***********/
	[DllImport ("__Internal")]
	private static extern void _callHubWithNote (string _note);

	public static void callHubWithNote (string note)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callHubWithNote (note);
		}
	}

	/**
	 * 带Indicator的进度更新
	 * **/
	[DllImport ("__Internal")]
	private static extern void _callHubUpdateProgress (string _progress);

	/// <summary>
	/// Progress is a string, so the caller chooses its text format, and no number conversion
	/// happens in C#.
	/// </summary>
	public static void callHubUpdateProgress (string progress)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callHubUpdateProgress (progress);
		}
	}

	/**
	 * 修改loading界面的文字说明
	 * **/
	[DllImport ("__Internal")]
	private static extern void _callHubUpdateNote (string _note);

	public static void callHubUpdateNote (string note)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callHubUpdateNote (note);
		}
	}

	[DllImport ("__Internal")]
	private static extern void _callHubWithStateChange (string _note, string _type, string _time);

	/// <summary>
	/// All three arguments, including time, are strings passed straight through.
	/// </summary>
	public static void callHubWithStateChange (string note, string type, string time)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_callHubWithStateChange (note, type, time);
		}
	}

	/**
	 * 消除loading界面
	 * **/
	[DllImport ("__Internal")]
	private static extern void _removeHub (string _type, string _delay);

	public static void removeHub (string type, string delay)
	{
		// The delay is also a string, passed through along with type, and no timing happens on the
		// C# side.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_removeHub (type, delay);
		}
	}

	[DllImport ("__Internal")]
	private static extern void _setIOSUserDefaults (string _key, string _value);

	public static void setIOSUserDefaults (string key, string value)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// Key and value are both strings, so values of other types must be converted by the
			// caller.
			_setIOSUserDefaults (key, value);
		}
	}

	/*
	 * *********闪光灯
	 */
	[DllImport ("__Internal")]
	private static extern void _callFlash (string _state);

	public static void callFlash (string state)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// The state string is passed unchanged, with no check of its value here.
			_callFlash (state);
		}
	}

	/*
	 * ******** 社交按钮右侧
	 */
	[DllImport ("__Internal")]
	private static extern void _setSubmitSocialBtns ();

	public static void setSubmitSocialBtns ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_setSubmitSocialBtns ();
		}
	}

	/**
	 * *******打开作者主页 type 1/2/3
	 * ***/
	[DllImport ("__Internal")]
	private static extern void _callSubmitAuthor (string _type);

	public static void callSubmitAuthor (string type)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// The type string is not validated before it crosses to native code.
			_callSubmitAuthor (type);
		}
	}





}
