/*
 * Moves a UI scrollbar in steps of 0.1 for each touch that moved vertically during the frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollWithButtons : MonoBehaviour
{
    public Scrollbar sBar;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.deltaPosition.y > 0)
            {
                 // Upward drags lower the value, and each touch counts, so two fingers moving up
                 // take 0.5 to 0.3.
                 sBar.value = Mathf.Clamp(sBar.value - 0.1f, 0f, 1f);
            }

            if (touch.deltaPosition.y < 0)
            {
                 sBar.value = Mathf.Clamp(sBar.value + 0.1f, 0f, 1f);
            }
        }
    }
}
