using UnityEngine;
using System.Collections;
using System.Text;

// Puts a picture from a URL where it is wanted once it has arrived: from the local copy when there is one, else from
// the net, keeping a local copy (persistentDataPath/imagecache).
public class AsyncGetImage : MonoBehaviour
{
	public struct Struct_WaterMark
	{
		public string serieID;
		public Texture2D waterMarkImage;
	}

	public delegate void ImageFunction(Texture2D _image);

	public void SetAsyncImage(string _url, UITexture _target)
	{
		StartCoroutine(GetImage(_url, delegate(Texture2D _image) {
			if (_target == null)
				return;
			// A list clears and hides its picture while the next one loads (SerieUIItemCtr.OnClick): show it again.
			_target.mainTexture = _image;
			_target.alpha = 1f;
		}));
	}

	// The series' watermark: the receiver gets LoadImageComplete with the picture filled in.
	public void SetAsyncImage(string _url, GameObject _receiver, Struct_WaterMark _data)
	{
		StartCoroutine(GetImage(_url, delegate(Texture2D _image) {
			_data.waterMarkImage = _image;
			if (_receiver != null)
				_receiver.SendMessage("LoadImageComplete", _data);
		}));
	}

	IEnumerator GetImage(string _url, ImageFunction _done)
	{
		if (string.IsNullOrEmpty(_url))
			yield break;
		byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(_url));
		string localPath = Application.persistentDataPath + "/imagecache/" + System.BitConverter.ToString(hash).Replace("-", string.Empty);
		byte[] data = CFileFunctions.ReadFile(localPath);
		Texture2D image = new Texture2D(2, 2);
		if (data == null || !image.LoadImage(data))
		{
			WWW w = new WWW(_url);
			yield return w;
			if (!string.IsNullOrEmpty(w.error) || !image.LoadImage(w.bytes))
			{
				Debug.LogError("AsyncGetImage " + _url + ": " + (string.IsNullOrEmpty(w.error) ? "not an image" : w.error));
				yield break;
			}
			CFileFunctions.CreateFile(localPath, w.bytes);
		}
		_done(image);
	}
}
