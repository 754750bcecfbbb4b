/*
 * Checks the main scene's UI: the stat bubbles opened and closed by tapping the pet, blinking, the
 * picture share, sound settings, Play Games buttons, credits, floating captions and the navigation
 * scene. Each test starts fresh and finds objects by name, and Animation(name) returns the named
 * object's Animation so the test can read what is playing.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : GameTest
{
    static Animation Animation(string name) => GameObject.Find(name).GetComponent<Animation>();

    [Fact]
    public void TappingThePetOpensAndClosesTheBubblesWhichFollowTheValues()
    {
        Saved(pet => { pet.Hunger = 85; SetCoins(pet, 1234); });
        StartMain();
        Tap("Cthulhu");
        Assert.Contains("bubbles_open", Animation("HungerIcon").Playing);
        // The clothes button is disabled while the bubbles are open.
        Assert.False(GameObject.Find("ClothesButton").GetComponent<Button>().interactable);
        // Hunger 85 colours the bar red and sets its y to -170; coins show with a thousands
        // separator.
        Assert.Equal(new Color(1, 0.22f, 0.21f, 0.8f), GameObject.Find("HungerBar").GetComponent<Image>().color);
        Assert.Equal(-170f, GameObject.Find("HungerBar").transform.localPosition.y);
        Assert.Equal(("1,234", "0"), (Label("Gold"), Label("Wickedness")));
        Tap("Cthulhu");
        Assert.Contains("mood_close", Animation("MoodBubble").Playing);
        Assert.True(GameObject.Find("ClothesButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ThePetBlinksEveryFewSeconds()
    {
        StartMain();
        // A blink shows both lids within 6.5 s and clears them within 0.3 s.
        WaitFor(() => Shown("EyeLidLeft"), 6.5);
        Assert.True(Shown("EyeLidRight"));
        Wait(0.3);
        Assert.False(Shown("EyeLidLeft"));
    }

    [Fact]
    public void APictureIsSavedAndSharedAndCancellingRestores()
    {
        StartMain();
        Tap("CameraButton");
        Assert.True(Shown("InputField") && Shown("CancelShare"));
        Assert.False(Shown("TopBar"));
        Tap("CancelShare");
        Assert.True(Shown("TopBar"));
        Assert.False(Shown("InputField"));
        Tap("CameraButton");
        // The first tap opens the share view, and the second saves the picture into the data
        // folder and shares it through an Android intent.
        Tap("CameraButton");
        Wait(0.1);
        var picture = Directory.GetFiles(DataFolder, "*.png").Single();
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(picture).Take(4));
        Assert.True(Printed("android: android.content.Intent.putExtra(android.content.Intent.EXTRA_STREAM, android.net.Uri.parse()"));
        Assert.True(Printed("startActivity(android.content.Intent)"));
        Assert.True(Shown("TopBar"));
    }

    [Fact]
    public void SoundTogglesMusicChangesAndEffectsPlayOnceAndGo()
    {
        StartMain();
        Assert.True(Printed("sound: happy (loop)"));
        Tap("SoundIcon");
        // Sound 1 means off: the icon swaps and the music stops.
        Assert.Equal((1, "sound_off"), (PlayerPrefs.GetInt("sound"), GameObject.Find("SoundIcon").GetComponent<Image>().sprite.name));
        Assert.True(Printed("sound stopped: happy"));
        Tap("SoundIcon");
        Tap("DebugMusic");
        Tap("DebugMusic");
        // Turning sound back on and then two DebugMusic taps leave sound at 2 and the loop track
        // playing.
        Assert.Equal(2, PlayerPrefs.GetInt("sound"));
        Assert.Equal("sound: loop (loop)", Engine.Log.Last(line => line.StartsWith("sound:")));
        WaitFor(() => Printed("sound: seagull"), 10);
        Assert.True(Shown("SFX"));
        Wait(0.7);
        // An effect plays once on an SFX object, which is gone 0.7 s later.
        Assert.False(Shown("SFX"));
    }

    [Fact]
    public void AchievementsAndLeaderboardsSignInFirst()
    {
        // gplay 2 stops the game from signing in on start; the achievements button then activates
        // Play Games, signs in, shows the achievements and sets gplay to 1.
        PlayerPrefs.SetInt("gplay", 2);
        StartMain();
        Assert.False(Printed("sign-in"));
        Tap("AchievementsButton");
        Assert.Equal(new[] { "play games: activated", "play games: sign-in ok", "play games: achievements shown" }, Engine.Log.TakeLast(3));
        Assert.Equal(1, PlayerPrefs.GetInt("gplay"));
        Tap("LeaderboardButton");
        Tap("MalignityBoardButton");
        Assert.True(Printed("play games: leaderboards shown") && Printed("play games: leaderboard YOUR_LEADERBOARD_ID shown"));
    }

    [Fact]
    public void CreditsAreShownAndHidden()
    {
        StartMain();
        Tap("CreditsButton");
        Assert.True(Shown("Credits"));
        Tap("Credits");
        Assert.False(Shown("Credits"));
    }

    [Fact]
    public void CaptionsAreLettersOverOutlinesThatFadeFloatAndGo()
    {
        Saved(pet => pet.Hunger = 0);
        StartMain();
        Tap("HungerIcon");
        var letters = Engine.Objects.Where(g => g.GetComponent<FloatingLetter>() != null).ToList();
        Assert.Contains("fade_in", letters[1].GetComponent<Animation>().Playing);
        Wait(0.1);
        // Each character makes two objects, an outline and then its letter, and each fades in.
        Assert.Equal(2 * "Cthulhu is full!".Length, letters.Count);
        var (outline, letter) = (letters[0].GetComponent<Text>(), letters[1].GetComponent<Text>());
        Assert.Equal(("C", Color.white.r, Color.black.r), (letter.text, letter.color.r, outline.color.r));
        // The outline sits one unit left of and below its letter.
        Assert.Equal((-600f, -601f), (letter.transform.localPosition.y, outline.transform.localPosition.y));
        Assert.Equal(letter.transform.localPosition.x - 1, outline.transform.localPosition.x, 3);
        Wait(1);
        Assert.Contains("float_out", letter.GetComponent<Animation>().Playing);
        // After a second, the letter floats out and fade_in plays backwards.
        Assert.True(letter.GetComponent<Animation>()["fade_in"].speed < 0);
        Wait(2.1);
        // All letters are gone about 3 s after the caption began.
        Assert.DoesNotContain(Engine.Objects, g => g.GetComponent<FloatingLetter>() != null);
    }

    [Fact]
    public void TheNavigationAgentReachesItsTarget()
    {
        Start("navigation");
        var agent = GameObject.Find("Agent").transform;
        // The agent starts between x 0.5 and 2.5 and stands on the target within 3.5 s.
        Assert.InRange(agent.position.x, 0.5f, 2.5f);
        Wait(3.5);
        Assert.Equal(GameObject.Find("Target").transform.position, agent.position);
    }
}
