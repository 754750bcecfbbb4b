/*
 * Switches game sound on and off when the icon is clicked. The choice is saved in PlayerPrefs
 * ("sound": 1 for off, 2 for on), and the static SoundToggle event tells listeners about the
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSound : MonoBehaviour {
    public delegate void SoundAction(bool onOff);
    public static event SoundAction SoundToggle;

    bool soundOn = false;

    public Image icon;

    // Use this for initialization
    void Start ()
    {
        // PlayerPrefs.GetInt returns 0 when the key is missing, so the first run stores 2 and
        // starts with sound on, keeping the icon's current sprite.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            PlayerPrefs.SetInt("sound", 2);
            soundOn = true;
        }
        else if (PlayerPrefs.GetInt("sound") == 1)
        {
            soundOn = false;
            icon.sprite = (Sprite)Resources.Load("Textures/sound_off", typeof(Sprite));
        }
        else
        {
            soundOn = true;
            icon.sprite = (Sprite)Resources.Load("Textures/sound_on", typeof(Sprite));
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    // Turn sound off or on
    public void OnMouseDown()
    {
        if (soundOn)
        {
            PlayerPrefs.SetInt("sound", 1);
            soundOn = false;
            // Listeners get the new state after the saved value has been written.
            SoundToggle(soundOn);
            icon.sprite = (Sprite)Resources.Load("Textures/sound_off", typeof(Sprite));
        }
        else
        {
            PlayerPrefs.SetInt("sound", 2);
            soundOn = true;
            SoundToggle(soundOn);
            icon.sprite = (Sprite)Resources.Load("Textures/sound_on", typeof(Sprite));
        }
    }
}
