using UnityEngine;
using System.Collections;

public class BundleLoader : MonoBehaviour
{
	public string url;
	public static readonly string PathURL =
		#if UNITY_ANDROID
		"jar:file://" + Application.dataPath + "!/assets/";
		#elif UNITY_IPHONE
		"file://" + Application.dataPath + "/Raw/";
		#elif UNITY_STANDALONE_WIN || UNITY_EDITOR
		"file://" + System.IO.Path.Combine (Application.dataPath, "StreamingAssets") + "/";
		#else
		string.Empty;
		#endif
	public int version = 0;

	public Object obj0;

	private string BundleURL;
	private string AssetName;

	/// <summary>
	/// 协成示例
	/// </summary>
	/// <returns>The bundle.</returns>
	public IEnumerator LoadBundle () {

		using (WWW www = WWW.LoadFromCacheOrDownload (url, version)) {
			yield return www;

			AssetBundle bundle = www.assetBundle;
			AssetBundleRequest abr = www.assetBundle.LoadAssetAsync("patrick");

			GameObject gobj = Instantiate(abr.asset) as GameObject;

			Debug.Log("gobj: " + abr.asset.name);

			bundle.Unload(false);
		}
	}

	void Start ()
	{
		url = PathURL + "ALL.assetbundle"; 
		version = 0;
		BundleURL = PathURL + "patrick"; //Cube was archived with a different filename

		AssetName = "Cube.prefab"; //This is the name of the asset within the assetbundle that coresponds        //to the main game object.

		StartCoroutine(DownloadAndCache ());
	}

	//只把第一个主资源功当前场景实例化
	IEnumerator LoadMainCacheGameObject (string path)
	{
		WWW bundle = WWW.LoadFromCacheOrDownload(path, 1);
		yield return bundle;
		
		yield return Instantiate(bundle.assetBundle.mainAsset);
		
		bundle.assetBundle.Unload(false);	
		bundle.Dispose();
	}


	IEnumerator LoadALLGameObject (string path)
	{
		WWW www = WWW.LoadFromCacheOrDownload(path, 1);
		yield return www;

		AssetBundle bundle = www.assetBundle;
		AssetBundleRequest request = bundle.LoadAllAssetsAsync(typeof(GameObject));
		
		yield return request;

		foreach (Object asset in request.allAssets)
		{
			obj0 = Instantiate(asset);
			Debug.Log(asset.name);
		}

		bundle.Unload(false);		
		www.Dispose();
	}

	IEnumerator DownloadAndCache ()
	{  
		// Wait for the Caching system to be ready 
		while (!Caching.ready)
			yield return null;
		
		// Load the AssetBundle file from Cache if it exists with the same version or download and store it in the cache
		using (WWW www = WWW.LoadFromCacheOrDownload (BundleURL, version))//自动生成AssetBundleCreate！！！
		{
			yield return www;
			if (www.error != null)
			{
				Debug.LogError("WWW download had an error:" + www.error);
				yield break;
			}

			AssetBundle bundle = www.assetBundle;

			string[] names = bundle.GetAllAssetNames();
			foreach(string name in names)
			{
				Debug.Log(name);
			}

			if (AssetName == string.Empty) 	
            {  // Load the first asset                                         
				obj0 = Instantiate (bundle.mainAsset); 
			}	
			else {

				//start load sync
				obj0 = Instantiate(bundle.LoadAsset(AssetName));

				Debug.Log("here");
				//end load sync
			}  
			bundle.Unload(false);
		}
	}

}
