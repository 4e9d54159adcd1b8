/*
 * Holds the language names the program passes to Localization.language and sets that language
 * through two methods. On startup outside iPhone and Android builds, Chinese_Simplified is
 * selected.
 */
using UnityEngine;

public class LanguageController : MonoBehaviour
{
	public const string Language_English = "English";
	public const string Language_Chinese_Traditional = "Chinese_Traditional";
	public const string Language_Chinese_Simplified = "Chinese_Simplified";

	public static void ChangeLanguage(string _language)
	{
		Localization.language = _language;
		
		Debug.Log("change current language = " + _language);
	}
	
	/// <summary>
	/// GetCurrentLanguage sets Localization.language exactly as ChangeLanguage does and returns
	/// nothing.
	/// </summary>
	public void GetCurrentLanguage(string _language)
	{
		Localization.language = _language;
		
		Debug.Log("get current language = " + _language);
	}

	// Use this for initialization
	void Awake()
	{
		//非移动平台  默认使用简体中文
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
		{
			ChangeLanguage(LanguageController.Language_Chinese_Simplified);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
