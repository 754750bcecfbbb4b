/*
 * Checks the game's events end to end through GameTest helpers: a scheduled event appears, a
 * choice pays its cost, risk picks success or failure, and the values change within their bounds.
 * The tests also check that scores and achievements are reported and that a deadly choice leads to
 * death and rebirth. Most tests seed the saved pet with Saved, start the game, tap buttons by
 * name, then read labels, pet fields and printed lines. StartWithStory swaps in the small CSV
 * story so that each choice's numbers are known.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EventTests : GameTest
{
    // One event: choice, cost, risk, then the success and the failure block, each text, wickedness,
    // life, hunger, fun, curiosity and gold.
    const string Story =
        "Title,Pay,20,100,paid,0,0,0,0,0,0,,,,,,,\n" +
        "Story,Risky,0,-1,won,0,0,0,0,0,0,failed,0,-30,50,-200,0,0\n" +
        ",Sure,0,100,gained,0,50,0,0,50,-50,,,,,,,\n" +
        ",Deadly,0,100,The end,0,-200,0,0,0,0,,,,,,,\n";

    /// <summary>
    /// Stores the intro and tutorial prefs before launch and gives the event manager three copies
    /// of Story, so any story it picks is this one. The panel must show within 1.5 seconds.
    /// </summary>
    void StartWithStory()
    {
        PlayerPrefs.SetInt("intro", 1);
        PlayerPrefs.SetInt("tutorial", 2);
        Player.Start("cthulhu", DataFolder, new[] { "Scheduler.startEvent=true" });
        var story = new TextAsset(Story);
        GameObject.Find("EventManager").GetComponent<EventManager>().stories = new[] { story, story, story };
        WaitFor(() => Shown("EventPanel"), 1.5);
    }

    [Fact]
    public void ANewPetsFirstEventComesOnTimeAndAChoiceChangesTheValues()
    {
        StartMain("Scheduler.minSeconds=1", "Scheduler.maxSeconds=2");
        Tap("Cthulhu");
        WaitFor(() => Shown("EventPanel"), 4);
        Assert.StartsWith("A fisherman's boat drifts", Label("StoryText"));
        Assert.Equal(("Scare him away!", "", "20"), (Label("Choice1Text"), Label("Cost1"), Label("Cost3")));
        Tap("Choice1");
        // Choice1 of the built-in first story is expected to leave fun at 70 and wickedness at
        // 129, and that 129 is the score sent to the leaderboard.
        Assert.Equal((70, 129), (Pet.Fun, Pet.GetMalignity()));
        Assert.Equal("The fisherman rows home screaming, and Cthulhu giggles bubbles.", Label("ResultText"));
        Assert.Equal(new[] { "malignity_plus", "fun_plus" }, new[] { 1, 2 }.Select(i => GameObject.Find("ResultIcon" + i).GetComponent<Image>().sprite.name));
        Assert.True(Printed("play games: score 129 to YOUR_MALIGNITY_LEADERBOARD_ID"));
        // After 1.2 seconds a touch closes the result panel, and the clothes button becomes usable
        // again.
        Wait(1.2);
        Player.Touch(500, 500, 500, 500);
        Assert.False(Shown("ResultPanel"));
        Assert.True(GameObject.Find("ClothesButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void AChoicePaysItsCostAndWithTooFewCoinsOpensTheShop()
    {
        StartWithStory();
        Tap("Choice1");
        // Pay costs 20 and leaves 10 coins. The second time, 10 is too few, so the shop opens, the
        // coins stay at 10 and the event is not counted.
        Assert.Equal(("paid", 10), (Label("ResultText"), Pet.GetCoins()));
        OpenEvent();
        Tap("Choice1");
        Assert.True(Shown("Payment(Clone)"));
        Assert.Equal((10, 1), (Pet.GetCoins(), Pet.eventsTotal));
    }

    [Fact]
    public void RiskPicksSuccessOrFailureAndValuesStayWithinTheirBounds()
    {
        Saved(pet => pet.Hunger = 80);
        StartWithStory();
        Tap("Choice2");
        // Risky has risk -1, so it takes the failure block: life 100-30 gives 70, hunger 80+50 is
        // held at 100, and fun is held at 0. Sure then adds 50 life, which is held at 100, and its
        // -50 gold leaves 0 coins.
        Assert.Equal("failed", Label("ResultText"));
        Assert.Equal((70, 100, 0), (Pet.Life, Pet.Hunger, Pet.Fun));
        OpenEvent();
        Tap("Choice3");
        Assert.Equal("gained", Label("ResultText"));
        Assert.Equal((100, 100, 0), (Pet.Life, Pet.Curiosity, Pet.GetCoins()));
    }

    [Fact]
    public void EventAchievementsAreReportedAtTheirCounts()
    {
        Saved(pet => pet.eventsTotal = 2);
        StartWithStory();
        // With two events saved, this third event reports the achievement, and the fourth event
        // must add no other event achievement line.
        Tap("Choice3");
        Assert.True(Printed("achievement YOUR_THIRD_EVENT_ACHIEVEMENT_ID at 100%"));
        OpenEvent();
        Tap("Choice3");
        Assert.Single(Engine.Log, line => line.Contains("_EVENT_ACHIEVEMENT_ID"));
    }

    [Fact]
    public void ANewAgeBringsItsOwnStoriesAndEventsGoOn()
    {
        Saved(pet => pet.eventTimestamp = DateTime.Now.Ticks - 2 * TimeSpan.TicksPerSecond);
        StartMain("DataManager.overWriteAge=2");
        // A timestamp two seconds old, with the age overwritten, is expected to give age 1 and an
        // event drawn from that age's stories.
        Assert.Equal((1, 1), (Pet.age, Pet.lastEventAge));
        Assert.True(Label("StoryText").StartsWith("A lighthouse") || Label("StoryText").StartsWith("A small cult"));
    }

    [Fact]
    public void LifeAtZeroInAnEventBringsDeathAndARebirthThatKeepsCoinsAndClothes()
    {
        Saved(pet => { pet.ChangeMalignity(200 * pet.shuffle); pet.unlockedHat[1] = true; });
        StartWithStory();
        Tap("Choice4");
        Wait(0.5);
        // Deadly takes 200 life, so the pet dies. The rebirth keeps 30 coins, 79 wickedness and
        // the unlocked hat, and life returns to 100.
        Assert.Contains("Starting with 79 wickedness", GameObject.Find("DeathText").GetComponent<TextMesh>().text);
        Assert.Contains("caption: \"Cthulhu is dead!\"", Screen);
        Wait(10);
        Assert.True(Shown("Scheduler"));
        Assert.Equal((100, 30, 79), (Pet.Life, Pet.GetCoins(), Pet.GetMalignity()));
        Assert.True(Pet.unlockedHat[1]);
    }

    [Fact]
    public void TheEventPanelScrollsOnWideScreensByTouch()
    {
        StartMain();
        UnityEngine.Screen.height = 1500;
        OpenEvent();
        Assert.True(Shown("ScrollView"));
        var bar = GameObject.Find("Scrollbar").GetComponent<Scrollbar>();
        // On a screen 1500 high each upward drag of 400 moves the bar by 0.4. Three drags reach
        // the cap of 1, and a drag the other way brings it back to 0.6.
        Player.Touch(500, 1000, 500, 600);
        Assert.Equal(0.4f, bar.value, 3);
        Player.Touch(500, 1000, 500, 600);
        Player.Touch(500, 1000, 500, 600);
        Assert.Equal(1f, bar.value);
        Player.Touch(500, 600, 500, 1600);
        Assert.Equal(0.6f, bar.value, 3);
    }
}
