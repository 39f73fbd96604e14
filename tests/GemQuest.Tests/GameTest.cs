// The tests' harness: each test on a fresh scene, built by the example's scene code, with in-memory prefs;
// the player's taps, drags and waits go through the example's Player, as typed commands do.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test builds its scene in the constructor on the shared static Host, so the assembly's
/// tests run one at a time.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        // A fixed seed makes the spawns, quests and picks the same on every run.
        Host.Seed(7);
        GameScene.Build();
        // A few frames let the new scene's objects start before the first check.
        Frames(3);
    }

    protected static LevelManager Level { get { return LevelManager.Instance; } }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Host.Step();
    }

    // A player who has done the tutorial, at the level select.
    protected static void ToLevelSelect()
    {
        // Set before the menus are used, so the Farm is entered as by a player who has done the
        // tutorial.
        PlayerPrefs.SetString("TutorialToggle", "Played");
        Tap("SkipButton");
        Tap("PlayButton");
        Wait(1.5f);
    }

    // The Farm's first visit: the elder reveal, then the level once Nog has crashed in.
    protected static void PlayFarm()
    {
        ToLevelSelect();
        Tap("PlayButton_Farm");
        Wait(18.5f); // the reveal plays before it can be tapped
        Tap("TapToContinue");
        Wait(2.5f);
    }

    protected static void Tap(string name)
    {
        // Player.Tap returns null when the tap went through, otherwise a message; the test fails
        // on a missing or refused target.
        Assert.Null(Player.Tap(name));
        // Three frames let the tap's effects land before the next check.
        Frames(3);
    }

    protected static void Drag(string name, string target)
    {
        Assert.Null(Player.Drag(name, target));
        Frames(3);
    }

    protected static void Wait(float seconds)
    {
        Host.Wait(seconds);
    }

    protected static string Screen()
    {
        return string.Join("\n", Player.Look());
    }

    protected static T Find<T>() where T : Object
    {
        return (T)Object.FindObjectOfType(typeof(T));
    }

    protected static List<string> Errors()
    {
        // Errors are the host's lines that start with "error".
        return Host.Lines.FindAll(line => line.StartsWith("error"));
    }
}
