/*
 * Runs the feeding minigame. An upward swipe flings the food object forward with its Rigidbody and
 * charges 20 coins, scaled by dm.Cthulhu.shuffle. A trigger hit on the object named "Cthulhu"
 * lowers Hunger by 10. enabl gates throws, startCounting and timeStamp time each flight, and
 * wasHit lets a throw count only once. Update launches the food, OnTriggerEnter scores, and
 * ResetGame returns the food to its start pose; the CloseHelp and ShowHelp events switch play on
 * and off.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class FlingFood : MonoBehaviour {
	
	private Vector3 startPos;
	private Vector3 endPos;
	private Vector3 flingVec;
	private long timeStamp;
	private bool startCounting;
	private bool enabl;
	private bool wasHit;
	private DataManager dm;
	public GameObject CthulhuObj;
	public GameObject letterPrefab;
	public Image pling;
	public Canvas canvas;
	public Button backButton;
	private bool skippable;
	public GameObject help;
	public GameObject fish;
	public GameObject notEnoughCoins;
		
	// Use this for initialization
	void Start () {
        enabl = false;
        // Stays hidden until EnableGame finds at least 20 coins and some hunger left.
        gameObject.SetActive(false);
        GameObject data = GameObject.Find("Cthulhu");
		dm = data.GetComponent<DataManager> ();
		RegisterEvents ();

        // A stored hunger flag of 0 shows the help first; closing it raises CloseHelp.Closed,
        // which calls EnableGame.
        if (PlayerPrefs.GetInt("hunger") == 0)
        {
            help.SetActive(true);
        }
        else
        {
            Invoke("EnableGame", 0.2f);
        }	
	}
	void HidePling() {
		pling.gameObject.SetActive(false);
	}
	// Update is called once per frame
	void Update () {

		long diff = DateTime.Now.Ticks - timeStamp;
		// Ticks are 100 ns, so this yields whole seconds; because it is an integer, it passes the
		// 1.5 test from 2 on, e.g. 25,000,000 ticks gives 2.
		diff = diff / 1000 / 10000;
		if (startCounting == true && diff > 1.5f) {
			ResetGame ();
		}
		foreach (Touch touch in Input.touches) {
			
			if (skippable == true) {
				Application.LoadLevel("Cthulhu");
			}
			if (dm.Cthulhu.Hunger > 0 && touch.phase == TouchPhase.Began) {
				// Scaling the screen fraction by 700 makes swipes independent of resolution: a
				// swipe from 10% to 20% of the height gives y = 70, past the 25 threshold.
				Vector3 newTap = new Vector3(touch.position.x/Screen.width, touch.position.y/Screen.height , 0);
				startPos = 700 * newTap;
				
			} else if (touch.phase == TouchPhase.Ended && dm.Cthulhu.GetCoins() >= 20) {
				Vector3 newEnd = new Vector3(touch.position.x/Screen.width, touch.position.y/Screen.height , 0);
				endPos = 700 * newEnd;
				flingVec = endPos - startPos;
				if (enabl == true && flingVec.y > 25f) {
					backButton.interactable = false;
					
					// The swipe length becomes forward push on z, while the lift is fixed at 100.
					flingVec.z = flingVec.y;
					flingVec.y = 100;
					GetComponent<Rigidbody>().AddForce(flingVec);
					
					Vector3 angular = new Vector3(120,0,0);
					GetComponent<Rigidbody>().angularVelocity = angular;
					
					startCounting = true;
					
					dm.Cthulhu.ChangeCoins(-20*dm.Cthulhu.shuffle);
					dm.Cthulhu.Save();
					wasHit = false;
					enabl = false;
					timeStamp = DateTime.Now.Ticks;
					if (GameObject.Find("Swipe") != null) {
						GameObject.Find("Swipe").SetActive(false);
					}
				}
			}		
		}
		
	}
	
	void ResetGame () {
		transform.position = new Vector3 (-0.19f, 2.24f, -3.15f);
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		enabl = true;
		backButton.interactable = true;
		
		startCounting = false;
		if (dm.Cthulhu.GetCoins () < 20) {
			gameObject.SetActive(false);
			notEnoughCoins.SetActive(true);
			backButton.GetComponent<Animation>().Play();
		}
	}

	void CthulhuTired() {
		Application.LoadLevel ("Cthulhu");
	}
	
	void EnableGame () {
		if (dm.Cthulhu.GetCoins () >= 20 && dm.Cthulhu.Hunger > 0) {
			gameObject.SetActive(true);
			enabl = true;
		
		} else {
			notEnoughCoins.SetActive(true);
			backButton.GetComponent<Animation>().Play();
		}
	}
	void DisableGame () {
		enabl = false;
	}
	
	void OnTriggerEnter(Collider other) {
		// wasHit keeps one throw from feeding twice; a throw that misses is reset by the timer in
		// Update instead.
		if (other.gameObject.name == "Cthulhu" && wasHit == false) {
			wasHit = true;
			// Each hit takes 10, clamped at 0, so a Hunger of 5 becomes 0.
			dm.Cthulhu.Hunger = dm.Cthulhu.Hunger - 10;
			if (dm.Cthulhu.Hunger < 0) {
				dm.Cthulhu.Hunger = 0;
			}
			
			pling.gameObject.SetActive (true);
			pling.CrossFadeAlpha(0f, 0.5f, true);
			Invoke("HidePling", 0.5f);
			SoundPlayer snd = (SoundPlayer)ScriptableObject.CreateInstance("SoundPlayer");
			snd.Init("munch", true);
			
			dm.Cthulhu.Save ();
			// When Hunger reaches 0, throws and the timer stop and the back button is unlocked,
			// with no reset.
			if (dm.Cthulhu.Hunger == 0) {
				Animation an = CthulhuObj.GetComponent<Animation>();
				an.Play("submerge2");
				CthulhuObj.GetComponentInChildren<blinking>().StopBlinking();
				CreateFloatingText fTxt = new CreateFloatingText();
				fTxt.CreateText("Cthulhu is full!", 0.7f, letterPrefab, canvas);
				fTxt.FadeIn (0.5f);
				fTxt.StartFloating(1f);
				enabl = false;
				startCounting = false;
				backButton.interactable = true;
				backButton.GetComponent<Animation>().Play();
				
			}
			else {
				ResetGame ();
			}
			
		}
		
		if (other.gameObject.name == "WaterProDaytime") {
			SoundPlayer snd2 = (SoundPlayer)ScriptableObject.CreateInstance("SoundPlayer");
			snd2.Init("splash", true);
		}
	}
	
	void OnMouseDown() {
		// This mouse throw works only in the editor: a fixed forward push of 400, with no coin
		// charge.
		if (Application.isEditor) {
			if (GameObject.Find("Swipe") != null) {
				GameObject.Find("Swipe").SetActive(false);
			}

			GetComponent<Rigidbody>().AddForce(0,0,400);
			timeStamp = DateTime.Now.Ticks;
			startCounting = true;
			wasHit = false;
			
		}
	}


	void RegisterEvents() {
		CloseHelp.Closed += EnableGame;
		ShowHelp.Opened += DisableGame;
	}

	void OnDestroy() {
		CloseHelp.Closed -= EnableGame;
		ShowHelp.Opened -= DisableGame;
	}
}
