/*
 * Controls the paid start of the acupuncture round. A tap costing 150 coins, scaled by
 * dm.Cthulhu.shuffle, hides the button and cost label, plays rotate_registration, starts PinPoints
 * on "Acupuncture" and raises Applied(true), which lets HitPin pins respond. With too few coins
 * the same tap opens payment instead. ResetGame reverses the UI and raises Applied(false); enabl
 * is set once the help is closed or skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealApplication : MonoBehaviour {

	public GameObject Button;
	public GameObject costText;
	public delegate void ApplicationAction(bool really);
	public static event ApplicationAction Applied;
	public Button backButton;
	private DataManager dm;
	public GameObject help;
	private bool enabl;
	// Use this for initialization
	void Start () {
		GameObject data = GameObject.Find("Cthulhu");
		dm = data.GetComponent<DataManager> ();
		RegisterEvents ();
		// A stored life flag of 0 shows the help first; CloseHelp.Closed then enables play.
		if (PlayerPrefs.GetInt ("life") == 0) {
			help.SetActive(true);
		} else {
			EnableGame ();
		}
	}

	public void CheckIAP() {
		if (dm.Cthulhu.GetCoins () < 150) {
			Button.GetComponentInChildren<Text>().text = "Get more coins";
			backButton.GetComponent<Animation>().Play ();
			
		} else {
			Button.GetComponentInChildren<Text>().text = "Sign";
			backButton.GetComponent<Animation>().Stop();
			
		}
	}

	void DataLoaded() {
		if (dm.Cthulhu.GetCoins () < 150) {
			Button.GetComponentInChildren<Text>().text = "Get more coins";
			backButton.GetComponent<Animation>().Play ();
		}
	}
	// Update is called once per frame
	void Update () {
	
	}

	void EnableGame () {
		enabl = true;
	}

	public void ResetGame() {
		// Speed 0 keeps the animation from advancing when it is played.
		GetComponent<Animation>()["rotate_registration"].speed = 0f;
		GetComponent<Animation>().Play ("rotate_registration");
		Button.SetActive (true);
		costText.SetActive(true);
		
		backButton.interactable = true;
		
		Applied.Invoke (false);
	}
	public void OnMouseDown() {
		if (enabl == true && dm.Cthulhu.GetCoins () >= 150) {
		
			dm.Cthulhu.ChangeCoins(-150*dm.Cthulhu.shuffle);
			Button.SetActive (false);
			costText.SetActive(false);
			GetComponent<Animation>()["rotate_registration"].speed = 1f;
			GetComponent<Animation>().Play ("rotate_registration");
			GameObject.Find ("Acupuncture").GetComponent<PinPoints> ().enabled = true;
			GameObject.Find ("Acupuncture").GetComponent<PinPoints>().StartGame ();
			
			backButton.interactable = false;
			
			Applied.Invoke (true);
		}
		else {
			// This branch is also reached when enabl is false, so a tap before the help closes
			// opens payment too.
			GameObject.Find("CoinIcon").GetComponent<OpenPayment>().OnMouseDown();
		}
	}
	void RegisterEvents () {
		CloseHelp.Closed += EnableGame;
		DataManager.Loaded += DataLoaded;
	}
	void OnDestroy() {
		CloseHelp.Closed -= EnableGame;
		DataManager.Loaded -= DataLoaded;	}
}
