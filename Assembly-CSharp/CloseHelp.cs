using UnityEngine;

/// <summary>
/// Sits on a help panel: its button hides the panel, stores under key that the help was seen and
/// raises Closed, so the scene's game may start.
/// </summary>
public class CloseHelp : MonoBehaviour {

	public string key;
	public delegate void HelpAction();
	public static event HelpAction Closed;

	public void OnMouseDown () {
		gameObject.SetActive(false);
		PlayerPrefs.SetInt(key, 1);
		if(Closed != null){
			Closed();
		}
	}
}
