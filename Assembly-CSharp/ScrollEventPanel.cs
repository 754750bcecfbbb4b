using UnityEngine;

public class ScrollEventPanel : MonoBehaviour
{
    public GameObject scrollBar;
    public GameObject scrollRect;

    // Use this for initialization
    void Start()
    {
        // Only screens wider than 0.68 width per height get the scroll view and bar; narrower ones
        // keep them inactive.
        if (((float)Screen.width / (float)Screen.height) > 0.68f)
        {
            scrollRect.SetActive(true);
            scrollBar.SetActive(true);
        }
    }

    void OnGUI()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
