/*
 * Toggles a panel and its select button against the camera button and swaps this button's sprite;
 * closing the panel also reloads items through ItemManager on the object named Cthulhu.
 */
using UnityEngine;

public class ShowIndivid : MonoBehaviour
{
    public GameObject camButton;
    public GameObject individPanel;
    public GameObject selectButton;
    public Sprite ActiveImage;
    public Sprite CancelImage;

    /// <summary>
    /// Starts false, so the first call opens the panel.
    /// </summary>
    bool panelShown = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowHidePanel()
    {
        if (panelShown == true)
        {
            individPanel.SetActive(false);
            selectButton.SetActive(false);
            camButton.SetActive(true);
            panelShown = false;
            GetComponent<UnityEngine.UI.Image>().sprite = ActiveImage;
            // Items are reloaded only on close, after the panel is hidden.
            GameObject.Find("Cthulhu").GetComponent<ItemManager>().LoadItems();
        }
        else
        {
            individPanel.SetActive(true);
            selectButton.SetActive(true);
            camButton.SetActive(false);
            panelShown = true;
            GetComponent<UnityEngine.UI.Image>().sprite = CancelImage;
        }
    }
}
