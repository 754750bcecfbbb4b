/*
 * Plays one of two seagull sounds, picked at random, first 1 to 9 whole seconds after start and
 * then every 10 to 44 seconds, since the integer Random.Range excludes its upper bound.
 */
using UnityEngine;

public class Seagulls : MonoBehaviour
{
    float when;

    // Use this for initialization
    void Start()
    {
        when = UnityEngine.Random.Range(1, 10) + Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time >= when)
        {
            //pick seagull
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                SoundPlayer SFXseagull = ScriptableObject.CreateInstance("SoundPlayer") as SoundPlayer;
                // The true flag makes the clip play once without looping and lets the SoundPlayer
                // destroy itself, so no reference is kept here.
                SFXseagull.Init("seagull1", true);
            }
            else
            {
                SoundPlayer SFXseagull = ScriptableObject.CreateInstance("SoundPlayer") as SoundPlayer;
                SFXseagull.Init("seagull2", true);
            }

            when = UnityEngine.Random.Range(10, 45) + Time.time;
        }
    }
}
