// Launch, options, profiles, the store's purchases, the prize wheel and the tutorial's gems: the rules that the
// build's new classes (StoreManager, the profile prefs, Wheel, TutorialItem) and the example's scene give the jobs.
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SkipEndsTheIntroOnTheMainMenu()
    {
        // A fresh launch begins on the intro, which the skip button ends on the main menu.
        Assert.Contains("SkipButton", Screen());
        Tap("SkipButton");
        Assert.Contains("panels: MainMenu", Screen());
        Assert.Contains("PlayButton \"Play\"", Screen());
        Assert.Empty(Errors());
    }

    [Fact]
    public void SettingsAndProgressSurviveANewLaunch()
    {
        // A unique file in the temp folder holds the prefs, so the two launches below share it and
        // no other run does.
        string prefs = Path.Combine(Path.GetTempPath(), "gemquest-" + System.Guid.NewGuid() + ".json");
        // Reset, the prefs file and Build make a fresh launch; the second launch has only what the
        // first stored in the file.
        Host.Reset();
        Host.SetPrefsFile(prefs);
        GameScene.Build();
        Frames(3);
        Tap("SkipButton");
        Tap("MusicToggle");
        Tap("FXToggle");
        Assert.False(Level.GetPlayOneShots());
        Level.AddToCoins(300);
        Level.UnlockLevel(1);
        Host.Quit();

        Host.Reset();
        Host.SetPrefsFile(prefs);
        GameScene.Build();
        Frames(3);
        Tap("SkipButton");
        // Both toggles show Off, the menu music is muted, one-shots stay off, and the gems and the
        // unlocked Field are back.
        Assert.Contains("MusicToggle \"Music\" [Off]", Screen());
        Assert.Contains("FXToggle \"Sound FX\" [Off]", Screen());
        Assert.True(GameObject.Find("MenuMusic").audio.mute);
        Assert.False(Level.GetPlayOneShots());
        Assert.Equal(300, Level.CurrentCoins);
        Assert.Equal(LevelLockStatus.eUnlocked, Level.GetLevelStatus(1));
        File.Delete(prefs);
    }

    [Fact]
    public void ProfilesKeepTheirOwnGemsAndLevels()
    {
        Tap("SkipButton");
        Tap("ProfilesButton");
        // The gems and the unlock go to profile 2 only; profile 1 shows none, and choosing 2 again
        // brings them back.
        Tap("ProfileSelect2");
        Level.AddToCoins(500);
        Level.UnlockLevel(1);
        Tap("ProfileSelect1");
        Assert.Equal(0, Level.CurrentCoins);
        Assert.Equal(LevelLockStatus.eLocked, Level.GetLevelStatus(1));
        Tap("ProfileSelect2");
        Assert.Equal(500, Level.CurrentCoins);
        Assert.Equal(LevelLockStatus.eUnlocked, Level.GetLevelStatus(1));
    }

    [Fact]
    public void AnUnpaidPurchaseChangesNothingAndAPaidOneAddsItsPack()
    {
        Tap("SkipButton");
        Tap("StoreButton");
        Tap("GetMoreGemsButton");
        Tap("BuyButton#1");
        Tap("BuyButton#2");
        // Without PayNextPurchase the buy buttons change nothing, and the first one still shows a
        // dollar price.
        Assert.Equal(0, Level.CurrentCoins);
        Assert.False(Level.HasX2);
        Assert.Matches("BuyButton#1 \"\\$[0-9.]+\"\n", Screen());

        // The next purchase is paid: BuyButton#2 adds the amount of the consumable pack that gem
        // pack 0 names, and the x2 pack stays unowned.
        Billing.PayNextPurchase = true;
        Tap("BuyButton#2");
        int pack = Level.m_GemPackInfo[0].m_ConsumablePackIndex;
        Assert.Equal(StoreManager.Instance.GetConsumablePackInfo(0, pack).m_Amount, Level.CurrentCoins);
        Assert.False(Level.HasX2);
    }

    [Fact]
    public void TheWheelPaysTheSegmentItStopsOnTimesTheMultiplier()
    {
        Level.AddToAmulets(1);
        Messenger.Broadcast("BeginEndingFour");
        Wait(2f);
        Tap("OkButton");
        // The drag spins the wheel; after 8 seconds neither the wheel nor the multiplier ring may
        // still be turning.
        Drag("PrizeWheel", "PrizeAmount");
        Wait(8f);
        Wheel wheel = GameObject.Find("PrizeSegments").GetComponent<Wheel>();
        WheelMultiplier ring = GameObject.Find("MultiplierRing").GetComponent<WheelMultiplier>();
        Assert.False(wheel.GetSpinState || ring.GetSpinState);
        // A stop angle maps to the segment at angle × count / 360: with 8 prizes, 100° gives 800 /
        // 360 = 2.2, so segment 2; the ring is read the same way.
        int prize = wheel.m_Prizes[(int)(wheel.m_fAngle * wheel.m_Prizes.Length / 360f)];
        int times = (int)ring.m_Multipliers[(int)(ring.m_fAngle * ring.m_Multipliers.Length / 360f)];
        Assert.Equal((prize * times).ToString(), GameObject.Find("PrizeAmount").GetComponent<SpriteText>().Text);
        Assert.Equal(0, Level.CurrentAmulets);
    }

    [Fact]
    public void ATutorialGemDroppedOffTheBagScoresNothingUntilTheBagTakesIt()
    {
        Tap("SkipButton");
        Tap("OptionsButton");
        Tap("TutorialButton");
        SpriteText message = GameObject.Find("TutorialMessage").GetComponent<SpriteText>();
        Assert.StartsWith("This is a 5 point gem", message.Text);
        // A gem dropped on the score label leaves the message and the points as they were; only
        // the bag moves the tutorial on to the 10-point gem and sets the label to 5.
        Drag("TutorialGem(Clone)", "TutorialScore");
        Assert.StartsWith("This is a 5 point gem", message.Text);
        Assert.Equal(0, Level.CurrentLevelPoints);
        Drag("TutorialGem(Clone)", "NogBag");
        Assert.StartsWith("This is a 10 point gem", message.Text);
        Assert.Equal("5", GameObject.Find("TutorialScore").GetComponent<SpriteText>().Text);
    }
}
