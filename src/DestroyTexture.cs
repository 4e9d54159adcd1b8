/*
 * Clears its renderer's texture on disable, then unloads unreferenced assets.
 */
using UnityEngine;

public class DestroyTexture : MonoBehaviour {
	
	void OnDisable()
    {
		Renderer r = gameObject.GetComponent<Renderer>();
		if(r.material.mainTexture != null)
		{
			r.material.mainTexture = null;
			Resources.UnloadUnusedAssets();
		}
    }
}
