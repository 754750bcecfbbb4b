using UnityEngine;
using UnityEngine.UI;

public class TopBar : MonoBehaviour
{
    DataManager dm;
    public Text gold;
    public Text malignity;
    bool loaded = false;

    // Use this for initialization
    void Start ()
    {
        var cthulhu = GameObject.Find("Cthulhu");
        dm = cthulhu.GetComponent<DataManager>();
        RegisterEvents();
    }

    // Called when data is finished loading
    void DataLoaded()
    {
        loaded = true;
    }

    // Update is called once per frame
    void Update ()
    {
	    // The Cthulhu check guards against frames where loading has been signalled but no creature
	    // exists yet.
	    if (loaded && dm.Cthulhu != null)
        {
            // "N0" adds group separators with no decimals, following the current culture, for
            // example 12345 becomes "12,345".
            gold.text = dm.Cthulhu.GetCoins().ToString("N0");
            malignity.text = dm.Cthulhu.GetMalignity().ToString("N0");
        }
	}

    // EventHandling
    void RegisterEvents()
    {
        DataManager.Loaded += DataLoaded;
    }

    void OnDestroy()
    {
        DataManager.Loaded -= DataLoaded;
    }
}
