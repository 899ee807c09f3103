/*
 * Loops one background clip and plays a one-shot effect on a single AudioSource, exposed as a
 * static instance, with a volume-based mute switch.
 */
using UnityEngine;

public class CON_SoundBatTinh: MonoBehaviour {

	public static CON_SoundBatTinh instance = null;
	AudioSource audioSource;
	
	public AudioClip bg_batTinh;
	public AudioClip se_vaCham;

	public static bool soundOff ;
	
	void Awake(){
		
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy (gameObject);
		
		audioSource = gameObject.GetComponent<AudioSource>();
	}
	
	public void PlaySoundBatTinh(){
		// Loop is set before Play and cleared on stop. The effect below uses PlayOneShot on the
		// same source, so it layers over this loop instead of replacing it.
		audioSource.clip = bg_batTinh;
		audioSource.loop = true;
		audioSource.Play();
	}

	public void StopSoundBatTinh(){
		audioSource.clip = bg_batTinh;
		audioSource.loop = false;
		audioSource.Stop();
	}

	public void PlaySoundVaCham(){
		audioSource.PlayOneShot(se_vaCham);
	}

	public void SoundOff(bool soudOff){
		if(soudOff){
			audioSource.volume = 0f;
		}else{
			audioSource.volume = 1f;
		}
	}
}
