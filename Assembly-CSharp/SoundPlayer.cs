/*
 * Plays a named clip from Resources/Sounds on a new SFX object, only when the sound PlayerPrefs
 * value is 2. Each instance subscribes to ToggleSound.SoundToggle when constructed and
 * unsubscribes in OnDestroy, setting its volume to 1 or 0 on each toggle. With autoDestroy the
 * clip plays once and this object destroys itself, leaving a KillSound component on the SFX
 * object; otherwise it loops until DestroySound.
 */
using UnityEngine;

public class SoundPlayer : ScriptableObject
{
    private GameObject sfxOBJ;
    private AudioSource src;
    public SoundPlayer()
    {
        ToggleSound.SoundToggle += new ToggleSound.SoundAction(SoundChange);
    }


    public void Init(string whatSound, bool autoDestroy)
    {

        if (PlayerPrefs.GetInt("sound") == 2)
        {
            sfxOBJ = new GameObject("SFX");
            src = sfxOBJ.AddComponent<AudioSource>();
            AudioClip aud = (AudioClip)Resources.Load("Sounds/" + whatSound, typeof(AudioClip));
            src.playOnAwake = false;
            src.clip = aud;
            src.loop = !autoDestroy;
            src.Play();

            if (autoDestroy)
            {
                sfxOBJ.AddComponent<KillSound>();
                Destroy(this);
            }
        }
        else
        {
            Destroy(this);
        }
    }

    public void ChangeVolume(float volume)
    {
        // src exists only if Init ran while the sound setting was 2.
        src.volume = volume;
    }

    public void DestroySound()
    {
        // Init made the sound object only if sound was on then, whatever the setting is now.
        if (sfxOBJ != null)
        {

            Destroy(sfxOBJ);
        }
        Destroy(this);
    }

    private void SoundChange(bool onOff)
    {
        if (onOff == true)
        {
            src.volume = 1;
        }
        else
        {
            src.volume = 0;
        }
    }

    void OnDestroy()
    {
        ToggleSound.SoundToggle -= new ToggleSound.SoundAction(SoundChange);
    }

    // Update is called once per frame
    void Update()
    {

    }

}
