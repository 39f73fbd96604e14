// The play of a level: gems dragged into Nog's bag score and count, power-ups, clutter and X-ray, matches, quests.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    // A running Farm level reached the player's way (the tutorial done, the reveal seen); the seed, set before the
    // reveal is tapped away, picks the quests and the first gems.
    static void Play(int seed)
    {
        ToLevelSelect();
        Tap("PlayButton_Farm");
        Wait(18.5f); // the reveal plays before it can be tapped
        // The seed is set after the reveal's wait but before the tap that starts the level, so the
        // quests and the first gems come from it on every run.
        Host.Seed(seed);
        Tap("TapToContinue");
        Wait(2.5f);
        Assert.True(Level.IsLevelRunning);
    }

    // The first item of that type lying in the level that the player can touch, under its name as look lists it.
    static KeyValuePair<string, GameObject> Spawned(ItemTypes type)
    {
        // Only items lying directly under the object named ItemGroup count; First throws when none
        // of that type is touchable, so each seed must spawn what its test drags.
        return Player.Touchables().First(t => t.Value.GetComponent<Item>() != null && t.Value.GetComponent<Item>().m_ItemType == type
            && t.Value.transform.parent.name == "ItemGroup");
    }

    static bool Touchable(Component c)
    {
        return Player.Touchables().Any(t => t.Value == c.gameObject);
    }

    static Item Hidden()
    {
        // Searches every Item in the scene, touchable or not, and throws if the seed hid none.
        return Object.FindObjectsOfType(typeof(Item)).Cast<Item>().First(i => i.IsHidden);
    }

    [Fact]
    public void GemsDraggedInScorePointsTimesTheMultiplierAndCountPerLevel()
    {
        Play(18);
        ItemTypes[] gems = { ItemTypes.Item_lvl1, ItemTypes.Item_lvl2, ItemTypes.Item_lvl3, ItemTypes.Item_lvl2 };
        foreach (ItemTypes gem in gems)
            Drag(Spawned(gem).Key, "NogBag");
        // Gems are worth 5, 10 and 25 for levels 1 to 3; four gems at multiplier 1 add up to 50,
        // and the fourth lifts the multiplier to 2.
        Assert.Equal(5 + 10 + 25 + 10, Level.CurrentLevelPoints);
        Assert.Equal(2, Level.CurrentMultiplier); // the fourth gem raised it
        Assert.Contains("BagMultiplier: x2", Screen());
        Drag(Spawned(ItemTypes.Item_lvl3).Key, "NogBag");
        // The next level-3 gem scores 25 × 2 = 50, shown as its floating text, for a total of 100.
        Assert.Equal(50 + 25 * 2, Level.CurrentLevelPoints);
        Assert.Contains("FloatingText(Clone)#5: +50", Screen());
        Assert.Equal(5, Level.CurrentLevelItems);
        // Counts per gem type index: one level-1, two level-2, two level-3, and none of types 3
        // and 4.
        Assert.Equal(new[] { 1, 2, 2, 0, 0 }, Enumerable.Range(0, 5).Select(Level.GetLevelItems));
        Assert.Empty(Errors());
    }

    [Fact]
    public void XrayUncoversTheGemsUnderClutterUntilItRunsOutAndTeleportSendsATappedGemIn()
    {
        Play(8);
        Item hidden = Hidden();
        Renderer clutter = GameObject.Find("Clutter(Clone)").renderer;
        Assert.False(Touchable(hidden));
        Drag(Spawned(ItemTypes.Powerup_Xray).Key, "NogBag");
        Assert.True(Touchable(hidden));
        // X-ray turns the clutter to 0.35 alpha and makes the gem under it touchable; after its 5
        // seconds the clutter is opaque again and the gem is out of reach.
        Assert.Equal(0.35f, clutter.material.color.a);
        Wait(5f);
        Assert.False(Touchable(hidden));
        Assert.Equal(1f, clutter.material.color.a);

        Drag(Spawned(ItemTypes.Powerup_Teleport).Key, "NogBag");
        KeyValuePair<string, GameObject> gem = Spawned(ItemTypes.Item_lvl1);
        // After Teleport a single tap sends the gem in: its object is destroyed and its 5 points
        // are scored.
        Tap(gem.Key);
        Assert.False(gem.Value);
        Assert.Equal(5, Level.CurrentLevelPoints);
        Assert.Empty(Errors());
    }

    [Fact]
    public void AFuelCanisterAddsItsSecondsAndAnAmuletAddsOne()
    {
        Play(1779);
        // The end is kept as an absolute time so the frames the drag takes cancel out; the
        // canister's seconds, m_PowerupInfo[3].m_Value[0], must move both the end and the level's
        // total time.
        float end = Time.time + Level.CurrentTimeLeft, total = Level.TotalLevelTime;
        Drag(Spawned(ItemTypes.Item_time).Key, "NogBag");
        Assert.Equal(end + Level.m_PowerupInfo[3].m_Value[0], Time.time + Level.CurrentTimeLeft, 3);
        Assert.Equal(total + Level.m_PowerupInfo[3].m_Value[0], Level.TotalLevelTime);
        Drag(Spawned(ItemTypes.Item_Amulet).Key, "NogBag");
        Assert.Equal(1, Level.CurrentAmulets);
        Assert.Equal(0, Level.CurrentLevelPoints);
    }

    [Fact]
    public void AQuestShownIsCheckedAsItsLevelsAndItsRewardReachesTheResultsAndTheLeaderboard()
    {
        Level.UnlockLevel(1); // the quests come from the Farm or the Field, all three from one
        Play(426); // the Farm's: Coin Tossing (pick up 5 regular gems, 500 points) among them
        // Each quest shown must be one of the Farm's quest titles.
        foreach (GameObject quest in Find<GUIHandling>().m_QuestItems)
            Assert.Contains(Level.m_LevelInfo[0].m_MiniQuestInfo, q => q.m_sTitle == quest.GetComponent<MiniQuestItemHandler>().m_Title.Text);
        for (int i = 0; i < 5; i++)
            Drag(Spawned(ItemTypes.Item_lvl1).Key, "NogBag");
        Assert.Contains("QuestNotifyTitle: Coin Tossing", Screen());
        int points = Level.CurrentLevelPoints;
        Level.m_LevelInfo[0].m_BestScore = points + 250; // beaten only with the reward
        // Stops 9 seconds before the end to dismiss the low-fuel help, then runs past the end into
        // the results.
        Wait(Level.CurrentTimeLeft - 9f);
        Tap("OkButton");
        Wait(Level.CurrentTimeLeft + 12f);
        Assert.Contains("panels: MapComplete", Screen());
        // The quest's 500 points reach the results, the Farm's leaderboard post and the universal
        // score.
        Assert.Contains("ScoreLabel: " + (points + 500), Screen());
        Assert.Contains("leaderboard: score Farm " + (points + 500), Host.Lines);
        Assert.Equal(points + 500, Level.UniversalScore);
        Assert.Empty(Errors());
    }

    [Fact]
    public void AGemDroppedBesideTheBagScoresNothingAndStays()
    {
        Play(39);
        KeyValuePair<string, GameObject> gem = Spawned(ItemTypes.Item_lvl2);
        Drag(gem.Key, "Background");
        // Any component of the gem serves Touchable, which compares its GameObject.
        Assert.True(Touchable(gem.Value.transform));
        Assert.Equal(0, Level.CurrentLevelPoints + Level.CurrentLevelItems);
    }

    [Fact]
    public void AHiddenGemCannotBeDraggedBeforeItsClutterIsTapped()
    {
        Play(20);
        Item hidden = Hidden();
        Assert.False(Touchable(hidden));
        Drag("Clutter(Clone)", "NogBag");
        // Unity's bool test on an object is false once the object is destroyed, so this shows the
        // hidden gem survived the clutter's drag.
        Assert.True(hidden);
        Assert.Equal(0, Level.CurrentLevelPoints);
        Wait(1f);
        Assert.False(GameObject.Find("Clutter(Clone)"));
        Drag(Player.Touchables().First(t => t.Value == hidden.gameObject).Key, "NogBag");
        Assert.Equal(1, Level.CurrentHiddenItems);
        Assert.Equal(5, Level.CurrentLevelPoints);
    }

    [Fact]
    public void TwoOfAKindThenAnotherIsNoMatchAndThreeInARowAre()
    {
        Play(1);
        ItemTypes[] gems = { ItemTypes.Item_lvl1, ItemTypes.Item_lvl1, ItemTypes.Item_lvl2, ItemTypes.Item_lvl2 };
        foreach (ItemTypes gem in gems)
            Drag(Spawned(gem).Key, "NogBag");
        // Two of one kind followed by two of another make no run of three.
        Assert.Equal(0, Level.CurrentMatches);
        Drag(Spawned(ItemTypes.Item_lvl2).Key, "NogBag");
        Assert.Equal(1, Level.GetLevelItemMatches(1));
        // The third level-2 gem in a row makes the match for type 1: 5 + 5 + 10 + 10 at multiplier
        // 1, then 20 for the gem at x2, then 15 more doubled, shown as +30, for 80 in all.
        Assert.Equal(5 + 5 + 10 + 10 + 10 * 2 + 15 * 2, Level.CurrentLevelPoints);
        Assert.Contains(": +30", Screen());
    }
}
