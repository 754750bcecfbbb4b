/*
 * Runs the first-launch walkthrough as a chain of timed steps. Start reads the "tutorial" and
 * "intro" PlayerPrefs keys. Clicks on the creature reach WakeUp through ClickCthulhu.Clicked,
 * which either plays the wake-up sequence or, when saved progress is 1, resumes at the happy-text
 * step. Most steps schedule the next one with Invoke by method name, so renaming a step means
 * updating those strings. At pause points WaitForTab shows a prompt and Update waits for a touch,
 * with tabNr choosing the next step; in the editor, timed Invokes take the tap's place. The run
 * ends through TutChoiceMade, ShowDiagrams and FinishTutorial, which stores progress 2 and
 * restores the full UI.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour {

    /// <summary>
    /// Hidden for the whole tutorial and all re-enabled in FinishTutorial; only index 3 is switched
    /// on early, when resuming at progress 1.
    /// </summary>
    public GameObject[] UIElements;
    public GameObject soundSetting;

    public GameObject canvas3d;
    public GameObject Cthulhu;
    public GameObject[] eyeLids;
    public GameObject Zzzz;
    public GameObject funBubble;
    public GameObject funFrame;
    public GameObject funIcon;
    public Image moodBar;
    public Image moodFrame;
    public GameObject bubbleFill;
    public GameObject originalBubble;
    public GameObject[] disabledBubbles;
    public Canvas canvas;
    public GameObject letterPrefab;
    public GameObject letterPrefabDown;
    public GameObject eventPanel;
    public GameObject malignityPanel;
    public GameObject scalePanel;
    public GameObject orangeArrow;
    public Text storyText;
    public Text[] choices;
    public GameObject[] choiceButtons;
    public GameObject resultPanel;
    public Image[] resultIcons;
    public GameObject bubbleScale;
    
    public GameObject TextBG;

    /// <summary>
    /// WakeUp reacts only while this is true, so later clicks on the creature cannot restart the
    /// tutorial once a wake-up or resume branch has run.
    /// </summary>
    private bool firstRun = true;
    /// <summary>
    /// Goes from 0 to 1 on the first click, to 2 when FirstText runs 2 s later, and to 3 on the
    /// "Hey wake up!" click. A click while it is 1 matches no branch in WakeUp and does nothing.
    /// </summary>
    private int wakeUpCount = 0;
    /// <summary>
    /// One floating text shared by the steps; each step destroys it or reuses it before writing a
    /// new message.
    /// </summary>
    private CreateFloatingText fTxt;
    /// <summary>
    /// Set by WaitForTab and cleared by the first touch Update sees, so each prompt consumes
    /// exactly one tap.
    /// </summary>
    private bool waitForTab = false;
    private int tabNr = 0;
    SoundPlayer sndFX;
    DataManager dm;

    void Start ()
    {
        // With progress 2 stored, or the "intro" key at 0, the component removes itself, and
        // OnDestroy drops the handlers that RegisterEvents adds.
        if ((PlayerPrefs.GetInt("tutorial") == 2 || PlayerPrefs.GetInt("intro") == 0))
        {
            Destroy(this);
        }
        RegisterEvents();
        var goCh = GameObject.Find("Cthulhu");
        // This DataManager is used later to change, save and report the malignity value.
        dm = goCh.GetComponent<DataManager>();
                
        // Fresh run: hides the UI, closes the eyes and keeps the snore sound in sndFX so that
        // IsAwake can destroy it.
        if (PlayerPrefs.GetInt("tutorial") == 0 && PlayerPrefs.GetInt("intro") != 0)
        {
            for (int i = 0; i < UIElements.Length; i++)
            {
                UIElements[i].SetActive(false);
            }
            soundSetting.SetActive(true);
            sndFX = ScriptableObject.CreateInstance<SoundPlayer>();
            sndFX.Init("snore", false);
            canvas3d.SetActive(false);
            Cthulhu.GetComponent<blinking>().enabled = false;
            eyeLids[0].SetActive(true);
            eyeLids[1].SetActive(true);
            Zzzz.SetActive(true);
            
            // WakeUp drops this second choice subscription once he is awake.
            EventChoice.ChoiceMade += TutChoiceMade;
        }
        // Progress 1 only hides the UI here; the first click then takes WakeUp's resume branch.
        if (PlayerPrefs.GetInt("tutorial") == 1)
        {
            for (int i = 0; i < UIElements.Length; i++)
            {
                UIElements[i].SetActive(false);
                soundSetting.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Its increment moves wakeUpCount from 1 to 2, which the next click needs to reach the "Hey
    /// wake up!" branch.
    /// </summary>
    void FirstText()
    {
        fTxt.FadeOut(1f);
        wakeUpCount++;
        TextBG.GetComponent<Image>().CrossFadeAlpha(0f, 1f, false);        
    }

    /// <summary>
    /// Setting the emission rate to 0 stops new Zzzz particles. The awake sound plays 0.5 s later
    /// and the play prompt after 1.5 s.
    /// </summary>
    void IsAwake()
    {
        sndFX.DestroySound();
        eyeLids[0].SetActive(false);
        eyeLids[1].SetActive(false);
        Zzzz.GetComponent<ParticleSystem>().emissionRate = 0;
        Cthulhu.GetComponent<blinking>().enabled = true;
        Invoke("PlaySoundAwake", 0.5f);
        Invoke("WantsPlay", 1.5f);
    }

    void PlaySoundAwake()
    {
        SoundPlayer snd = ScriptableObject.CreateInstance<SoundPlayer>();
        snd.Init("cthulhu1",true);
    }

    /// <summary>
    /// Destroys the "Hey wake up!" text before making a new one. Storing progress 1 means a restart
    /// from here resumes through the tutorial-1 branches.
    /// </summary>
    void WantsPlay()
    {
        fTxt.DestroyText();
        fTxt = new CreateFloatingText();
        fTxt.CreateText("Wanna play?", 0.7f, letterPrefab, canvas);
        fTxt.FadeIn(1f);
        fTxt.StartFloating(1f);
        fTxt.Move(0, 100);
        Invoke("ShowPlayBubble", 1f);
        Invoke("PlaySoundBubbleShown", 1.5f);
        PlayerPrefs.SetInt("tutorial",1);
    }

    void ShowPlayBubble()
    {
        funBubble.GetComponent<Animation>().Play("bubbles_open");
        funFrame.GetComponent<Animation>().Play("bubbles_open");
        funIcon.GetComponent<Animation>().Play("bubbles_open");
    }

    void PlaySoundBubbleShown()
    {
        SoundPlayer snd = ScriptableObject.CreateInstance<SoundPlayer>();
        snd.Init("cthulhu5", true);
    }

    /// <summary>
    /// Expects at least three entries in disabledBubbles.
    /// </summary>
    void ShowDisabledBubbles()
    {
        for (int i = 0; i < 3; i++)
            { 
                disabledBubbles[i].SetActive(true);
                disabledBubbles[i].GetComponent<Animation>().Play("bubbles_open");
            }
    }

    /// <summary>
    /// Reuses fTxt. Four seconds later FillBubble starts the chain through BubbleFilled and
    /// HideColorText to ShowScaleText.
    /// </summary>
    void ShowColorText()
    {
        fTxt.CreateText("Fill the bubbles!", 0.7f, letterPrefab, canvas);
        fTxt.FadeIn(1f);
        fTxt.StartFloating(1f);
        fTxt.Move(0, 0);
        
        Invoke("FillBubble", 4f);
    }

    void FillBubble()
    {
        SoundPlayer snd = ScriptableObject.CreateInstance<SoundPlayer>();
        snd.Init("cthulhu3", true);
        bubbleFill.GetComponent<Animation>().Play("bubble_fill");
        Invoke("BubbleFilled", 1f);
    }

    void BubbleFilled()
    {
        // Vector4 converts to a Color: RGB (0.21, 1, 0.21) at alpha 0.75, the same green that
        // MoodFilled gives the mood bar.
        Vector4 col = new Vector4(0.21f, 1f, 0.21f, 0.75f);
        bubbleFill.GetComponent<Image>().color = col;
        Invoke("HideColorText", 1.5f);
    }

    void HideColorText()
    {
        fTxt.FadeOut(1f);
        Invoke("ShowScaleText",1.5f);
    }

    void ShowScaleText()
    {
        fTxt.DestroyText();
        scalePanel.SetActive(true);
        Invoke("WaitForTab",1f);
        // The editor gets no touches, so a timer hides the scale panel after 4 s instead of a tap.
        if (Application.isEditor) { Invoke("HideScaleText", 4f); }
    }

    /// <summary>
    /// Reached from Update while the scale panel is open (tabNr stays 0) or from the editor timer.
    /// In the editor it also removes the tap prompt, which Update would otherwise destroy.
    /// </summary>
    void HideScaleText()
    {
        if (Application.isEditor) { fTxt.DestroyText(); }
        scalePanel.SetActive(false);
        ShowHappyText();
    }

    /// <summary>
    /// Also the resume point for progress 1. The text stays 3.5 s, fades for 1.5 s, and then
    /// ShowMood runs.
    /// </summary>
    void ShowHappyText()
    {
        fTxt = new CreateFloatingText();
        fTxt.CreateText("You made him happy!", 0.6f, letterPrefab, canvas);
        fTxt.FadeIn(1f);
        fTxt.StartFloating(1f);
        fTxt.Move(0, 0);

        TextBG.SetActive(true);
        TextBG.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, -200f, 0f);
        TextBG.GetComponent<Image>().CrossFadeAlpha(50, 1.5f, false);
        Invoke("HideHappyText", 3.5f);
    }

    void HideHappyText()
    {
        fTxt.FadeOut(1f);
        TextBG.GetComponent<Image>().CrossFadeAlpha(0f, 1f, false);
        Invoke("ShowMood", 1.5f);
    }

    /// <summary>
    /// Resets the bar to a fixed position and a yellow colour before the fill animation, so the
    /// fill always starts from the same state.
    /// </summary>
    void ShowMood()
    {
        fTxt.DestroyText();        
        moodBar.transform.parent.gameObject.SetActive(true);
        moodBar.transform.parent.GetComponent<Animation>().Play("mood_open");
        moodFrame.GetComponent<Animation>().Play("mood_open");
        Vector3 startPosition = new Vector3(-23.7f, 0f, 0f);
        moodBar.transform.localPosition = startPosition;
        Vector4 col = new Vector4(1f, 0.93f, 0.21f, 0.75f);
        moodBar.color = col;
        Invoke("FillMood", 1f);
    }

    void FillMood()
    {
        moodBar.GetComponent<Animation>().Play("mood_fill");
        Invoke("MoodFilled", 0.7f);
    }

    /// <summary>
    /// Runs after the 0.7 s fill, turns the bar green and closes the bubbles 2 s later.
    /// </summary>
    void MoodFilled()
    {
        SoundPlayer snd = ScriptableObject.CreateInstance<SoundPlayer>();
        snd.Init("cthulhu1", true);
        Vector4 col = new Vector4(0.21f, 1f, 0.21f, 0.75f);
        moodBar.color = col;
        Invoke("HideStuff", 2f);
    }

    void HideStuff()
    {
        funBubble.GetComponent<Animation>().Play("bubbles_close");
        funFrame.GetComponent<Animation>().Play("bubbles_close");
        funIcon.GetComponent<Animation>().Play("bubbles_close");
        for (int i = 0; i < 3; i++)
            { 
                disabledBubbles[i].GetComponent<Animation>().Play("bubbles_close");
            }
        // Swaps the tutorial fill bubble back for the original one and hides the scale.
        bubbleFill.SetActive(false);
        originalBubble.SetActive(true);
        bubbleScale.SetActive(false);
        Invoke("ExplainMalignity", 1.5f);
        
    }

    /// <summary>
    /// The prompt here comes with tabNr at 0 and the scale panel closed, so the tap takes Update's
    /// HideMood branch.
    /// </summary>
    void ExplainMalignity()
    {
        malignityPanel.SetActive(true);
        orangeArrow.SetActive(true);       
        if (Application.isEditor) { Invoke("HideMood", 4f); }
        SoundPlayer snd = ScriptableObject.CreateInstance<SoundPlayer>();
        snd.Init("cthulhu2", true);
        Invoke("WaitForTab", 1f);
    }

    void HideMood()
    {
        
        if (Application.isEditor) { fTxt.DestroyText(); }
        moodBar.transform.parent.GetComponent<Animation>().Play("mood_close");
        moodFrame.GetComponent<Animation>().Play("mood_close");
        malignityPanel.SetActive(false);
        orangeArrow.SetActive(false);
        Invoke("StartEvent", 0.5f);
    }

    /// <summary>
    /// All four buttons get choiceNr -1, so any answer reaches TutChoiceMade as -1.
    /// </summary>
    void StartEvent()
    {
        storyText.text = "Cthulhu will call for help from time to time asking you to make a choice like this. His wickedness will usually increase when you help out.";
        choices[0].text = "I knew that already.";
        choices[1].text = "His mood boosts the wickedness then, right?";
        choices[2].text = "Roger. More happiness, more wickedness.";
        choices[3].text = "I hate making decisions!";
        choiceButtons[0].GetComponent<EventChoice>().choiceNr = -1;
        choiceButtons[1].GetComponent<EventChoice>().choiceNr = -1;
        choiceButtons[2].GetComponent<EventChoice>().choiceNr = -1;
        choiceButtons[3].GetComponent<EventChoice>().choiceNr = -1;
        eventPanel.SetActive(true);
    }

    /// <summary>
    /// Ignores every value except -1, so story choices made after the tutorial pass through without
    /// effect.
    /// </summary>
    void TutChoiceMade(int which)
    {
        if (which == -1)
        {
            eventPanel.SetActive(false);
            resultPanel.SetActive(true);
            resultIcons[0].sprite = (Sprite)Resources.Load("Textures/malignity_plus", typeof(Sprite));
            resultIcons[1].enabled = false;
            resultIcons[2].enabled = false;
            // The tutorial's answer is taken, so each button gets its own row back for story events.
            for (int i = 0; i < choiceButtons.Length; i++)
            {
                choiceButtons[i].GetComponent<EventChoice>().choiceNr = i;
            }
            
            // The gain is 25 times shuffle; for example, shuffle 2 adds 50. The value is saved at
            // once.
            dm.Cthulhu.ChangeMalignity(25 * dm.Cthulhu.shuffle);
            
            dm.Cthulhu.Save();
            // By now the HideMood tap has raised tabNr to 1, so the next tap runs ShowDiagrams.
            Invoke("WaitForTab", 1f);
            if (Application.isEditor) { Invoke("ShowDiagrams", 4f); }
        }
    }

    /// <summary>
    /// Writes the prompt into the current fTxt object; Update destroys it on the tap.
    /// </summary>
    void WaitForTab()
    {
        fTxt.CreateText("-Tap to continue-", 0.65f, letterPrefabDown, canvas);
        fTxt.FadeIn(0.8f);
        fTxt.Move(0, 400);
        fTxt.StartFloating(1f);
        waitForTab = true;
    }

    /// <summary>
    /// Acts only when the event's flag is true and firstRun holds. The branches are tested in order
    /// within one call; the first leaves wakeUpCount at 1, so the second cannot fire on the same
    /// click.
    /// </summary>
    void WakeUp(bool tutorial)
    {
        if (tutorial && firstRun)
        {
            if (PlayerPrefs.GetInt("tutorial") == 0 && wakeUpCount == 0)
            {
                fTxt = new CreateFloatingText();
                fTxt.CreateText("Wake up Cthulhu!", 0.7f, letterPrefab, canvas);
                fTxt.FadeIn(2.5f);
                fTxt.StartFloating(1f);
                fTxt.Move(0, 100);
                Invoke("FirstText", 2f);
                TextBG.SetActive(true);
                TextBG.GetComponent<Image>().CrossFadeAlpha(50, 1.5f, false);
                wakeUpCount++;
            }

            if (wakeUpCount == 2)
            {
                // After this removal one subscription is left, from RegisterEvents, which matches
                // the single removal in OnDestroy.
                EventChoice.ChoiceMade -= TutChoiceMade;
                fTxt.DestroyText();
                fTxt = new CreateFloatingText();
                fTxt.CreateText("Hey wake up!", 0.7f, letterPrefab, canvas);
                fTxt.FadeIn(2.5f);
                fTxt.StartFloating(1f);
                fTxt.Move(0, 100);
                wakeUpCount++;
                TextBG.GetComponent<Image>().CrossFadeAlpha(50, 1.5f, false);
                Invoke("IsAwake", 0.5f);
                firstRun = false;
            }

            // Resume branch for progress 1: it shows the bubbles with the fun button disabled and
            // skips straight to ShowHappyText.
            if (PlayerPrefs.GetInt("tutorial") == 1 && wakeUpCount == 0)

            {
                wakeUpCount++;
                UIElements[3].SetActive(true);
                ShowPlayBubble();
                ShowDisabledBubbles();
                funIcon.GetComponent<Button>().enabled = false;
                firstRun = false;
                ShowHappyText();
            }
        }
    }

    /// <summary>
    /// Turns back on the two result icons that TutChoiceMade hid, then closes the result panel.
    /// </summary>
    void ShowDiagrams()
    {
        if (Application.isEditor) { fTxt.DestroyText(); }
        resultIcons[1].enabled = true;
        resultIcons[2].enabled = true;
        resultPanel.SetActive(false);
        FinishTutorial();
    }

    void FinishTutorial()
    {
        // Stores progress 2, so Start removes this component on later launches.
        PlayerPrefs.SetInt("tutorial", 2);
        Cthulhu.GetComponent<blinking>().enabled = true;
        soundSetting.SetActive(false);
        for (int i = 0; i < UIElements.Length; i++)
        {
            UIElements[i].SetActive(true);
        }
        funIcon.GetComponent<Button>().enabled = true;       

        // A "gplay" value below 2 means sign-in has not failed before; a failed attempt stores 2
        // so later runs skip it.
        if (PlayerPrefs.GetInt("gplay") < 2)    
        {
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool success) =>
            {
                if (!success)
                {
                    PlayerPrefs.SetInt("gplay", 2);
                }
                else if (success)
                {
                    // On success it reports the current malignity to the leaderboard and ignores
                    // the result callback.
                    Social.ReportScore(dm.Cthulhu.GetMalignity(), "YOUR_LEADERBOARD_ID", (bool success2) => { });
                }
            });
        }

        // Expects an object named "MusicPlayer" in the scene.
        GameObject.Find("MusicPlayer").GetComponent<MusicPlayer>().ChangeSong("loop");
    }  

    void Update()
    {
        // tabNr picks the step a tap leads to: 0 goes to HideScaleText while the scale panel is
        // open and to HideMood after it, 1 goes to ShowDiagrams. The check for 1 comes before the
        // check for 0 and its increment, and only the first touch counts, so one tap never runs
        // two steps.
        if (waitForTab)
        {
            // The break means only the first touch in the frame is handled.
            foreach (Touch touch in Input.touches)
            {
                fTxt.DestroyText();
                waitForTab = false;
                if (tabNr == 1)
                {
                    ShowDiagrams();
                }

                if (tabNr == 0 && scalePanel.activeSelf)
                {
                    HideScaleText();
                }
                else if (tabNr == 0)
                {
                    HideMood();
                    tabNr++;
                }
                break;
            }
        }
    }   

    /// <summary>
    /// Start calls this before its own checks, so the handlers exist even when the component is
    /// removing itself.
    /// </summary>
    void RegisterEvents()
    {
        ClickCthulhu.Clicked += WakeUp;
        EventChoice.ChoiceMade += TutChoiceMade;
    }
    /// <summary>
    /// Unsubscribes from the static events, which would otherwise keep calling this destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        ClickCthulhu.Clicked -= WakeUp;
        EventChoice.ChoiceMade -= TutChoiceMade;
    }
}
