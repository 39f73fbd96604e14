/*
 * Runs the game's menus and results screens: the intro and main menu hand-off, the level-select
 * carousel with its locked, buyable and unlocked states, the pause menu, the fuel-boost panel
 * before a level, and the end-of-level sequence of quest rewards, mini-game totals and score
 * screen. Most control arrives from outside, through Messenger broadcasts subscribed in OnEnable,
 * through buttons that call methods by name, and through chains of Invoke calls that space the
 * results panels out in time. Game data is read from and written to the LevelManager singleton,
 * and panel switching goes through the UIPanelManager. Update plays four independent animations,
 * each gated by a flag set from a timed call, and commits the rewards to LevelManager only when an
 * animation reaches its end. Shared fields tie the paths together: m_iPanelCount is the level page
 * on show, and m_iQuestNumber with m_iQuestLevel hold the quests chosen by SetQuests, which the
 * quest results read back later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Many methods here have no caller in this class because they are reached by name, through button
/// methodToInvoke strings, through Invoke or StartCoroutine strings, or through Messenger
/// subscriptions. No compile error catches a mismatch, so renaming any of them breaks that wiring
/// without warning.
/// </summary>
public class GUIHandling : MonoBehaviour
{

    // String break out
    string m_sMessage = string.Empty;

    /// <summary>
    /// Indexed by level-select page (0 to 4) in the unlock messages, so its order and length must
    /// match m_LevelInfo and m_pLevelSelectPanels.
    /// </summary>
    string[] m_sLevelNames = { "the Farm", "the Field", "the Swamp", "Space", "Og World" };

    // Panel manager
    public UIPanelManager m_PanelManager;

    // Mini-Quest manager
    public MiniQuestTracking m_MiniQuestTracking;

    // Menu panel
    public UIBistateInteractivePanel m_MainMenu;

    // Skip
    public UIButton m_SkipButton;

    // Menu panel toggles
    public UIStateToggleBtn m_MusicToggle, m_FXToggle;

    // Level music
    public AudioClip[] m_MenuMusic;
    /// <summary>
    /// Each element is muted or unmuted by the music and FX toggles. Element 0 of m_BackgroundMusic
    /// is the menu track: OnChangeBGMusic swaps its clip and StartGameDismissInstructions stops it
    /// when a level begins.
    /// </summary>
    public AudioSource[] m_BackgroundMusic, m_FXSounds;

    // Menu Buttons
    public UIButton[] m_ButtonsToHide;
    public UIButton m_FreeGemsButton;

    // Complete panel
    public Transform m_CompletePanel;
    public UIButton m_ContinueButton;
    public GameObject m_NewHighScore;
    /// <summary>
    /// Holds the spawned new-high-score badge so the next visit to the score screen can destroy it
    /// before deciding whether to spawn a fresh one.
    /// </summary>
    GameObject m_NewHighScoreHolder;
    /// <summary>
    /// Filled frame by frame by the results count-up in Update, not set once.
    /// </summary>
    public SpriteText m_ResultsItemsLabel, m_ResultsMissionTimeLabel, m_ResultsScoreLabel, m_ResultsHighScoreLabel;

    // Quests Results Panel
    public SpriteText m_QuestResultsCoinsLabel, m_QuestResultsMGScoreLabel, m_QuestResultsMGGemsLabel, m_LevelHighScoreLabel;
    /// <summary>
    /// One entry per quest slot. Index i lines up with m_iQuestNumber[i],
    /// m_MiniQuestTracking.GetCheck(i) and the method DisplayQuest{i}Achieved, so the slot count
    /// cannot grow past the three methods that exist.
    /// </summary>
    public GameObject[] m_CompleteQuestItems;
    public SpriteText m_QuestResultsScoreLabel;

    // Elder speech results
    public GameObject m_ResultsElderFace;
    public SpriteText m_ElderSaysLabel;
    public AudioClip[] m_ElderVoiceOver;
    /// <summary>
    /// Reset to 0 before each typing run and incremented once per character by TypeText.
    /// </summary>
    int m_iLetterCount = 0;
    /// <summary>
    /// TypeText draws a fresh value between 0.015 and 0.035 seconds for every letter, so this
    /// starting value is only a default.
    /// </summary>
    float m_fLetterPause = 0.02f;

    // Elder reveal
    public GameObject m_ElderReveal;
    /// <summary>
    /// Keeps the spawned elder-reveal object so DestroyElderReveal can remove it when
    /// "RemoveElderReveal" is broadcast.
    /// </summary>
    GameObject m_ElderRevealHolder;

    // Quest results variables
    int m_iCountDownQuestNum = -1;
    /// <summary>
    /// m_bUseLerp runs the quest-reward animation. The DisplayQuest methods set exactly one of
    /// m_bCountDownPoints and m_bCountDownGems to choose whether the score or the gem total counts
    /// up. All three are cleared together when the animation finishes.
    /// </summary>
    bool m_bUseLerp = false, m_bCountDownGems = false, m_bCountDownPoints = false;
    /// <summary>
    /// m_fCountDownLerp is the animation progress, going from 0 to 1 over about 1.5 seconds. The
    /// two value fields hold the rounded totals shown on the labels during the animation.
    /// </summary>
    float m_fCountDownLerp = 0.0f, m_fCountDownLerpValue = 0.0f, m_fQuestRewardCountDownLerpValue = 0.0f;

    // MiniGame Results
    bool m_bMGUseLerp = false;
    /// <summary>
    /// Progress and scratch value for the mini-game countdown. The flag is set by CountDownMiniGame
    /// and cleared by Update once progress reaches 1.
    /// </summary>
    float m_fMGCountDownLerp = 0.0f, m_fMGCountDownLerpValue = 0.0f;
    public GameObject m_YolkSpaceShip;

    // Results variables
    bool m_bUseResultsLerp = false;
    /// <summary>
    /// Progress and scratch value for the score-screen count-up, which runs over about 2 seconds
    /// once BringInMapComplete sets the flag.
    /// </summary>
    float m_fResultsCountUpLerp = 0.0f, m_fResultsCountUpLerpValue = 0.0f;

    // Pause panel
    public UIPanel m_pPauseMenu;
    public UIButton m_PauseBtn;
    public GameObject[] m_PauseQuestItems;
    UIPanel m_pPreviousPanel;

    // Level select panel
    public UIPanel[] m_pLevelSelectPanels;
    public UIButton[] m_LevelSelectButtons;
    public UIButton[] m_LevelSelectPlayButton;
    public SpriteText m_LevelSelectHighScoreLabel, m_LevelSelectHighScoreValue, m_LevelSelectTitle, m_LevelSelectElderMessage;
    /// <summary>
    /// Unlocked levels use a texture per level, while the three locked states share one texture
    /// each. UnlockLevel compares a button's current texture with m_tLevelLocked to tell a level
    /// blocked by an earlier level from one that can be bought, so the texture on the button also
    /// serves as state.
    /// </summary>
    public Texture2D[] m_tLevelUnlocked;
    public Texture2D m_tLevelLockedCanBuy, m_tLevelLockedCantBuy, m_tLevelLocked;
    public UIButton[] m_Arrows;
    /// <summary>
    /// NextLevelAvailable turns on element 0 when an affordable locked level lies to the right of
    /// the current page and element 1 when it lies to the left. Each label in
    /// m_NewLevelNotificationLabel is toggled with the object at the same index.
    /// </summary>
    public GameObject[] m_NewLevelNotification;
    public SpriteText[] m_NewLevelNotificationLabel;
    public GameObject m_goElders;
    public Texture[] m_tElders;
    public GameObject[] m_LevelIndicators;
    public Material[] m_LevelIndicatorMaterial;
    public GameObject[] m_LevelItems;
    public GameObject m_ShopButton;
    public Color m_ShopButtonPulse;
    /// <summary>
    /// Set by ShopButtonPulse; while it is true, Update cycles the shop button's colour using
    /// m_fPulseShopButtonTime as the running clock.
    /// </summary>
    bool m_bPulseShopButton = false;
    float m_fPulseShopButtonTime = 0.0f;

    // Instructions panel
    public UIPanel m_pInstructionPanel;
    public GameObject[] m_QuestItems;

    // Menu labels
    public SpriteText[] m_MenuCoinsLabels;

    // Back of Nogs vars
    int m_iPanelCount = 0;
    /// <summary>
    /// Index of the active profile slot into m_ProfileScores. SelectProfile sets it and stores it
    /// in PlayerPrefs under "CurrentProfile", and Start restores it from there.
    /// </summary>
    int currentProfile = 0;

    // Nog Menu
    public GameObject m_MenuItem;
    /// <summary>
    /// Local position the menu item returns to when a level starts. Start assigns it a fixed
    /// vector.
    /// </summary>
    Vector3 m_vOriginalMenuItemPosition;

    // Fuel boost panel
    public UIRadioBtn[] m_FuelBoostButton;
    /// <summary>
    /// m_fFuelBoostAmount and m_iFuelBoostCost run in parallel with m_FuelBoostButton: boost i
    /// costs m_iFuelBoostCost[i] gems and sends m_fFuelBoostAmount[i] as the emergency fuel amount.
    /// </summary>
    public float[] m_fFuelBoostAmount;
    /// <summary>
    /// Records which of the three boost buttons this panel last selected. There are exactly three
    /// entries, one for each of the Small, Medium and Big click handlers.
    /// </summary>
    bool[] m_bCheckFuelBoostToggles = new bool[3];
    /// <summary>
    /// Becomes true once a boost click is affordable. SendEmergencyFuel examines the buttons only
    /// when it is set, and clears it after a successful purchase.
    /// </summary>
    bool m_bCheckFuelBoost = false;
    public int[] m_iFuelBoostCost;

    // Nog Action Panel
    public GameObject m_LevelStartCrash, m_LevelEndLaunch;

    // Mini Quest Notification
    int m_iMultiplierCount = 0;
    /// <summary>
    /// m_iMultiplierCount counts "ItemCollected" broadcasts since the last "ResetLevel" and is
    /// passed to LevelManager.CheckMultiplier on each increment.
    /// </summary>
    public UIBistateInteractivePanel m_MiniQuestNotification;
    public SpriteText m_MiniQuestNotifyDesc, m_MiniQuestNotifyTitle, m_MiniQuestNotifyReward;
    public UIButton m_MiniQuestNotifyIcon;
    /// <summary>
    /// For each quest slot, the index into m_MiniQuestInfo of level m_iQuestLevel, as chosen by
    /// SetQuests. A value of -1 means no quest is chosen yet. For example, SetQuests might store
    /// {2, 0, 3} with m_iQuestLevel 1.
    /// </summary>
    int[] m_iQuestNumber = { -1, -1, -1 };
    /// <summary>
    /// Level whose quest list supplies all three slots. It is not necessarily the level being
    /// played, because SetQuests draws it at random from the unlocked levels.
    /// </summary>
    int m_iQuestLevel = -1;

    // Store Panel
    public GameObject[] m_StoreShip;

    // Ger More Gems Panel
    public UIBistateInteractivePanel m_GetMoreGemsPanel;
    public UIBistateInteractivePanel m_GetMoreAmuletsPanel;

    // Warnings
    public UIPanel m_WarningPanel, m_LevelWarningPanel;

    // Profiles
    public UITextField[] m_ProfileName;
    public SpriteText[] m_ProfileScores;
    public UIStateToggleBtn[] m_ProfileSelect;

    /// <summary>
    /// Entry point from Start and from the "MainMenu" broadcast. It starts the intro cinematics and
    /// enables the skip button and input. The main menu panel itself appears later, through
    /// OnBringInMainMenu or EndOfCinematic.
    /// </summary>
    void BringInMain()
    {
        Messenger.Broadcast("BeginStartingCinematics");

        m_SkipButton.controlIsEnabled = true;
        InputManager.m_Singleton.EnableInput(true);

        UpdateMenuLabels();
    }

    /// <summary>
    /// Jumps to the second starting stage and reveals the menu straight away, without the cinematic
    /// and skip-button step used by BringInMain.
    /// </summary>
    void BringInMainImmediate()
    {
        Messenger.Broadcast("BeginStartingTwo");
        m_MainMenu.Reveal();
        InputManager.m_Singleton.EnableInput(true);
    }

    /// <summary>
    /// Handler for "BringInMainMenu". The skip button is disabled because there is nothing left to
    /// skip once the menu is showing.
    /// </summary>
    void OnBringInMainMenu()
    {
        m_MainMenu.Reveal();
        m_SkipButton.controlIsEnabled = false;
    }

    /// <summary>
    /// Starts the third starting stage. The level-select panel itself arrives later, when
    /// "BringInLevelSelect" is broadcast to BringInLevelSelect. UpdateScores refreshes the current
    /// page beforehand, and the outro sound plays at 0.35 volume.
    /// </summary>
    void GoToLevelSelect()
    {
        Messenger.Broadcast("BeginStartingThree");

        UpdateScores();

        AudioManager.Instance.PlayOneShot("Mastered/mainMenu_Outro", 0.35f);
    }

    /// <summary>
    /// Handler for "BringInLevelSelect". It shows the level-select panel, sets up the item previews
    /// for the page at m_iPanelCount, hides the main menu and rechecks whether the shop button
    /// should pulse.
    /// </summary>
    void BringInLevelSelect()
    {
        Messenger.Broadcast("BeginStartingFour");

        m_PanelManager.BringIn("LevelSelect");

        for (int i = 0; i < m_LevelItems.Length; i++)
        {
            // Each item's texture offset takes its x value from the item's own m_fItemUV and its y
            // value from the current page's level, so every item shows that level's version of its
            // gem art.
            m_LevelItems[i].renderer.material.SetTextureOffset("_MainTex",
                new Vector2(m_LevelItems[i].GetComponent<Item>().m_fItemUV, LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_fItemUV));
        }

        m_MainMenu.Hide();

        ShopButtonPulse();
    }

    void ToggleMusic()
    {
        // bMute is true when the toggle reads "On", and each source is given its negation, so "On"
        // unmutes the music and "Off" mutes it. The state is saved as a string so that Start can
        // restore it.
        bool bMute = m_MusicToggle.StateName == "On" ? true : false;

        for (int i = 0; i < m_BackgroundMusic.Length; i++)
        {
            m_BackgroundMusic[i].mute = !bMute;
        }

        PlayerPrefs.SetString("MusicToggle", m_MusicToggle.StateName);

        string sEvents = "ToggleMusic";
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("State", m_MusicToggle.StateName);
        Analytics.logEvent(sEvents, param);
    }

    void ToggleFX()
    {
        bool bMute = m_FXToggle.StateName == "On" ? true : false;

        for (int i = 0; i < m_FXSounds.Length; i++)
        {
            m_FXSounds[i].mute = !bMute;
        }

        // Receives the same value that Start passes after restoring the toggle, true when effects
        // are "On", so both paths leave one-shot playback in the same state.
        LevelManager.Instance.SetPlayOneShots(bMute);

        PlayerPrefs.SetString("FXToggle", m_FXToggle.StateName);

        string sEvents = "ToggleFX";
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("State", m_FXToggle.StateName);
        Analytics.logEvent(sEvents, param);
    }

    /// <summary>
    /// The flag is true here and false in StartLevel1, which lets listeners tell a tutorial started
    /// from the menu button from one started by a first play. The tutorial opens at its first
    /// phase.
    /// </summary>
    void StartTutorial()
    {
        Messenger<bool>.Broadcast("TutorialStartedFromButton", true);

        Messenger<TutorialPhase>.Broadcast("SwitchTutorialPhase", TutorialPhase.Phase0_5ptItem);

        m_PanelManager.BringInImmediate("TutorialPanel");

        Analytics.logEvent("TutorialStarted");
    }

    void BringInOptions()
    {
        Analytics.logEvent("BringInOptions");
        m_PanelManager.BringIn("OptionsPanel");
    }

    void GoToMoreApps()
    {
        Analytics.logEvent("GoToMoreApps");
        // This and the next two handlers open a link held by LevelManager after logging an
        // analytics event.
        Application.OpenURL(LevelManager.Instance.MoreAppsURL);
    }

    void RateThisApp()
    {
        Analytics.logEvent("RateThisApp");
        Application.OpenURL(LevelManager.Instance.RateThisAppURL);
    }

    void DownloadSoundtrack()
    {
        Analytics.logEvent("DownloadSoundtrack");
        Application.OpenURL(LevelManager.Instance.DownloadSoundtrackURL);
    }

    void ShowLeaderboard()
    {
        Analytics.logEvent("ShowLeaderboard");
        LeaderboardManager.Instance.ShowLeaderboard();
    }

    void ShowAchievements()
    {
        Analytics.logEvent("ShowAchievements");
        LeaderboardManager.Instance.ShowAchievements();
    }

    void GetFreeTokens()
    {
        Analytics.logEvent("GetFreeTokens");
        LevelManager.Instance.GetFreeTokens();
    }

    void BringInCredits()
    {
        Analytics.logEvent("BringInCredits");
        // Reuses "BeginStartingFour", the same broadcast that leads to level select, and then
        // hides the main menu. GotoProfile below follows the same pattern.
        Messenger.Broadcast("BeginStartingFour");
        m_MainMenu.Hide();
    }

    void GotoProfile()
    {
        Analytics.logEvent("GotoProfile");

        Messenger.Broadcast("BeginStartingFour");

        UpdateScores();

        m_MainMenu.Hide();
    }

    /// <summary>
    /// Handler for "EndOfFirstCinematic". It moves to the second starting stage, hides the skip
    /// button and reveals the menu.
    /// </summary>
    void EndOfCinematic()
    {
        Messenger.Broadcast("BeginStartingTwo");
        m_SkipButton.Hide(true);
        m_MainMenu.Reveal();

        // Cancels any pending timed call to this method, so the menu transition is not run a
        // second time.
        CancelInvoke("EndOfCinematic");

        Analytics.logEvent("SkippedIntro");
    }

    void VisitCredits()
    {
        Analytics.logEvent("VisitedCredits");
    }

    /// <summary>
    /// Shows the score screen. BringInCompleteQuestsPanel invokes it after the quest and mini-game
    /// animations, so CurrentLevelPoints already includes any rewards those animations committed.
    /// </summary>
    void BringInMapComplete()
    {
        LevelManager.Instance.CheckLevelAchievements();

        // Removes the badge from a previous visit, so at most one badge exists under the panel.
        if (m_NewHighScoreHolder != null)
            GameObject.DestroyObject(m_NewHighScoreHolder);

        m_ResultsElderFace.renderer.material.mainTexture = m_tElders[LevelManager.Instance.CurrentLevel];

        m_PanelManager.BringInImmediate("MapComplete");

        // New high score!
        if (LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_BestScore <= LevelManager.Instance.CurrentLevelPoints)
        {
            // The comparison above uses <=, so equalling the stored best score also earns the
            // badge. The new instance is parented to the complete panel and remembered so the next
            // visit can remove it.
            GameObject newHighScore = GameObject.Instantiate(m_NewHighScore) as GameObject;
            newHighScore.transform.parent = m_CompletePanel;
            m_NewHighScoreHolder = newHighScore;
        }

        // A placeholder that ElderResultMessages immediately clears before typing the chosen line.
        m_ElderSaysLabel.Text = "...";

        ElderResultMessages();

        // Pauses the level and hides its pause button, so the results cannot be paused over.
        Messenger.Broadcast("PauseLevel");
        m_PauseBtn.Hide(true); // hide pause button

        // Starts the count-up in Update. That animation moves coins label 2 from the current coin
        // total toward the new total, which is why the label is first set to the current total
        // below.
        m_bUseResultsLerp = true;

        m_MenuCoinsLabels[2].Text = LevelManager.Instance.CurrentCoins.ToString();
        m_LevelHighScoreLabel.Text = LevelManager.Instance.LevelName + " High Score:";
        m_ResultsHighScoreLabel.Text = LevelManager.Instance.CurrentBestScore.ToString();
    }

    /// <summary>
    /// Handler for "EndOfLevel". It spawns the launch animation, and when that clip ends it goes to
    /// the spin wheel if the player holds amulets, or straight to the quest results otherwise. The
    /// same clip length schedules both the next step and the removal of the animation object; for a
    /// 2.5-second clip both happen at 2.5 seconds.
    /// </summary>
    void LaunchNog()
    {
        GameObject nogLaunched = GameObject.Instantiate(m_LevelEndLaunch) as GameObject;

        Messenger<bool>.Broadcast("HideNog", false);

        if (LevelManager.Instance.CurrentAmulets > 0)
            Invoke("BringInSpinWheel", nogLaunched.GetComponentInChildren<Animation>().clip.length);
        else
            Invoke("BringInCompleteQuestsPanel", nogLaunched.GetComponentInChildren<Animation>().clip.length);

        AudioManager.Instance.PlayOneShot("Mastered/Nog_Launch");

        Destroy(nogLaunched, nogLaunched.GetComponentInChildren<Animation>().clip.length); // destroy after finished
    }

    /// <summary>
    /// Entered only from the amulet branch. The wheel flow returns to the quest results later
    /// through "CountDownOver", which calls DismissMoNogResults.
    /// </summary>
    void BringInSpinWheel()
    {
        // The cinematic end should play when the level is completed and before bringing in the wheel spin
        Messenger.Broadcast("BeginEndingCinematics");
        Messenger.Broadcast("DestroyCurrentStarting");

        m_PanelManager.Dismiss();
    }

    /// <summary>
    /// Lays out the results timeline. fWaitTime starts at -0.6, and each achieved quest adds 1.6
    /// seconds. For example, with quests 0 and 2 achieved and a mini-game score,
    /// DisplayQuest0Achieved runs at 1.0 s, DisplayQuest2Achieved at 2.6 s, CountDownMiniGame at
    /// 4.2 s and BringInMapComplete at 8.7 s. With nothing achieved and no mini-game, the score
    /// screen comes at 3.9 s.
    /// </summary>
    void BringInCompleteQuestsPanel()
    {
        // Bring in Quest complete panel
        m_PanelManager.BringInImmediate("MapCompleteQuestsPanel");

        m_QuestResultsScoreLabel.Text = LevelManager.Instance.CurrentLevelPoints.ToString();
        m_QuestResultsCoinsLabel.Text = LevelManager.Instance.CurrentCoins.ToString();

        // Hide Continue button
        m_ContinueButton.Hide(true);

        // Display Missions 
        float fWaitTime = -0.6f;
        for (int i = 0; i < m_CompleteQuestItems.Length; i++)
        {
            // Clears the checkmark left from the previous run before this run's outcome is shown.
            m_CompleteQuestItems[i].GetComponentInChildren<MiniQuestItemHandler>().RemoveCheckmarkAnim();

            // A slot counts as achieved when GetCheck(i) returns false. Each step is 1.6 seconds
            // apart while each reward animation lasts about 1.5 seconds, and the quest animations
            // share one set of fields, so the spacing keeps them from overlapping.
            if (!m_MiniQuestTracking.GetCheck(i))
            {
                fWaitTime += 1.6f;
                // The method name is built from the slot index, giving DisplayQuest0Achieved,
                // DisplayQuest1Achieved or DisplayQuest2Achieved.
                Invoke("DisplayQuest" + i.ToString() + "Achieved", fWaitTime);
            }
            else
            {
                string sEvents = "DidNotCompleteQuest";
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("Name", m_CompleteQuestItems[i].GetComponentInChildren<MiniQuestItemHandler>().m_Title.Text);
                Analytics.logEvent(sEvents, param);
            }
        }

        // The mini-game countdown gets its own 1.6-second slot after the quests, and the ship is
        // shown only when there is a mini-game score to count down.
        if (LevelManager.Instance.MiniGameScore > 0)
        {
            m_YolkSpaceShip.renderer.enabled = true;
            fWaitTime += 1.6f;
            Invoke("CountDownMiniGame", fWaitTime);
        }
        else
            m_YolkSpaceShip.renderer.enabled = false;


        // Fills the mini-game labels before the countdown starts and adds this run's items to the
        // lifetime totals.
        UpdateResults();

        // The extra 4.5 seconds leaves time for the last animation to finish before the score
        // screen replaces this panel.
        Invoke("BringInMapComplete", fWaitTime + 4.5f);
    }

    /// <summary>
    /// Invoked from BringInCompleteQuestsPanel; it only starts the mini-game countdown, which
    /// Update then runs.
    /// </summary>
    void CountDownMiniGame()
    {
        m_bMGUseLerp = true;
    }

    /// <summary>
    /// Logs the quest, points the reward animation at slot 0, plays its checkmark, and chooses
    /// points or gems from the reward type of quest m_iQuestNumber[0] in level m_iQuestLevel. It
    /// relies on SetQuests having filled those fields, which start at -1.
    /// </summary>
    void DisplayQuest0Achieved()
    {
        string sEvents = "Quest0Achieved";
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Name", m_CompleteQuestItems[0].GetComponentInChildren<MiniQuestItemHandler>().m_Title.Text);
        Analytics.logEvent(sEvents, param);

        m_iCountDownQuestNum = 0;
        m_bUseLerp = true;

        m_CompleteQuestItems[0].GetComponentInChildren<MiniQuestItemHandler>().ThrowCheckmarkAnim(true); // play checkmark animation

        if (LevelManager.Instance.m_LevelInfo[m_iQuestLevel].m_MiniQuestInfo[m_iQuestNumber[m_iCountDownQuestNum]].m_RewardType == MiniQuestInfo.RewardType.Points)
            m_bCountDownPoints = true;
        else
            m_bCountDownGems = true;
    }

    /// <summary>
    /// Same steps as DisplayQuest0Achieved, for slot 1.
    /// </summary>
    void DisplayQuest1Achieved()
    {
        string sEvents = "Quest1Achieved";
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Name", m_CompleteQuestItems[1].GetComponentInChildren<MiniQuestItemHandler>().m_Title.Text);
        Analytics.logEvent(sEvents, param);

        m_iCountDownQuestNum = 1;
        m_bUseLerp = true;

        m_CompleteQuestItems[1].GetComponentInChildren<MiniQuestItemHandler>().ThrowCheckmarkAnim(true); // play checkmark animation

        if (LevelManager.Instance.m_LevelInfo[m_iQuestLevel].m_MiniQuestInfo[m_iQuestNumber[m_iCountDownQuestNum]].m_RewardType == MiniQuestInfo.RewardType.Points)
            m_bCountDownPoints = true;
        else
            m_bCountDownGems = true;
    }

    /// <summary>
    /// Same steps as DisplayQuest0Achieved, for slot 2.
    /// </summary>
    void DisplayQuest2Achieved()
    {
        string sEvents = "Quest2Achieved";
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Name", m_CompleteQuestItems[2].GetComponentInChildren<MiniQuestItemHandler>().m_Title.Text);
        Analytics.logEvent(sEvents, param);

        m_iCountDownQuestNum = 2;
        m_bUseLerp = true;

        m_CompleteQuestItems[2].GetComponentInChildren<MiniQuestItemHandler>().ThrowCheckmarkAnim(true); // play checkmark animation

        if (LevelManager.Instance.m_LevelInfo[m_iQuestLevel].m_MiniQuestInfo[m_iQuestNumber[m_iCountDownQuestNum]].m_RewardType == MiniQuestInfo.RewardType.Points)
            m_bCountDownPoints = true;
        else
            m_bCountDownGems = true;
    }

    /// <summary>
    /// Shows the score screen, commits scores, and adds this run's level items to the coin total
    /// through UpdateCoins. It does not start the count-up animation.
    /// </summary>
    void BringInGameComplete()
    {
        m_PanelManager.BringInImmediate("MapComplete");

        UpdateScores();

        UpdateCoins();

        Messenger.Broadcast("PauseLevel");
        m_PauseBtn.Hide(true); // hide pause button
    }

    /// <summary>
    /// Handler for "EndOfGame". The body matches LaunchNog, including the amulet branch and the
    /// clip-length timing.
    /// </summary>
    void LaunchNogEndOfGame()
    {
        GameObject nogLaunched = GameObject.Instantiate(m_LevelEndLaunch) as GameObject;

        Messenger<bool>.Broadcast("HideNog", false);

        if (LevelManager.Instance.CurrentAmulets > 0)
            Invoke("BringInSpinWheel", nogLaunched.GetComponentInChildren<Animation>().clip.length);
        else
            Invoke("BringInCompleteQuestsPanel", nogLaunched.GetComponentInChildren<Animation>().clip.length);

        AudioManager.Instance.PlayOneShot("Mastered/Nog_Launch");

        Destroy(nogLaunched, nogLaunched.GetComponentInChildren<Animation>().clip.length); // destroy after finished
    }

    /// <summary>
    /// Goes through StartLevel, so a restart also draws a new set of quests.
    /// </summary>
    void RestartMap()
    {
        Analytics.logEvent("RestartMap");
        StartLevel(LevelManager.Instance.CurrentLevel);
    }

    /// <summary>
    /// Picks one of 32 lines and types it out. Random.Range with integer arguments excludes the
    /// upper bound, so the result is 0 to 31 and every case is reachable. Some lines appear under
    /// two cases and therefore come up twice as often as the rest.
    /// </summary>
    void ElderResultMessages()
    {
        m_ElderSaysLabel.Text = string.Empty;

        int iRandNum = Random.Range(0, 32);
        switch (iRandNum)
        {
            case 0:
                m_sMessage = "You'll find that gems have higher values as you unlock new levels; the most precious, of course, are on our homeworld.";
                break;
            case 1:
                m_sMessage = "Collecting 3 gems of the same type in a row will form a super-gem and earn you twice the points!";
                break;
            case 2:
                m_sMessage = "Finding amulets for the Mother Og can be the quickest way to save up gems for the shop.  She must be fed!";
                break;
            case 3:
                m_sMessage = "Do you think Nog stands a chance?  Surely there is not much hope.. Oh! Nog! A joke.. to lighten things up..";
                break;
            case 4:
                m_sMessage = "Nog, when I was your age, I once collected 200 gems in one outing.  On a half charge of fuel.  Beat that!";
                break;
            case 5:
                m_sMessage = "When I was your age, Nog, we had to pay for our own fuel.  Consider yourself lucky!";
                break;
            case 6:
                m_sMessage = "When I was your age, Nog... well, on second thought, I don't think it possible that I ever was your age.  Carry on.";
                break;
            case 7:
                m_sMessage = "It seems you have been able to collect SOME gems, Nog, which surely doesn't equate to ENOUGH gems.";
                break;
            case 8:
                m_sMessage = "GEMS GEMS GEMS!  We require more gems.  Collect them.  That is all.";
                break;
            case 9:
                m_sMessage = "Perhaps one day you will approach my best collecting score.  It is, of course, much too high to be displayed on the leaderboards.";
                break;
            case 10:
                m_sMessage = "When I was your age, Nog, we turned in all of our Amulets, and there was NO prize wheel!";
                break;
            case 11:
                m_sMessage = "If you really want a high score, save up for a large E-Fuel Boost.  You'll have almost TWICE the fuel capacity!";
                break;
            case 12:
                m_sMessage = "Power Pods have increased fuel capacity, which you'd know if you have purchased any.";
                break;
            case 13:
                m_sMessage = "Power Pods, depending on quality, will start you off with a higher score multiplier.";
                break;
            case 14:
                m_sMessage = "A fully upgraded mini-game with your side-kick, Yolk, will allow you to miss up to 5 gems before it's over.";
                break;
            case 15:
                m_sMessage = "Be advised, a strange meteorological phenomenon has allowed gems to miraculously form in the clouds!";
                break;
            case 16:
                m_sMessage = "Be advised, a strange meteorological phenomenon has allowed gems to miraculously form in the clouds!";
                break;
            case 17:
                m_sMessage = "Each level contains extra hidden gems, be on the lookout and click the camouflage to reveal what's below!";
                break;
            case 18:
                m_sMessage = "Nog, got no time, gotta run.  Get GEMS!  Elder out.";
                break;
            case 19:
                m_sMessage = "Nog, your parents called.  They are very proud of you.  I however, remain unimpressed.";
                break;
            case 20:
                m_sMessage = "Always remember, gemliness is next to Nogliness.";
                break;
            case 21:
                m_sMessage = "If you want to grow up healthy, wealthy, and wise like I, EAT MORE GEMS!";
                break;
            case 22:
                m_sMessage = "You can dance if you want to, but leave no gems behind.";
                break;
            case 23:
                m_sMessage = "You will find that Power Pods have much stronger gem locating sensors, making gems appear much faster!";
                break;
            case 24:
                m_sMessage = "Nog, consider upgrading your Luck.  You will certainly find more valuable gems, and we all know you could use some more luck!";
                break;
            case 25:
                m_sMessage = "Nog, it would be wise to upgrade your X-Ray scanner.  A fully upgraded use lasts for over 15 seconds.";
                break;
            case 26:
                m_sMessage = "The Teleport pad makes collecting much easier.  Perhaps we should set gems to teleport directly to me for safekeeping....";
                break;
            case 27:
                m_sMessage = "In the long run, upgrading the Fuel Canister capacity will yield a great amount of respect from your elders, Nog. Oh, and more gems.";
                break;
            case 28:
                m_sMessage = "Your powerups would last longer if you visited the store for at least a meager upgrade.";
                break;
            case 29:
                m_sMessage = "Your powerups would last longer if you visited the store for at least a meager upgrade.";
                break;
            case 30:
                m_sMessage = "You're still flying that old hunk of junk?  Surely you can find something better in the shop...";
                break;
            case 31:
                m_sMessage = "Gems you catch in the mini-game will not affect your multiplier score or quest progress... You must find them for yourself!";
                break;
        }

        // The coroutine is started by its string name so that RestartLevel and
        // CheckLevelLockStatus can stop it with StopCoroutine("TypeText").
        m_iLetterCount = 0;
        StartCoroutine("TypeText");

        // pick 3 things to say and play them off of the switch statemtent
        int[] iClipToSpeakArray = new int[3];
        // Each of the three clips is drawn from 0 to 14 independently, so a clip can repeat and
        // m_ElderVoiceOver needs at least 15 entries.
        for (int i = 0; i < 3; i++)
        {
            iClipToSpeakArray[i] = Random.Range(0, 15);
        }

        ElderSpeak(iClipToSpeakArray[0], iClipToSpeakArray[1], iClipToSpeakArray[2]);
    }

    /// <summary>
    /// Appends one character per step. Each step waits one frame and then a random pause of 0.015
    /// to 0.035 seconds, so a 100-character line takes roughly 2.5 seconds plus about 100 frames.
    /// </summary>
    IEnumerator TypeText()
    {
        foreach (char letter in m_sMessage.ToCharArray())
        {
            m_iLetterCount++;

            m_fLetterPause = Random.Range(0.015f, 0.035f);
            m_ElderSaysLabel.Text += letter;

            yield return 0;
            yield return new WaitForSeconds(m_fLetterPause);
        }
    }

    /// <summary>
    /// The first clip is passed no offset, the second the first clip's length, and the third the
    /// sum of the first two lengths. For clips of 1.2 s and 0.8 s, the offsets are 1.2 and 2.0
    /// seconds.
    /// </summary>
    void ElderSpeak(int iClipOne, int iClipTwo, int iClipThree)
    {
        AudioManager.Instance.PlayAudioClip(m_ElderVoiceOver[iClipOne]);
        AudioManager.Instance.PlayAudioClip(m_ElderVoiceOver[iClipTwo], m_ElderVoiceOver[iClipOne].length);
        AudioManager.Instance.PlayAudioClip(m_ElderVoiceOver[iClipThree], m_ElderVoiceOver[iClipOne].length + m_ElderVoiceOver[iClipTwo].length);
    }

    #region Level Select Panel Functionality
    /// <summary>
    /// Shows the pause panel, pauses the level and hides the pause button. ResumeGameFromPause
    /// reverses all three.
    /// </summary>
    void BringInPauseMenu()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Level", LevelManager.Instance.CurrentLevel.ToString());
        Analytics.logEvent("PauseGame", param);

        m_pPauseMenu.BringIn();
        Messenger.Broadcast("PauseLevel");
        m_PauseBtn.Hide(true); // hide pause button
    }

    void ResumeGameFromPause()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Level", LevelManager.Instance.CurrentLevel.ToString());
        Analytics.logEvent("ResumeGameFromPause", param);
        m_pPauseMenu.Dismiss();
        Messenger.Broadcast("ResumeLevel");
        m_PauseBtn.Hide(false); // show pause button
    }

    void RestartGameFromPause()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Level", LevelManager.Instance.CurrentLevel.ToString());
        Analytics.logEvent("RestartGameFromPause", param);
        m_pPauseMenu.Dismiss();
        // RestartLevel runs before CurrentToOriginal, and the pause button is shown again because
        // play carries on.
        LevelManager.Instance.RestartLevel();
        LevelManager.Instance.CurrentToOriginal();
        m_PauseBtn.Hide(false);
    }

    /// <summary>
    /// Leaves the paused level for level select. UpdateScores runs before CurrentToOriginal, so its
    /// best-score check still sees the points of the run being left.
    /// </summary>
    void ToLevelFromPause()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Level", LevelManager.Instance.CurrentLevel.ToString());
        Analytics.logEvent("ToLevelFromPause", param);
        m_pPauseMenu.Dismiss();
        m_PanelManager.BringInImmediate("LevelSelect");
        m_PauseBtn.Hide(false);
        UpdateScores();
        LevelManager.Instance.CurrentToOriginal();
        UpdateMenuLabels();
    }

    /// <summary>
    /// Handler for "QuestComplete" with a slot index. It adds one to the quest counter and ticks
    /// the pause-menu entry without the animation clip.
    /// </summary>
    void SetPauseQuests(int i)
    {
        LevelManager.Instance.IncreaseQuests(1); // Increment mini-quest counter
        m_PauseQuestItems[i].GetComponentInChildren<MiniQuestItemHandler>().ThrowCheckmarkAnim(false); // play checkmark animation without animation clip
    }

    // Called when level is restarted
    void ResetPauseQuests()
    {
        // Handler for "ResetLevel". It clears each pause-menu checkmark so a restarted level
        // starts with no quests ticked.
        for (int i = 0; i < m_PauseQuestItems.Length; i++)
        {
            m_PauseQuestItems[i].GetComponentInChildren<MiniQuestItemHandler>().RemoveCheckmarkAnim();
        }
    }

    /// <summary>
    /// Quests are chosen before LoadLevel, so the "SetMiniQuestNumbers" broadcasts reach listeners
    /// before the level loads. The menu item is then put back at its saved position with its
    /// renderer and collider turned back on.
    /// </summary>
    void StartLevel(int level)
    {
        // SetQuests call
        SetQuests();

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Level", level.ToString());
        Analytics.logEvent("StartLevel", param);
        LevelManager.Instance.LoadLevel(level);

        InputManager.m_Singleton.EnableInput(true);

        // Set the item back to position
        m_MenuItem.transform.localPosition = m_vOriginalMenuItemPosition;
        m_MenuItem.renderer.enabled = true;
        m_MenuItem.collider.enabled = true;

        Messenger.Broadcast("ChangeMenuItem");
    }

    /// <summary>
    /// Chooses one random unlocked level for all three slots, then one quest per slot, rerolling
    /// until the slot differs from the earlier slots. Each level's m_MiniQuestInfo therefore needs
    /// at least three entries, or the rerolling for the last slot cannot finish. The chosen quest
    /// is written to the instruction, pause and results copies of each slot.
    /// </summary>
    void SetQuests()
    {
        // The upper bound is exclusive, so with HighestLevelUnlocked at 3 the level is 0, 1 or 2.
        int iLevel = Random.Range(0, LevelManager.Instance.HighestLevelUnlocked);
        for (int i = 0; i < m_QuestItems.Length; i++)
        {
            m_iQuestNumber[i] = -1;
            int iQuestNumberChoices = Random.Range(0, LevelManager.Instance.m_LevelInfo[iLevel].m_MiniQuestInfo.Length);

            if (i > 0)
            {
                while (iQuestNumberChoices == m_iQuestNumber[i - 1])
                {
                    iQuestNumberChoices = Random.Range(0, LevelManager.Instance.m_LevelInfo[iLevel].m_MiniQuestInfo.Length);
                }

                if (i > 1)
                {
                    while (iQuestNumberChoices == m_iQuestNumber[i - 2])
                    {
                        iQuestNumberChoices = Random.Range(0, LevelManager.Instance.m_LevelInfo[iLevel].m_MiniQuestInfo.Length);
                    }
                }
            }

            m_iQuestNumber[i] = iQuestNumberChoices;

            MiniQuestItemHandler instructionQuest = m_QuestItems[i].GetComponentInChildren<MiniQuestItemHandler>();
            MiniQuestInfo levelInfo = LevelManager.Instance.m_LevelInfo[iLevel].m_MiniQuestInfo[iQuestNumberChoices];

            instructionQuest.m_Title.Text = levelInfo.m_sTitle;
            instructionQuest.m_Description.Text = levelInfo.m_sDescription;
            instructionQuest.m_Icon.SetTexture(levelInfo.m_Icon);
            // The reward label reads, for example, "250 pts" or "10 gems". The same format is
            // repeated for the pause and results copies below.
            instructionQuest.m_RewardAmount.Text = levelInfo.m_iReward.ToString() + (levelInfo.m_RewardType == MiniQuestInfo.RewardType.Points ? " pts" : " gems");

            MiniQuestItemHandler pauseQuest = m_PauseQuestItems[i].GetComponentInChildren<MiniQuestItemHandler>();

            pauseQuest.m_Title.Text = levelInfo.m_sTitle;
            pauseQuest.m_Description.Text = levelInfo.m_sDescription;
            pauseQuest.m_Icon.SetTexture(levelInfo.m_Icon);
            pauseQuest.m_RewardAmount.Text = levelInfo.m_iReward.ToString() + (levelInfo.m_RewardType == MiniQuestInfo.RewardType.Points ? " pts" : " gems");

            MiniQuestItemHandler completeQuest = m_CompleteQuestItems[i].GetComponentInChildren<MiniQuestItemHandler>();

            completeQuest.m_Title.Text = levelInfo.m_sTitle;
            completeQuest.m_Description.Text = levelInfo.m_sDescription;
            completeQuest.m_Icon.SetTexture(levelInfo.m_Icon);
            completeQuest.m_RewardAmount.Text = levelInfo.m_iReward.ToString() + (levelInfo.m_RewardType == MiniQuestInfo.RewardType.Points ? " pts" : " gems");

            m_iQuestLevel = iLevel;

            // Sent once per slot with the level, the quest index and the slot, so a listener can
            // map each slot to its quest.
            Messenger<int, int, int>.Broadcast("SetMiniQuestNumbers", iLevel, iQuestNumberChoices, i);
        }
    }

    /// <summary>
    /// Level buttons are numbered 1 to 5, ShowElderReveal and "ElderRevealLevel" take that number,
    /// and StartLevel takes the 0-based index. Only this first level checks whether the tutorial
    /// has been played. When the elder reveal is shown, the panel is dismissed, and play resumes
    /// later through "StartLevelAfterElderReveal".
    /// </summary>
    void StartLevel1()
    {
        Messenger<bool>.Broadcast("TutorialStartedFromButton", false);

        // only bring in the elder reveal panel if the player is new and hasn't seen it for this level
        if (LevelManager.Instance.ShowElderReveal(1))
        {
            Messenger<int>.Broadcast("ElderRevealLevel", 1);
            m_PanelManager.Dismiss();
        }
        else
        {
            if (PlayerPrefs.GetString("TutorialToggle", "NotPlayed") == "NotPlayed")
            {
                Messenger<TutorialPhase>.Broadcast("SwitchTutorialPhase", TutorialPhase.Phase0_5ptItem);
                m_PanelManager.BringInImmediate("TutorialPanel");
            }
            else
            {
                // Starts level index 0, clears the button's price text and brings in the
                // instructions. The panels for levels 2 to 5 below follow the same steps.
                StartLevel(0);

                m_LevelSelectButtons[0].Text = string.Empty;

                m_PanelManager.BringInImmediate("InstructionPanel");
            }
        }
    }

    /// <summary>
    /// Same flow as StartLevel1 without the tutorial check, for level number 2 (index 1).
    /// </summary>
    void StartLevel2()
    {
        // only bring in the elder reveal panel if the player is new and hasn't seen it for this level
        if (LevelManager.Instance.ShowElderReveal(2))
        {
            Messenger<int>.Broadcast("ElderRevealLevel", 2);
            m_PanelManager.Dismiss();
        }
        else
        {
            StartLevel(1);

            m_LevelSelectButtons[1].Text = string.Empty;

            m_PanelManager.BringInImmediate("InstructionPanel");
        }
    }

    /// <summary>
    /// Level number 3, index 2.
    /// </summary>
    void StartLevel3()
    {
        // only bring in the elder reveal panel if the player is new and hasn't seen it for this level
        if (LevelManager.Instance.ShowElderReveal(3))
        {
            Messenger<int>.Broadcast("ElderRevealLevel", 3);
            m_PanelManager.Dismiss();
        }
        else
        {
            StartLevel(2);

            m_LevelSelectButtons[2].Text = string.Empty;

            m_PanelManager.BringInImmediate("InstructionPanel");
        }
    }

    /// <summary>
    /// Level number 4, index 3.
    /// </summary>
    void StartLevel4()
    {
        // only bring in the elder reveal panel if the player is new and hasn't seen it for this level
        if (LevelManager.Instance.ShowElderReveal(4))
        {
            Messenger<int>.Broadcast("ElderRevealLevel", 4);
            m_PanelManager.Dismiss();
        }
        else
        {
            StartLevel(3);

            m_LevelSelectButtons[3].Text = string.Empty;

            m_PanelManager.BringInImmediate("InstructionPanel");
        }
    }

    /// <summary>
    /// Level number 5, index 4, the last page.
    /// </summary>
    void StartLevel5()
    {
        // only bring in the elder reveal panel if the player is new and hasn't seen it for this level
        if (LevelManager.Instance.ShowElderReveal(5))
        {
            Messenger<int>.Broadcast("ElderRevealLevel", 5);
            m_PanelManager.Dismiss();
        }
        else
        {
            StartLevel(4);

            m_LevelSelectButtons[4].Text = string.Empty;

            m_PanelManager.BringInImmediate("InstructionPanel");
        }
    }

    /// <summary>
    /// Advances one page unless already on the last one. Indicator material 0 marks an inactive
    /// page and 1 marks the active one. Arrow 0 is dimmed to half alpha on the last page, and arrow
    /// 1, which Start dims on page 0, is restored once the view has moved off page 0. The alpha
    /// test uses exact equality, which works because only 0.5 and 1.0 are ever written here.
    /// </summary>
    void MoveRight()
    {
        if (m_iPanelCount < m_pLevelSelectPanels.Length - 1)
        {
            m_LevelIndicators[m_iPanelCount].renderer.material = m_LevelIndicatorMaterial[0];
            m_iPanelCount++;
            m_LevelIndicators[m_iPanelCount].renderer.material = m_LevelIndicatorMaterial[1];

            if (m_iPanelCount != m_pLevelSelectPanels.Length)
                m_goElders.renderer.material.mainTexture = m_tElders[m_iPanelCount];
        }

        if (m_iPanelCount == m_pLevelSelectPanels.Length - 1)
        {
            m_Arrows[0].renderer.material.color = new Color(1, 1, 1, 0.5f);
        }
        else if (m_Arrows[1].renderer.material.color.a == 0.5f)
        {
            m_Arrows[1].renderer.material.color = new Color(1, 1, 1, 1.0f);
        }


        // Item previews are shown only for unlocked pages, using that page's row of item art.
        for (int i = 0; i < m_LevelItems.Length; i++)
        {
            if (LevelManager.Instance.GetLevelStatus(m_iPanelCount) == LevelLockStatus.eUnlocked)
            {
                m_LevelItems[i].renderer.enabled = true;
                m_LevelItems[i].renderer.material.SetTextureOffset("_MainTex",
                    new Vector2(m_LevelItems[i].GetComponent<Item>().m_fItemUV, LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_fItemUV));
            }
            else
            {
                m_LevelItems[i].renderer.enabled = false;
            }
        }

        // Add the level num from static class level manager later so it doesn't crash the game if it's last panel
        if (m_iPanelCount != m_pLevelSelectPanels.Length)
        {
            // Chooses the page state. An unlocked level gets its play message. A locked level
            // whose predecessor is unlocked shows its price, in the can-buy or can't-buy form
            // depending on coins; for example, a cost of 300 with 500 coins selects
            // LockedEnoughGems. Any other locked level is blocked by an earlier one. Each helper
            // also rewires the button, texture and play button, not just the message.
            if (LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_LockStatus == LevelLockStatus.eUnlocked)
            {
                m_LevelSelectElderMessage.Text = UnlockedMessage(m_iPanelCount);
            }
            else if (IsLastLevelUnlocked(m_iPanelCount))
            {
                if (LevelManager.Instance.CurrentCoins >= LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_iPointsNeededToUnlock)
                {
                    m_LevelSelectElderMessage.Text = LockedEnoughGems(m_iPanelCount);
                }
                else
                {
                    m_LevelSelectElderMessage.Text = LockedNotEnoughGems(m_iPanelCount);
                }
            }
            else
            {
                m_LevelSelectElderMessage.Text = PreviousLocked(m_iPanelCount);
            }
        }

        m_LevelSelectHighScoreLabel.Text = LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_LevelName + " Score:";
        m_LevelSelectHighScoreValue.Text = LevelManager.Instance.GetBestScore(m_iPanelCount).ToString();
        m_LevelSelectTitle.Text = LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_LevelName;

        // Refreshes the left and right new-level hints relative to the page now shown.
        NextLevelAvailable(m_iPanelCount);
    }

    /// <summary>
    /// Mirror of MoveRight: steps back one page, dims arrow 1 on page 0 and restores arrow 0 once
    /// the view has moved off the last page. It then runs the same item, message and score refresh.
    /// </summary>
    void MoveLeft()
    {
        if (m_iPanelCount > 0)
        {
            m_LevelIndicators[m_iPanelCount].renderer.material = m_LevelIndicatorMaterial[0];
            m_iPanelCount--;
            m_LevelIndicators[m_iPanelCount].renderer.material = m_LevelIndicatorMaterial[1];

            if (m_iPanelCount != m_pLevelSelectPanels.Length)
                m_goElders.renderer.material.mainTexture = m_tElders[m_iPanelCount];
        }

        if (m_iPanelCount == 0)
        {
            m_Arrows[1].renderer.material.color = new Color(1, 1, 1, 0.5f);
        }
        else if (m_Arrows[0].renderer.material.color.a == 0.5f)
        {
            m_Arrows[0].renderer.material.color = new Color(1, 1, 1, 1.0f);
        }

        for (int i = 0; i < m_LevelItems.Length; i++)
        {
            if (LevelManager.Instance.GetLevelStatus(m_iPanelCount) == LevelLockStatus.eUnlocked)
            {
                m_LevelItems[i].renderer.enabled = true;
                m_LevelItems[i].renderer.material.SetTextureOffset("_MainTex",
                    new Vector2(m_LevelItems[i].GetComponent<Item>().m_fItemUV, LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_fItemUV));
            }
            else
            {
                m_LevelItems[i].renderer.enabled = false;
            }

        }

        if (m_iPanelCount != m_pLevelSelectPanels.Length)
        {
            if (LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_LockStatus == LevelLockStatus.eUnlocked)
            {
                m_LevelSelectElderMessage.Text = UnlockedMessage(m_iPanelCount);
            }
            else if (IsLastLevelUnlocked(m_iPanelCount))
            {
                if (LevelManager.Instance.CurrentCoins >= LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_iPointsNeededToUnlock)
                {
                    m_LevelSelectElderMessage.Text = LockedEnoughGems(m_iPanelCount);

                }
                else
                {
                    m_LevelSelectElderMessage.Text = LockedNotEnoughGems(m_iPanelCount);
                }
            }
            else
            {
                m_LevelSelectElderMessage.Text = PreviousLocked(m_iPanelCount);
            }
        }

        m_LevelSelectHighScoreLabel.Text = LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_LevelName + " Score:";
        m_LevelSelectHighScoreValue.Text = LevelManager.Instance.GetBestScore(m_iPanelCount).ToString();
        m_LevelSelectTitle.Text = LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_LevelName;

        NextLevelAvailable(m_iPanelCount);
    }

    /// <summary>
    /// Restores the unlocked texture on each unlocked level's button; locked buttons are left as
    /// they are.
    /// </summary>
    void ResetLevelButtons()
    {
        for (int i = 0; i < m_LevelSelectButtons.Length; i++)
        {
            if (LevelManager.Instance.m_LevelInfo[i].m_LockStatus == LevelLockStatus.eUnlocked)
            {
                m_LevelSelectButtons[i].SetTexture(m_tLevelUnlocked[i]);
            }
        }
    }

    /// <summary>
    /// Wires the button to StartLevel{n+1} by name, so page 2 calls StartLevel3, which starts level
    /// index 2, and shows the play button.
    /// </summary>
    string UnlockedMessage(int iPanelCount)
    {
        m_LevelSelectButtons[iPanelCount].SetTexture(m_tLevelUnlocked[iPanelCount]);
        m_LevelSelectButtons[iPanelCount].Text = string.Empty;
        m_LevelSelectButtons[iPanelCount].methodToInvoke = "StartLevel" + (iPanelCount + 1).ToString();
        m_LevelSelectPlayButton[iPanelCount].Hide(false);

        m_LevelSelectTitle.Text = LevelManager.Instance.m_LevelInfo[iPanelCount].m_LevelName;

        string sMessage = "Click above to go to " + m_sLevelNames[iPanelCount] + "!  You'll find many types of valuable gems there!";

        return sMessage;
    }

    /// <summary>
    /// Shows the unlock price on the button at a smaller character size and routes clicks to
    /// UnlockLevel, which retries the purchase and shows the coin warning if it fails. The switch
    /// sets a short title for pages 0 to 4 and returns an empty message for any other index.
    /// </summary>
    string LockedNotEnoughGems(int iPanelCount)
    {
        m_LevelSelectButtons[iPanelCount].SetTexture(m_tLevelLockedCantBuy);

        // Change Text
        m_LevelSelectButtons[iPanelCount].Text = LevelManager.Instance.m_LevelInfo[iPanelCount].m_iPointsNeededToUnlock.ToString();
        m_LevelSelectButtons[iPanelCount].spriteText.characterSize = 0.18f;
        m_LevelSelectButtons[iPanelCount].methodToInvoke = "UnlockLevel";
        m_LevelSelectPlayButton[iPanelCount].Hide(true);

        switch (iPanelCount)
        {
            case 0:
                m_LevelSelectTitle.Text = "Farm";
                return "You do not have enough gems to unlock passage to the Farm yet, collect or purchase more gems!";
            case 1:
                m_LevelSelectTitle.Text = "Field";
                return "You do not have enough gems to unlock passage to the Field yet, collect or purchase more gems!";
            case 2:
                m_LevelSelectTitle.Text = "Swamp";
                return "You do not have enough gems to unlock passage to the Swamp yet, collect or purchase more gems!";
            case 3:
                m_LevelSelectTitle.Text = "Space";
                return "You do not have enough gems to unlock passage to Space yet, collect or purchase more gems!";
            case 4:
                m_LevelSelectTitle.Text = "Og World";
                return "You do not have enough gems to unlock passage to come home yet, collect or purchase more gems!";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Same button setup as LockedNotEnoughGems, but with the can-buy texture and a message
    /// inviting the player to unlock the level.
    /// </summary>
    string LockedEnoughGems(int iPanelCount)
    {
        m_LevelSelectButtons[iPanelCount].SetTexture(m_tLevelLockedCanBuy);

        // Change Text
        m_LevelSelectButtons[iPanelCount].Text = LevelManager.Instance.m_LevelInfo[iPanelCount].m_iPointsNeededToUnlock.ToString();
        m_LevelSelectButtons[iPanelCount].spriteText.characterSize = 0.18f;
        m_LevelSelectButtons[iPanelCount].methodToInvoke = "UnlockLevel";
        m_LevelSelectPlayButton[iPanelCount].Hide(true);

        m_LevelSelectTitle.Text = LevelManager.Instance.m_LevelInfo[iPanelCount].m_LevelName;
        string sMessage = "Nog, you have enough gems to go to " + m_sLevelNames[iPanelCount] + "!  Click above to unlock access!";
        return sMessage;
    }

    /// <summary>
    /// Setting m_tLevelLocked here is what UnlockLevel later detects in order to show the level
    /// warning instead of attempting a purchase.
    /// </summary>
    string PreviousLocked(int iPanelCount)
    {
        m_LevelSelectButtons[iPanelCount].SetTexture(m_tLevelLocked);
        m_LevelSelectButtons[iPanelCount].Text = string.Empty;
        m_LevelSelectButtons[iPanelCount].methodToInvoke = "UnlockLevel";
        m_LevelSelectTitle.Text = LevelManager.Instance.m_LevelInfo[iPanelCount].m_LevelName;
        m_LevelSelectPlayButton[iPanelCount].Hide(true);

        string sMessage = "Nog, before you enter " + m_sLevelNames[iPanelCount] + ", you must first prove yourself in the earlier levels";
        return sMessage;
    }
    #endregion

    #region HUD Panel Functionality

    void NextLevel()
    {
        // Index 4 is the last level. Finishing it leads to the ending cinematics instead of
        // another level.
        if (LevelManager.Instance.CurrentLevel != 4)
        {
            StartLevel(LevelManager.Instance.CurrentLevel + 1);
            StartGameDismissInstructions();
        }
        else
        {
            m_PanelManager.Dismiss();
            Messenger.Broadcast("BeginEndingCinematics");
        }
    }

    // Called when final button is clicked on the score screen and level is completed successfully
    void BeginEndingCinnematic()
    {
        // Runs the same ending broadcast as NextLevel's final branch, then turns off the intro
        // audio and removes the current starting scene.
        m_PanelManager.Dismiss();
        Messenger.Broadcast("BeginEndingCinematics");

        Messenger<bool>.Broadcast("ToggleIntroAudio", false);
        Messenger.Broadcast("DestroyCurrentStarting");
    }

    /// <summary>
    /// Shows the HUD, restarts the level, shows the pause button and releases background touch. It
    /// then runs the normal level-start sequence, and stops any elder line still being typed on the
    /// results screen.
    /// </summary>
    void RestartLevel()
    {
        m_PanelManager.BringInImmediate("HUDPanel");

        LevelManager.Instance.RestartLevel();

        m_PauseBtn.Hide(false);

        Messenger<bool>.Broadcast("ToggleBGTouch", false);

        StartGameDismissInstructions();

        StopCoroutine("TypeText");
    }
    #endregion

    #region Level Unlock Functionality
    /// <summary>
    /// Marks unlocked levels on their buttons. NextLevelAvailable runs once per unlocked level, and
    /// each run overwrites the hints, so the last unlocked index decides what is shown.
    /// </summary>
    void CheckLevelLockStatus()
    {
        for (int i = 0; i < m_LevelSelectButtons.Length; i++)
        {
            if (LevelManager.Instance.GetLevelStatus(i) == LevelLockStatus.eUnlocked)
            {
                m_LevelSelectButtons[i].SetTexture(m_tLevelUnlocked[i]);

                NextLevelAvailable(i);
            }
        }
        UpdateMenuLabels();
        StopCoroutine("TypeText");
    }

    // return true if the level before it is unlocked
    bool IsLastLevelUnlocked(int i)
    {
        // Looks at index i - 1, so i must be at least 1. Callers reach it only after finding level
        // i locked.
        return LevelManager.Instance.m_LevelInfo[i - 1].m_LockStatus == LevelLockStatus.eUnlocked;
    }

    /// <summary>
    /// Scans the levels in order and stops at the first locked level the player can afford. The
    /// right hint is shown if that level lies beyond the given page, the left hint if before it,
    /// and no hint if it is the page itself. Any level passed over first turns the hints off.
    /// Example: levels Unlocked, Unlocked, Locked (300), Locked (800) with 400 coins on page 0
    /// stops at index 2, shows the right hint and marks button 2 as buyable. With 100 coins nothing
    /// is affordable and every hint ends up off.
    /// </summary>
    void NextLevelAvailable(int iPanelCount)
    {
        if (iPanelCount != m_pLevelSelectPanels.Length)
        {
            for (int i = 0; i < LevelManager.Instance.m_LevelInfo.Length; i++)
            {
                if (LevelManager.Instance.m_LevelInfo[i].m_LockStatus == LevelLockStatus.eLocked)
                {
                    if (LevelManager.Instance.CurrentCoins >= LevelManager.Instance.m_LevelInfo[i].m_iPointsNeededToUnlock)
                    {
                        if (iPanelCount < i)
                        {
                            m_NewLevelNotification[0].renderer.enabled = true;
                            m_NewLevelNotificationLabel[0].renderer.enabled = true;

                            if (LevelManager.Instance.CurrentCoins >= LevelManager.Instance.m_LevelInfo[i].m_iPointsNeededToUnlock)
                            {
                                m_LevelSelectButtons[i].SetTexture(m_tLevelLockedCanBuy);
                            }
                            else
                            {
                                m_LevelSelectButtons[i].SetTexture(m_tLevelLockedCantBuy);
                            }
                        }
                        else if (iPanelCount > i)
                        {
                            m_NewLevelNotification[1].renderer.enabled = true;
                            m_NewLevelNotificationLabel[1].renderer.enabled = true;
                        }
                        else
                        {
                            for (int j = 0; j < m_NewLevelNotification.Length; j++)
                            {
                                m_NewLevelNotification[j].renderer.enabled = false;
                                m_NewLevelNotificationLabel[j].renderer.enabled = false;
                            }
                        }
                        // Only the first affordable locked level decides the hints; later levels
                        // are not examined.
                        break;
                    }
                    else
                    {
                        for (int j = 0; j < m_NewLevelNotification.Length; j++)
                        {
                            m_NewLevelNotification[j].renderer.enabled = false;
                            m_NewLevelNotificationLabel[j].renderer.enabled = false;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < m_NewLevelNotification.Length; j++)
                    {
                        m_NewLevelNotification[j].renderer.enabled = false;
                        m_NewLevelNotificationLabel[j].renderer.enabled = false;
                    }
                }
            }
        }
        else
        {
            for (int j = 0; j < m_NewLevelNotification.Length; j++)
            {
                m_NewLevelNotification[j].renderer.enabled = false;
                m_NewLevelNotificationLabel[j].renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Called by a locked page's button through methodToInvoke. A button carrying m_tLevelLocked
    /// means an earlier level is still locked, so the level warning is shown instead of a purchase.
    /// </summary>
    void UnlockLevel()
    {
        if (m_LevelSelectButtons[m_iPanelCount].renderer.material.GetTexture("_MainTex") == m_tLevelLocked)
        {
            BringInLevelWarning();
            m_LevelSelectButtons[m_iPanelCount].SetTexture(m_tLevelLocked);
        }
        else
        {
            // SubFromCoins returns true when the payment goes through. On success the level is
            // marked unlocked in m_LevelInfo, and UnlockedMessage rewires the button to its
            // StartLevel method so the next click plays the level.
            if (LevelManager.Instance.SubFromCoins(LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_iPointsNeededToUnlock) == true)
            {
                LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_LockStatus = LevelLockStatus.eUnlocked;
                m_LevelSelectButtons[m_iPanelCount].SetTexture(m_tLevelUnlocked[m_iPanelCount]);
                m_LevelSelectButtons[m_iPanelCount].Text = string.Empty;
                m_LevelSelectElderMessage.Text = UnlockedMessage(m_iPanelCount);
                m_LevelSelectHighScoreLabel.Text = LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_LevelName + " Score:";
                m_LevelSelectHighScoreValue.Text = LevelManager.Instance.GetBestScore(m_iPanelCount).ToString();

                NextLevelAvailable(m_iPanelCount);

                m_LevelSelectTitle.Text = LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_LevelName;
                AudioManager.Instance.PlayOneShot("multiplier");
                UpdateMenuLabels();
            }
            else
            {
                // A failed payment switches the button to the can't-buy texture and shows the coin
                // warning panel.
                m_LevelSelectButtons[m_iPanelCount].SetTexture(m_tLevelLockedCantBuy);
                BringInCoinWarning();
            }
        }
    }

    /// <summary>
    /// Handler for "UpdateCoins". The comparison is strict, so the button pulses only when coins
    /// exceed the cheapest store price. With a cheapest price of 50 and exactly 50 coins, the pulse
    /// stops and the colour returns to white.
    /// </summary>
    void ShopButtonPulse()
    {
        if (LevelManager.Instance.LowestStoreCost() < LevelManager.Instance.CurrentCoins)
        {
            m_bPulseShopButton = true;
        }
        else
        {
            m_bPulseShopButton = false;
            m_ShopButton.renderer.material.color = Color.white;
        }
    }
    #endregion

    #region Instruction Panel Functionality
    public void StartGameDismissInstructions()
    {
        // Tell level manager to reset level BEFORE switching to the HUD, else crash!
        LevelManager.Instance.ResetLevel();
        // Bring in HUD
        m_PanelManager.BringIn("HUDPanel");
        // Spawns the crash-in animation and hides the character, whose hiding is later reversed
        // with "HideNog" false when the level ends. The menu music stops, and StartGameAfterCrash
        // is scheduled for the prefab's clip length.
        GameObject.Instantiate(m_LevelStartCrash);

        Messenger<bool>.Broadcast("HideNog", true);

        m_BackgroundMusic[0].Stop();
        Invoke("StartGameAfterCrash", m_LevelStartCrash.animation.clip.length);
    }
    #endregion

    #region Fuel Boost Panel Functionality
    /// <summary>
    /// Opens the fuel-boost panel and puts every boost button in state 1.
    /// </summary>
    public void OnItemInMenuBag()
    {
        m_PanelManager.BringInImmediate("FuelPodPanel");
        for (int i = 0; i < m_FuelBoostButton.Length; i++)
            m_FuelBoostButton[i].SetState(1);
    }

    /// <summary>
    /// Handler for "MenuItemEnded". It turns the released item's position into a HUD ray and opens
    /// the fuel panel only when that ray is over the object named "NogBag", which is looked up by
    /// name on every call.
    /// </summary>
    void OnMenuItemEnded(GameObject item)
    {
        Ray ray = CameraHUD.m_Singleton.HUDWorldPointToRay(item.transform.position);
        if (GameObject.Find("NogBag").GetComponent<ItemBag>().IsOverObject(ray))
            OnItemInMenuBag();
    }

    /// <summary>
    /// Runs when the crash animation's Invoke fires and also on the "Crashed" broadcast. It starts
    /// and resumes the level, then shows the pause button.
    /// </summary>
    void StartGameAfterCrash()
    {
        LevelManager.Instance.StartLevel();
        LevelManager.Instance.ResumeLevel();
        m_PauseBtn.Hide(false);
    }

    void ResetItemLocation()
    {
    }

    /// <summary>
    /// With a boost chosen, the first button whose Value is true is charged. A successful payment
    /// sends its fuel amount, counts the boost and starts the level. A failed payment stops the
    /// loop without starting the level, which leaves the panel up. With no boost chosen, the level
    /// starts with zero extra fuel.
    /// </summary>
    void SendEmergencyFuel()
    {
        if (m_bCheckFuelBoost)
        {
            for (int i = 0; i < m_FuelBoostButton.Length; i++)
            {
                if (m_FuelBoostButton[i].Value == true)
                {
                    if (LevelManager.Instance.SubFromCoins(m_iFuelBoostCost[i]) == true)
                    {
                        Messenger<float>.Broadcast("SetEmergencyFuel", m_fFuelBoostAmount[i]);
                        AudioManager.Instance.PlayOneShot("FuelCellGulp");

                        LevelManager.Instance.IncreaseFuelBoosts(1);

                        StartGameDismissInstructions();

                        m_bCheckFuelBoost = false;

                        string sEvents = "BoughtFuelBoost";
                        Dictionary<string, string> param = new Dictionary<string, string>();
                        param.Add("Size", m_fFuelBoostAmount[i].ToString());
                        Analytics.logEvent(sEvents, param);
                    }

                    break;
                }
                else
                {
                    // If no button is on by index 2, the last of the three, the level starts with
                    // zero extra fuel. This check assumes exactly three boost buttons.
                    if (i == 2)
                    {
                        Messenger<float>.Broadcast("SetEmergencyFuel", 0.0f);

                        StartGameDismissInstructions();
                    }
                }
            }
        }
        else
        {
            Messenger<float>.Broadcast("SetEmergencyFuel", 0.0f);

            StartGameDismissInstructions();
        }
    }

    /// <summary>
    /// The first click on this boost makes it the selected one and clears the others. A second
    /// click while its radio button is on turns both off. The cost check then runs on every click:
    /// with enough coins it plays the grab sound and sets m_bCheckFuelBoost, even on a deselecting
    /// click, in which case SendEmergencyFuel finds no button on and starts with no extra fuel.
    /// </summary>
    void SmallBoostClicked()
    {
        if (!m_bCheckFuelBoostToggles[0]) // if first time pressing, it's false - set to true
        {
            m_bCheckFuelBoostToggles[0] = true;
            m_bCheckFuelBoostToggles[1] = false;
            m_bCheckFuelBoostToggles[2] = false;
        }
        else // if the item was already clicked, it's true - set to false
        {
            if (m_FuelBoostButton[0].Value == true)
                m_FuelBoostButton[0].Value = m_bCheckFuelBoostToggles[0] = false;
        }

        // if enough gems, set to boost and play grab sound
        if (LevelManager.Instance.CurrentCoins >= m_iFuelBoostCost[0])
        {
            AudioManager.Instance.PlayOneShot("FuelCellGrab");
            m_bCheckFuelBoost = true;
        }
        else
        {
            // Not enough coins: the warning appears and the radio button is forced off, so
            // SendEmergencyFuel cannot charge for it.
            BringInCoinWarning();
            m_FuelBoostButton[0].Value = false;
        }
    }

    /// <summary>
    /// Same toggle and cost logic as SmallBoostClicked, for boost index 1.
    /// </summary>
    void MediumBoostClicked()
    {
        if (!m_bCheckFuelBoostToggles[1]) // if first time pressing, it's false - set to true
        {
            m_bCheckFuelBoostToggles[0] = false;
            m_bCheckFuelBoostToggles[1] = true;
            m_bCheckFuelBoostToggles[2] = false;
        }
        else // if the item was already clicked, it's true - set to false
        {
            if (m_FuelBoostButton[1].Value == true)
                m_FuelBoostButton[1].Value = m_bCheckFuelBoostToggles[1] = false;
        }

        // if enough gems, set to boost and play grab sound
        if (LevelManager.Instance.CurrentCoins >= m_iFuelBoostCost[1])
        {
            AudioManager.Instance.PlayOneShot("FuelCellGrab");
            m_bCheckFuelBoost = true;
        }
        else
        {
            BringInCoinWarning();
            m_FuelBoostButton[1].Value = false;
        }
    }

    /// <summary>
    /// Same toggle and cost logic as SmallBoostClicked, for boost index 2.
    /// </summary>
    void BigBoostClicked()
    {
        if (!m_bCheckFuelBoostToggles[2]) // if first time pressing, it's false - set to true
        {
            m_bCheckFuelBoostToggles[0] = false;
            m_bCheckFuelBoostToggles[1] = false;
            m_bCheckFuelBoostToggles[2] = true;
        }
        else // if the item was already clicked, it's true - set to false
        {
            if (m_FuelBoostButton[2].Value == true)
                m_FuelBoostButton[2].Value = m_bCheckFuelBoostToggles[2] = false;
        }

        // if enough gems, set to boost and play grab sound
        if (LevelManager.Instance.CurrentCoins >= m_iFuelBoostCost[2])
        {
            AudioManager.Instance.PlayOneShot("FuelCellGrab");
            m_bCheckFuelBoost = true;
        }
        else
        {
            BringInCoinWarning();
            m_FuelBoostButton[2].Value = false;
        }
    }

    /// <summary>
    /// Starts the level with zero extra fuel, whatever boost is selected.
    /// </summary>
    void SkipFuelBoost()
    {
        Messenger<float>.Broadcast("SetEmergencyFuel", 0.0f);

        StartGameDismissInstructions();
    }
    #endregion

    #region Mini-Quest Functionality
    void MiniQuestsButtonClicked()
    {
        Analytics.logEvent("ViewedMiniQuestsPanel");
    }

    void BringInStats()
    {
        Messenger.Broadcast("UpdateStats");
        Analytics.logEvent("ViewedStats");
    }

    /// <summary>
    /// Handler for "ChangeShip". It copies the current ship's back and front textures from
    /// LevelManager onto the two store preview objects.
    /// </summary>
    void OnChangeShip()
    {
        m_StoreShip[0].renderer.material.mainTexture = LevelManager.Instance.GetShipBack;
        m_StoreShip[1].renderer.material.mainTexture = LevelManager.Instance.GetShipFront;
    }

    void GoToStore()
    {
        UpdateMenuLabels();

        Analytics.logEvent("WentToStore");
    }

    /// <summary>
    /// Handler for "CallMotherNogMenu". It shows the panel and refreshes the coin labels.
    /// </summary>
    void OnCallMotherNogMenu()
    {
        m_PanelManager.BringIn("MotherNogPanel");
        UpdateMenuLabels();
    }

    void ToLevelSelectFromMoNogMenu()
    {
        Messenger.Broadcast("DestroyCurrentEnding");
        Messenger.Broadcast("BeginStartingFour");
    }

    /// <summary>
    /// Does nothing unless the player holds amulets. Otherwise it dismisses the panel and moves to
    /// the next ending stage.
    /// </summary>
    void DismissMoNogPanel()
    {
        if (LevelManager.Instance.CurrentAmulets > 0)
        {
            m_PanelManager.Dismiss();

            Messenger.Broadcast("BeginEndingFour");
        }
    }

    /// <summary>
    /// Handler for "CountDownOver". It returns from the wheel flow to the quest results timeline,
    /// stops all background music and disables input while the results play.
    /// </summary>
    void DismissMoNogResults()
    {
        BringInCompleteQuestsPanel();

        Messenger.Broadcast("DestroyCurrentEnding");
        Messenger.Broadcast("BeginStartingFour");

        OnToggleBackgroundMusic(false, 0);

        InputManager.m_Singleton.EnableInput(false);
    }

    void OnBackFromMoNog()
    {
        Messenger.Broadcast("BeginStartingFour");
        m_PanelManager.BringIn("LevelSelect");
        UpdateMenuLabels();
    }

    void BringInCoinWarning()
    {
        m_WarningPanel.BringIn();
    }

    void BringInLevelWarning()
    {
        m_LevelWarningPanel.BringIn();
    }

    void DismissWarning()
    {
        m_WarningPanel.Dismiss();
        m_LevelWarningPanel.Dismiss();
    }

    void DismissToBuyMoreGems()
    {
        m_GetMoreGemsPanel.Reveal();
        m_WarningPanel.Dismiss();

        // The event name includes the current panel's object name, so a panel object named X logs
        // "GetMoreGemsFromX".
        Analytics.logEvent("GetMoreGemsFrom" + m_PanelManager.CurrentPanel.name);
    }

    void BuyMoreAmulets()
    {
        m_GetMoreAmuletsPanel.Reveal();
    }

    /// <summary>
    /// Handler for "PushQuestNotification" with a level and quest index. It fills the banner from
    /// that quest's data and hides it 1.5 seconds later. Each push schedules its own hide.
    /// </summary>
    void OnPushQuestNotification(int level, int quest)
    {
        m_MiniQuestNotification.Reveal();
        m_MiniQuestNotifyDesc.Text = LevelManager.Instance.m_LevelInfo[level].m_MiniQuestInfo[quest].m_sDescription;
        m_MiniQuestNotifyTitle.Text = LevelManager.Instance.m_LevelInfo[level].m_MiniQuestInfo[quest].m_sTitle;
        m_MiniQuestNotifyReward.Text = LevelManager.Instance.m_LevelInfo[level].m_MiniQuestInfo[quest].m_iReward.ToString() +
                            (LevelManager.Instance.m_LevelInfo[level].m_MiniQuestInfo[quest].m_RewardType == MiniQuestInfo.RewardType.Points ? " pts" : " gems");
        m_MiniQuestNotifyIcon.SetTexture(LevelManager.Instance.m_LevelInfo[level].m_MiniQuestInfo[quest].m_Icon);
        Invoke("DismissQuestNotification", 1.5f);
    }

    void DismissQuestNotification()
    {
        m_MiniQuestNotification.Hide();
    }
    #endregion

    void PurchaseSucceeded(string item)
    {
        AudioManager.Instance.PlayOneShot("gemDing");

        UpdateMenuLabels();
    }

    #region Score Functionality
    void IncreaseMultiplier()
    {
        m_iMultiplierCount++;

        // Passes the running count of items collected since the last reset to
        // LevelManager.CheckMultiplier.
        LevelManager.Instance.CheckMultiplier(m_iMultiplierCount);
    }

    void ResetMultiplier()
    {
        m_iMultiplierCount = 0;
    }

    void HidePauseButton(bool tf)
    {
        m_PauseBtn.Hide(tf);
    }

    void OnElderRevealLevel(int level)
    {
        m_ElderRevealHolder = GameObject.Instantiate(m_ElderReveal) as GameObject;
        // The level number arrives 1-based, from StartLevel1 to StartLevel5, and UpdateItems
        // receives the 0-based index.
        m_ElderRevealHolder.GetComponent<ElderReveal>().UpdateItems(level - 1);
    }

    void DestroyElderReveal()
    {
        Destroy(m_ElderRevealHolder);
    }

    /// <summary>
    /// Handler for "StartLevelAfterElderReveal". If the tutorial has never been played it runs
    /// first; otherwise the argument goes straight to StartLevel, which takes a 0-based index, and
    /// the level starts.
    /// </summary>
    void OnRemoveElderReveal(int level)
    {
        if (PlayerPrefs.GetString("TutorialToggle", "NotPlayed") == "NotPlayed")
        {
            Messenger<TutorialPhase>.Broadcast("SwitchTutorialPhase", TutorialPhase.Phase0_5ptItem);
            m_PanelManager.BringInImmediate("TutorialPanel");
        }
        else
        {
            StartLevel(level);

            StartGameDismissInstructions();
        }
    }

    void OnToggleBackgroundMusic(bool tf, int iMusic)
    {
        // true plays the one track at iMusic. false stops every background track and ignores
        // iMusic.
        if (tf)
        {
            m_BackgroundMusic[iMusic].Play();
        }
        else
        {
            for (int i = 0; i < m_BackgroundMusic.Length; i++)
                m_BackgroundMusic[i].Stop();
        }
    }

    void OnEndTutorial()
    {
        StartLevel(0);

        StartGameDismissInstructions();

        // Recording "Played" makes StartLevel1 and OnRemoveElderReveal skip the tutorial from now
        // on.
        PlayerPrefs.SetString("TutorialToggle", "Played");
    }

    /// <summary>
    /// Refreshes the level-select page state. If the current run's points reach the stored best,
    /// they become the new best; the &gt;= means a tie writes the same value. Hints, labels and the
    /// active profile's score label are then updated. Update calls this after each quest reward, so
    /// the best score includes rewards as they are added.
    /// </summary>
    void UpdateScores()
    {
        if (m_iPanelCount != m_pLevelSelectPanels.Length)
        {
            if (LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_LockStatus == LevelLockStatus.eUnlocked)
            {
                m_LevelSelectElderMessage.Text = UnlockedMessage(m_iPanelCount);
            }
            else if (IsLastLevelUnlocked(m_iPanelCount))
            {
                if (LevelManager.Instance.CurrentCoins >= LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_iPointsNeededToUnlock)
                {
                    m_LevelSelectElderMessage.Text = LockedEnoughGems(m_iPanelCount);
                }
                else
                {
                    m_LevelSelectElderMessage.Text = LockedNotEnoughGems(m_iPanelCount);
                }
            }
            else
            {
                m_LevelSelectElderMessage.Text = PreviousLocked(m_iPanelCount);
            }
        }

        if (LevelManager.Instance.CurrentLevelPoints >= LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_BestScore)
            LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_BestScore = LevelManager.Instance.CurrentLevelPoints;

        NextLevelAvailable(m_iPanelCount);

        UpdateMenuLabels();

        m_LevelSelectHighScoreLabel.Text = LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_LevelName + " Score:";
        m_LevelSelectHighScoreValue.Text = LevelManager.Instance.GetBestScore(m_iPanelCount).ToString();

        // The profile label is updated only when the slot index falls within the label array.
        if (m_ProfileScores.Length > currentProfile)
        {
            m_ProfileScores[currentProfile].Text = LevelManager.Instance.GetOverallBestScore().ToString();
        }
    }

    void UpdateResults()
    {
        m_QuestResultsMGScoreLabel.Text = LevelManager.Instance.MiniGameScore.ToString();
        m_QuestResultsMGGemsLabel.Text = LevelManager.Instance.CurrentMiniGameItems.ToString();

        // Adds both this run's level items and its mini-game items to the lifetime total.
        LevelManager.Instance.AddToTotalItems(LevelManager.Instance.CurrentLevelItems + LevelManager.Instance.CurrentMiniGameItems);

        // Assertion that MG items are added
        for (int i = 0; i < 5; i++)
        {
            // Adds the mini-game items of each type index 0 to 4 to the per-type level counts.
            LevelManager.Instance.AddToLevelItems(i, LevelManager.Instance.GetMiniGameItemsByType(i));
        }
    }

    void UpdateCoins()
    {
        // Adds this run's level item count to the coin total once, with no x2 factor.
        int iCoins = LevelManager.Instance.CurrentLevelItems;
        LevelManager.Instance.AddToCoins(iCoins);
    }

    void UpdateMenuLabels()
    {
        m_LevelSelectHighScoreLabel.Text = LevelManager.Instance.m_LevelInfo[m_iPanelCount].m_LevelName + " Score:";
        m_LevelSelectHighScoreValue.Text = LevelManager.Instance.GetBestScore(m_iPanelCount).ToString();

        // Every coin label shows the same total, including label 2, which the results count-up
        // also drives.
        for (int i = 0; i < m_MenuCoinsLabels.Length; i++)
        {
            m_MenuCoinsLabels[i].Text = LevelManager.Instance.CurrentCoins.ToString();
        }

        if (m_MainMenu.State == UIBistateInteractivePanel.STATE.eRevealed)
        {
            m_MainMenu.Hide(); // For when you restart a level after a purchase, it doesn't alter the menu   
        }
    }
    #endregion

    void OnChangeBGMusic(int iMusicIndex)
    {
        // Swaps the clip and restarts playback only when the requested track differs, so repeated
        // broadcasts of the same index do not restart the music.
        if (m_BackgroundMusic[0].clip != m_MenuMusic[iMusicIndex])
        {
            m_BackgroundMusic[0].clip = m_MenuMusic[iMusicIndex];
            m_BackgroundMusic[0].Play();
        }
    }

    void Update()
    {
        // Mini-Quest results
        //||||||||||||||||||||||||||||||||||||||||||
        if (m_bUseLerp)
        {
            // Progress reaches 1 after about 1.5 seconds. Mathf.Lerp clamps its t to the range 0
            // to 1, so a final frame that overshoots still shows the exact end values.
            m_fCountDownLerp += Time.deltaTime / 1.5f;

            // The LevelManager totals do not change during the animation; the label shows a
            // preview of the total plus the reward scaled by progress. For example, 1000 points, a
            // 250-point reward and t = 0.4 show 1150 on the score label and 150 on the slot's
            // reward.
            if (m_bCountDownPoints)
                m_fCountDownLerpValue = Mathf.Lerp(LevelManager.Instance.CurrentLevelPoints, LevelManager.Instance.CurrentLevelPoints +
                    LevelManager.Instance.m_LevelInfo[m_iQuestLevel].m_MiniQuestInfo[m_iQuestNumber[m_iCountDownQuestNum]].m_iReward, m_fCountDownLerp);
            else if (m_bCountDownGems)
                m_fCountDownLerpValue = Mathf.Lerp(LevelManager.Instance.CurrentCoins, LevelManager.Instance.CurrentCoins +
                    LevelManager.Instance.m_LevelInfo[m_iQuestLevel].m_MiniQuestInfo[m_iQuestNumber[m_iCountDownQuestNum]].m_iReward, m_fCountDownLerp);

            m_fQuestRewardCountDownLerpValue = Mathf.Lerp(LevelManager.Instance.m_LevelInfo[m_iQuestLevel].m_MiniQuestInfo[m_iQuestNumber[m_iCountDownQuestNum]].m_iReward,
                0.0f, m_fCountDownLerp);

            // Values are rounded before display but kept in float fields, so the labels show whole
            // numbers.
            m_fCountDownLerpValue = Mathf.RoundToInt(m_fCountDownLerpValue);
            m_fQuestRewardCountDownLerpValue = Mathf.RoundToInt(m_fQuestRewardCountDownLerpValue);

            if (m_bCountDownPoints)
            {
                m_CompleteQuestItems[m_iCountDownQuestNum].GetComponentInChildren<MiniQuestItemHandler>().m_RewardAmount.Text = m_fQuestRewardCountDownLerpValue.ToString() + " pts";
                m_QuestResultsScoreLabel.Text = m_fCountDownLerpValue.ToString();
            }
            else if (m_bCountDownGems)
            {
                m_CompleteQuestItems[m_iCountDownQuestNum].GetComponentInChildren<MiniQuestItemHandler>().m_RewardAmount.Text = m_fQuestRewardCountDownLerpValue.ToString() + " gems";
                m_QuestResultsCoinsLabel.Text = m_fCountDownLerpValue.ToString();
            }

            // At the end the reward is added to LevelManager exactly once, then the flags and
            // progress are cleared so the next DisplayQuest call starts fresh, and UpdateScores
            // records the new totals.
            if (m_fCountDownLerp >= 1.0f)
            {
                if (m_bCountDownPoints)
                    LevelManager.Instance.AddToLevelPointsOnly(LevelManager.Instance.m_LevelInfo[m_iQuestLevel].m_MiniQuestInfo[m_iQuestNumber[m_iCountDownQuestNum]].m_iReward);
                else if (m_bCountDownGems)
                    LevelManager.Instance.AddToCoins(LevelManager.Instance.m_LevelInfo[m_iQuestLevel].m_MiniQuestInfo[m_iQuestNumber[m_iCountDownQuestNum]].m_iReward);

                m_bUseLerp = false;

                m_bCountDownPoints = false;
                m_bCountDownGems = false;

                m_fCountDownLerpValue = 0.0f;
                m_fCountDownLerp = 0.0f;

                UpdateScores();
            }
        }

        // Mini-Game Results
        //|||||||||||||||||||||||||||||||||||||||||||
        if (m_bMGUseLerp)
        {
            // Over about 1.5 seconds, the mini-game score and item labels count down to 0 while
            // the level score and coin labels count up by the same amounts. For example, a score
            // of 400 and 12 items at t = 0.5 show 200 and 6.
            m_fMGCountDownLerp += Time.deltaTime / 1.5f;

            m_fMGCountDownLerpValue = Mathf.Lerp(LevelManager.Instance.MiniGameScore, 0, m_fMGCountDownLerp);
            m_QuestResultsMGScoreLabel.Text = Mathf.RoundToInt(m_fMGCountDownLerpValue).ToString();

            m_fMGCountDownLerpValue = Mathf.Lerp(LevelManager.Instance.CurrentMiniGameItems, 0, m_fMGCountDownLerp);
            m_QuestResultsMGGemsLabel.Text = Mathf.RoundToInt(m_fMGCountDownLerpValue).ToString();

            m_fMGCountDownLerpValue = Mathf.Lerp(LevelManager.Instance.CurrentLevelPoints, LevelManager.Instance.CurrentLevelPoints + LevelManager.Instance.MiniGameScore, m_fMGCountDownLerp);
            m_QuestResultsScoreLabel.Text = Mathf.RoundToInt(m_fMGCountDownLerpValue).ToString();

            m_fMGCountDownLerpValue = Mathf.Lerp(LevelManager.Instance.CurrentCoins, LevelManager.Instance.CurrentCoins + LevelManager.Instance.CurrentMiniGameItems, m_fMGCountDownLerp);
            m_QuestResultsCoinsLabel.Text = Mathf.RoundToInt(m_fMGCountDownLerpValue).ToString();

            if (m_fMGCountDownLerp >= 1.0f)
            {
                m_bMGUseLerp = false;

                m_fMGCountDownLerp = 0.0f;
                m_fMGCountDownLerpValue = 0.0f;

                // The real totals change only here, after the animation. The analytics events
                // below read their values after these additions.
                LevelManager.Instance.AddToLevelPointsOnly(LevelManager.Instance.MiniGameScore);
                LevelManager.Instance.AddToCoins(LevelManager.Instance.CurrentMiniGameItems);

                string sEvents = "MiniGameScore";
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("Score", LevelManager.Instance.MiniGameScore.ToString());
                Analytics.logEvent(sEvents, param);

                string sEvents2 = "MiniGameItems";
                Dictionary<string, string> param2 = new Dictionary<string, string>();
                param2.Add("Items", LevelManager.Instance.CurrentMiniGameItems.ToString());
                Analytics.logEvent(sEvents2, param2);
            }
        }

        // Results
        //|||||||||||||||||||||||||||||||||||||||||||
        if (m_bUseResultsLerp)
        {
            // HasX2 doubles only the coins earned from items. The items label shows " x2", while
            // the score is not multiplied.
            int iScoreMultiplier = LevelManager.Instance.HasX2 ? 2 : 1;

            // Progress reaches 1 after about 2 seconds.
            m_fResultsCountUpLerp += Time.deltaTime / 2.0f;

            m_fResultsCountUpLerpValue = Mathf.Lerp(0.0f, LevelManager.Instance.CurrentLevelItems, m_fResultsCountUpLerp);
            m_ResultsItemsLabel.Text = Mathf.RoundToInt(m_fResultsCountUpLerpValue) + (LevelManager.Instance.HasX2 ? " x2" : string.Empty);

            m_fResultsCountUpLerpValue = Mathf.Lerp(0.0f, LevelManager.Instance.TotalLevelTime, m_fResultsCountUpLerp);
            // Shows minutes:seconds with the seconds padded to two digits, so 125.7 seconds reads
            // "2:05".
            m_ResultsMissionTimeLabel.Text = Mathf.FloorToInt(m_fResultsCountUpLerpValue / 60) + ":" +
                    (Mathf.FloorToInt(m_fResultsCountUpLerpValue % 60) < 10 ? "0" + Mathf.FloorToInt(m_fResultsCountUpLerpValue % 60) : Mathf.FloorToInt(m_fResultsCountUpLerpValue % 60).ToString());

            m_fResultsCountUpLerpValue = Mathf.Lerp(0.0f, LevelManager.Instance.CurrentLevelPoints, m_fResultsCountUpLerp);
            m_ResultsScoreLabel.Text = Mathf.RoundToInt(m_fResultsCountUpLerpValue).ToString();

            // Coins count up from the current total to the current total plus items times the
            // multiplier; 300 coins and 40 items with x2 end at 380.
            m_fResultsCountUpLerpValue = Mathf.Lerp(LevelManager.Instance.CurrentCoins, (LevelManager.Instance.CurrentCoins + (LevelManager.Instance.CurrentLevelItems * iScoreMultiplier)), m_fResultsCountUpLerp);
            m_MenuCoinsLabels[2].Text = Mathf.RoundToInt(m_fResultsCountUpLerpValue).ToString();

            if (m_fResultsCountUpLerp >= 1.0f)
            {
                m_bUseResultsLerp = false;

                m_fResultsCountUpLerp = 0.0f;
                m_fResultsCountUpLerpValue = 0.0f;

                // The coins are committed once, when progress reaches 1. The continue button
                // appears only after that, so the player cannot leave part-way through the
                // count-up.
                LevelManager.Instance.AddToCoins(LevelManager.Instance.CurrentLevelItems * iScoreMultiplier);

                string sEvents = "MissionScore";
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("Score", LevelManager.Instance.CurrentLevelPoints.ToString());
                Analytics.logEvent(sEvents, param);

                string sEvents2 = "MissionGems";
                Dictionary<string, string> param2 = new Dictionary<string, string>();
                param2.Add("Gems", LevelManager.Instance.CurrentLevelItems.ToString());
                Analytics.logEvent(sEvents2, param2);

                string sEvents3 = "MissionTime";
                Dictionary<string, string> param3 = new Dictionary<string, string>();
                param3.Add("Time", LevelManager.Instance.TotalLevelTime.ToString());
                Analytics.logEvent(sEvents3, param3);

                // show the continue button
                m_ContinueButton.Hide(false);
            }
        }

        // Shop button pulse
        //|||||||||||||||||||||||
        if (m_bPulseShopButton)
        {
            m_fPulseShopButtonTime += Time.deltaTime / 2.0f;
            // PingPong with length 0.5 keeps the blend between 0 and 0.5, so the colour goes only
            // halfway toward m_ShopButtonPulse. With the clock advancing at half of real time, one
            // full pulse takes 2 seconds.
            m_ShopButton.renderer.material.color = Color.Lerp(Color.white, m_ShopButtonPulse, Mathf.PingPong(m_fPulseShopButtonTime, 0.5f));
        }
    }

    /// <summary>
    /// Runs BringInMain first, then restores the saved audio toggles, which default to "On", using
    /// the same mute rule as the toggle handlers. It then sets up buttons that depend on
    /// leaderboards or an offer wall, and fills in each profile's name and best score.
    /// </summary>
    void Start()
    {
        BringInMain();

        m_MusicToggle.SetToggleState(PlayerPrefs.GetString("MusicToggle", "On"));
        bool bMusicMute = m_MusicToggle.StateName == "On" ? true : false;

        for (int i = 0; i < m_BackgroundMusic.Length; i++)
        {
            m_BackgroundMusic[i].mute = !bMusicMute;
        }

        m_FXToggle.SetToggleState(PlayerPrefs.GetString("FXToggle", "On"));
        bool bFXMute = m_FXToggle.StateName == "On" ? true : false;

        for (int i = 0; i < m_FXSounds.Length; i++)
        {
            m_FXSounds[i].mute = !bFXMute;
        }

        LevelManager.Instance.SetPlayOneShots(bFXMute);

        // Arrow 1 is the left arrow, dimmed because the carousel starts on page 0.
        m_Arrows[1].renderer.material.color = new Color(1, 1, 1, 0.5f); // start button fade left arrow

        m_vOriginalMenuItemPosition = new Vector3(0, 0.4255654f, 1.2f);

        // Every button in m_ButtonsToHide is hidden when leaderboards are off and shown otherwise.
        for (int i = 0; i < m_ButtonsToHide.Length; i++)
        {
            if (!LeaderboardManager.Instance.m_UseLeaderboards)
            {
                m_ButtonsToHide[i].Hide(true);
            }
            else
            {
                m_ButtonsToHide[i].Hide(false);
            }
        }

        if (m_FreeGemsButton != null)
        {
            m_FreeGemsButton.Hide(!OfferWall.Instance.HasOfferWall);
        }

        // Profile name's
        for (int i = 0; i < m_ProfileName.Length; i++)
        {
            m_ProfileName[i].Text = PlayerPrefs.GetString("ProfileName_" + i, "New Profile");
        }

        for (int i = 0; i < m_ProfileScores.Length; i++)
        {
            // To read each slot's best score, the profile prefs are switched to that slot and the
            // level and store data are reloaded from it. This leaves the last slot loaded, which
            // is why SelectProfile must come after the loop: it switches back to the saved current
            // profile.
            ProfilePrefs.PlayerPrefs.SetPlayerProfile(i);
            EncryptedProfilePrefs.PlayerPrefs.SetPlayerProfile(i);
            LevelManager.Instance.LoadPrefs(false);
            StoreManager.Instance.LoadPrefs();

            m_ProfileScores[i].Text = LevelManager.Instance.GetOverallBestScore().ToString();
        }

        SelectProfile(PlayerPrefs.GetInt("CurrentProfile", 0));
    }

    /// <summary>
    /// Every AddListener here must have a matching RemoveListener in OnDisable with the same name
    /// and delegate. "ResetLevel" and "ItemBought" each have two handlers.
    /// </summary>
    void OnEnable()
    {
        // Subscribe to event broadcasts
        Messenger<bool, int>.AddListener("MuteBackgroundMusic", OnToggleBackgroundMusic);
        Messenger<int, int>.AddListener("PushQuestNotification", OnPushQuestNotification);

        Messenger<string>.AddListener("PurchaseSucceeded", PurchaseSucceeded);

        Messenger<int>.AddListener("StartLevelAfterElderReveal", OnRemoveElderReveal);
        Messenger<int>.AddListener("ElderRevealLevel", OnElderRevealLevel);
        Messenger.AddListener("RemoveElderReveal", DestroyElderReveal);

        Messenger<GameObject>.AddListener("MenuItemEnded", OnMenuItemEnded);

        Messenger<int>.AddListener("ChangeBGMusic", OnChangeBGMusic);

        Messenger<int>.AddListener("QuestComplete", SetPauseQuests);
        Messenger.AddListener("EndOfFirstCinematic", EndOfCinematic);
        Messenger.AddListener("BringInLevelSelect", BringInLevelSelect);
        Messenger.AddListener("CallMotherNogMenu", OnCallMotherNogMenu);
        Messenger.AddListener("BringInMainMenu", OnBringInMainMenu);
        Messenger.AddListener("ReturnToOptions", BringInOptions);

        Messenger.AddListener("DismissWarning", DismissWarning);

        Messenger.AddListener("CountDownOver", DismissMoNogResults);

        Messenger.AddListener("ItemCollected", IncreaseMultiplier);

        Messenger.AddListener("CoinsWarning", BringInCoinWarning);

        Messenger.AddListener("UpdateCoins", ShopButtonPulse);

        Messenger.AddListener("EndTutorial", OnEndTutorial);

        Messenger.AddListener("ItemBought", UpdateMenuLabels);

        Messenger.AddListener("ResetLevel", ResetPauseQuests);
        Messenger.AddListener("ResetLevel", ResetMultiplier);

        Messenger.AddListener("ChangeShip", OnChangeShip);

        Messenger.AddListener("EndOfLevel", LaunchNog);
        Messenger.AddListener("EndOfGame", LaunchNogEndOfGame);

        Messenger.AddListener("MainMenu", BringInMain);
        Messenger.AddListener("Crashed", StartGameAfterCrash);

        Messenger.AddListener("ItemBought", UpdateScores);

        Messenger.AddListener("ShowGetMoreGemsPanel", DismissToBuyMoreGems);
        Messenger.AddListener("ShowGetMoreAmuletsPanel", BuyMoreAmulets);
        Messenger<bool>.AddListener("HidePauseButton", HidePauseButton);
    }

    // Unsubscribe from event broadcasts
    void OnDisable()
    {
        // Mirrors OnEnable one for one, so a disabled object receives no further broadcasts.
        Messenger<bool, int>.RemoveListener("MuteBackgroundMusic", OnToggleBackgroundMusic);
        Messenger<int, int>.RemoveListener("PushQuestNotification", OnPushQuestNotification);

        Messenger<string>.RemoveListener("PurchaseSucceeded", PurchaseSucceeded);

        Messenger<int>.RemoveListener("StartLevelAfterElderReveal", OnRemoveElderReveal);
        Messenger<int>.RemoveListener("ElderRevealLevel", OnElderRevealLevel);
        Messenger.RemoveListener("RemoveElderReveal", DestroyElderReveal);

        Messenger<GameObject>.RemoveListener("MenuItemEnded", OnMenuItemEnded);

        Messenger<int>.RemoveListener("ChangeBGMusic", OnChangeBGMusic);

        Messenger<int>.RemoveListener("QuestComplete", SetPauseQuests);
        Messenger.RemoveListener("EndOfFirstCinematic", EndOfCinematic);
        Messenger.RemoveListener("BringInLevelSelect", BringInLevelSelect);
        Messenger.RemoveListener("CallMotherNogMenu", OnCallMotherNogMenu);
        Messenger.RemoveListener("BringInMainMenu", OnBringInMainMenu);
        Messenger.RemoveListener("ReturnToOptions", BringInOptions);

        Messenger.RemoveListener("DismissWarning", DismissWarning);

        Messenger.RemoveListener("CountDownOver", DismissMoNogResults);

        Messenger.RemoveListener("ItemCollected", IncreaseMultiplier);

        Messenger.RemoveListener("CoinsWarning", BringInCoinWarning);

        Messenger.RemoveListener("UpdateCoins", ShopButtonPulse);

        Messenger.RemoveListener("EndTutorial", OnEndTutorial);

        Messenger.RemoveListener("ItemBought", UpdateMenuLabels);

        Messenger.RemoveListener("ResetLevel", ResetPauseQuests);
        Messenger.RemoveListener("ResetLevel", ResetMultiplier);

        Messenger.RemoveListener("ChangeShip", OnChangeShip);

        Messenger.RemoveListener("EndOfLevel", LaunchNog);
        Messenger.RemoveListener("EndOfGame", LaunchNogEndOfGame);

        Messenger.RemoveListener("MainMenu", BringInMain);
        Messenger.RemoveListener("Crashed", StartGameAfterCrash);

        Messenger.RemoveListener("ItemBought", UpdateScores);

        Messenger.RemoveListener("ShowGetMoreGemsPanel", DismissToBuyMoreGems);
        Messenger.RemoveListener("ShowGetMoreAmuletsPanel", BuyMoreAmulets);
        Messenger<bool>.RemoveListener("HidePauseButton", HidePauseButton);
    }

    #region Profile Functionality
    /// <summary>
    /// Saves the store and level data first, then resets the level, stores the name typed for the
    /// chosen slot and records the slot index. The selected toggle is set to state 0 and the rest
    /// to 1. Only after that are the profile prefs switched and the new slot's data loaded.
    /// </summary>
    void SelectProfile(int profile)
    {
        string sEvents = "SelectProfile";
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Profile", profile.ToString());
        Analytics.logEvent(sEvents, param);

        StoreManager.Instance.SavePrefs();

        LevelManager.Instance.SavePrefs();

        LevelManager.Instance.ResetLevel();

        PlayerPrefs.SetString("ProfileName_" + profile, m_ProfileName[profile].Text);

        currentProfile = profile;

        PlayerPrefs.SetInt("CurrentProfile", currentProfile);

        for (int i = 0; i < m_ProfileSelect.Length; i++)
        {
            m_ProfileSelect[i].SetState(i == currentProfile ? 0 : 1);
        }

        // Saving happens before these calls, so the outgoing data is written while the old profile
        // is still selected.
        ProfilePrefs.PlayerPrefs.SetPlayerProfile(profile);
        EncryptedProfilePrefs.PlayerPrefs.SetPlayerProfile(profile);

        LevelManager.Instance.LoadPrefs(false);

        StoreManager.Instance.LoadPrefs();
    }

    /// <summary>
    /// The button handlers are numbered from 1 and pass 0-based slot indexes, so SelectProfile1
    /// selects slot 0.
    /// </summary>
    void SelectProfile1()
    {
        SelectProfile(0);
    }

    void SelectProfile2()
    {
        SelectProfile(1);
    }

    void SelectProfile3()
    {
        SelectProfile(2);
    }
    #endregion

    // Should not be called on iOS apps!!!
    void Exit()
    {
        // Application.Quit asks the running player to close.
        Application.Quit();
    }
}
