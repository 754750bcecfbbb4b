/*
 * Drives the Scheduler's timing: the catch-up applied on start for time away, the per-second
 * growth of needs while running, missed events, the rating prompt and the debug cheat. Timestamps
 * are pushed into the past through Saved, and settings such as Scheduler.secondsToHunger=1 shorten
 * the step so that a few seconds of waiting show growth. InRange allows for frame timing in checks
 * made while the game runs.
 */
using System;
using UnityEngine;
using Xunit;

public class SchedulerTests : GameTest
{
    /// <summary>
    /// One second in DateTime ticks, the unit of the pet's timestamps.
    /// </summary>
    static readonly long Second = TimeSpan.TicksPerSecond;

    [Fact]
    public void NeedsCatchUpAfterTimeAwayGrowEachSecondAndTheNextEventIsNotified()
    {
        Saved(pet => pet.hungerTimestamp -= 600 * Second);
        StartMain("Scheduler.secondsToHunger=20", "Scheduler.secondsToCuriosity=1");
        // 600 s away at one step per 20 s gives 30 hunger steps on start.
        Assert.Equal(60, Pet.Hunger);
        Assert.True(Printed("notification in") && Pet.eventTimestamp > DateTime.Now.Ticks);
        Wait(2.5);
        Assert.InRange(Pet.Curiosity, 91, 93);
        // Mood is 100 less the rounded weighted sum of the needs.
        Assert.Equal(100 - Mathf.RoundToInt(Pet.Hunger / 2.5f + Pet.Fun / 3.33f + Pet.Curiosity / 10f), Pet.Mood);
    }

    [Fact]
    public void HungerOver100CostsLifeAwayAndWhileRunning()
    {
        Saved(pet => { pet.Hunger = 90; pet.hungerTimestamp -= 40 * Second; });
        StartMain("Scheduler.secondsToHunger=1");
        // Hunger stops at 100, and the catch-up has already taken Life down to 90; while the game
        // runs, excess hunger keeps costing Life.
        Assert.Equal((100, 90), (Pet.Hunger, Pet.Life));
        Wait(2.5);
        Assert.Equal(100, Pet.Hunger);
        Assert.InRange(Pet.Life, 84, 88);
    }

    [Fact]
    public void MoodIs10WhileLifeIsUnder30()
    {
        Saved(pet => pet.Life = 29);
        StartMain();
        Wait(1);
        Assert.Equal(10, Pet.Mood);
    }

    [Fact]
    public void ResumingAfterAPauseRedoesTheCatchUp()
    {
        StartMain("Scheduler.secondsToFun=1");
        Player.Pause(true);
        Wait(3);
        // Nothing ticks while the game is paused; on resume, the paused time is caught up.
        Assert.Equal(80, Pet.Fun);
        Player.Pause(false);
        Wait(1.1);
        Assert.InRange(Pet.Fun, 83, 84);
    }

    [Fact]
    public void AnEventThatFellDueWhileAwayIsMissedAndATapGoesOn()
    {
        Saved(pet => pet.eventTimestamp = DateTime.Now.Ticks - 600 * Second);
        StartMain();
        Assert.False(Shown("EventPanel"));
        // An event whose time passed while away is not shown; its loss result appears instead, and
        // a tap closes it and schedules the next event.
        Assert.StartsWith("Cthulhu looks angry", Label("ResultText"));
        Assert.Equal("10", Label("MalignityNr"));
        Wait(1.2);
        Player.Touch(500, 500, 500, 500);
        Assert.False(Shown("ResultPanel"));
        Assert.True(Pet.eventTimestamp > DateTime.Now.Ticks);
    }

    [Fact]
    public void TheRatingPromptOpensTheStorePage()
    {
        Saved(pet => { pet.eventTimestamp = DateTime.Now.Ticks + 3600 * Second; pet.ratingTimestamp = DateTime.Now.Ticks - Second; });
        StartMain();
        Assert.True(Shown("RatingWindow"));
        Tap("RateNow");
        Assert.True(Printed("url: market://details?id=com.torteren.cthulhu"));
        Assert.False(Shown("RatingWindow"));
        // -1 stops any further prompt.
        Assert.Equal(-1, Pet.ratingTimestamp);
    }

    [Fact]
    public void RatingNoEndsThePromptAndLaterWaitsADay()
    {
        Saved(pet => { pet.eventTimestamp = DateTime.Now.Ticks + 3600 * Second; pet.ratingTimestamp = DateTime.Now.Ticks - Second; });
        StartMain();
        Tap("RateLater");
        // Later pushes the prompt a day ahead, with a minute of tolerance.
        Assert.InRange(Pet.ratingTimestamp - DateTime.Now.Ticks, TimeSpan.TicksPerDay - 60 * Second, TimeSpan.TicksPerDay);
        Start("cthulhu");
        Assert.False(Shown("RatingWindow"));
        Saved(pet => pet.ratingTimestamp = DateTime.Now.Ticks - Second);
        Start("cthulhu");
        Tap("NoRating");
        Assert.Equal(-1, Pet.ratingTimestamp);
        Assert.False(Printed("url:"));
    }

    [Fact]
    public void TheDebugCheatRestoresTheStatsAndBringsTheNextEventToAMinute()
    {
        Saved(pet => { pet.Life = 20; pet.Hunger = 90; });
        StartMain();
        Tap("DebugCheat");
        Assert.Equal((70, 50, 50), (Pet.Life, Pet.Fun, Pet.Hunger));
        // The cheat sets Life 70, Fun 50, Hunger 50 and puts the next event about a minute away.
        Assert.InRange(Pet.eventTimestamp - DateTime.Now.Ticks, 59 * Second, 60 * Second);
    }
}
