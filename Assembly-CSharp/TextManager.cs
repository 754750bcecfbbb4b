/*
 * Drives the creature's status display and the screens around a timed event. Once DataManager
 * reports that data is loaded, Update moves and recolours five status bars every frame from the
 * creature's stats. Clicking the creature opens or closes the status bubbles with animations, and
 * the two action buttons are disabled while the bubbles are open. Static events from Scheduler and
 * EventManager move the UI through a cycle: the event panel, then the result panel, then a
 * floating tap prompt, then back to normal on a touch. The eventShown and waitForTouch flags link
 * these steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour {
    public GameObject EventPanel;
    public GameObject ResultPanel;
    public GameObject EventButtons;
    public Text EventText;
    public Text malignityNr;
    public Image funBar;
    public Image hungerBar;
    public Image lifeBar;
    public Image curiosityBar;
    public Image funFrame;
    public Image hungerFrame;
    public Image curiosityFrame;
    public Image lifeFrame;
    public Image funIcon;
    public Image hungerIcon;
    public Image curiosityIcon;
    public Image lifeIcon;
    public Image moodBar;
    public Image moodFrame;
    public Image resultIcon;
    public GameObject letterPrefab;
    public Canvas canvas;
    public GameObject camIcon;
    public GameObject indIcon;

    bool dataLoaded = false;
    DataManager dm;
    /// <summary>
    /// Set by WaitForTouch and cleared by ReturnToNormal; while true, any new touch ends the result
    /// screen.
    /// </summary>
    bool waitForTouch = false;
    CreateFloatingText fTxt;
    /// <summary>
    /// Tracks whether the bubbles are open, so each click plays the opposite animation.
    /// </summary>
    bool bubblesShown = false;
    /// <summary>
    /// True from the start of an event until ReturnToNormal; while true, clicks on the creature
    /// leave the bubbles alone.
    /// </summary>
    bool eventShown = false;

    public Button individButton;
    public Button camButton;

    // Use this for initialization
    void Start ()
    {
        fTxt = new CreateFloatingText();
        // Subscriptions are made before any data arrives, so the Loaded callback cannot be missed
        // once Start has run.
        RegisterEvents();
        hideBubbles();
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // dm stays null until Loaded runs, so nothing is read before then.
	    if (dataLoaded)
        {
            SetText("hunger", dm.Cthulhu.Hunger.ToString());
            SetText("fun", dm.Cthulhu.Fun.ToString());
            SetText("life", dm.Cthulhu.Life.ToString());
            SetText("curiosity", dm.Cthulhu.Curiosity.ToString());
            SetText("mood", dm.Cthulhu.Mood.ToString());

            // Check if player can resume after event ended
            foreach (Touch touch in Input.touches)
            {
                if (waitForTouch)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        ReturnToNormal();
                    }
                }
            }
        }
	}
    // Called when data is loaded
    public void Loaded()
    {
        // The DataManager is looked up on the object named "Cthulhu"; if that object is missing,
        // this line throws.
        var cthulhu = GameObject.Find("Cthulhu");
        dm = cthulhu.GetComponent<DataManager>();
        dataLoaded = true;

        // The buttons become usable half a second after loading, not at once.
        Invoke("ActivateButtons", 0.5f);
    }
    void ActivateButtons()
    {
        individButton.interactable = true;
        camButton.interactable = true;
    }
    // Change UI so the job animation can play
    public void ChangeDisplays()
    {
        // The bubbles are collapsed at once, without the close animation, and bubblesShown is
        // reset so the next click after the event opens them again; the buttons they disabled
        // are enabled again.
        hideBubbles();
        hideOrange(false);
        EventPanel.SetActive(true);
        bubblesShown = false;
        ActivateButtons();
        // This blocks ShowHideBubbles until ReturnToNormal clears the flag.
        eventShown = true;
    }
    // Hide status bubbles
    public void hideBubbles()
    {
        // A scale of zero on x and y makes each element invisible while it stays active; the open
        // and close animations play on these same transforms.
        lifeBar.transform.parent.localScale = new Vector3(0, 0, 1);
        hungerBar.transform.parent.localScale = new Vector3(0, 0, 1);
        funBar.transform.parent.localScale = new Vector3(0, 0, 1);
        curiosityBar.transform.parent.localScale = new Vector3(0, 0, 1);
        moodBar.transform.parent.localScale = new Vector3(0, 0, 1);

        hungerFrame.transform.localScale = new Vector3(0, 0, 1);
        funFrame.transform.localScale = new Vector3(0, 0, 1);
        curiosityFrame.transform.localScale = new Vector3(0, 0, 1);
        lifeFrame.transform.localScale = new Vector3(0, 0, 1);
        moodFrame.transform.localScale = new Vector3(0, 0, 1);

        curiosityIcon.transform.localScale = new Vector3(0, 0, 1);
        hungerIcon.transform.localScale = new Vector3(0, 0, 1);
        funIcon.transform.localScale = new Vector3(0, 0, 1);
        lifeIcon.transform.localScale = new Vector3(0, 0, 1);       
    }
    // Hide/show job and feed icons
    public void hideOrange(bool shown)
    {
        camIcon.SetActive(shown);
        indIcon.SetActive(shown);
    }
    // Show status bubbles
    public void ShowHideBubbles(bool tutorial)
    {
        // The tutorial flag comes from the click event; while it is true, or while an event is on
        // screen, the click changes nothing.
        if (!eventShown && !tutorial)
        {
            if (bubblesShown)
            {
                bubblesShown = false;
                // Life
                lifeBar.transform.parent.GetComponent<Animation>().Play("bubbles_close");
                lifeFrame.GetComponent<Animation>().Play("bubbles_close");
                lifeIcon.GetComponent<Animation>().Play("bubbles_close");
                // Hunger
                hungerBar.transform.parent.GetComponent<Animation>().Play("bubbles_close");
                hungerFrame.GetComponent<Animation>().Play("bubbles_close");
                hungerIcon.GetComponent<Animation>().Play("bubbles_close");
                // Fun
                funBar.transform.parent.GetComponent<Animation>().Play("bubbles_close");
                funFrame.GetComponent<Animation>().Play("bubbles_close");
                funIcon.GetComponent<Animation>().Play("bubbles_close");
                // Curiosity
                curiosityBar.transform.parent.GetComponent<Animation>().Play("bubbles_close");
                curiosityFrame.GetComponent<Animation>().Play("bubbles_close");
                curiosityIcon.GetComponent<Animation>().Play("bubbles_close");
                // Mood
                moodBar.transform.parent.GetComponent<Animation>().Play("mood_close");
                moodFrame.GetComponent<Animation>().Play("mood_close");

                individButton.interactable = true;
                camButton.interactable = true;
            }
            else
            {
                bubblesShown = true;
                // Life
                lifeBar.transform.parent.GetComponent<Animation>().Play("bubbles_open");
                lifeFrame.GetComponent<Animation>().Play("bubbles_open");
                lifeIcon.GetComponent<Animation>().Play("bubbles_open");
                // Hunger
                hungerBar.transform.parent.GetComponent<Animation>().Play("bubbles_open");
                hungerFrame.GetComponent<Animation>().Play("bubbles_open");
                hungerIcon.GetComponent<Animation>().Play("bubbles_open");
                // Fun
                funBar.transform.parent.GetComponent<Animation>().Play("bubbles_open");
                funFrame.GetComponent<Animation>().Play("bubbles_open");
                funIcon.GetComponent<Animation>().Play("bubbles_open");
                // Curiosity
                curiosityBar.transform.parent.GetComponent<Animation>().Play("bubbles_open");
                curiosityFrame.GetComponent<Animation>().Play("bubbles_open");
                curiosityIcon.GetComponent<Animation>().Play("bubbles_open");
                // Mood
                moodBar.transform.parent.GetComponent<Animation>().Play("mood_open");
                moodFrame.GetComponent<Animation>().Play("mood_open");

                // The action buttons cannot be used while the bubbles cover the screen; closing
                // the bubbles enables them again.
                individButton.interactable = false;
                camButton.interactable = false;
            }
        }
    }
    // Called when player presses stop button during event
    public void ChangeBack(string malignityStr)
    {
        EventPanel.SetActive(false);
        ResultPanel.SetActive(true);
        // The result screen shows the text passed in by EventManager, or "10" when EventMissed
        // calls this method.
        malignityNr.text = malignityStr;
        // The tap prompt appears one second after the result panel, so the result can be read
        // before a touch dismisses it.
        Invoke("WaitForTouch", 1f);
    }
    // Called when job ends
    public void WaitForTouch()
    {
        fTxt.CreateText("-Tap to continue-", 0.65f, letterPrefab, canvas);
        fTxt.FadeIn(0.8f);
        fTxt.Move(0, 400);
        fTxt.StartFloating(1.0f);
        // In the editor the screen also returns by itself after three seconds, so it can end
        // without a touch.
        if (Application.isEditor)
        {
            Invoke("ReturnToNormal", 3.0f);
        }
        waitForTouch = true;
    }
    // Let the player continue
    public void ReturnToNormal()
    {
        fTxt.DestroyText();
        ResultPanel.SetActive(false);
        // The job and feed icons, hidden during the event, are shown again; clearing eventShown
        // lets clicks toggle the bubbles again.
        hideOrange(true);
        waitForTouch = false;
        eventShown = false;
    }
    // Set bar and frame scale
    public void SetText(string type, string content)
    {
        // The content argument is not read; each case reads its stat from dm directly.
        switch (type)
        {
            case "hunger":
                // The bar drops by two units per point, so Hunger 50 gives y = -100 and Hunger 100
                // gives y = -200. The frame turns red only at exactly 100.
                Vector3 pos = new Vector3(0, -dm.Cthulhu.Hunger * 2, 0);
                hungerBar.transform.localPosition = pos;
                hungerBar.color = getScale(dm.Cthulhu.Hunger);
                if (dm.Cthulhu.Hunger == 100)
                {
                    hungerFrame.color = Color.red;
                }
                else
                {
                    hungerFrame.color = Color.white;
                }
                break;
            case "fun":
                pos = new Vector3(0, -dm.Cthulhu.Fun * 2, 0);
                funBar.transform.localPosition = pos;
                funBar.color = getScale(dm.Cthulhu.Fun);
                if (dm.Cthulhu.Fun == 100)
                {
                    funFrame.color = Color.red;
                }
                else
                {
                    funFrame.color = Color.white;
                }
                break;
            case "life":
                // Life works the other way round: Life 100 gives y = 0 and Life 0 gives y = -200.
                // The colour uses 100 - Life, so Life 30 is scored as 70 and gets orange.
                pos = new Vector3(0, dm.Cthulhu.Life * 2 - 200, 0);
                lifeBar.transform.localPosition = pos;
                lifeBar.color = getScale(100 - dm.Cthulhu.Life);
                break;
            case "mood":
                // Mood moves along x instead: Mood 0 gives x = -35 and Mood 100 gives x = 0. The
                // colour is inverted as for life.
                pos = new Vector3(dm.Cthulhu.Mood * 0.35f - 35, 0, 0);
                moodBar.transform.localPosition = pos;
                moodBar.color = getMoodScale(100 - dm.Cthulhu.Mood);
                break;
            case "curiosity":
                pos = new Vector3(0, -dm.Cthulhu.Curiosity * 2, 0);
                curiosityBar.transform.localPosition = pos;
                curiosityBar.color = getScale(dm.Cthulhu.Curiosity);
                if (dm.Cthulhu.Curiosity == 100)
                {
                    curiosityFrame.color = Color.red;
                }
                else
                {
                    curiosityFrame.color = Color.white;
                }
                break;
        }
    }
    // Get the color for the status bars based on the value
    Color getScale(int number)
    {
        Color col = new Color(0, 0, 0);
        // The checks run in order and each later match overrides the one before: 80 and up is red,
        // 61 to 79 orange, 40 to 60 yellow, 1 to 39 green (negative values too), and exactly 0
        // blue.
        if (number >= 80)
        {
            col = new Color(1, 0.22f, 0.21f);
        }
        if (number < 80)
        {
            col = new Color(1, 0.64f, 0.21f);
        }
        if (number < 61)
        {
            col = new Color(1, 0.93f, 0.21f);
        }
        if (number < 40)
        {
            col = new Color(0.21f, 1, 0.21f);
        }
        if (number == 0)
        {
            col = new Color(0.21f, 0.35f, 1);
        }
        // Every colour is drawn slightly see-through.
        col.a = 0.8f;

        return col;
    }
    Color getMoodScale(int number)
    {
        // High mood snaps to the blue colour: Mood 85 gives 15, which becomes 0 and blue, while
        // Mood 70 gives 30 and stays green.
        if (number <= 20)
        {
            number = 0;
        }
        return getScale(number);
    }
    // Called when scheduler sets off an event that the player didnt stop
    void EventMissed()
    {
        hideOrange(false);
        // ChangeBack opens the result panel first; the text and icon set after it replace the
        // result display for a missed event.
        ChangeBack("10");
        EventText.text = "Cthulhu looks angry because you seemingly had better things to do than help him. Next time I'll be there little one, I promise!";
        resultIcon.sprite = (Sprite)Resources.Load("Textures/malignity_plus", typeof(Sprite));
    }
    // EventHandling
    void RegisterEvents()
    {
        // These are static events, so OnDestroy must remove each handler; otherwise they keep
        // calling a destroyed component.
        DataManager.Loaded += Loaded;
        Scheduler.EventStarts += ChangeDisplays;
        EventManager.EventOver += ChangeBack;
        Scheduler.EventMissed += EventMissed;
        ClickCthulhu.Clicked += ShowHideBubbles;
    }
    void OnDestroy()
    {
        DataManager.Loaded -= Loaded;
        Scheduler.EventStarts -= ChangeDisplays;
        EventManager.EventOver -= ChangeBack;
        Scheduler.EventMissed -= EventMissed;
        ClickCthulhu.Clicked -= ShowHideBubbles;
    }
}
