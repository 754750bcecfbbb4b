/*
 * Handles the three buttons of a rating prompt; each hides the prompt's parent object and saves a
 * new ratingTimestamp on the Data held by the Cthulhu object's DataManager.
 */
using UnityEngine;

public class StoreRating : MonoBehaviour
{
    Data Cthulhu;

    // Use this for initialization
    void Start()
    {
        Cthulhu = GameObject.Find("Cthulhu").GetComponent<DataManager>().Cthulhu;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenStore()
    {
        Application.OpenURL("market://details?id=com.torteren.cthulhu");
        transform.parent.gameObject.SetActive(false);
        Cthulhu.ratingTimestamp = -1;
        Cthulhu.Save();
    }

    public void NoRating()
    {
        transform.parent.gameObject.SetActive(false);
        Cthulhu.ratingTimestamp = -1;
        Cthulhu.Save();
    }

    public void RateLater()
    {
        transform.parent.gameObject.SetActive(false);
        // Stores now plus 864000000000 ticks, which at 100 nanoseconds per tick is 24 hours.
        Cthulhu.ratingTimestamp = System.DateTime.Now.Ticks + 864000000000;
        Cthulhu.Save();
    }
}
