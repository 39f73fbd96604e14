// The rules the jobs rest on: LevelManager's score, levels and purse, the InputManager's order of touch handlers,
// and how ItemGroup spawns, hides and respawns the level's gems.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelManagerRuleTests : GameTest
{
    [Fact]
    public void TheMultiplierRisesAtEachThreshold()
    {
        // ResetLevel sets the multiplier back to 1; the thresholds seen here are 4 and 9 items, so
        // 3 gives 1, 4 and 8 give 2, and 9 gives 3.
        Level.ResetLevel();
        Level.CheckMultiplier(3);
        Assert.Equal(1, Level.CurrentMultiplier);
        Level.CheckMultiplier(4);
        Assert.Equal(2, Level.CurrentMultiplier);
        Level.CheckMultiplier(8);
        Assert.Equal(2, Level.CurrentMultiplier);
        Level.CheckMultiplier(9);
        Assert.Equal(3, Level.CurrentMultiplier);
        // IncreaseLevelPoints returns the points times the current multiplier: 10 × 3 = 30.
        Assert.Equal(30f, Level.IncreaseLevelPoints(10));
    }

    [Fact]
    public void ALevelOutOfBoundsIsNotLoaded()
    {
        Assert.True(Level.LoadLevel(3));
        Assert.Equal(3, Level.CurrentLevel);
        // Levels 0 to 4 load here; 5 is refused, after which CurrentLevel reads 0, and -1 is
        // refused too.
        Assert.False(Level.LoadLevel(5));
        Assert.Equal(0, Level.CurrentLevel);
        Assert.False(Level.LoadLevel(-1));
    }

    [Fact]
    public void GemsAndAmuletsAreNotSpentBelowZero()
    {
        Level.AddToCoins(10);
        Level.AddToAmulets(1);
        // A spend larger than the balance returns false and changes nothing; spending the exact
        // balance succeeds and leaves zero.
        Assert.False(Level.SubFromCoins(11));
        Assert.False(Level.SubFromAmulets(2));
        Assert.Equal(10, Level.CurrentCoins);
        Assert.Equal(1, Level.CurrentAmulets);
        Assert.True(Level.SubFromCoins(10));
        Assert.True(Level.SubFromAmulets(1));
        Assert.Equal(0, Level.CurrentCoins + Level.CurrentAmulets);
    }

    [Fact]
    public void TheLowestStoreCostSkipsWhatIsOwnedAndMaxedOut()
    {
        // Every pod is owned except the buggy, and every power-up sits at level 4, where it counts
        // as maxed out, so the buggy's price is the lowest cost left.
        foreach (PodUpgradeInfo pod in Level.m_PodUpgradeInfo)
            pod.m_Status = 0;
        Level.m_PodUpgradeInfo[2].m_Status = -1;
        foreach (PowerupInfo powerup in Level.m_PowerupInfo)
            powerup.m_Level = 4;
        Assert.Equal(Level.m_PodUpgradeInfo[2].m_Cost, Level.LowestStoreCost());
        // A power-up back at level 0 offers its level-1 price, which must then be the lowest.
        Level.m_PowerupInfo[1].m_Level = 0;
        Assert.Equal(Level.m_PowerupInfo[1].m_Cost[1], Level.LowestStoreCost());
    }

    [Fact]
    public void TheLastLevelEndsTheGameAndAnEarlierOneTheLevel()
    {
        Level.LoadLevel(0);
        Level.StartLevel();
        Level.IncreaseLevelPoints(40);
        // Level 0 is not the last, so ending it logs EndOfLevel and keeps its 40 points as the
        // best score; ending level 4 logs EndOfGame instead.
        Level.EndLevel();
        Assert.Contains("analytics: EndOfLevel {Level=0}", Host.Lines);
        Assert.Equal(40, Level.GetBestScore(0));

        Level.LoadLevel(4);
        Level.StartLevel();
        Level.EndLevel();
        Assert.Contains("analytics: EndOfGame", Host.Lines);
        Assert.False(Level.IsLevelRunning);
    }
}

public class InputManagerRuleTests : GameTest
{
    /// <summary>
    /// Logs each touch and cancel under its object's name into the test's shared list; m_bTakes is
    /// what it returns, that is, whether it claims the touch.
    /// </summary>
    class Handler : TouchHandler
    {
        public List<string> m_Log;
        public bool m_bTakes = true;
        public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
        {
            m_Log.Add(name + " " + phase);
            return m_bTakes;
        }
        public override void CancelTouch()
        {
            m_Log.Add(name + " cancel");
        }
    }

    readonly List<string> m_Log = new List<string>();

    Handler Make(string name, float depth)
    {
        Handler handler = new GameObject(name).AddComponent<Handler>();
        handler.m_Log = m_Log;
        // Kept out of automatic registration so that the explicit AddTouchHandler is its only
        // entry; a lower sort depth counts as nearer.
        handler.m_bAutoAddToInputManager = false;
        handler.m_fSortDepth = depth;
        InputManager.m_Singleton.AddTouchHandler(handler);
        return handler;
    }

    static void Touch()
    {
        // One touch beginning with finger 3; Step runs a frame so that the InputManager dispatches
        // it.
        Host.SetTouches(new Touch { fingerId = 3, phase = TouchPhase.Began, position = new Vector2(1, 1), tapCount = 1 });
        Host.Step();
    }

    [Fact]
    public void TheNearestHandlerTakesTheTouchFirst()
    {
        InputManager.m_Singleton.EnableInput(true);
        // If far were asked first it would decline and near would log as well, so a log holding
        // only near proves the order.
        Make("far", 9f).m_bTakes = false;
        Make("near", -9f);
        Touch();
        Assert.Equal(new[] { "near Began" }, m_Log);
    }

    [Fact]
    public void ModalHandlersGetEveryTouchAlone()
    {
        InputManager.m_Singleton.EnableInput(true);
        Make("near", -9f);
        Handler modal = Make("modal", 9f);
        // The modal handler gets the touch alone even though it lies behind near; once it is
        // released, near takes the next touch.
        InputManager.m_Singleton.SetModalTouchHandler(modal);
        Touch();
        Assert.Equal(new[] { "modal Began" }, m_Log);
        InputManager.m_Singleton.ReleaseModalTouchHandler(modal);
        Touch();
        Assert.Equal("near Began", m_Log[1]);
    }

    [Fact]
    public void DisabledInputCancelsTouchesAndTakesNoMore()
    {
        InputManager.m_Singleton.EnableInput(true);
        Make("near", -9f);
        // Disabling input cancels the registered handler, and the touch that follows reaches no
        // one.
        InputManager.m_Singleton.EnableInput(false);
        Touch();
        Assert.Equal(new[] { "near cancel" }, m_Log);
    }
}

public class ItemGroupRuleTests : GameTest
{
    static ItemGroup Group { get { return Find<ItemGroup>(); } }

    static List<Item> Items()
    {
        List<Item> items = new List<Item>();
        foreach (GameObject go in Host.SceneObjects)
            if (go.GetComponent<Item>() != null && go.transform.parent == Group.transform)
                items.Add(go.GetComponent<Item>());
        return items;
    }

    /// <summary>
    /// Gives one kind all of the odds, 103, and the rest 0, and sets that kind's m_NumberOfItems;
    /// the tests pass -1 where the kind should fill the level and 2 to cap it.
    /// </summary>
    static void OnlyOdds(int index, int count)
    {
        foreach (ItemDescription desc in Group.m_ItemDescription)
            desc.m_OddsOfSpawning = 0;
        Group.m_ItemDescription[index].m_OddsOfSpawning = 103;
        Group.m_ItemDescription[index].m_NumberOfItems = count;
    }

    [Fact]
    public void ALevelStartsWithItsItemsOfTheKindsTheOddsAllow()
    {
        OnlyOdds(2, -1);
        Level.LoadLevel(0);
        Level.ResetLevel();
        Frames(2);
        // Two frames let the start spawn run; the level then holds between 1 and LevelInitialItems
        // items, all of them level-3.
        Assert.InRange(Items().Count, 1, Level.LevelInitialItems);
        Assert.All(Items(), item => Assert.Equal(ItemTypes.Item_lvl3, item.m_ItemType));
    }

    [Fact]
    public void AKindWithALimitStopsAtItAndTheOthersFillIn()
    {
        OnlyOdds(2, 2);
        // The odds are split 60 and 43, still 103 in total: level-3 stops at its cap of 2 and
        // level-1 fills the remaining places.
        Group.m_ItemDescription[2].m_OddsOfSpawning = 60;
        Group.m_ItemDescription[0].m_OddsOfSpawning = 43;
        Level.ResetLevel();
        Frames(2);
        Assert.Equal(2, Items().FindAll(item => item.m_ItemType == ItemTypes.Item_lvl3).Count);
        Assert.InRange(Items().FindAll(item => item.m_ItemType == ItemTypes.Item_lvl1).Count, 1, Level.LevelInitialItems - 2);
    }

    [Fact]
    public void HiddenItemsLieUnderClutterWithoutACollider()
    {
        OnlyOdds(0, -1);
        Object[] clutter = new Object[0];
        // Hiding is random, so the level is reset up to ten times until some clutter appears.
        for (int i = 0; i < 10 && clutter.Length == 0; i++)
        {
            Level.ResetLevel();
            Frames(2);
            clutter = Object.FindObjectsOfType(typeof(ClutterItem));
        }
        Assert.NotEmpty(clutter);
        foreach (ClutterItem c in clutter)
        {
            Assert.True(c.m_ObjectUnder.GetComponent<Item>().IsHidden);
            // Each clutter's m_ObjectUnder is a hidden item whose collider is off, so it cannot be
            // touched.
            Assert.False(c.m_ObjectUnder.collider.enabled);
        }
    }

    [Fact]
    public void AnItemGoneIsRespawnedWithinTheRespawnTimes()
    {
        OnlyOdds(1, -1);
        Level.ResetLevel();
        Frames(2);
        int count = Items().Count;
        // Destroying an item by message leaves one fewer two frames later; waiting the longest
        // respawn time brings the count back.
        Messenger<GameObject>.Broadcast("ItemDestroy", Items()[0].gameObject);
        Frames(2);
        Assert.Equal(count - 1, Items().Count);
        Wait(Group.m_RespawnMaxTime);
        Assert.Equal(count, Items().Count);
    }
}
