/*
 * Follows the first-run path from the intro through the tutorial to the main scene, and the setup
 * a later start does. The intro and tutorial prefs keys decide which stage a start shows: intro 1
 * skips the intro, and tutorial 2 marks the tutorial done. DataManager settings given to Start
 * overwrite the age, skip the tutorial or reset all saved data.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheFirstStartGoesToTheIntroAndALaterOneLoadsThePetAndSignsIn()
    {
        Start("cthulhu");
        Assert.True(Shown("Intro"));
        Start("cthulhu", "DataManager.hideTutorial=true");
        Assert.Equal(2, PlayerPrefs.GetInt("tutorial"));
        Assert.True(Printed("play games: sign-in ok"));
        // A new pet has 30 coins and a Mood of 100 - 45 = 55.
        Assert.Equal(("30", 100 - (0 + 12 + 24 + 9)), (Label("Gold"), Pet.Mood));
    }

    [Fact]
    public void DebugSwitchesOverwriteTheAgeOrResetEverything()
    {
        foreach (var (setting, age) in new[] { (1, 0), (2, 1), (3, 2), (4, 3) })
        {
            // overWriteAge values 1 to 4 give ages 0 to 3.
            StartMain("DataManager.overWriteAge=" + setting);
            Assert.Equal(age, Pet.age);
        }
        Start("cthulhu", "DataManager.resetAll=true");
        Assert.True(Shown("Intro"));
    }

    [Fact]
    public void MusicStoreAndNotificationsAreSetUpOnce()
    {
        StartMain();
        Tap("FunIcon");
        Wait(0.3);
        Tap("BackButton");
        Wait(0.3);
        Assert.True(Shown("Scheduler"));
        // Returning from the fun game creates no second music player, notifications object or
        // store setup.
        Assert.Single(Engine.Objects, g => g.name == "MusicPlayer");
        Assert.Single(Engine.Objects, g => g.name == "Notifications(Clone)");
        Assert.Single(Engine.Log, line => line.StartsWith("store: ready"));
    }

    [Fact]
    public void TheIntroShowsItsCaptionsDivesAndGoesToTheMainScene()
    {
        Start("cthulhu");
        // Captions come at fixed times; then the camera sinks, and the main scene loads with intro
        // set to 1.
        Wait(2.6);
        Assert.Contains("caption: \"In his dark house\"", Screen);
        Wait(8);
        Assert.Contains("caption: \"Cthulhu sleeps\"", Screen);
        Wait(1);
        Assert.True(GameObject.Find("Main Camera").transform.position.y < 2.3f);
        Wait(6);
        Assert.True(Printed("sound: ocean2") && Printed("sound: bubbles"));
        Assert.Equal("scene: cthulhu", Engine.Log.Last(line => line.StartsWith("scene:")));
        Assert.Equal(1, PlayerPrefs.GetInt("intro"));
    }

    [Fact]
    public void TheTutorialWakesThePetTeachesTheFunGameAndFinishes()
    {
        PlayerPrefs.SetInt("intro", 1);
        Start("cthulhu");
        // The tutorial starts with the pet asleep and the top bar hidden; two taps wake it and set
        // tutorial to 1.
        Assert.True(Shown("EyeLidLeft") && Printed("sound: snore"));
        Assert.False(Shown("TopBar"));
        Tap("Cthulhu");
        Wait(2.2);
        Tap("Cthulhu");
        Wait(3.5);
        Assert.Contains("caption: \"Wanna play?\"", Screen);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));

        Tap("FunIcon");
        Wait(0.3);
        // The tutorial's fun game has no way back, and the miss leaves Fun at 60.
        Assert.False(Shown("BackButton"));
        Tap("Help");
        Wait(1.2);
        Swipe(1080);
        Wait(8);
        Assert.Contains("caption: \"-Tap to continue-\"", Screen);
        Player.Touch(500, 500, 500, 500);
        Assert.Equal(60, Pet.Fun);

        Start("cthulhu");
        Tap("Cthulhu");
        Wait(1);
        Assert.Contains("caption: \"You made him happy!\"", Screen);
        Wait(11);
        Assert.True(Shown("MalignityPanel"));
        Player.Touch(500, 500, 500, 500);
        Wait(0.7);
        Tap("Choice1");
        // The first choice sets malignity to 25, and the next tap ends the tutorial.
        Assert.Equal(25, Pet.GetMalignity());
        Wait(1.2);
        Player.Touch(500, 500, 500, 500);
        Assert.Equal(2, PlayerPrefs.GetInt("tutorial"));
        Assert.True(Shown("TopBar") && Printed("sound: loop (loop)") && Printed("play games: sign-in ok"));

        // The first event's first choice shows its fixed result text.
        OpenEvent();
        Tap("Choice1");
        Assert.Equal("The fisherman rows home screaming, and Cthulhu giggles bubbles.", Label("ResultText"));
    }
}
