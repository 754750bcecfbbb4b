/*
 * Plays the three care mini-games and the reading scene from the main scene, then checks the pet's
 * stats, coins and captions after each. Most tests save a pet through Saved before StartMain or
 * StartPast, so the game loads those values, and then drive it with taps, swipes and waits. The
 * tests that set the hunger, fun or life prefs key to 1 reach that game without tapping Help. A
 * care icon whose stat needs no care shows a caption and stays on the main scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests : GameTest
{
    /// <summary>
    /// Name of the first Pin object whose material is red, which is the pin to tap next; First
    /// throws when no pin is lit.
    /// </summary>
    static string LitPin() => Engine.Objects.First(g => g.name.StartsWith("Pin") && g.GetComponent<Renderer>().material.color.Equals(Color.red)).name;

    [Fact]
    public void FeedingFlingsFoodForCoinsAndAHitLowersHunger()
    {
        StartMain();
        Tap("HungerIcon");
        Wait(0.3);
        Assert.True(Shown("Help"));
        Tap("Help");
        Wait(0.3);
        Swipe(540);
        Wait(1);
        // The fresh pet's 30 coins fall to 10 after the fling, too few for another one, so
        // NotEnoughCoins shows.
        Assert.Equal((20, 10), (Pet.Hunger, Pet.GetCoins()));
        Assert.True(Printed("sound: munch") && Shown("NotEnoughCoins"));
        Tap("BackButton");
        Wait(0.3);
        Assert.True(Shown("Scheduler"));
        Tap("HungerIcon");
        Wait(0.5);
        // The Help screen appears only on the first visit.
        Assert.False(Shown("Help"));
    }

    [Fact]
    public void AFullPetIsNotFedAndTheLastHitFillsIt()
    {
        Saved(pet => pet.Hunger = 0);
        StartMain();
        Tap("HungerIcon");
        Assert.Contains("caption: \"Cthulhu is full!\"", Screen);
        Saved(pet => pet.Hunger = 10);
        // With the hunger key set, the feed scene runs without Help; the one hit takes Hunger from
        // 10 to 0 and ends the game with the full caption, the submerge2 animation and blinking
        // turned off.
        PlayerPrefs.SetInt("hunger", 1);
        StartPast("feed");
        Swipe(540);
        Wait(1);
        Assert.Equal(0, Pet.Hunger);
        Assert.Contains("caption: \"Cthulhu is full!\"", Screen);
        Assert.Contains("submerge2", GameObject.Find("Cthulhu").GetComponent<Animation>().Playing);
        Assert.False(GameObject.Find("Cthulhu").GetComponent<blinking>().enabled);
    }

    [Fact]
    public void PlayingPaysForHitsAndAMissEndsTheStreak()
    {
        StartMain();
        Tap("FunIcon");
        Wait(0.3);
        Tap("Help");
        Wait(0.3);
        Swipe(540);
        Wait(2.2);
        Swipe(540);
        Wait(2.2);
        // The fresh pet's 30 coins, plus 3 for the first hit and 5 for the second: the second hit
        // in a streak pays more than the first.
        Assert.Equal(30 + 3 + 5, Pet.GetCoins());
        Swipe(1080);
        Wait(2.2);
        // A swipe to the screen edge misses, and the streak of 2 is sent as the score.
        Assert.True(Printed("score 2 to YOUR_FISHING_LEADERBOARD_ID") && Printed("sound: splash"));
        Assert.Equal(60, Pet.Fun);
        Tap("BackButton");
        Wait(0.3);
        Assert.True(Shown("Scheduler"));
    }

    [Fact]
    public void AMissAtLowFunTiresThePet()
    {
        Saved(pet => pet.Fun = 20);
        PlayerPrefs.SetInt("fun", 1);
        StartMain();
        Tap("FunIcon");
        Wait(1.5);
        // At Fun 20, the miss takes Fun to 0 and the pet tires.
        Swipe(1080);
        Wait(2.2);
        Assert.Equal(0, Pet.Fun);
        Assert.Contains("caption: \"Cthulhu is tired!\"", Screen);
        Assert.Contains("submerge", GameObject.Find("Cthulhu").GetComponent<Animation>().Playing);
    }

    [Fact]
    public void HealingCostsCoinsAndLitPinsHealUntilTheTreatmentEnds()
    {
        Saved(pet => { pet.Life = 50; SetCoins(pet, 200); });
        StartMain();
        Tap("LifeIcon");
        Wait(0.3);
        Tap("Help");
        Tap("SignButton");
        Assert.Equal(50, Pet.GetCoins());
        // Signing cost 150 of the 200 coins. Each lit pin tapped adds 5 Life, taking it from 50 to
        // 75, and after the fifth the pins stop responding.
        for (int i = 0; i < 5; i++) Tap(LitPin());
        Assert.Equal(75, Pet.Life);
        Assert.True(Shown("SignButton"));
        Assert.False(GameObject.Find("Acupuncture").GetComponent<PinPoints>().enabled);
        Tap("BackButton");
        Wait(0.3);
        Assert.True(Shown("Scheduler"));
    }

    [Fact]
    public void AWrongPinOrTooFewCoinsEndTheTreatment()
    {
        Saved(pet => { pet.Life = 50; SetCoins(pet, 160); });
        PlayerPrefs.SetInt("life", 1);
        StartPast("heal");
        Tap("SignButton");
        // Taps whichever of Pin0 and Pin1 is not lit, a wrong pin, which ends the treatment with
        // Life unchanged.
        Tap(new[] { "Pin0", "Pin1" }.First(pin => pin != LitPin()));
        Assert.Equal(50, Pet.Life);
        Assert.True(Shown("SignButton"));
        // 160 less the 150 fee leaves 10, too few to sign again, so the payment window opens.
        Tap("SignButton");
        Assert.True(Shown("Payment(Clone)"));
        Assert.Equal(10, Pet.GetCoins());
    }

    [Fact]
    public void AWellPetIsNotHealed()
    {
        StartMain();
        Tap("LifeIcon");
        Wait(0.3);
        Assert.Contains("caption: \"Cthulhu is well!\"", Screen);
        Assert.True(Shown("Scheduler"));
    }

    [Fact]
    public void ACuriousPetReadsAndABoredOneSaysSo()
    {
        StartMain();
        // A curious pet's icon loads the neconomicon scene; at Curiosity 0 the icon shows a
        // caption instead.
        Tap("CuriosityIcon");
        Wait(0.3);
        Assert.Equal("scene: neconomicon", Engine.Log.Last(line => line.StartsWith("scene:")));
        Tap("BackButton");
        Wait(0.3);
        Saved(pet => pet.Curiosity = 0);
        Start("cthulhu");
        Tap("CuriosityIcon");
        Assert.Contains("caption: \"Cthulhu is bored!\"", Screen);
    }
}
