using UnityEngine;

public class DebugCheat : MonoBehaviour {

	DataManager dm;

	// Use this for initialization
	void Start () {
		GameObject manager = GameObject.Find("Cthulhu");
		dm = manager.GetComponent<DataManager>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Tapping restores the stats and brings the next event forward to one minute from now.
	/// </summary>
	void OnMouseDown(){
		dm.Cthulhu.Life = 70;
		dm.Cthulhu.Fun = 50;
		dm.Cthulhu.Hunger = 50;
		// 600000000 ticks is 60 seconds.
		dm.Cthulhu.eventTimestamp = System.DateTime.Now.Ticks + 600000000; // + 1 min
		dm.Cthulhu.Save();
	}
}
