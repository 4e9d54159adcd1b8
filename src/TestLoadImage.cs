/*
 * Switches between scenes 0 and 1 with a GUI button. In a scene reached with IsScene0 false, it
 * keeps downloading an image into a texture drawn at the top left.
 */
using UnityEngine;
using System.Collections;

public class TestLoadImage : MonoBehaviour
{
	Texture2D tex;

	string url="http://images.earthcam.com/ec_metros/ourcams/fridays.jpg";

    /// <summary>
    /// Static, so it survives LoadLevel and tells the next scene's Start which scene it is in.
    /// </summary>
    static bool IsScene0 = true;
	// Use this for initialization
	void Start ()
	{
        if (!IsScene0)
        {
            StartCoroutine(Init());
        }
    }

	IEnumerator Init()
	{
		tex = new Texture2D (4, 4, TextureFormat.DXT1, false);

		while (true) {
			WWW www=new WWW(url);
			yield return www;
			www.LoadImageIntoTexture(tex);
			www.Dispose();
		}
	}

	void OnGUI()
	{
		GUI.DrawTexture (new Rect (0, 0, 500, 500), tex);

        if (GUILayout.Button("load scene1"))
        {
            if (IsScene0)
            {
                Application.LoadLevel(1);
            }
            else
            {
                Application.LoadLevel(0);
            }
            IsScene0 = !IsScene0;
        }
	}
}
