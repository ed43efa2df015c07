/*
 * Plays this object's audio on wake and destroys the object when playback ends. When sound effects
 * are muted, it destroys the object after the clip's length instead.
 */
using UnityEngine;

public class SoundEndDestroy : MonoBehaviour
{
	private AudioSource mAudio;
	private bool mIsPlayFirst;
	
	private void Awake()
	{
		if(GameManager.GetSEMute() == 0 && audio)
		{
			audio.Play();
		}
		else if(audio)
		{
			Destroy(gameObject, audio.clip.length);
		}
	}

	private void Start()
	{
		mAudio = audio;
		mIsPlayFirst = mAudio.isPlaying;
	}

	private void Update()
	{
		// Destruction waits until the source has been seen playing, then happens on the first
		// frame it isn't.
		if(mAudio.isPlaying)
		{
			mIsPlayFirst = true;
			return;
		}
		
		if(mIsPlayFirst)
		{
			Destroy(gameObject);
		}
	}
}
