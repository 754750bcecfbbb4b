using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the player does, in a new data folder; a test fails on any error the engine caught.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "cthulhu-tests", Guid.NewGuid().ToString("N"));

    protected GameTest() => Engine.Reset(data);

    protected string DataFolder => data;

    /// <summary>Changes the saved pet before the game starts.</summary>
    protected static void Saved(Action<Data> change)
    {
        var pet = new Data();
        pet.Load();
        change(pet);
        pet.Save();
    }

    protected static void SetCoins(Data pet, int coins) => pet.ChangeCoins((coins - pet.GetCoins()) * pet.shuffle);

    protected void Start(string scene, params string[] sets)
    {
        Player.Start(scene, data, sets);
        Player.Wait(0.6);
    }

    /// <summary>A scene of a game past its intro and tutorial.</summary>
    protected void StartPast(string scene, params string[] sets)
    {
        PlayerPrefs.SetInt("intro", 1);
        PlayerPrefs.SetInt("tutorial", 2);
        Start(scene, sets);
    }

    protected void StartMain(params string[] sets) => StartPast("cthulhu", sets);

    protected static string Label(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    /// <summary>Runs frames until the condition holds, for at most that many seconds.</summary>
    protected static void WaitFor(Func<bool> condition, double seconds)
    {
        for (double waited = 0; !condition() && waited < seconds; waited += 0.1) Wait(0.1);
    }

    /// <summary>Lets the Scheduler start an event at its next tick, as Scheduler.startEvent does.</summary>
    protected static void OpenEvent()
    {
        GameObject.Find("Scheduler").GetComponent<Scheduler>().startEvent = true;
        WaitFor(() => Shown("EventPanel"), 1.5);
    }

    protected static Data Pet => GameObject.Find("Cthulhu").GetComponent<DataManager>().Cthulhu;
    protected static void Tap(string name) => Player.Tap(name);
    protected static void Wait(double seconds) => Player.Wait(seconds);
    protected static void Swipe(float x2) => Player.Touch(540, 400, x2, 1400);
    protected static bool Printed(string text) => Engine.Log.Any(line => line.Contains(text));
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static string Screen => Player.Screen();

    public void Dispose()
    {
        var errors = Engine.Errors.ToList();
        Engine.Reset(data);
        Directory.Delete(data, true);
        Assert.Empty(errors);
    }
}
