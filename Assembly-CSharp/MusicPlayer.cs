using UnityEngine;

/// <summary>
/// Made once by InitGame and kept across scenes; it loops one song while sound is on ("sound" 2).
/// </summary>
public class MusicPlayer : MonoBehaviour {

	private AudioSource src;

	void Awake () {
		DontDestroyOnLoad(gameObject);
		src = GetComponent<AudioSource>();
		ToggleSound.SoundToggle += SoundChange;
	}

	void Start () {
		if(PlayerPrefs.GetInt("sound") == 2){
			src.Play();
		}
	}

	public void ChangeSong(string song){
		src.clip = (AudioClip)Resources.Load("Sounds/" + song, typeof(AudioClip));
		src.loop = true;
		if(PlayerPrefs.GetInt("sound") == 2){
			src.Play();
		}
	}

	void SoundChange(bool onOff){
		if(onOff){
			src.Play();
		}
		else{
			src.Stop();
		}
	}

	void OnDestroy () {
		ToggleSound.SoundToggle -= SoundChange;
	}
}
