using UnityEngine;

public class EventChoice : MonoBehaviour {

	public int choiceNr;
	public delegate void ChoiceAction(int choice);
	public static event ChoiceAction ChoiceMade;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Raising the event with no subscriber throws, so a listener must be registered before a
	/// choice is clicked.
	/// </summary>
	public void OnClick(){
		ChoiceMade (choiceNr);
	}
}
