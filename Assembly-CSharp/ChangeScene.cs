using UnityEngine;

/// <summary>
/// A button that loads sceneName: the fun icon uses "fun", the back buttons "cthulhu".
/// </summary>
public class ChangeScene : MonoBehaviour {

	public string sceneName;

	public void OnMouseDown () {
		Application.LoadLevel(sceneName);
	}
}
