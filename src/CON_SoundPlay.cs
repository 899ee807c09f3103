/*
 * Picks one of four background clips by stage and loops it on this GameObject's AudioSource,
 * reached through a static instance. bg_play remembers the chosen clip, so the pause, resume and
 * stop calls act on that clip.
 */
using UnityEngine;

public class CON_SoundPlay: MonoBehaviour {

	public static CON_SoundPlay instance = null;
	AudioSource audioSource;
	
	AudioClip bg_play;
	public AudioClip bg_play_1;
	public AudioClip bg_play_2;
	public AudioClip bg_play_3;
	public AudioClip bg_play_4;
	
	public static bool soundOff ;
	
	void Awake(){
		
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy (gameObject);

		audioSource = gameObject.GetComponent<AudioSource>();
	}
	
	public void PlaySoundBGPlay(int _stage){
		// A stage outside 1–4 leaves bg_play unchanged, so the previously chosen clip (or none) is
		// played.
		if(_stage == 1){
			this.bg_play = this.bg_play_1;
		}else if(_stage == 2){
			this.bg_play = this.bg_play_2;
		}else if(_stage == 3){
			this.bg_play = this.bg_play_3;
		}else if(_stage == 4){
			this.bg_play = this.bg_play_4;
		}
		audioSource.clip = this.bg_play;
		audioSource.loop = true;
		audioSource.Play();
	}

	public void PauseSoundBGPlay(){
		audioSource.clip = this.bg_play;
		audioSource.loop = false;
		audioSource.Pause();
	}

	public void ResumeSoundBGPlay(){
		// UnPause continues from where Pause left off, with looping turned back on.
		audioSource.clip = this.bg_play;
		audioSource.loop = true;
		audioSource.UnPause();
	}

	public void StopSoundBGPlay(){
		audioSource.clip = this.bg_play;
		audioSource.loop = false;
		audioSource.Stop();
	}

	public void SoundOff(bool soudOff){
		if(soudOff){
			audioSource.volume = 0f;
		}else{
			audioSource.volume = 1f;
		}
	}
}
