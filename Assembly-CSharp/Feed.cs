/*
 * A feed button: with Hunger above 0 it loads the feed scene, otherwise it shows a "Cthulhu is
 * full!" floating text.
 */
using UnityEngine;

public class Feed : MonoBehaviour {
	private DataManager dm;
	public int foodCost;
	public GameObject letterPrefab;
	public Canvas canvas;
	private CreateFloatingText fTxt;
	private bool textShown;

	// Use this for initialization
	void Start () {
		GameObject c = GameObject.Find("Cthulhu");
		dm = c.GetComponent<DataManager>();
		fTxt = new CreateFloatingText();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnMouseDown () {
		if(dm.Cthulhu.Hunger > 0){
			Application.LoadLevel("feed");
		}
		else{
			// textShown blocks repeated taps until HideText runs. The text fades in, WaitText
			// fades and floats it out after 1 s, and HideText destroys it 2 s later.
			if(!textShown){
				textShown = true;
				fTxt.CreateText("Cthulhu is full!",0.75f, letterPrefab, canvas);
				fTxt.Move(0, -400);
				fTxt.FadeIn(25);
				Invoke("WaitText", 1);
			}
		}
	}
	
	void WaitText(){
		fTxt.FadeOut(0.35f);
		fTxt.FloatOut();
		Invoke("HideText", 2f);
	}
	
	void HideText(){
		fTxt.DestroyText();
		textShown = false;
	}
}
