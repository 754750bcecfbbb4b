/*
 * Sets up the save data when the scene starts. Start applies the inspector debug switches and
 * loads the save into Cthulhu. It may start Google Play Games sign-in, works out Mood from the
 * stats and saves. About 0.03 s later it raises the static Loaded event, so listeners read the
 * data only after it exists.
 */
using UnityEngine;
using System.Security.Cryptography;

public class DataManager : MonoBehaviour {

	public Data Cthulhu;
	[Tooltip("Caution: Deletes ALL saved data.")]
	public bool resetAll;
	[Tooltip("Skips the tutorial.")]
	public bool hideTutorial;
	[Tooltip("1-3 are ages. 0 if nothing should be overwritten.")]
	public int overWriteAge = -1;

	public delegate void LoadAction();
	public static event LoadAction Loaded;

	void Start () {

		if (resetAll) {
			PlayerPrefs.DeleteAll();
		}

		//show intro on first start
		if(PlayerPrefs.GetInt("intro") == 0){
			// Start does not return here, so the data is still loaded below.
			Application.LoadLevel("intro");
		}

		//skip tutorial
		if(hideTutorial){
			PlayerPrefs.SetInt("tutorial",2);
		}

		Cthulhu = new Data ();
		Cthulhu.Load ();

		if(PlayerPrefs.GetInt("tutorial") == 2 && PlayerPrefs.GetInt("gplay")<2){
			GooglePlayGames.PlayGamesPlatform.Activate();
			Social.localUser.Authenticate((bool success) => {
				if(!success){
					PlayerPrefs.SetInt("gplay", 2);	// stop asking if declined
				}
			});
		}

		// With the starting stats (Life 100, Hunger 30, Fun 80, Curiosity 90): 0 + 12 + 24.02 + 9
		// rounds to 45, so Mood is 55.
		Cthulhu.Mood = 100 - Mathf.RoundToInt((100 - Cthulhu.Life) / 5f + Cthulhu.Hunger / 2.5f + Cthulhu.Fun / 3.33f + Cthulhu.Curiosity / 10f);

		// Values 2–4 set birthday back to the thresholds Save checks; Save below then works out
		// age from it.
		if(overWriteAge == 1){
			Cthulhu.birthday = System.DateTime.Now.Ticks;
		}
		if(overWriteAge == 2){
			Cthulhu.birthday = System.DateTime.Now.Ticks - 2592000000001;
		}
		if(overWriteAge == 3){
			Cthulhu.birthday = System.DateTime.Now.Ticks - 8640000000000;
		}
		if(overWriteAge == 4){
			Cthulhu.birthday = System.DateTime.Now.Ticks - 14688000000000;
		}

		Cthulhu.Save ();
		Invoke ("BroadCastLoaded", 0.03f);
	}

	void BroadCastLoaded(){
		Loaded ();		//So every script can now use the loaded data
	}

	// Update is called once per frame
	void Update () {
	}
}
