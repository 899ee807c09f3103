/*
 * Loops the title music on this GameObject's AudioSource and keeps the object across scene loads.
 * Other scripts reach it through a static instance to play, pause, resume or stop the music, or
 * mute it through volume.
 */
using UnityEngine;

public class CON_SoundTitle: MonoBehaviour {

	public static CON_SoundTitle instance = null;
	AudioSource audioSource;
	
	public AudioClip bg_title;
	
	public static bool soundOff ;
	
	void Awake(){
	
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy (gameObject);

		// This also runs on a duplicate already passed to Destroy, but that duplicate is removed
		// at frame end, so only the first instance persists.
		DontDestroyOnLoad(this.gameObject);

		audioSource = gameObject.GetComponent<AudioSource>();
	}
	
	public void PlaySoundBGTitle(){
		audioSource.clip = this.bg_title;
		audioSource.loop = true;
		audioSource.Play();
	}

	public void StopSoundBGTitle(){
		audioSource.clip = this.bg_title;
		audioSource.loop = false;
		audioSource.Stop();
	}

	public void PauseSoundBGTitle(){
		audioSource.clip = this.bg_title;
		audioSource.loop = false;
		audioSource.Pause();
	}

	public void ResumeSoundBGTitle(){
		audioSource.clip = this.bg_title;
		audioSource.loop = true;
		audioSource.UnPause();
	}

	public void SoundOff(bool soudOff){
		if(soudOff){
			audioSource.volume = 0f;
		}else{
			audioSource.volume = 1f;
		}
	}
	
	
	
}
