/*
 * Plays the opening scene. Four captions alternate between two floating texts on an Invoke chain
 * while an ocean sound plays. TextFour starts MoveCam, which lowers the camera, flips the water
 * and emits bubbles, then loads the "cthulhu" scene. Using two text objects lets one fade out
 * while the next fades in, and each is destroyed before it is reused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Intro : MonoBehaviour {
	public Canvas canvas;
	public GameObject letterPrefab;
	public Camera mainCam;
	public Material underwater;
	public GameObject water;
	public ParticleSystem bubbles;
	public GameObject underwaterscene;
	public GameObject textBG;
	private CreateFloatingText fTxt, fTxt2;
	private SoundPlayer ocean;
	// Use this for initialization
	void Start () {
		fTxt = new CreateFloatingText();
		fTxt2 = new CreateFloatingText();

		// This is set at the start, so it is stored even if the intro is left early.
		PlayerPrefs.SetInt ("intro", 1);
		ocean = (SoundPlayer)ScriptableObject.CreateInstance("SoundPlayer");
		ocean.Init("ocean2", false);
		ocean.ChangeVolume (0.7f);
		// Captions start at 2.5 s, then at 5.5, 8 and 10 s.
		Invoke("DelayOver", 2.5f);
	}

	void DelayOver() {
		fTxt.CreateText("In his dark house", 0.7f, letterPrefab, canvas);
		fTxt.FadeIn(1f);
		fTxt.StartFloating(1f);
		textBG.SetActive (true);
		textBG.GetComponent<Image>().CrossFadeAlpha(50f, 1.5f, false);

		Invoke("TextTwo", 3f);
	}
	void TextTwo() {
		fTxt.FadeOut(1f);
		fTxt2.CreateText("In the city of R'yleh", 0.6f, letterPrefab, canvas);
		fTxt2.FadeIn(1f);
		fTxt2.StartFloating(1f);
		Invoke("TextThree", 2.5f);
	}
	void TextThree() {
		fTxt.DestroyText();
		fTxt2.FadeOut(1f);
		fTxt.CreateText("Under the waters", 0.7f, letterPrefab, canvas);
		fTxt.FadeIn(1f);
		fTxt.StartFloating(1f);
		Invoke("TextFour", 2f);
	}
	void TextFour() {
		fTxt2.DestroyText();
		fTxt.FadeOut(1f);
		fTxt2.CreateText("Cthulhu sleeps", 0.9f, letterPrefab, canvas);
		fTxt2.FadeIn(1f);
		fTxt2.StartFloating(1f);
		StartCoroutine(MoveCam());
		Invoke("HideFour", 1.2f);
	}
	void HideFour() {
		fTxt2.FadeOut (1f);
		textBG.GetComponent<Image>().CrossFadeAlpha(0f, 2f, false);
	}
	IEnumerator MoveCam() {
		Vector3 newPos = new Vector3(0f, 2.3f, -5.13f);

		// 270 steps of 0.00375 lower the camera by 1.0125, from y 2.3 to 1.2875; each wait lasts
		// at least one frame.
		for (int i=0;i < 270;i++) {
			mainCam.transform.position = newPos;
			yield return new WaitForSeconds(0.01f);
			newPos.y -= 0.00375f;
		}
			fTxt.DestroyText();
		Vector3 rotateWater = new Vector3(180, -360, -360);
		water.transform.eulerAngles = rotateWater;
		bubbles.Emit(500);
		ocean.ChangeVolume (0.6f);
		SoundPlayer snd = (SoundPlayer)ScriptableObject.CreateInstance("SoundPlayer");
		snd.Init("bubbles", true);
		// 60 more steps take y down a further 0.225, to 1.0625.
		for (int i=0;i < 60;i++) {
			mainCam.transform.position = newPos;
			yield return new WaitForSeconds(0.01f);
			newPos.y -= 0.00375f;
		}
		Invoke ("ChangeScene", 0.5f);
	}
	void ChangeScene() {
		ocean.DestroySound ();
		Application.LoadLevel("cthulhu");
	}
	// Update is called once per frame
	void Update () {
	
	}
}
