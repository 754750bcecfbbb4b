using UnityEngine;

public class IndividArrow : MonoBehaviour {

	public int type;
	public bool right;	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ChangeItem() {
		// Cycles this arrow's item type forward or back depending on right.
		GameObject.Find ("Cthulhu").GetComponent<ItemManager>().CircleItem (type, right);
	}
}
