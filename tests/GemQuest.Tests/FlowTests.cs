// The menus and the level flow: the starting cinematics, the elder reveal, the menu gem, pause, weather and stats.
using UnityEngine;
using Xunit;

public class FlowTests : GameTest
{
    [Fact]
    public void TheIntroEndsOnTheMainMenuAndPlayGoesToTheLevelSelect()
    {
        // After the harness's three setup frames, no panel is up yet and the intro cinematic is in
        // the scene.
        Assert.Contains("panels: none", Screen());
        Assert.NotNull(GameObject.Find("Intro(Clone)"));
        // At Host.DeltaTime's 1/30 s, twelve seconds is 360 frames, enough for the intro to end
        // and the main menu to take over.
        Wait(12f);
        Assert.Contains("panels: MainMenu", Screen());
        Assert.DoesNotContain("SkipButton", Screen());
        Assert.Null(GameObject.Find("Intro(Clone)"));
        Assert.NotNull(GameObject.Find("MainMenuCinematic(Clone)"));

        Tap("PlayButton");
        // The tap starts the outro at once, but the level select waits for it; 1.5 s is 45 more
        // frames.
        Assert.NotNull(GameObject.Find("MainMenuOutro(Clone)"));
        Assert.DoesNotContain("LevelSelect", Screen());
        Wait(1.5f);
        Assert.Contains("panels: LevelSelect", Screen());
        Assert.NotNull(GameObject.Find("MapCinematic(Clone)"));
        Assert.Empty(Errors());
    }

    [Fact]
    public void TheElderRevealShowsTheLevelsGemsThenStartsIt()
    {
        ToLevelSelect();
        Tap("PlayButton_Farm");
        Assert.Contains("LookForText: Your next mission is to go to the Farm!", Screen());
        // The expected points for the fifth gem are read from LevelInfo[0] at index 4, so the
        // check follows the level data, not a fixed number.
        Assert.Contains("RevealPoints_lvl5: " + Level.m_LevelInfo[0].m_fItemPoints[4] + " pts", Screen());
        Assert.DoesNotContain("TapToContinue", Screen());

        Wait(18.5f); // the reveal plays before it can be tapped
        // Tap fails the test unless Player.Tap returns null for this name, so the button must be
        // reachable once the reveal has played.
        Tap("TapToContinue");
        Assert.Null(GameObject.Find("ElderReveal(Clone)"));
        Wait(2.5f);
        Assert.True(Level.IsLevelRunning);
        Assert.Contains("panels: HUDPanel", Screen());
        Assert.Empty(Errors());
    }

    [Fact]
    public void ASecondVisitGoesToTheInstructionsWithoutAReveal()
    {
        // PlayFarm has already shown the Farm's reveal once, so the second visit must skip it.
        PlayFarm();
        Tap("PauseButton");
        Tap("MapButton");
        Tap("PlayButton_Farm");
        Assert.Contains("panels: InstructionPanel", Screen());
        Assert.Null(GameObject.Find("ElderReveal(Clone)"));
    }

    [Fact]
    public void TheMenuGemInNogsBagOpensTheFuelPodPanelThenTheLevel()
    {
        Level.ShowElderReveal(1); // seen on an earlier visit
        ToLevelSelect();
        Tap("PlayButton_Farm");
        Drag("MenuGem", "NogBag");
        Assert.Contains("panels: FuelPodPanel", Screen());

        Tap("SkipButton");
        Wait(2.5f);
        Assert.True(Level.IsLevelRunning);
        Assert.Empty(Errors());
    }

    [Fact]
    public void AMenuGemDroppedOffTheBagLeavesTheInstructionsUp()
    {
        Level.ShowElderReveal(1);
        ToLevelSelect();
        Tap("PlayButton_Farm");
        Drag("MenuGem", "Background");
        Assert.Contains("panels: InstructionPanel", Screen());
        // After a miss, the gem is still listed by Player.Look.
        Assert.Contains("  MenuGem", Screen());
    }

    [Fact]
    public void PauseStopsTheFuelClockAndResumeRestartsIt()
    {
        PlayFarm();
        Tap("PauseButton");
        float left = Level.CurrentTimeLeft;
        Wait(5f);
        // Paused, 150 frames pass without the clock moving, so exact equality is expected.
        Assert.Equal(left, Level.CurrentTimeLeft);

        Tap("ResumeButton");
        Wait(1f);
        // The resume tap's three frames plus one second make 33 frames, about 1.1 s, so the 0.9
        // bound leaves room for rounding.
        Assert.True(Level.CurrentTimeLeft < left - 0.9f);
    }

    [Fact]
    public void ALoadedLevelShowsItsWeather()
    {
        Find<PrecipitationParticles>().p_PrecipPrefab[1] = null; // the Field has none
        Renderer farm = GameObject.Find("Weather_Farm").renderer;
        // The Farm's weather renderer stays disabled until the Farm is loaded.
        Assert.False(farm.enabled);
        PlayFarm();
        Assert.True(farm.enabled);
    }

    [Fact]
    public void TheStatsShowTheTotalsAfterALevel()
    {
        PlayFarm();
        // This takes the first touchable whose key starts with "Gem_lvl" as the gem to bag.
        string gem = Player.Touchables().Find(t => t.Key.StartsWith("Gem_lvl")).Key;
        Drag(gem, "NogBag");
        Wait(50f);
        Tap("OkButton"); // the low-fuel help
        // About 75 seconds in all let the Farm's clock run down until the MapButton can be tapped.
        Wait(25f);
        Tap("MapButton");
        Tap("MenuButton");
        Tap("ProfilesButton");
        Tap("StatsButton");

        string screen = Screen();
        Assert.Contains("panels: Stats", screen);
        Assert.Contains("TotalGems: 1", screen);
        // gem[7] is the character after the seven letters of "Gem_lvl", so a key such as
        // "Gem_lvl3…" gives the line "Gems_lvl3: 1".
        Assert.Contains("Gems_lvl" + gem[7] + ": 1", screen);
        Assert.Contains("OverallBestScore: " + Level.GetBestScore(0), screen);
        Assert.Contains("UniversalScore: " + Level.GetBestScore(0), screen);
        // A non-zero best score keeps the two checks above from passing on a default "0".
        Assert.NotEqual(0, Level.GetBestScore(0));
        Assert.Empty(Errors());
    }
}
