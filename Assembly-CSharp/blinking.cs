/*
 * Makes the pet blink: once Time.time passes nextChange, Update flips every eyelid object
 * together, keeping the eyes shut for closedTime and open for a random span between minWait and
 * maxWait. StopBlinking disables the script and leaves the eyes open.
 */
using System;
using UnityEngine;

[Serializable]
public partial class blinking : MonoBehaviour
{
    public GameObject[] eyeLids;
    public float minWait = 2f;
    public float maxWait = 6f;
    public float closedTime = 0.15f;
    private float nextChange;

    public void Start()
    {
        nextChange = Time.time + UnityEngine.Random.Range(minWait, maxWait);
    }

    public void Update()
    {
        // The eyes close for closedTime, then stay open for a random wait.
        if (Time.time >= nextChange)
        {
            // The first lid's state decides the next state for all of them, so eyeLids must hold
            // at least one object.
            bool close = !eyeLids[0].activeSelf;
            SetEyes(close);
            nextChange = Time.time + (close ? closedTime : UnityEngine.Random.Range(minWait, maxWait));
        }
    }

    public void StopBlinking()
    {
        enabled = false;
        SetEyes(false);
    }

    private void SetEyes(bool closed)
    {
        for (int i = 0; i < eyeLids.Length; i++)
        {
            eyeLids[i].SetActive(closed);
        }
    }
}
