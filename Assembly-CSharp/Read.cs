using UnityEngine;

public class Read : MonoBehaviour
{
    private DataManager dm;
    public int readCost;
    public GameObject letterPrefab;
    public Canvas canvas;
    private CreateFloatingText fTxt;
    /// <summary>
    /// Guards against stacking a second "bored" message while one is still on screen; cleared only
    /// in HideText.
    /// </summary>
    private bool textShown;


    // Use this for initialization
    void Start()
    {
        GameObject cthulhu = GameObject.Find("Cthulhu");
        dm = cthulhu.GetComponent<DataManager>();
        fTxt = new CreateFloatingText();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnMouseDown()
    {
        //if there are any points move to the neconomicon screen
        if (dm.Cthulhu.Curiosity > 0)
        {
            Application.LoadLevel("neconomicon");
        }
        //if there are no points show a floating message
        else
        {
            if (textShown == false)
            {
                textShown = true;
                fTxt.CreateText("Cthulhu is bored!", 0.75f, letterPrefab, canvas);
                fTxt.Move(0f, -400f);
                fTxt.FadeIn(25f);
                // The message stays up for one second before WaitText starts fading it out.
                Invoke("WaitText", 1f);
            }
        }
    }

    void WaitText()
    {
        fTxt.FadeOut(0.35f);
        fTxt.FloatOut();
        // Gives the fade and float two seconds before the text object is destroyed.
        Invoke("HideText", 2f);
    }

    void HideText()
    {
        fTxt.DestroyText();
        textShown = false;
    }
}
