/*
 * Plays clips through the AudioSource on this object, which other code reaches through the static
 * instance set in Awake; a null clip is ignored, and a new clip replaces the one playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour
{
	private static AudioController _instance;
	private AudioSource audioSource;
	
	public static AudioController GetInstance{
		get {return _instance;}
	}
	
	void Awake()
	{
		_instance = this;
		
		audioSource = gameObject.GetComponent<AudioSource> ();
	}

	public void PlayAudio(AudioClip _clip)
	{
		if (_clip) {
			audioSource.clip = _clip;
			audioSource.Play();
		}
	}
	
}
