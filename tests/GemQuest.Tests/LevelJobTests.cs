// The jobs of a level that run through the first commit's code once the flow is joined: the tutorial from its
// first phase to its end, the fuel clock, a level's end and its results, and the fuel boost panel's prices.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelJobTests : GameTest
{
    [Fact]
    public void TheTutorialRunsFromItsFirstPhaseToTheLevelAndGivesItsBonus()
    {
        Tap("SkipButton");
        Tap("PlayButton");
        Wait(1.5f);
        Tap("PlayButton_Farm");
        Wait(18.5f); // the reveal plays before it can be tapped
        Tap("TapToContinue");
        // At most 80 rounds; the loop stops as soon as the level itself is running.
        for (int step = 0; step < 80 && !Level.IsLevelRunning; step++)
        {
            string touched = null;
            foreach (KeyValuePair<string, GameObject> t in Player.Touchables())
                if (t.Key.StartsWith("TutorialGem") || t.Key.StartsWith("TutorialYolk"))
                {
                    touched = t.Key;
                    if (t.Key.StartsWith("TutorialYolk"))
                        Tap(t.Key);
                    else
                        Drag(t.Key, "NogBag");
                    break;
                }
            // With no tutorial gem or Yolk, a spawned button, one whose name ends in "(Clone)", is
            // tapped to move the tutorial on.
            if (touched == null)
                foreach (KeyValuePair<string, GameObject> t in Player.Touchables())
                    if (t.Value.GetComponent<UIButton>() != null && t.Value.name.EndsWith("(Clone)"))
                    {
                        touched = t.Key;
                        Tap(t.Key);
                        break;
                    }
            Wait(2f); // a player's pace: the next gem goes in while a matched strip still slides out
        }
        Assert.True(Level.IsLevelRunning);
        Assert.Equal("Played", PlayerPrefs.GetString("TutorialToggle"));
        // The tutorial's bonus: 100 gems and 2 amulets.
        Assert.Equal(100, Level.CurrentCoins);
        Assert.Equal(2, Level.CurrentAmulets);
        Assert.Empty(Errors());
    }

    // A player who has done the tutorial and seen the Farm's reveal, at the Farm's fuel pod panel.
    static void ToFuelPodPanel()
    {
        Level.ShowElderReveal(1);
        ToLevelSelect();
        Tap("PlayButton_Farm");
        // With the reveal already seen, the menu gem dropped in the bag opens the fuel pod panel.
        Drag("MenuGem", "NogBag");
    }

    [Fact]
    public void TheFuelPodPanelRefusesABoostThePlayerCannotPay()
    {
        ToFuelPodPanel();
        Tap("SmallBoost");
        // With no gems, the boost is refused with a warning and nothing is marked chosen.
        Assert.Contains("GemsWarning", Screen());
        Assert.DoesNotContain("[chosen]", Screen());
        Tap("OkButton");
        Tap("GoButton");
        Wait(2.5f);
        Assert.True(Level.IsLevelRunning);
        // Without a bought boost, the emergency fuel button stays disabled.
        Assert.Contains("EmergencyFuelButton \"E-Fuel\" (disabled)", Screen());
    }

    [Fact]
    public void EmergencyFuelAddsItsTimeOnceAndTheClockEndsTheLevel()
    {
        // 25 gems pay for the small boost exactly, so the purse is at 0 after Go.
        Level.AddToCoins(25);
        ToFuelPodPanel();
        Tap("SmallBoost");
        Tap("GoButton");
        Assert.Equal(0, Level.CurrentCoins);
        Wait(2.5f);
        // Ten seconds are left so the low-fuel help comes up and can be dismissed.
        Wait(Level.CurrentTimeLeft - 10f);
        Tap("OkButton"); // the low-fuel help
        float left = Level.CurrentTimeLeft;
        Tap("EmergencyFuelButton");
        // The emergency fuel adds 15 seconds; the lower bound allows for the frames the tap takes.
        Assert.InRange(Level.CurrentTimeLeft, left + 14.5f, left + 15f);
        // A second tap is refused, so the time is added only once.
        Assert.NotNull(Player.Tap("EmergencyFuelButton"));
        Assert.InRange(Level.CurrentTimeLeft, left + 14f, left + 15f);
        Wait(Level.CurrentTimeLeft + 1f);
        Assert.False(Level.IsLevelRunning);
        // The clock stops at 0 rather than going below it.
        Assert.Equal(0f, Level.CurrentTimeLeft);
    }

    // One gem into the bag on the Farm, then the clock runs out and the results count up; the gem's points.
    static int PlayOneGemToTheResults()
    {
        ToFuelPodPanel();
        Tap("SkipButton");
        Wait(2.5f);
        foreach (KeyValuePair<string, GameObject> t in Player.Touchables())
            if (t.Key.StartsWith("Gem_lvl"))
            {
                Drag(t.Key, "NogBag");
                break;
            }
        // The points are read right after the gem goes in, before the results add anything.
        int points = Level.CurrentLevelPoints;
        Wait(Level.CurrentTimeLeft);
        Tap("OkButton"); // the low-fuel help
        // Thirty seconds let the results count up.
        Wait(30f);
        return points;
    }

    [Fact]
    public void ALevelsEndGivesTheResultsItsGemsAndAHighScore()
    {
        int points = PlayOneGemToTheResults();
        Assert.True(points > 0);
        Assert.Contains("panels: MapComplete", Screen());
        Assert.Contains("ScoreLabel: " + points, Screen());
        Assert.Contains("ItemsLabel: 1\n", Screen());
        // One gem brought in gives one gem to the purse.
        Assert.Equal(1, Level.CurrentCoins);
        Assert.Equal(points, Level.GetBestScore(0));
        // The first score on the Farm beats its best of 0.
        Assert.Contains("New High Score!", Screen());
    }

    [Fact]
    public void TheX2PackDoublesTheGemsOfTheResults()
    {
        // The purchase succeeds, so store item 0, the x2 pack, is owned before the level.
        Billing.PayNextPurchase = true;
        StoreManager.Instance.BuyNonConsumable(0);
        PlayOneGemToTheResults();
        Assert.Contains("ItemsLabel: 1 x2", Screen());
        // The one gem is doubled to 2.
        Assert.Equal(2, Level.CurrentCoins);
    }
}
