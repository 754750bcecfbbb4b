using UnityEngine;

/// <summary>
/// The coin icon: opens the coin shop from its prefab, one dialog at a time.
/// </summary>
public class OpenPayment : MonoBehaviour {

	public GameObject paymentPrefab;

	public void OnMouseDown () {
		if(GameObject.Find("Payment(Clone)") == null){
			Instantiate(paymentPrefab);
		}
	}
}
