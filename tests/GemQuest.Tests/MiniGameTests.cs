// The mini-games: Yolk tapped in his cloud flies into Nog's bag, his intro brings one of the four games, a gem or egg
// caught scores, the game ends on its own, the outro plays and the level runs again.
using UnityEngine;
using Xunit;

public class MiniGameTests : GameTest
{
    // The Farm reached as PlayFarm reaches it, every item it spawns Yolk in his cloud; Yolk tapped, flown
    // into the bag (yolk_flyAway, 1.5 s) and his intro played (3 s). The seed, set before Yolk reaches the bag, picks
    // the game: 1 UFO, 3 Eggipede, 0 EggBreak, 2 PokeBunny.
    static void MiniGame(int seed)
    {
        ToLevelSelect();
        Tap("PlayButton_Farm");
        // The odds are set before the reveal is tapped away, while the level has not yet started.
        foreach (ItemDescription item in Find<ItemGroup>().m_ItemDescription)
            item.m_OddsOfSpawning = 0;
        Find<ItemGroup>().m_ItemDescription[5].m_OddsOfSpawning = 103;
        Wait(18.5f); // the reveal plays before it can be tapped
        Tap("TapToContinue");
        Wait(2.5f);
        // The seed is set after the level's start and before Yolk is tapped, so the game picked
        // follows it.
        Host.Seed(seed);
        Tap("Yolk(Clone)#1");
        Wait(1.5f);
        // While the mini-game runs, the level is stopped and the pause button is gone.
        Assert.True(Level.MiniGameStarted);
        Assert.False(Level.IsLevelRunning);
        Assert.DoesNotContain("PauseButton", Screen());
        Assert.NotNull(GameObject.Find("MiniGameIntro(Clone)"));
        // The intro takes 3 seconds; 3.1 gives a frame's margin.
        Wait(3.1f);
        Assert.Null(GameObject.Find("MiniGameIntro(Clone)"));
    }

    static GameObject Touchable(string name)
    {
        return Player.Touchables().Find(t => t.Key == name).Value;
    }

    // Frames until the game is over and has destroyed itself.
    static void Play<T>() where T : Object
    {
        // The cap of 1800 frames stops a game that never ends from hanging the test.
        for (int i = 0; i < 1800 && Find<T>() != null; i++)
            Frames(1);
    }

    // Once the game has ended and Yolk's outro has played.
    static void AssertLevelRunsAgain()
    {
        // The outro uses the same intro object, and the level runs again about 2 seconds later.
        Assert.NotNull(GameObject.Find("MiniGameIntro(Clone)"));
        Wait(2.1f);
        Assert.Null(GameObject.Find("MiniGameIntro(Clone)"));
        Assert.False(Level.MiniGameStarted);
        Assert.True(Level.IsLevelRunning);
        Assert.Contains("PauseButton", Screen());
        Assert.Empty(Errors());
    }

    [Fact]
    public void NogCatchesAGemYolkDropsAndItsPointsGoToTheCoOpQuests()
    {
        MiniGame(1);
        Assert.NotNull(Find<UFOGame>());
        Tap("UFOOkButton"); // the instructions, the first time
        Wait(1.6f);
        Transform nog = GameObject.Find("Nog").transform;
        UFOItem gem = Find<UFOItem>();
        Drag("Nog", "UFOGem(Clone)");
        // Nog follows the drag to the gem's x, to 2 decimals.
        Assert.Equal(gem.transform.position.x, nog.position.x, 2);
        Wait(1.5f);
        // A destroyed Unity object compares as false: the gem was caught.
        Assert.False(gem);
        Play<UFOGame>();
        Assert.Equal((int)gem.Points, Level.MiniGameScore);
        Assert.Equal((int)gem.Points, Level.CurrentLevelMiniGamePoints);
        Assert.Equal(0, Level.CurrentLevelPoints); // added at the level's end, with the results
        // After the game Nog is back at x = -0.98, with his collider off.
        Assert.Equal(-0.98f, nog.position.x, 3);
        Assert.False(nog.GetComponent<Collider>().enabled);
        AssertLevelRunsAgain();

        // A second UFO game in the same level: its gem adds to the first one's at the level's end.
        Host.Seed(1);
        Tap("Yolk(Clone)#1");
        // 6.2 seconds are the flight (1.5), the intro (3.1) and the 1.6 before the gem, with no
        // instructions this time.
        Wait(6.2f);
        Drag("Nog", "UFOGem(Clone)");
        Play<UFOGame>();
        int items = 0;
        // The mini-game items are summed over the five types: one gem from each game.
        for (int i = 0; i < 5; i++)
            items += Level.GetMiniGameItemsByType(i);
        Assert.Equal(2, items);
    }

    [Fact]
    public void TheUFOGameEndsAfterAsManyMissesAsTheMiniGamePowerupAllows()
    {
        // With the powerup at level 1, the game allows m_Value[1] misses.
        Level.m_PowerupInfo[0].m_Level = 1;
        int misses = 0, missesAtEnd = -1;
        Messenger.AddListener("MissedOne", () => misses++);
        // The misses are counted at the moment the game breaks its items, that is, when it ends.
        Messenger.AddListener("BreakItems", () => missesAtEnd = misses);
        MiniGame(1);
        Tap("UFOOkButton");
        Play<UFOGame>();
        Assert.Equal(Level.m_PowerupInfo[0].m_Value[1], missesAtEnd);
        // Nothing was caught, so the game scored nothing.
        Assert.Equal(0, Level.MiniGameScore);
        AssertLevelRunsAgain();
    }

    [Fact]
    public void AnEggipedeEggDraggedIntoTheBagScoresWhenTheGameEnds()
    {
        MiniGame(3);
        Assert.NotNull(Find<EggipedeGame>());
        Wait(1f);
        float points = Touchable("EggipedeEgg(Clone)#3").GetComponent<EggipedeItem>().Points;
        Drag("EggipedeEgg(Clone)#3", "NogBag");
        // Once the dragged egg is taken, five eggs are left.
        Assert.Equal(5, Object.FindObjectsOfType(typeof(EggipedeItem)).Length);
        Play<EggipedeGame>();
        // The game gives 10 even without an egg counted, as the test with the egg beside the bag
        // shows.
        Assert.Equal(10 + points, Level.CurrentLevelPoints);
        AssertLevelRunsAgain();
    }

    [Fact]
    public void AnEggBreakEggDraggedIntoTheBagScoresWhenTheGameEnds()
    {
        MiniGame(0);
        Assert.NotNull(Find<EggBreakGame>());
        float points = Touchable("BreakEgg(Clone)#2").GetComponent<EggBreakEgg>().Points;
        Drag("BreakEgg(Clone)#2", "NogBag");
        Assert.Equal(5, Object.FindObjectsOfType(typeof(EggBreakEgg)).Length);
        Play<EggBreakGame>();
        Assert.Equal(10 + points, Level.CurrentLevelPoints);
        AssertLevelRunsAgain();
    }

    [Fact]
    public void AnEggDroppedBesideTheBagIsNotCounted()
    {
        MiniGame(0);
        GameObject egg = Touchable("BreakEgg(Clone)#4");
        Drag("BreakEgg(Clone)#4", "Background");
        // The egg dropped beside the bag can still be touched.
        Assert.Contains(Player.Touchables(), t => t.Value == egg);
        Play<EggBreakGame>();
        Assert.Equal(10, Level.CurrentLevelPoints);
    }

    [Fact]
    public void AGiftThePokedBunnyThrowsScoresWhenTheGameEnds()
    {
        MiniGame(2);
        Tap("Bunny");
        // 0.6 seconds give the bunny time to throw its gift.
        Wait(0.6f);
        PokeBunnyItem gift = Find<PokeBunnyItem>();
        Drag("Gift", "NogBag");
        Assert.False(gift);
        Play<PokeBunnyGame>();
        Assert.Equal(10 + gift.Points, Level.CurrentLevelPoints);
        AssertLevelRunsAgain();
    }

    [Fact]
    public void WithYolksHelpUpgradedTheBunnysGiftsAndTheirPathsAreGoneWhenTheGameEnds()
    {
        Level.m_PowerupInfo[0].m_Level = 1;
        MiniGame(2);
        Tap("Bunny");
        // With the powerup upgraded, one poke throws two gifts.
        Assert.Equal(2, Object.FindObjectsOfType(typeof(PokeBunnyItem)).Length);
        Play<PokeBunnyGame>();
        Assert.Null(Find<PokeBunnyItem>());
        Assert.Null(GameObject.Find("BunnyPath0(Clone)"));
    }
}
