/*
 * Plays one-shot menu and game effect clips through the AudioSource on this GameObject, exposed as
 * a static instance for other scripts. Each PlaySound method passes its own clip to PlayOneShot,
 * so sounds can overlap instead of cutting each other off. SoundOff mutes or restores by changing
 * the source volume rather than stopping playback.
 */
using UnityEngine;

public class CON_Sound: MonoBehaviour {

	public static CON_Sound instance = null;
	AudioSource audioSource;
	
	public AudioClip btn_cancel;
	public AudioClip btn_ok;
	public AudioClip se_slide;
	public AudioClip se_choose;

	public AudioClip se_hadBought;
	public AudioClip se_timeUp;

	public AudioClip se_getFlower;
	public AudioClip se_321;
	public AudioClip se_go;
	public AudioClip se_camera;
	public AudioClip se_walk;
	public AudioClip se_collider;
	public AudioClip se_countdown;
	public AudioClip se_getItem;
	public AudioClip se_getBox;
	public AudioClip se_overSpeed;

	public static bool soundOff ;

	void Awake(){

		// The first instance becomes the shared one; any later copy destroys its own GameObject.
		// The GetComponent below still runs on that copy, because Destroy takes effect at the end
		// of the frame.
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy (gameObject);
		
		// An AudioSource must be on the same GameObject, since every play method and SoundOff use
		// it.
		audioSource = gameObject.GetComponent<AudioSource>();
	}

	public void PlaySoundButtonCancel(){
		audioSource.PlayOneShot(btn_cancel);
	}

	public void PlaySoundButtonClickOK(){
		audioSource.PlayOneShot(btn_ok);
	}

	public void PlaySoundSESlide(){
		audioSource.PlayOneShot(se_slide);
	}

	public void PlaySoundSEChoose(){
		audioSource.PlayOneShot(se_choose);
	}

	public void PlaySoundSEHadBought(){
		audioSource.PlayOneShot(se_hadBought);
	}

	public void PlaySoundSETimeUp(){
		audioSource.PlayOneShot(se_timeUp);
	}

	public void PlaySoundSEGetFlower(){
		audioSource.PlayOneShot(se_getFlower);
	}

	public void PlaySoundSE321(){
		audioSource.PlayOneShot(se_321);
	}

	public void PlaySoundSEGo(){
		audioSource.PlayOneShot(se_go);
	}

	public void PlaySoundSECamera(){
		audioSource.PlayOneShot(se_camera);
	}

	public void PlaySoundSEWalk(){
		audioSource.PlayOneShot(se_walk);
	}

	public void PlaySoundSECollider(){
		audioSource.PlayOneShot(se_collider);
	}

	public void PlaySoundBGCountDown(){
		audioSource.PlayOneShot(se_countdown);
	}

	public void PlaySoundSEGetItem(){
		audioSource.PlayOneShot(se_getItem);
	}

	public void PlaySoundSEGetBox(){
		audioSource.PlayOneShot(se_getBox);
	}

	public void PlaySoundSEOverSpeed(){
		audioSource.PlayOneShot(se_overSpeed);
	}

	/// <summary>
	/// True sets volume 0 and false sets 1; nothing is stopped, so sounds continue silently while
	/// muted.
	/// </summary>
	public void SoundOff(bool soudOff){
		if(soudOff){
			audioSource.volume = 0f;
		}else{
			audioSource.volume = 1f;
		}
	}





}
