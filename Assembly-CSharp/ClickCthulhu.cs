using UnityEngine;

/// <summary>
/// A tap on the pet raises Clicked; tutorial is true until the tutorial is finished.
/// </summary>
public class ClickCthulhu : MonoBehaviour {

	public delegate void ClickAction(bool tutorial);
	public static event ClickAction Clicked;

	void OnMouseDown () {
		if(Clicked != null){
			Clicked(PlayerPrefs.GetInt("tutorial") < 2);
		}
	}
}
