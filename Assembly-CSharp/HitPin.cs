/*
 * Forwards taps on a pin as PinSelected(pinNr), but only while the last HealApplication.Applied
 * event carried true.
 */
using UnityEngine;

public class HitPin : MonoBehaviour {

	public int pinNr;
	
	/// <summary>
	/// Starts false, so pins ignore taps until a round is paid for.
	/// </summary>
	bool applied;
	
	public delegate void PinAction(int whichPin);
	public static event PinAction PinSelected;
	// Use this for initialization
	void Start () {
		RegisterEvents ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Applied(bool really) {
		applied = really;
	}
	void OnMouseDown() {
		if (applied == true) {
			PinSelected(pinNr);
		}
	}
	void RegisterEvents() {
		HealApplication.Applied += Applied;
	}
	void OnDestroy() {
		HealApplication.Applied -= Applied;
	}
}
