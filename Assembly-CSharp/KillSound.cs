using UnityEngine;

/// <summary>
/// Added by SoundPlayer to a one-shot effect; removes the effect's object once its clip has ended.
/// </summary>
public class KillSound : MonoBehaviour {

	private AudioSource src;

	void Start () {
		src = GetComponent<AudioSource>();
	}

	void Update () {
		if(!src.isPlaying){
			Destroy(gameObject);
		}
	}
}
