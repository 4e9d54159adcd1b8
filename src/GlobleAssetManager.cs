/*
 * Collects platform-dependent asset locations: remote base URLs and local storage roots chosen by
 * Application.platform, plus helpers that append series, role or character ids to them. The OS X
 * editor, iOS and Android each have their own branch. Any other platform gets an empty string, so
 * paths built from it come out relative. AssetInfo groups the URLs, version, id and bundle name
 * for one downloadable asset.
 */
using UnityEngine;

public class GlobleAssetManager : MonoBehaviour {

	public const string platForm_os = "os";
	public const string platFrom_ios = "ios";
	public const string platFrom_android = "android";
	
	public static string GetAssetUrlPath
	{
		get{
			if(Application.platform == RuntimePlatform.OSXEditor)
			{
				// 编辑器
				return "http://assets.example/characterCamera/"+platForm_os+"/";
			}else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// ios
				return "http://assets.example/characterCamera/"+platFrom_ios+"/";
			}else if(Application.platform == RuntimePlatform.Android)
			{
				// android
				return "http://assets.example/characterCamera/"+platFrom_android+"/";
			}else{
				return string.Empty;
			}
		}
		
	}
	
	
	/// <summary>
	/// In the editor, files live in the project's StreamingAssets folder; on devices they go under
	/// persistentDataPath, which is writable at runtime.
	/// </summary>
	public static string GetCharacterRootPath
	{
		get{
			if(Application.platform == RuntimePlatform.OSXEditor)
			{
				// 编辑器
				return Application.dataPath + "/StreamingAssets/CharacterCamera/";
			}else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// ios
				return Application.persistentDataPath + "/CharacterCamera/";
			}else if(Application.platform == RuntimePlatform.Android)
			{
				// android
				return Application.persistentDataPath + "/CharacterCamera/";
			}else{
				return string.Empty;
			}
		}
		
	}
	/// <summary>
	/// For example, on a device the id s3c12 gives persistentDataPath + /CharacterCamera/s3c12/.
	/// </summary>
	public static string GetCharacterAssetSavePath(string _id)
	{
		return GetCharacterRootPath + _id + "/";
	}
	
	/// <summary>
	/// Builds base URL, platform, series and role segments with a trailing slash; unlike
	/// GetAssetUrlPath, it takes the platform segment from the caller.
	/// </summary>
	public static string GetServerPath(string platForm,string series_id,string role_id)
	{
		return "http://assets.example/characterCamera/"+platForm+"/"+series_id+"/"+role_id+"/";
	}
	
	
	/// <summary>
	/// For example, series 3 and character 12 give s3c12.
	/// </summary>
	public static string GetIDName(string _seriesId,string _characterId)
	{
		return "s" + _seriesId + "c" + _characterId;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public struct AssetInfo
	{
		public string xmlURL;
		public string assetBundleURL;
		public string version;
		
		public string id;
		
		public string assetBundleName;
		
	}

}
