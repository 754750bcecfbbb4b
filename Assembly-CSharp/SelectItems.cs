using UnityEngine;
using UnityEngine.UI;

public class SelectItems : MonoBehaviour
{
    public GameObject individButton;
    public Text currentText;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SelectionMade()
    {
        GameObject.Find("Cthulhu").GetComponent<ItemManager>().ConfirmSelection();
        // The "Get More" label means nothing is owned to pick, so the panel stays open.
        if (currentText.text != "Get More")
        {
            individButton.GetComponent<ShowIndivid>().ShowHidePanel();
        }
    }
}
