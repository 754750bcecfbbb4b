/*
 * Runs the death screen. It loads the save, shows the wickedness that carries over and keeps 30%
 * of Malignity. It resets the stats with InitData(false), floats a title, then reloads the
 * "cthulhu" scene after 10 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Death : MonoBehaviour {

	public TextMesh deathText;
	public GameObject letterPrefab;
	public Canvas canvas;

	// Use this for initialization
	void Start () {
		Debug.Log ("death");

		Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100.0f, (bool success) => {
		});

		Data Cthulhu = new Data ();
		Cthulhu.Load ();
		// Malignity 50 shows 15, about the same 30% that SetMalignity(0.3f) keeps just below.
		int malignity = Mathf.RoundToInt(Cthulhu.GetMalignity() * 0.3f);
		deathText.text = "But don't worry he will\nreincarnate again.\n\nStarting with " + malignity + " wickedness.";
		Cthulhu.SetMalignity (0.3f);
		// This must come after SetMalignity; InitData(false) keeps Malignity and saves.
		Cthulhu.InitData (false);

		CreateFloatingText text = new CreateFloatingText();		//create the text

		text.CreateText ("Cthulhu is dead!", 0.75f, letterPrefab, canvas);		//create the text mesh

		text.FadeIn (0.5f);
		text.StartFloating (1f);
		Invoke ("ReturnToGame", 10);
	}

	// Update is called once per frame
	void Update () {
	}

	void ReturnToGame(){
		Application.LoadLevel("cthulhu");
	}
}
