/*
 * Creates the MusicPlayer, initialises the Soomla store with IAP and spawns notPrefab only once:
 * the name check skips all three if MusicPlayer already exists.
 */
using UnityEngine;
using Soomla.Store;

public class InitGame :  MonoBehaviour {
	
	public GameObject musicPrefab, notPrefab;
	private GameObject mPlayer;
	void Start () {
		if(GameObject.Find("MusicPlayer") == null)
		{
			mPlayer = (GameObject)Instantiate(musicPrefab);
			mPlayer.name = "MusicPlayer";
			SoomlaStore.Initialize(new IAP());
			Instantiate(notPrefab);
			
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
