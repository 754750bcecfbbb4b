/*
 * Handles taps on the heal object: below 100 Life it loads the "heal" scene, otherwise it shows a
 * floating "Cthulhu is well!" message.
 */
using UnityEngine;
using UnityEngine.UI;
public class Heal : MonoBehaviour {
	private DataManager dm;
	public int healCost;
	public GameObject letterPrefab;
	public Canvas canvas;	
	private CreateFloatingText fTxt;
	private bool textShown;
	// Use this for initialization
	void Start () {
		GameObject data = GameObject.Find("Cthulhu");
		dm = data.GetComponent<DataManager> ();
		fTxt = new CreateFloatingText();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void OnMouseDown() {
		if (dm.Cthulhu.Life < 100) {
			Application.LoadLevel ("heal");
		} else if (textShown == false) {
			// textShown blocks new messages until HideText runs, 1 s plus 2 s after the tap.
			textShown = true;
			fTxt.CreateText("Cthulhu is well!", 0.75f, letterPrefab, canvas);
			fTxt.Move(0f, -400f);
			fTxt.FadeIn(25f);
			Invoke("WaitText", 1f);
		}
	}
	void WaitText() {
		fTxt.FadeOut(0.35f);
		fTxt.FloatOut();
		Invoke("HideText",2f);
	}
	void HideText() {
		fTxt.DestroyText();
		textShown = false;
	}
}
