// The jobs that run from the menus through the first commit's code alone: the store's power-ups and pods, the
// prize wheel's cash-in, the credits, the leaderboard, achievements and links, the ending.
using UnityEngine;
using Xunit;

public class MenuJobTests : GameTest
{
    /// <summary>
    /// Skips the intro to the main menu, opens the store and lets a second of game time pass before
    /// the caller taps inside it.
    /// </summary>
    static void OpenStore()
    {
        Tap("SkipButton");
        Tap("StoreButton");
        Wait(1f);
    }

    [Fact]
    public void TheStoreUpgradesAPowerUpOnlyWithEnoughGems()
    {
        OpenStore();
        // Power-up 0 is the one UpgradeButton#1 raises; its level is kept so that a refused tap
        // can be shown to leave it unchanged.
        PowerupInfo fuel = Level.m_PowerupInfo[0];
        int level = fuel.m_Level;
        Tap("UpgradeButton#1");
        Assert.Equal(level, fuel.m_Level);
        Assert.Contains("GemsWarning", Screen());

        Tap("OkButton");
        // Adds exactly the next level's price, so the paid upgrade must leave the purse at zero;
        // at level 0 with an m_Cost[1] of 50, the player holds 50 gems and then 0.
        Level.AddToCoins(fuel.m_Cost[level + 1]);
        Tap("UpgradeButton#1");
        Assert.Equal(level + 1, fuel.m_Level);
        Assert.Equal(0, Level.CurrentCoins);
        Wait(0.5f);
        // The button now asks the price of the level after the new one, m_Cost[level + 2].
        Assert.Contains("UpgradeButton#1 \"" + fuel.m_Cost[level + 2] + "\"", Screen());
    }

    [Fact]
    public void AnAffordablePodIsBoughtSelectedAndItsStatsReachTheLevels()
    {
        OpenStore();
        // Pod buttons are numbered one past the list, so entry 1 is PodButton#2 and entry 2 is
        // PodButton#3.
        PodUpgradeInfo tub = Level.m_PodUpgradeInfo[1], buggy = Level.m_PodUpgradeInfo[2];
        // Only the tub's price is given, so the buggy stays unbought at status -1 while the tub is
        // bought and selected at status 1, and pod 0 reads 0.
        Level.AddToCoins(tub.m_Cost);
        Tap("PodButton#3");
        Assert.Equal(-1, buggy.m_Status);
        Tap("PodButton#2");
        Assert.Equal(1, tub.m_Status);
        Assert.Equal(0, Level.m_PodUpgradeInfo[0].m_Status);
        Assert.Equal(0, Level.CurrentCoins);
        Assert.Contains("PodButton#2 \"Selected\"", Screen());
        // The selected pod's fuel capacity and base multiplier are copied into every level's timer
        // and multiplier.
        foreach (LevelInfo info in Level.m_LevelInfo)
        {
            Assert.Equal(tub.m_FuelCapacity, info.m_TimerDuration);
            Assert.Equal(tub.m_BaseMultiplier, info.m_BaseMultiplier);
        }
    }

    [Fact]
    public void ALevelIsUnlockedWithGemsButNotWhenTooPoorOrBeforeTheOneBeforeIt()
    {
        ToLevelSelect();
        Tap("RightArrow");
        Assert.Contains("panels: LevelSelect, Level_Field\n", Screen());
        Tap("LevelButton_Field");
        Assert.Contains("GemsWarning", Screen());
        Tap("OkButton");
        Tap("RightArrow");
        Tap("LevelButton_Swamp");
        Assert.Contains("LevelWarning", Screen());
        Tap("OkButton");

        // Five gems over the price prove that only the price is taken, and the next level stays
        // locked.
        int cost = Level.m_LevelInfo[1].m_iPointsNeededToUnlock;
        Level.AddToCoins(cost + 5);
        Tap("LeftArrow");
        Tap("LevelButton_Field");
        Assert.Equal(LevelLockStatus.eUnlocked, Level.GetLevelStatus(1));
        Assert.Equal(LevelLockStatus.eLocked, Level.GetLevelStatus(2));
        Assert.Equal(5, Level.CurrentCoins);
        Assert.Contains("PlayButton_Field \"Play\"", Screen());
    }

    [Fact]
    public void CashingInPaysThirtyGemsAnAmulet()
    {
        // Two amulets at 30 gems each give the 60 checked after the 12 seconds; the amulets
        // themselves are gone at once.
        Level.AddToAmulets(2);
        Messenger.Broadcast("BeginEndingFour");
        Wait(2f);
        Tap("OkButton");
        Tap("CashInButton");
        Assert.Equal(0, Level.CurrentAmulets);
        Wait(12f);
        Assert.Equal(60, Level.CurrentCoins);
    }

    [Fact]
    public void TheCreditsScrollOnlyWithinTheirBounds()
    {
        Tap("SkipButton");
        Tap("CreditsButton");
        CreditScroll credits = Find<CreditScroll>();
        // Dragging the text onto the back button pushes it past its limits, so it must rest at
        // m_yMin and m_xMin, to three decimal places.
        Drag("CreditsText", "BackButton");
        Assert.Equal(credits.m_yMin, credits.transform.position.y, 3);
        Assert.Equal(credits.m_xMin, credits.transform.position.x, 3);
    }

    [Fact]
    public void ALevelsPostsShowOnTheLeaderboardsAndTheLinksOpen()
    {
        PlayFarm();
        Wait(Level.CurrentTimeLeft); // not a gem picked up
        Tap("OkButton"); // the low-fuel help
        Wait(25f);
        Tap("MapButton");
        Tap("MenuButton");
        Tap("LeaderboardButton");
        Tap("AchievementsButton");
        Tap("OptionsButton");
        Tap("MoreAppsButton");
        Tap("RateButton");
        Tap("SoundtrackButton");
        // No gem was collected, so the TotalScore board gets 0; the url lines are the host's
        // record of the three links the menu buttons opened.
        Assert.Contains("leaderboard:   TotalScore: 0", Host.Lines);
        Assert.Contains("leaderboard:   Lethargic: 100%", Host.Lines);
        Assert.Contains("url: " + Level.MoreAppsURL, Host.Lines);
        Assert.Contains("url: " + Level.RateThisAppURL, Host.Lines);
        Assert.Contains("url: " + Level.DownloadSoundtrackURL, Host.Lines);
    }

    [Fact]
    public void AfterOgWorldTheEndingRunsToMotherNogsMenuAndBackToTheMap()
    {
        // Level 4 is the last; unlocking it lets four arrows reach OgWorld, whose end leads
        // through ContinueButton to Mother Nog's panel.
        Level.UnlockLevel(4);
        ToLevelSelect();
        for (int i = 0; i < 4; i++)
            Tap("RightArrow");
        Tap("PlayButton_OgWorld");
        Wait(18.5f); // the reveal plays before it can be tapped
        Tap("TapToContinue");
        Wait(2.5f);
        Wait(Level.CurrentTimeLeft);
        Tap("OkButton"); // the low-fuel help
        Wait(25f);
        Tap("ContinueButton");
        Wait(20f);
        Assert.Contains("MotherNogPanel", Screen());
        Tap("MapButton");
        Assert.Contains("panels: LevelSelect", Screen());
        Assert.Empty(Errors());
    }
}
