using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dresses the pet. Slots 0 to 3 are hat, face, body and trousers, as in Data.equippedItems; hat
/// and face may be none (-1). The clothes panel previews one slot at a time.
/// </summary>
public class ItemManager : MonoBehaviour {

	public GameObject[] hats;
	public GameObject[] faces;
	public GameObject[] bodies;
	public GameObject[] trousers;
	public int[] prices;		// one price per slot
	public Text label;			// the select button's text

	private DataManager dm;
	private int[] preview = new int[4];
	private int slot;

	void Start () {
		dm = GetComponent<DataManager>();
		DataManager.Loaded += LoadItems;
	}

	GameObject[] Items(int type){
		return new GameObject[][]{hats, faces, bodies, trousers}[type];
	}

	bool[] Unlocked(int type){
		return new bool[][]{dm.Cthulhu.unlockedHat, dm.Cthulhu.unlockedFace, dm.Cthulhu.unlockedBody, dm.Cthulhu.unlockedTrousers}[type];
	}

	void Show(int type, int item){
		GameObject[] items = Items(type);
		for(int i = 0; i < items.Length; i++){
			items[i].SetActive(i == item);
		}
	}

	// Shows the saved clothes and hides the rest.
	public void LoadItems(){
		for(int type = 0; type < 4; type++){
			preview[type] = dm.Cthulhu.equippedItems[type];
			Show(type, preview[type]);
		}
	}

	public void CircleItem(int type, bool right){
		slot = type;
		int first = type < 2 ? -1 : 0;
		int count = Items(type).Length - first;
		preview[type] = (preview[type] - first + (right ? 1 : count - 1)) % count + first;
		Show(type, preview[type]);

		if(preview[type] == -1 || Unlocked(type)[preview[type]]){
			label.text = "Select";
		}
		else if(dm.Cthulhu.GetCoins() >= prices[type]){
			label.text = prices[type].ToString();
		}
		else{
			label.text = "Get More";
		}
	}

	// Equips the previewed item, buying it first when it is not owned yet.
	public void ConfirmSelection(){
		int item = preview[slot];
		if(item != -1 && !Unlocked(slot)[item]){
			if(dm.Cthulhu.GetCoins() < prices[slot]){
				GameObject.Find("CoinIcon").GetComponent<OpenPayment>().OnMouseDown();
				return;
			}
			dm.Cthulhu.ChangeCoins(-prices[slot] * dm.Cthulhu.shuffle);
			Unlocked(slot)[item] = true;
		}
		dm.Cthulhu.equippedItems[slot] = item;
		dm.Cthulhu.Save();
	}

	void OnDestroy () {
		DataManager.Loaded -= LoadItems;
	}
}
