/*
 * Plays a numbered image sequence from Resources as a flipbook on either this object's renderer
 * material or its UITexture. Start caches that target and the frame interval.
 * StartDefaultSettingAnimation or either ChangeImageArray overload arms playback. Update then
 * waits out delayTime and calls LoadImageArrays once per interval; that call steps imageIndex by
 * the mode's rules and loads the next texture. Each load first detaches the previous texture and
 * calls Resources.UnloadUnusedAssets. When a pass ends, PlayOver sends PlayOverMessage to
 * messageToSend, and EndToClear stops playback and blanks the display.
 */
using UnityEngine;

public class PlayImages : MonoBehaviour {

	public enum ImageArrayPlayMode
	{
		once, pingpang, loop, reverse
	}
	public enum ImageArrayShowMode
	{
		plane, uitexture
	}
	public struct ImageArrayInfo
	{
		public string path;
		public string fileName;
		public int beginIndex;
		public int endIndex;
	}
	

	public GameObject messageToSend;

	public ImageArrayPlayMode playMode = ImageArrayPlayMode.loop;
	/// <summary>
	/// Zero-pads the frame number: with "000", frame 5 loads "imagesShrek/" + "SRK." + "005", and
	/// frame 191 loads "imagesShrek/SRK.191".
	/// </summary>
	public string ToStringFormat = "000";
	public string pathName = "imagesShrek/";
	public string fileName = "SRK.";
	public int beginIndex = 191;
	public int endIndex = 311;
	public int framesPreSecond = 30;
	public float delayTime = 0;

	/// <summary>
	/// timeAcclumulate serves both phases of Update: it counts toward delayTime until hasDelayed is
	/// set, then toward each frame interval.
	/// </summary>
	public bool hasDelayed = false;
	public float timeAcclumulate = 0;

	public ImageArrayShowMode playOn = ImageArrayShowMode.uitexture;

	private float secondsPerFrame = 0.033333335f;
	private bool IsStartPlay = false;
	/// <summary>
	/// Step direction, +1 or -1. Only pingpong flips it, and every start method resets it to +1.
	/// </summary>
	private int playorder = 1;

	private Texture2D frameTex;
	private Material thisPlaneMtr;
	private UITexture thisUItexture;
	private int imageIndex;

	// Use this for initialization
	void Start () {

		if (playOn == ImageArrayShowMode.plane) 
		{
			// Renderer.material gives this renderer its own material instance, so frames do not
			// change other objects sharing it. Only the component matching playOn is cached, and
			// the other stays null.
			thisPlaneMtr = gameObject.GetComponent<Renderer>().material;
		}
		else if (playOn == ImageArrayShowMode.uitexture)
		{
			thisUItexture = gameObject.GetComponent<UITexture>();
		}

		// 30 gives about 0.0333 s per frame. A framesPreSecond of 0 gives infinity, so Update
		// never advances a frame.
		secondsPerFrame = 1.0f / (float)framesPreSecond;

		if (messageToSend == null)
		{
			// Defaults the PlayOver target to this object, whose empty PlayOverMessage receives
			// the call.
			messageToSend = gameObject;
		}
	}

	public void StartDefaultSettingAnimation()
	{
		timeAcclumulate = 0;
		IsStartPlay = true;
		playorder = 1;
		// The first Update step adds before loading, so beginIndex itself is never shown; the
		// first frame drawn is beginIndex + 1 (endIndex - 1 in reverse, which counts down).
		imageIndex = playMode == ImageArrayPlayMode.reverse ? endIndex : beginIndex;
		hasDelayed = false;
	}
	
	/// <summary>
	/// Shows frame _num immediately without touching playback state. A missing resource leaves the
	/// target blank, because LoadImages then returns null.
	/// </summary>
	public void SetFrame(int _num)
	{
		// Detaching first means the display no longer references the previous frame while
		// UnloadUnusedAssets runs.
		if(frameTex != null)
		{
			if (playOn == ImageArrayShowMode.plane) 
			{
				thisPlaneMtr.mainTexture = null;
			}
			else if (playOn == ImageArrayShowMode.uitexture)
			{
				thisUItexture.mainTexture = null;
			}
			Resources.UnloadUnusedAssets();
		}
		
		frameTex = LoadImages(pathName + fileName + _num.ToString(ToStringFormat));
		
		if (playOn == ImageArrayShowMode.plane) 
		{
			thisPlaneMtr.mainTexture = frameTex;
		}
		else if (playOn == ImageArrayShowMode.uitexture)
		{
			thisUItexture.mainTexture = frameTex;
		}
	}
	
	/// <summary>
	/// Stops playback and blanks whichever target was cached; the Unity object checks skip the one
	/// that was never set. imageIndex returns to beginIndex even in reverse mode, and the start
	/// methods set it again for their mode.
	/// </summary>
	public void EndToClear()
	{
		timeAcclumulate = 0;
		IsStartPlay = false;
		hasDelayed = false;
		playorder = 1;
		imageIndex = beginIndex;
		frameTex = null;
		
		if (thisUItexture)
		{
			thisUItexture.mainTexture = null;
		}
		
		if (thisPlaneMtr)
		{
			thisPlaneMtr.mainTexture = null;
		}
	}
	
	/// <summary>
	/// Swaps in a new sequence and restarts from the delay phase. Reverse starts at endIndex
	/// because PlayReverse decrements before loading. frameTex is untouched, so the old frame stays
	/// visible until the first new step.
	/// </summary>
	public void ChangeImageArray(string _pathName, string _fileName, int _beginIndex, int _endIndex, ImageArrayPlayMode _mode)
	{
		pathName = _pathName;
		fileName = _fileName;
		beginIndex = _beginIndex;
		imageIndex = _beginIndex;
		endIndex = _endIndex;
		playMode = _mode;

		timeAcclumulate = 0;
		IsStartPlay = true;
		hasDelayed = false;

		playorder = 1;
		if (playMode == ImageArrayPlayMode.reverse)
		{
			imageIndex = endIndex;
		}
	}
	
	/// <summary>
	/// Same as the other overload, taking path, name and range from an ImageArrayInfo.
	/// </summary>
	public void ChangeImageArray(ImageArrayInfo _info, ImageArrayPlayMode _mode)
	{
		pathName = _info.path;
		fileName = _info.fileName;
		beginIndex = _info.beginIndex;
		imageIndex = _info.beginIndex;
		endIndex = _info.endIndex;
		playMode = _mode;
		
		timeAcclumulate = 0;
		IsStartPlay = true;
		hasDelayed = false;
		
		playorder = 1;
		if (playMode == ImageArrayPlayMode.reverse)
		{
			imageIndex = endIndex;
			Debug.Log("imageIndex = endIndex: " + imageIndex);
		}

	}

	/// <summary>
	/// Called by Update once per frame interval; each mode method advances exactly one step.
	/// </summary>
	void LoadImageArrays()
	{
		if (playMode == ImageArrayPlayMode.once)
		{
			PlayOnce();
		}
		else if (playMode == ImageArrayPlayMode.loop)
		{
			PlayLoop();
		}
		else if (playMode == ImageArrayPlayMode.pingpang)
		{
			PlayPingpong();
		}
		else if (playMode == ImageArrayPlayMode.reverse)
		{
			PlayReverse();
		}
	}

	/// <summary>
	/// With beginIndex 191 and endIndex 311, frames 192 to 311 load. The step reaching 312 loads
	/// nothing, resets to 191 and reports. The next step loads 192, so 311 stays up for two
	/// intervals.
	/// </summary>
	void PlayLoop()
	{
		imageIndex += 1 * playorder;
		if (imageIndex <= endIndex)
		{
			if(frameTex != null)
			{
				if (playOn == ImageArrayShowMode.plane) 
				{
					thisPlaneMtr.mainTexture = null;
				}
				else if (playOn == ImageArrayShowMode.uitexture)
				{
					thisUItexture.mainTexture = null;
				}
				Resources.UnloadUnusedAssets();
			}
		
			frameTex = LoadImages(pathName + fileName + imageIndex.ToString(ToStringFormat));
		
			if (playOn == ImageArrayShowMode.plane) 
			{
				thisPlaneMtr.mainTexture = frameTex;
			}
			else if (playOn == ImageArrayShowMode.uitexture)
			{
				thisUItexture.mainTexture = frameTex;
			}
		}
		else
		{
			// IsStartPlay stays true, so looping continues after PlayOver.
			imageIndex = beginIndex;
			Resources.UnloadUnusedAssets();
			PlayOver(ImageArrayPlayMode.loop);
		}
	}

	/// <summary>
	/// Same stepping as PlayLoop, but the step past endIndex clears IsStartPlay and leaves the last
	/// frame on screen.
	/// </summary>
	void PlayOnce()
	{
		imageIndex += 1 * playorder;
		if (imageIndex <= endIndex)
		{
			if(frameTex != null)
			{
				if (playOn == ImageArrayShowMode.plane) 
				{
					thisPlaneMtr.mainTexture = null;
				}
				else if (playOn == ImageArrayShowMode.uitexture)
				{
					thisUItexture.mainTexture = null;
				}
				Resources.UnloadUnusedAssets();
			}
			
			frameTex = LoadImages(pathName + fileName + imageIndex.ToString(ToStringFormat));
			
			if (playOn == ImageArrayShowMode.plane) 
			{
				thisPlaneMtr.mainTexture = frameTex;
			}
			else if (playOn == ImageArrayShowMode.uitexture)
			{
				thisUItexture.mainTexture = frameTex;
			}
		}
		else
		{
			IsStartPlay = false;
			Resources.UnloadUnusedAssets();
			PlayOver(ImageArrayPlayMode.once);
		}
	}

	/// <summary>
	/// With 191 to 311, frames load up through 311, and the step to 312 only flips direction.
	/// Frames 311 down to 191 then load, the step to 190 flips back and reports, and 191 loads
	/// next. Each end therefore stays on screen for three intervals, and PlayOver fires once per
	/// round trip, at the bottom.
	/// </summary>
	void PlayPingpong()
	{
		imageIndex += 1 * playorder;
		
		if (playorder > 0)
		{
			if (imageIndex <= endIndex)
			{
				if(frameTex != null)
				{
					if (playOn == ImageArrayShowMode.plane) 
					{
						thisPlaneMtr.mainTexture = null;
					}
					else if (playOn == ImageArrayShowMode.uitexture)
					{
						thisUItexture.mainTexture = null;
					}
					Resources.UnloadUnusedAssets();
				}
				
				frameTex = LoadImages(pathName + fileName + imageIndex.ToString(ToStringFormat));
				
				if (playOn == ImageArrayShowMode.plane) 
				{
					thisPlaneMtr.mainTexture = frameTex;
				}
				else if (playOn == ImageArrayShowMode.uitexture)
				{
					thisUItexture.mainTexture = frameTex;
				}
			}
			else
			{
				playorder *= -1;
				Resources.UnloadUnusedAssets();
			}
		}
		else
		{
			if (imageIndex >= beginIndex)
			{
				if(frameTex != null)
				{
					if (playOn == ImageArrayShowMode.plane) 
					{
						thisPlaneMtr.mainTexture = null;
					}
					else if (playOn == ImageArrayShowMode.uitexture)
					{
						thisUItexture.mainTexture = null;
					}
					Resources.UnloadUnusedAssets();
				}
				
				frameTex = LoadImages(pathName + fileName + imageIndex.ToString(ToStringFormat));
				
				if (playOn == ImageArrayShowMode.plane) 
				{
					thisPlaneMtr.mainTexture = frameTex;
				}
				else if (playOn == ImageArrayShowMode.uitexture)
				{
					thisUItexture.mainTexture = frameTex;
				}
			}
			else
			{
				playorder *= -1;
				Resources.UnloadUnusedAssets();
				PlayOver(ImageArrayPlayMode.pingpang);
			}
		}
	}

	/// <summary>
	/// Always counts down and ignores playorder. From endIndex 311 it loads 310 down to 191, and
	/// the step to 190 stops playback and reports.
	/// </summary>
	void PlayReverse()
	{
		imageIndex += -1;
		
		Debug.Log("imageIndex = " + imageIndex);

		if (imageIndex >= beginIndex)
		{
			Debug.Log("imageIndex = " + imageIndex);

			if(frameTex != null)
			{
				if (playOn == ImageArrayShowMode.plane) 
				{
					thisPlaneMtr.mainTexture = null;
				}
				else if (playOn == ImageArrayShowMode.uitexture)
				{
					thisUItexture.mainTexture = null;
				}
				Resources.UnloadUnusedAssets();
			}
			
			frameTex = LoadImages(pathName + fileName + imageIndex.ToString(ToStringFormat));
			
			if (playOn == ImageArrayShowMode.plane) 
			{
				thisPlaneMtr.mainTexture = frameTex;
			}
			else if (playOn == ImageArrayShowMode.uitexture)
			{
				thisUItexture.mainTexture = frameTex;
			}
		}
		else
		{
			IsStartPlay = false;
			Resources.UnloadUnusedAssets();
			PlayOver(ImageArrayPlayMode.reverse);
		}
	}

	/// <summary>
	/// SendMessage calls PlayOverMessage(ImageArrayPlayMode) on the components of messageToSend.
	/// </summary>
	public void PlayOver(ImageArrayPlayMode _mode)
	{
		Debug.Log(pathName + fileName + "played over!  mode = " + _mode);
		if (messageToSend)
		{
			messageToSend.SendMessage("PlayOverMessage", _mode);
		}
	}

	/// <summary>
	/// Resources.Load returns null for a missing path, and the cast yields null for an asset that
	/// is not a Texture2D.
	/// </summary>
	Texture2D LoadImages(string _loadPath)
	{
		return Resources.Load(_loadPath) as Texture2D;
	}

	void Update () 
	{
		if (IsStartPlay)
		{
			if (!hasDelayed)
			{
				timeAcclumulate += Time.deltaTime;
				// The counter is reset when the delay ends, so the first frame comes a full
				// interval after delayTime.
				if (timeAcclumulate > delayTime)
				{
					timeAcclumulate = 0;
					hasDelayed = true;
				}
			}
			else
			{
				timeAcclumulate += Time.deltaTime;
				// Resetting to zero drops the overshoot, so at most one frame advances per Update
				// and the actual rate is at or below framesPreSecond.
				if (timeAcclumulate > secondsPerFrame)
				{
					timeAcclumulate = 0;

					// start play
					LoadImageArrays();
				}
			}
		}
	}

	/// <summary>
	/// Does nothing; it is the receiver for PlayOver's message when messageToSend is this object.
	/// </summary>
	public void PlayOverMessage(ImageArrayPlayMode _mode)
	{

	}
}
