using UnityEngine;

public class ShowHelp : MonoBehaviour
{
    public GameObject helpScreen;
    public delegate void HelpAction();
    public static event HelpAction Opened;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only opens the screen despite the name.
    /// </summary>
    public void ShowHideHelp()
    {
        helpScreen.SetActive(true);
        // Throws if no listener has subscribed to Opened.
        Opened();
    }
}
