using UnityEngine;

public class DebugMusic : MonoBehaviour {
	
	int whichMusic;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Switches between the "happy" and "loop" songs, starting with "happy" because whichMusic
	/// starts at 0.
	/// </summary>
	public void ChangeMusic(){
		if(whichMusic == 0){
			whichMusic = 1;
			GameObject.Find ("MusicPlayer").GetComponent<MusicPlayer>().ChangeSong("happy");
		}
		else{
			whichMusic = 0;
			GameObject.Find ("MusicPlayer").GetComponent<MusicPlayer>().ChangeSong("loop");
		}
	}
}
