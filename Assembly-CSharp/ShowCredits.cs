using UnityEngine;

public class ShowCredits : MonoBehaviour
{
    public GameObject Credits;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Only shows the credits; HideCredits is the way to close them.
    /// </summary>
    void OnMouseDown()
    {
        Credits.SetActive(true);
    }

    public void HideCredits()
    {
        Credits.SetActive(false);
    }
}
