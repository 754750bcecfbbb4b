using UnityEngine;

/// <summary>
/// The acupuncture game on "Acupuncture": one pin is lit at a time. A tap on it heals and lights
/// another; a tap on another pin, a pin left too long or the last of pinCount pins ends the
/// treatment.
/// </summary>
public class PinPoints : MonoBehaviour {

	public GameObject[] pins;
	public HealApplication registration;
	public int pinCount;
	public float pinTime;
	public int lifePerPin;

	private DataManager dm;
	private int litPin = -1;
	private int pinsHit;
	private float litUntil;

	// Awake, as this starts disabled and HealApplication calls StartGame before its Start.
	void Awake () {
		HitPin.PinSelected += PinSelected;
	}

	public void StartGame () {
		dm = GameObject.Find("Cthulhu").GetComponent<DataManager>();
		pinsHit = 0;
		LightPin();
	}

	// Runs only while enabled, that is while a treatment is on.
	void Update () {
		if(Time.time > litUntil){
			EndGame();
		}
	}

	void LightPin () {
		int next;
		do{
			next = Random.Range(0, pins.Length);
		} while(next == litPin);
		litPin = next;
		litUntil = Time.time + pinTime;
		ColorPins();
	}

	void ColorPins () {
		for(int i = 0; i < pins.Length; i++){
			pins[i].GetComponent<Renderer>().material.color = (i == litPin) ? Color.red : Color.white;
		}
	}

	void PinSelected (int pinNr) {
		if(pinNr != litPin){
			EndGame();
			return;
		}
		dm.Cthulhu.Life = Mathf.Min(dm.Cthulhu.Life + lifePerPin, 100);
		dm.Cthulhu.Save();
		pinsHit++;
		if(pinsHit >= pinCount){
			EndGame();
		}
		else{
			LightPin();
		}
	}

	void EndGame () {
		litPin = -1;
		ColorPins();
		registration.ResetGame();
		enabled = false;
	}

	void OnDestroy () {
		HitPin.PinSelected -= PinSelected;
	}
}
