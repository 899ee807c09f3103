/*
 * Plays vehicle and hurry-up effects as one-shots on a shared AudioSource reached through a static
 * instance. Muting sets volume to 0, and unmuting sets it to 0.3.
 */
using UnityEngine;

public class CON_SoundVehicle: MonoBehaviour {

	public static CON_SoundVehicle instance = null;
	AudioSource audioSource;
	
	public AudioClip se_vehicle;
	public AudioClip se_hurryUp;

	public static bool soundOff ;

	void Awake(){
		
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy (gameObject);
		
		audioSource = gameObject.GetComponent<AudioSource>();
	}

	public void PlaySoundBGVehicle(){
		audioSource.PlayOneShot(se_vehicle);
	}

	public void StopSoundBGVehicle(){
		audioSource.Stop();
	}

	public void PlaySoundSEHurryUp(){
		audioSource.PlayOneShot(se_hurryUp);
	}

	public void SoundOff(bool soudOff){
		if(soudOff){
			audioSource.volume = 0f;
		}else{
			// Unmuting restores 0.3 rather than 1, so this source stays quieter than the other
			// sound scripts.
			audioSource.volume = 0.3f;
		}
	}
}
