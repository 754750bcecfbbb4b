/*
 * Drives a pet's needs and a recurring timed event from wall-clock ticks stored on DataManager's
 * Cthulhu record. When DataManager raises Loaded, CheckCurrentEvents runs and then reschedules
 * itself every second. The first pass after a load or pause catches up Hunger, Fun and Curiosity
 * for the time away and may show the rating window. Later passes add at most one point per stat.
 * Every pass recomputes Mood, saves, and raises DataProcessed, while CreateNewEvent picks a random
 * future event time and announces it through NewEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scheduler : MonoBehaviour {

    /// <summary>
    /// Setting this true makes the next pass raise EventStarts once and clear it.
    /// </summary>
    public bool startEvent = false;
    public int minSeconds;
    public int maxSeconds;
    /// <summary>
    /// Grace window: an event noticed more than this many seconds after its time is reported as
    /// missed rather than started.
    /// </summary>
    public int returnInSeconds;
    public int secondsToHunger;
    public int secondsToFun;
    public int secondsToCuriosity;
    public GameObject ratingWindow;
    private DataManager dm;
    // Stuff that happens when the event after ends
    public delegate void DataProcess();
    public static event DataProcess DataProcessed;
    public delegate void EventAction(int when);
    public static event EventAction NewEvent;
    public delegate void EventAction2();
    public static event EventAction2 EventStarts; //Start event
    public delegate void EventAction3();
    public static event EventAction3 EventMissed;
    /// <summary>
    /// Set by CreateNewEvent and never cleared here, so once an event is created the re-announce
    /// and rating check are skipped for this component's life.
    /// </summary>
    bool newEvent = false;
    long timeOffset = 0;
    int timeOffsetSecs = 0;
    bool firstRun = true;
    // Use this for initialization
    void Start()
    {
        GameObject core = GameObject.Find("Cthulhu");
        dm = core.GetComponent<DataManager>();
        RegisterEvents();
    }
	
	void Update () {
	
	}

    void CheckCurrentEvents()
    {

        if (dm.Cthulhu.eventTimestamp == 0)
        {
            // When time is 0, it means there has never been an event, so let's create one!
            CreateNewEvent();
        }
        // Ticks are 100 ns, so dividing by 1000 then 10000 gives whole seconds; a positive diffS
        // means the stored event time has passed.
        long diff = System.DateTime.Now.Ticks - dm.Cthulhu.eventTimestamp;
        int diffS = 0;
            diffS = Mathf.RoundToInt(diff / 1000 / 10000);
        if (startEvent)
        {
            EventStarts();
            startEvent = false;
        }

        // Events only fire while age is below 3 and the age recorded at the last event matches the
        // current age.
        if (diffS > 0 && dm.Cthulhu.age < 3 && dm.Cthulhu.lastEventAge == dm.Cthulhu.age)
        {
            // If we are here, the event has started while we were away or app was backgrounded
            if (diffS > returnInSeconds) { EventMissed(); } else { EventStarts(); }
            CreateNewEvent();
        }

        int diffHun = 0;
       if(firstRun)
        {
            diff = System.DateTime.Now.Ticks - dm.Cthulhu.hungerTimestamp;
            diffHun = Mathf.RoundToInt(diff / 1000 / 10000);
            // Catch-up adds one Hunger per full secondsToHunger elapsed; with an interval of 60,
            // 605 seconds away adds 10.
            dm.Cthulhu.Hunger += Mathf.RoundToInt(diffHun/ secondsToHunger);
            // If Hunger gets too high, then Cthulhu loses Life
            if (dm.Cthulhu.Hunger > 100){
                // Overflow costs a third of the excess: Hunger 130 takes 10 Life and is clamped to
                // 100.
                dm.Cthulhu.Life -= Mathf.RoundToInt((dm.Cthulhu.Hunger - 100) / 3);
                dm.Cthulhu.Hunger = 100;
            }
            // if Hunger bar grew in last game session, record new Hunger timestamp
            if (diffHun / secondsToHunger > 0) { dm.Cthulhu.hungerTimestamp = System.DateTime.Now.Ticks;}
            
            diff = System.DateTime.Now.Ticks - dm.Cthulhu.funTimestamp;
            diffHun = Mathf.RoundToInt(diff / 1000 / 10000);
            // The bonus point for over 120 seconds comes on top of the secondsToFun share added
            // next from the same elapsed time.
            if (diffHun > 120) {
                dm.Cthulhu.Fun += 1;
                dm.Cthulhu.funTimestamp = System.DateTime.Now.Ticks;
            }
            dm.Cthulhu.Fun += Mathf.RoundToInt(diffHun / secondsToFun);
            if (dm.Cthulhu.Fun > 100) { dm.Cthulhu.Fun = 100; }
            
            diff = System.DateTime.Now.Ticks - dm.Cthulhu.curiosityTimestamp;
            diffHun = Mathf.RoundToInt(diff / 1000 / 10000);
            // The interval grows with Curiosity: secondsToCuriosity 60 gives 4800/80 = 60 seconds
            // at Curiosity 25 but 4800/5 = 960 at 100, and clamping at 100 keeps the divisor at
            // least 5.
            if (diffHun - ((secondsToCuriosity * 80) / (105 - dm.Cthulhu.Curiosity)) > 0)
            {
                // Each loop adds a point, then spends one interval, measured at the new Curiosity,
                // from the remaining seconds.
                while(diffHun > 0)
                {
                    dm.Cthulhu.Curiosity ++;

                    if(dm.Cthulhu.Curiosity > 100)
                    {
                        dm.Cthulhu.Curiosity = 100;
                    }
                    diffHun -= ((secondsToCuriosity * 80) / (105-dm.Cthulhu.Curiosity));
                }
            }
            if(dm.Cthulhu.Curiosity > 100)
            {
                dm.Cthulhu.Curiosity = 100;
            }

            // record new Curiosity timestamp if Curiosity has grown, which leaves diffHun at or below 0
            if (diffHun <= 0) { dm.Cthulhu.curiosityTimestamp = System.DateTime.Now.Ticks; }       

            // Save current time
            dm.Cthulhu.lastLoginTimestamp = System.DateTime.Now.Ticks;

            if (!newEvent)
            {
                // Seconds until the pending event; this is negative once it has passed.
                int diffMS = Mathf.RoundToInt((dm.Cthulhu.eventTimestamp - System.DateTime.Now.Ticks) / 1000 / 10000);
                if(PlayerPrefs.GetInt("pushfail")==1){
                    NewEvent(diffMS);
                }
                diff = System.DateTime.Now.Ticks - dm.Cthulhu.ratingTimestamp;
                diffS = Mathf.RoundToInt(diff / 1000 / 10000);

                // A ratingTimestamp of -1 keeps the rating window from opening.
                if (dm.Cthulhu.ratingTimestamp == -1){diffS = 0;}

                if (diffS > 0 && dm.Cthulhu.age < 3 && dm.Cthulhu.lastEventAge == dm.Cthulhu.age)
                {
                    ratingWindow.SetActive(true);
                }
            }
            firstRun = false;
        } else
        {
            // Steady-state passes raise each stat by one at most and reset its timestamp; Fun uses
            // a fixed 120 seconds instead of secondsToFun.
            diff = System.DateTime.Now.Ticks - dm.Cthulhu.hungerTimestamp;
            diffHun = Mathf.RoundToInt(diff / 1000 / 10000);
            if (diffHun >= secondsToHunger)
            {
                dm.Cthulhu.Hunger++;
                dm.Cthulhu.hungerTimestamp = System.DateTime.Now.Ticks;
                // If Hunger gets too high, then Cthulhu loses Life
                if (dm.Cthulhu.Hunger > 100)
                {
                    dm.Cthulhu.Life -= 2;
                    dm.Cthulhu.Hunger = 100;
                }
            }
            diff = System.DateTime.Now.Ticks - dm.Cthulhu.funTimestamp;
            diffHun = Mathf.RoundToInt(diff / 1000 / 10000);
            if (diffHun >= 120)
            {
                dm.Cthulhu.Fun++;
                dm.Cthulhu.funTimestamp = System.DateTime.Now.Ticks;
                if (dm.Cthulhu.Fun > 100)
                {
                    dm.Cthulhu.Fun = 100;
                }
            }
            diff = System.DateTime.Now.Ticks - dm.Cthulhu.curiosityTimestamp;
            diffHun = Mathf.RoundToInt(diff / 1000 / 10000);
            if (diffHun >= secondsToCuriosity)
            {
                dm.Cthulhu.Curiosity++;
                dm.Cthulhu.curiosityTimestamp = System.DateTime.Now.Ticks;
                if (dm.Cthulhu.Curiosity > 100)
                {
                    dm.Cthulhu.Curiosity = 100;
                }
            }
        }

        // Life 100, Hunger 50, Fun 30, Curiosity 20 gives 0 + 20 + 9.01 + 2, which rounds to 31,
        // so Mood is 69.
        dm.Cthulhu.Mood = 100 - Mathf.RoundToInt((100-dm.Cthulhu.Life) / 5f + dm.Cthulhu.Hunger / 2.5f + dm.Cthulhu.Fun / 3.33f + dm.Cthulhu.Curiosity / 10f); // weird formula

        // No matter what, Mood is 10 if Life is under 30
        if(dm.Cthulhu.Life < 30)
        {
            dm.Cthulhu.Mood = 10;
        }

        dm.Cthulhu.Save();

        DataProcessed?.Invoke();

        // Forms the one-second polling loop; each Loaded raise starts its own chain.
        Invoke("CheckCurrentEvents", 1f);
    }

    void CreateNewEvent()
    {
        // Unity's integer Random.Range excludes maxSeconds.
        timeOffsetSecs = Random.Range(minSeconds, maxSeconds);
        timeOffset = timeOffsetSecs * 1000L * 10000L;
        // Saved at once as an absolute tick time, so a restart sees the same event.
        dm.Cthulhu.eventTimestamp = System.DateTime.Now.Ticks + timeOffset;
        dm.Cthulhu.Save();
        newEvent = true;
        NewEvent(timeOffsetSecs);
    }

    void OnApplicationPause(bool pause)
    {
        // Runs on both pause and resume, so the next pass redoes catch-up for time spent in the
        // background.
        firstRun = true;
    }

    void RegisterEvents()
    {
        DataManager.Loaded += new DataManager.LoadAction(CheckCurrentEvents);
    }

    /// <summary>
    /// A fresh delegate for the same method still unsubscribes, since delegate equality compares
    /// target and method.
    /// </summary>
    void OnDestroy()
    {
        // UNREGISTER EVENTS!!!
        DataManager.Loaded -= new DataManager.LoadAction(CheckCurrentEvents);
    }
}
