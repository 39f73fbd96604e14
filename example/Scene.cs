// The game's scene as its Unity scene held it: cameras, managers, the EZ GUI panels with their buttons and labels,
// Nog and his bag, the items, the tutorial, the cinematics and the prefabs the scripts' inspector fields point at.
// Art is blank placeholders named as the game would name them. Touchable objects sit at distinct screen points
// of a 960x640 screen seen by two orthographic cameras at z -10 (x -1.5..1.5, y -1..1).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class GameScene
{
    /// <summary>
    /// Five levels in play order. Its length sizes the level select arrays and the weather array,
    /// and index i names that level's objects: i = 0 gives "Level_Farm", "LevelButton_Farm" and
    /// "Weather_Farm".
    /// </summary>
    public static readonly string[] LevelNames = { "Farm", "Field", "Swamp", "Space", "OgWorld" };
    // The prefabs made for the scene, by name (kept out of the scene; Instantiate them).
    public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

    /// <summary>
    /// Every object made by Obj without a parent is switched off on creation and added here. Build
    /// switches them on in this order once all the Build steps are done.
    /// </summary>
    static readonly List<GameObject> s_Roots = new List<GameObject>();
    /// <summary>
    /// The main panel manager. Many steps find panels under it by path ("HUDPanel", "LevelSelect",
    /// "Store/StoreGems", "HUDPanel/ItemGroup", "Stats"). Buttons also wires every panel-changing
    /// button to it. Renaming a panel or reordering the Build steps breaks those lookups.
    /// </summary>
    static UIPanelManager s_Manager;
    /// <summary>
    /// One check-mark prefab shared by every quest row QuestItems makes. It must exist before
    /// BuildLevelPanels first calls QuestItems.
    /// </summary>
    static GameObject s_QuestCheck;

    // Builds the whole scene; its objects wake (Awake, OnEnable) together at the end, as a loaded scene does.
    public static void Build()
    {
        // Both are cleared so that a second Build only wakes its own roots and fills Prefabs
        // afresh, instead of keeping the previous scene's objects.
        s_Roots.Clear();
        Prefabs.Clear();
        // The screen size is set before any camera exists. WorldToScreenPoint in
        // Player.ScreenPoint then maps the cameras' view onto 960x640 pixels.
        Host.SetScreen(960, 640);
        LevelManager levelManager = LevelManager.Instance; // its Resources prefab, made first as the game's loader did

        // Both cameras sit at the same point. A world position therefore lands on the same screen
        // point whichever of them Player.ScreenPoint uses.
        GameObject mainCamera = Obj("Main Camera", null, 0, 0, -10);
        // The tag is what Camera.main looks for. Player.ScreenPoint falls back to it when
        // CameraHUD.m_Singleton is null.
        mainCamera.tag = "MainCamera";
        Add<Camera>(mainCamera);
        GameObject hudCamera = Obj("HUDCamera", null, 0, 0, -10);
        Add<Camera>(hudCamera);
        Add<CameraHUD>(hudCamera);
        Add<InputManager>(Obj("InputManager", null));

        // Before the GUI: the store's Start fills its list before GUIHandling.Start loads the profiles, whose
        // LoadedPrefs refills it (the other way round the list would hold everything twice).
        StoreManagerInGame shop = Add<StoreManagerInGame>(Obj("StoreInGame", null));
        // GUIHandling's own object also parents the music and ambience sources below. The panel
        // manager is a separate root rather than a child of it.
        GameObject guiObject = Obj("GUI", null);
        GUIHandling gui = Add<GUIHandling>(guiObject);
        s_Manager = gui.m_PanelManager = Add<UIPanelManager>(Obj("PanelManager", null));
        // Made here, ahead of the Build steps, because QuestItems reads s_QuestCheck when it
        // builds its rows.
        s_QuestCheck = Prefab("QuestCheck");
        Art(s_QuestCheck);

        // Six clips of 120 seconds each: index 0 is the main menu, and 1..5 follow LevelNames.
        // "Farm" is index 1, "OgWorld" is index 5.
        gui.m_MenuMusic = Array.ConvertAll(new[] { "MainMenu", "Farm", "Field", "Swamp", "Space", "OgWorld" }, n => Clip("Music/" + n, 120));
        // Two sources on separate children of GUI. The menu source starts with clip 0 and the
        // level source with clip 1.
        gui.m_BackgroundMusic = new[] { Source(Obj("MenuMusic", guiObject), gui.m_MenuMusic[0]), Source(Obj("LevelMusic", guiObject), gui.m_MenuMusic[1]) };
        // Only the menu source loops and is told to play here. Its root is still switched off at
        // this point; the level source is left stopped.
        gui.m_BackgroundMusic[0].loop = true;
        gui.m_BackgroundMusic[0].Play();
        // A single effects source, holding the 30-second ambience clip.
        gui.m_FXSounds = new[] { Source(Obj("Ambience", guiObject), Clip("Audio/Ambience", 30)) };
        // Fifteen voice-over clips, lengths 0.6 + 0.05 × i. "ElderVoice1" lasts 0.6 s and
        // "ElderVoice15" (i = 14) lasts 1.3 s.
        gui.m_ElderVoiceOver = new AudioClip[15];
        for (int i = 0; i < 15; i++)
            gui.m_ElderVoiceOver[i] = Clip("Audio/ElderVoice" + (i + 1), 0.6f + 0.05f * i);

        // The order of these steps matters. BuildLevelPanels finds "LevelSelect" and
        // "Store/StoreGems", so BuildMenus and BuildLevelSelect come first. BuildLevel finds
        // "HUDPanel", and BuildFlow reads Prefabs["ElderReveal"] and the "Stats" panel.
        // BuildMiniGames finds "HUDPanel/ItemGroup", which BuildLevel adds.
        BuildMenus(gui, shop);
        BuildLevelSelect(gui);
        BuildLevelPanels(gui);
        BuildOverlays(gui);
        BuildLevel(gui);
        BuildTutorial();
        BuildEnding();
        BuildFlow(gui);
        BuildMiniGames(gui);

        // Roots wake in creation order. The InputManager and the store therefore wake before GUI,
        // and the level's managers after it.
        foreach (GameObject root in s_Roots)
            root.SetActive(true);
    }

    // What the menus and level flow and the mini-games add (Scene.Flow/MiniGames.cs).
    static partial void BuildFlow(GUIHandling gui);
    /// <summary>
    /// Partial void methods may go without a body. If no part of the class gives one, the calls to
    /// them in Build are dropped by the compiler.
    /// </summary>
    static partial void BuildMiniGames(GUIHandling gui);

    // Intro skip, main menu, options, store, credits, profiles, stats and quests.
    static void BuildMenus(GUIHandling gui, StoreManagerInGame shop)
    {
        // A root object rather than a panel child, so no dismissed panel hides it from
        // Player.Look. Tapping it calls EndOfCinematic on the GUI script.
        gui.m_SkipButton = Button("SkipButton", null, gui, "EndOfCinematic", "Skip");

        // The main menu is a root object with its own bistate panel, not a member of the panel
        // manager. It is hidden until the game brings it in.
        GameObject main = Obj("MainMenu", null);
        gui.m_MainMenu = Add<UIBistateInteractivePanel>(main);
        gui.m_MainMenu.Hide();
        // The order of these specs fixes the indexes read just below: 5 is Leaderboard, 6 is
        // Achievements and 7 is Free Gems. Inserting a button before them shifts those fields onto
        // the wrong buttons.
        UIButton[] menu = Buttons(main, gui, "PlayButton:GoToLevelSelect:Play", "OptionsButton:BringInOptions:Options",
            "StoreButton>Store:GoToStore:Store", "ProfilesButton>Profiles:GotoProfile:Profiles",
            "CreditsButton>Credits:BringInCredits:Credits", "LeaderboardButton:ShowLeaderboard:Leaderboards",
            "AchievementsButton:ShowAchievements:Achievements", "FreeGemsButton:GetFreeTokens:Free Gems", "ExitButton:Exit:Exit");
        gui.m_ButtonsToHide = new[] { menu[5], menu[6] };
        gui.m_FreeGemsButton = menu[7];
        // Each toggle has two states, "On" at index 0 and "Off" at index 1. Look prints the
        // current one in brackets.
        gui.m_MusicToggle = Toggle("MusicToggle", main, gui, "ToggleMusic", "Music", "On", "Off");
        gui.m_FXToggle = Toggle("FXToggle", main, gui, "ToggleFX", "Sound FX", "On", "Off");

        GameObject options = Panel<UIPanel>("OptionsPanel", s_Manager.gameObject);
        // "BackButton>-::Back" splits into an empty method name. That back button only dismisses
        // the current panel and calls no script method.
        Buttons(options, gui, "TutorialButton:StartTutorial:Tutorial", "MoreAppsButton:GoToMoreApps:More Apps",
            "RateButton:RateThisApp:Rate This App", "SoundtrackButton:DownloadSoundtrack:Soundtrack", "BackButton>-::Back");

        GameObject store = Panel<UIPanel>("Store", s_Manager.gameObject);
        // The store's list, the gem label and the item prefabs all belong to the shop script. Only
        // the map and back buttons below call the GUI script.
        shop.m_PowerupsList = Add<UIScrollList>(Obj("StoreList", store));
        // This label is found again by the path "Store/StoreGems" in BuildLevelPanels. Renaming it
        // breaks that lookup.
        shop.m_CoinsLabel = Label("StoreGems", store);
        shop.m_PowerupItemPrefab = PowerupItemPrefab();
        shop.m_PodUpgradeItemPrefab = PodItemPrefab();
        GameObject separator = shop.m_StoreItemSeparatorPrefab = Prefab("StoreSeparator");
        // The separator's container shows its text through this label.
        Add<UIListItemContainer>(separator).spriteText = Label("SeparatorTitle", separator);
        Buttons(store, shop, "GetMoreGemsButton:GetMoreGems:Get More Gems", "FreeTokensButton:GetFreeTokens:Free Gems");
        Buttons(store, gui, "MapButton>LevelSelect:CheckLevelLockStatus:Map", "BackButton>-:BringInMainImmediate:Back");
        gui.m_StoreShip = new[] { Art(Obj("ShipBack", store)).gameObject, Art(Obj("ShipFront", store)).gameObject };

        GameObject credits = Panel<UIPanel>("Credits", s_Manager.gameObject);
        // Top left; it scrolls up to y 2.5.
        GameObject scroll = Obj("CreditsText", credits, -1, 0.72f);
        // The credits text gets a collider 0.8 wide and 0.2 high. Together with its renderer this
        // makes it touchable, but it has no TouchHandler added here.
        Touchable(Art(scroll), 0.8f, 0.2f);
        CreditScroll creditScroll = Add<CreditScroll>(scroll);
        creditScroll.m_xMin = -1;
        creditScroll.m_vBottomRightBounds = new Vector2(-1, 2.5f);
        // Look shows this text on one line, joining the lines with " / ".
        Label("CreditsLines", scroll, "Gem Quest\nA Galmera game\nThanks for playing!");
        Buttons(credits, gui, "VisitButton:VisitCredits:Visit Galmera", "BackButton>-:BringInMainImmediate:Back");

        GameObject profiles = Panel<UIPanel>("Profiles", s_Manager.gameObject);
        // Three profile slots, with parallel arrays of name field, score label and select toggle.
        // Slot i uses the names ProfileName(i+1), ProfileScore(i+1) and SelectProfile(i+1).
        gui.m_ProfileName = new UITextField[3];
        gui.m_ProfileScores = new SpriteText[3];
        gui.m_ProfileSelect = new UIStateToggleBtn[3];
        for (int i = 0; i < 3; i++)
        {
            // Null script and method with empty text: the field gets a label whose text is empty,
            // and Look leaves empty text unprinted.
            gui.m_ProfileName[i] = Control<UITextField>("ProfileName" + (i + 1), profiles, null, null, "");
            gui.m_ProfileScores[i] = Label("ProfileScore" + (i + 1), profiles);
            // The text is null, so the toggle gets no label. Its states read "Selected" at index 0
            // and "Select" at index 1.
            gui.m_ProfileSelect[i] = Toggle("ProfileSelect" + (i + 1), profiles, gui, "SelectProfile" + (i + 1), null, "Selected", "Select");
        }
        Buttons(profiles, gui, "StatsButton>Stats:BringInStats:Stats", "BackButton>-:BringInMainImmediate:Back");

        // Stats holds only a back button to Profiles here; BuildFlow later adds its labels by
        // finding "Stats". Quests returns to LevelSelect.
        Buttons(Panel<UIPanel>("Stats", s_Manager.gameObject), gui, "BackButton>Profiles::Back");
        Buttons(Panel<UIPanel>("Quests", s_Manager.gameObject), gui, "BackButton>LevelSelect::Back");
    }

    static void BuildLevelSelect(GUIHandling gui)
    {
        GameObject select = Panel<UIPanel>("LevelSelect", s_Manager.gameObject);
        int n = LevelNames.Length;
        // Seven arrays, all indexed by level and sized from LevelNames. A level added there needs
        // no change here.
        gui.m_pLevelSelectPanels = new UIPanel[n];
        gui.m_LevelSelectButtons = new UIButton[n];
        gui.m_LevelSelectPlayButton = new UIButton[n];
        gui.m_tLevelUnlocked = new Texture2D[n];
        gui.m_tElders = new Texture[n];
        gui.m_LevelIndicators = new GameObject[n];
        gui.m_LevelItems = new GameObject[n];
        // The strip of level panels, one up at a time: the arrows bring in the next or the last one.
        GameObject strip = Obj("LevelStrip", select);
        // The strip has its own panel manager. Only the arrow buttons below are wired to it;
        // buttons made by Buttons always go to the main manager.
        UIPanelManager stripManager = Add<UIPanelManager>(strip);
        for (int i = 0; i < n; i++)
        {
            // Only the first level's panel starts shown, so the strip opens on Farm.
            GameObject level = Panel<UIPanel>("Level_" + LevelNames[i], strip, i == 0);
            gui.m_pLevelSelectPanels[i] = level.GetComponent<UIPanel>();
            gui.m_tLevelUnlocked[i] = Tex("LevelSelect/" + LevelNames[i]);
            gui.m_tElders[i] = Tex("Elders/Elder_" + LevelNames[i]);
            // Only the first level button starts a level directly. The others call UnlockLevel and
            // show the locked texture set on the next line.
            gui.m_LevelSelectButtons[i] = Button("LevelButton_" + LevelNames[i], level, gui, i == 0 ? "StartLevel1" : "UnlockLevel", "");
            gui.m_LevelSelectButtons[i].SetTexture(i == 0 ? gui.m_tLevelUnlocked[0] : Tex("LevelSelect/Locked"));
            // Level i's play button calls StartLevel(i+1) and starts hidden for every level but
            // the first. For i = 2 that is "StartLevel3", hidden.
            gui.m_LevelSelectPlayButton[i] = Button("PlayButton_" + LevelNames[i], level, gui, "StartLevel" + (i + 1), "Play");
            gui.m_LevelSelectPlayButton[i].Hide(i > 0);
            gui.m_LevelIndicators[i] = Art(Obj("Indicator_" + LevelNames[i], select)).gameObject;
            // One gem per level, sharing the item atlas texture. Its item type is enum value i and
            // its UV is 0.2 × i, so i = 3 gives type 3 and UV 0.6.
            GameObject gem = gui.m_LevelItems[i] = Obj("LevelGem_lvl" + (i + 1), select);
            Art(gem, "Level/AcrossLevel/ItemIcons/allitems");
            Item item = Add<Item>(gem);
            item.m_ItemType = (ItemTypes)i;
            item.m_fItemUV = 0.2f * i;
            item.m_ItemColor = Color.white;
            // Turned off so these display-only gems do not register themselves with the
            // InputManager.
            item.m_bAutoAddToInputManager = false;
        }
        gui.m_tLevelLockedCanBuy = Tex("LevelSelect/LockedCanBuy");
        gui.m_tLevelLockedCantBuy = Tex("LevelSelect/LockedCantBuy");
        gui.m_tLevelLocked = Tex("LevelSelect/Locked");
        // Index 0 is the "off" material and index 1 the "on" one.
        gui.m_LevelIndicatorMaterial = new[] { new Material { name = "IndicatorOff" }, new Material { name = "IndicatorOn" } };
        gui.m_LevelSelectTitle = Label("LevelTitle", select);
        gui.m_LevelSelectHighScoreLabel = Label("HighScoreLabel", select);
        gui.m_LevelSelectHighScoreValue = Label("HighScoreValue", select);
        gui.m_LevelSelectElderMessage = Label("ElderMessage", select);
        gui.m_goElders = Art(Obj("ElderPortrait", select)).gameObject;
        // Each arrow both changes the strip's panel and calls MoveRight or MoveLeft on the GUI
        // script.
        UIBtnChangePanel right = Control<UIBtnChangePanel>("RightArrow", select, gui, "MoveRight", ">");
        UIBtnChangePanel left = Control<UIBtnChangePanel>("LeftArrow", select, gui, "MoveLeft", "<");
        right.panelManager = left.panelManager = stripManager;
        right.changeType = UIBtnChangePanel.ChangeType.Forward;
        left.changeType = UIBtnChangePanel.ChangeType.Back;
        // Right arrow first, left second, the same order as the new-level notices and their labels
        // below.
        gui.m_Arrows = new UIButton[] { right, left };
        gui.m_NewLevelNotification = new[] { Art(Obj("NewLevelRight", select)).gameObject, Art(Obj("NewLevelLeft", select)).gameObject };
        gui.m_NewLevelNotificationLabel = new[] { Label("NewLevelRightLabel", select, "New!"), Label("NewLevelLeftLabel", select, "New!") };
        // The shop button is first, so buttons[0] is the one stored as m_ShopButton.
        UIButton[] buttons = Buttons(select, gui, "ShopButton>Store:GoToStore:Shop", "QuestsButton>Quests:MiniQuestsButtonClicked:Quests",
            "MenuButton>-:BringInMainImmediate:Menu");
        gui.m_ShopButton = buttons[0].gameObject;
        gui.m_ShopButtonPulse = new Color(1f, 0.8f, 0.2f);
    }

    // Instructions, fuel pod, HUD with pause menu, quest results, results, Mother Nog menu; the level's prefabs.
    static void BuildLevelPanels(GUIHandling gui)
    {
        GameObject instructions = Panel<UIPanel>("InstructionPanel", s_Manager.gameObject);
        gui.m_pInstructionPanel = instructions.GetComponent<UIPanel>();
        // Each panel that calls QuestItems gets its own three rows. The instruction, pause and
        // quest-results panels each hold a separate set.
        gui.m_QuestItems = QuestItems(instructions);
        Label("InstructionText", instructions, "Drag the gem to Nog to start your quest!");
        GameObject menuGem = gui.m_MenuItem = Obj("MenuGem", instructions, 0, 0.4255654f);
        // The menu gem gets a 0.2 by 0.2 collider, so the player can drag it to Nog's bag.
        Touchable(Art(menuGem), 0.2f, 0.2f);
        Add<InstructionMenuItem>(menuGem).m_SelectSound = Clip("Audio/Gulp", 0.3f);
        Buttons(instructions, gui, "BackButton>LevelSelect::Back");

        GameObject fuel = Panel<UIPanel>("FuelPodPanel", s_Manager.gameObject);
        // These three arrays run in parallel by index. Index 0 is "Small" at +15 s for 25 gems,
        // giving the label "+15s fuel: 25 gems".
        gui.m_fFuelBoostAmount = new[] { 15f, 30f, 50f };
        gui.m_iFuelBoostCost = new[] { 25, 50, 100 };
        gui.m_FuelBoostButton = new UIRadioBtn[3];
        string[] sizes = { "Small", "Medium", "Big" };
        for (int i = 0; i < 3; i++)
            gui.m_FuelBoostButton[i] = Control<UIRadioBtn>(sizes[i] + "Boost", fuel, gui, sizes[i] + "BoostClicked",
                "+" + gui.m_fFuelBoostAmount[i] + "s fuel: " + gui.m_iFuelBoostCost[i] + " gems");
        // The Go button sends the chosen boost; Skip passes it up. Neither has a label array of
        // its own.
        Buttons(fuel, gui, "GoButton:SendEmergencyFuel:Go!", "SkipButton:SkipFuelBoost:No Thanks");

        GameObject hud = Panel<UIPanel>("HUDPanel", s_Manager.gameObject);
        // The HUD's Timer owns the fuel label, fuel bar, emergency button, sonar and help panel.
        // All of them are children of the HUD panel.
        Timer timer = Add<Timer>(Obj("Timer", hud));
        timer.m_Label = Label("FuelLabel", hud, "00:00");
        timer.m_TimerBar = Control<UIProgressBar>("FuelBar", hud, null, null);
        timer.m_EmergencyFuelBtn = Button("EmergencyFuelButton", hud, timer, "EmergencyFuel", "E-Fuel");
        // The emergency fuel button starts disabled, and Look marks it "(disabled)".
        timer.m_EmergencyFuelBtn.controlIsEnabled = false;
        timer.m_FuelBoostSonar = Add<ParticleSystem>(Obj("FuelSonar", hud));
        // A panel nested inside the HUD panel. It is dismissed on its own, besides whatever state
        // the HUD panel is in.
        GameObject fuelHelp = Panel<UIPanel>("FuelHelp", hud);
        timer.m_InstructionPanel = fuelHelp.GetComponent<UIPanel>();
        Label("FuelHelpText", fuelHelp, "Low on fuel! Tap E-Fuel to use your emergency fuel.");
        Buttons(fuelHelp, timer, "OkButton:DismissInstructions:OK");
        Add<HudWarningEffect>(Art(Obj("FuelGauge", hud)).gameObject);
        Label("PowerUpLabel", hud);
        gui.m_PauseBtn = Button("PauseButton", hud, gui, "BringInPauseMenu", "Pause");
        // The pause menu is nested in the HUD like the fuel help. Its quest rows are a second set,
        // apart from the instruction panel's.
        GameObject pause = Panel<UIPanel>("PauseMenu", hud);
        gui.m_pPauseMenu = pause.GetComponent<UIPanel>();
        Buttons(pause, gui, "ResumeButton:ResumeGameFromPause:Resume", "RestartButton:RestartGameFromPause:Restart",
            "MapButton:ToLevelFromPause:Map");
        gui.m_PauseQuestItems = QuestItems(pause);

        GameObject quests = Panel<UIPanel>("MapCompleteQuestsPanel", s_Manager.gameObject);
        gui.m_CompleteQuestItems = QuestItems(quests);
        gui.m_QuestResultsCoinsLabel = Label("QuestGems", quests);
        gui.m_QuestResultsMGScoreLabel = Label("MiniGameScore", quests);
        gui.m_QuestResultsMGGemsLabel = Label("MiniGameGems", quests);
        gui.m_QuestResultsScoreLabel = Label("QuestScore", quests);
        gui.m_YolkSpaceShip = Art(Obj("YolkShip", quests)).gameObject;

        GameObject complete = Panel<UIPanel>("MapComplete", s_Manager.gameObject);
        gui.m_CompletePanel = complete.transform;
        gui.m_ResultsItemsLabel = Label("ItemsLabel", complete);
        gui.m_ResultsMissionTimeLabel = Label("MissionTimeLabel", complete);
        gui.m_ResultsScoreLabel = Label("ScoreLabel", complete);
        gui.m_ResultsHighScoreLabel = Label("HighScoreLabel", complete);
        gui.m_LevelHighScoreLabel = Label("LevelHighScoreLabel", complete);
        gui.m_ElderSaysLabel = Label("ElderSays", complete);
        gui.m_ResultsElderFace = Art(Obj("ElderFace", complete)).gameObject;
        // Continue is the first spec, so element 0 of the returned array is stored as
        // m_ContinueButton.
        gui.m_ContinueButton = Buttons(complete, gui, "ContinueButton:NextLevel:Continue", "ReplayButton:RestartLevel:Replay",
            "NewQuestsButton>InstructionPanel:RestartMap:New Quests", "MapButton>LevelSelect:CheckLevelLockStatus:Map")[0];
        // The assignment inside the call stores the new prefab in the field and gives it art in
        // one step.
        Art(gui.m_NewHighScore = Prefab("NewHighScore"));
        Label("NewHighScoreText", gui.m_NewHighScore, "New High Score!");

        GameObject motherNog = Panel<UIPanel>("MotherNogPanel", s_Manager.gameObject);
        Buttons(motherNog, gui, "SpinButton:DismissMoNogPanel:Spin The Wheel", "GetAmuletsButton:BuyMoreAmulets:Get Amulets",
            "MapButton>LevelSelect:ToLevelSelectFromMoNogMenu:Map", "BackButton:OnBackFromMoNog:Back");

        // Five gem counters. The first, fourth and fifth are new labels. The second is the store's
        // existing "StoreGems" label found by path, so the store script and GUIHandling share that
        // one object.
        gui.m_MenuCoinsLabels = new[] { Label("LevelSelectGems", s_Manager.transform.Find("LevelSelect").gameObject),
            s_Manager.transform.Find("Store/StoreGems").GetComponent<SpriteText>(), Label("ResultsGems", complete),
            Label("FuelPodGems", fuel), Label("MotherNogGems", motherNog) };

        gui.m_LevelStartCrash = Prefab("NogCrash");
        // Both prefabs play their single clip on their own. The crash clip lasts 2 s and the
        // launch clip 2.5 s.
        Animate(Art(gui.m_LevelStartCrash).gameObject, true, Anim("nog_crash", 2f));
        gui.m_LevelEndLaunch = Prefab("NogLaunch");
        Animate(Art(gui.m_LevelEndLaunch).gameObject, true, Anim("nog_launch", 2.5f));
    }

    // Warnings, the get-more panels and the mini-quest notification, over whatever panel is up.
    static void BuildOverlays(GUIHandling gui)
    {
        // A null parent makes these warning panels scene roots, outside the panel manager. They
        // are dismissed on creation like every Panel here.
        GameObject warning = Panel<UIPanel>("GemsWarning", null);
        gui.m_WarningPanel = warning.GetComponent<UIPanel>();
        Label("WarningText", warning, "You don't have enough gems!");
        Buttons(warning, gui, "OkButton:DismissWarning:OK", "GetGemsButton:DismissToBuyMoreGems:Get More Gems");
        GameObject levelWarning = Panel<UIPanel>("LevelWarning", null);
        gui.m_LevelWarningPanel = levelWarning.GetComponent<UIPanel>();
        Label("LevelWarningText", levelWarning, "Prove yourself in the earlier levels first!");
        Buttons(levelWarning, gui, "OkButton:DismissWarning:OK");

        GameObject gems = Obj("GetMoreGemsPanel", null);
        GetMoreGemsHandler gemsHandler = Add<GetMoreGemsHandler>(gems);
        // One bistate panel component is shared by GUIHandling and the gems handler. Either of
        // them hiding or showing it affects the other.
        gui.m_GetMoreGemsPanel = gemsHandler.m_GetMorePanel = Add<UIBistateInteractivePanel>(gems);
        gui.m_GetMoreGemsPanel.Hide();
        gemsHandler.m_GemPacksList = Add<UIScrollList>(Obj("GemPacksList", gems));
        // The three pack prefabs come from the same builder and differ only in their names.
        gemsHandler.m_GemPackItemPrefab = PackItemPrefab("GemPackItem");
        gemsHandler.m_GemFeatureItemPrefab = PackItemPrefab("GemX2Item");
        gemsHandler.m_GemFreeItemPrefab = PackItemPrefab("FreeGemsItem");
        Buttons(gems, gemsHandler, "CloseButton:DismissPanel:Close");

        GameObject amulets = Obj("GetMoreAmuletsPanel", null);
        GetMoreAmuletsHandler amuletsHandler = Add<GetMoreAmuletsHandler>(amulets);
        // Same sharing as the gems panel. This handler's m_GemPackItemPrefab field holds the
        // "AmuletPackItem" prefab.
        gui.m_GetMoreAmuletsPanel = amuletsHandler.m_GetMorePanel = Add<UIBistateInteractivePanel>(amulets);
        gui.m_GetMoreAmuletsPanel.Hide();
        amuletsHandler.m_AmuletPacksList = Add<UIScrollList>(Obj("AmuletPacksList", amulets));
        amuletsHandler.m_GemPackItemPrefab = PackItemPrefab("AmuletPackItem");
        Buttons(amulets, amuletsHandler, "CloseButton:DismissPanel:Close");

        GameObject notify = Obj("QuestNotification", null);
        gui.m_MiniQuestNotification = Add<UIBistateInteractivePanel>(notify);
        gui.m_MiniQuestNotification.Hide();
        gui.m_MiniQuestNotifyTitle = Label("QuestNotifyTitle", notify);
        gui.m_MiniQuestNotifyDesc = Label("QuestNotifyText", notify);
        gui.m_MiniQuestNotifyReward = Label("QuestNotifyReward", notify);
        // The notification icon is a control with no script, method or text. Look does not list it
        // as touchable, since it calls nothing.
        gui.m_MiniQuestNotifyIcon = Control<UIButton>("QuestNotifyIcon", notify, null, null);
    }

    // Nog and his bag, the items with their clouds and clutter, the background, weather and the level's managers.
    static void BuildLevel(GUIHandling gui)
    {
        // Nog hangs under a root spot whose local position is also its world position, (-0.98,
        // -0.45, 1.1).
        GameObject nog = Obj("Nog", Obj("NogSpot", null, -0.98f, -0.45f, 1.1f));
        Art(nog);
        Add<HoveringObject>(nog);
        GameObject bag = Obj("NogBag", nog, 0, -0.11f, 0);
        // The collider belongs to the bag, which sits 0.11 below Nog's own position.
        Touchable(Art(bag), 0.45f, 0.6f); // tall enough to catch the UFO game's gems over Nog

        // The level's items live in the HUD panel: out of sight with it, in front of the background.
        GameObject hud = s_Manager.transform.Find("HUDPanel").gameObject;
        // z 1 puts the group behind the HUD panel's own plane but in front of the background at z
        // 5.
        GameObject group = Obj("ItemGroup", hud, 0, 0, 1);
        ItemGroup items = Add<ItemGroup>(group);
        // Two corners of the area the item group uses, from (0.4, 0.1) to (0.9, 0.55).
        items.m_Bounds = new[] { new Vector3(0.4f, 0.1f, 0), new Vector3(0.9f, 0.55f, 0) };
        // The ItemBag sits on the bag object. BuildMiniGames reaches it through this field and
        // takes its parent as Nog, so the bag must stay a direct child of Nog.
        ItemBag itemBag = items.m_ItemBag = Add<ItemBag>(bag);
        itemBag.m_PointLabel = Label("BagScore", hud);
        itemBag.m_MultiplierLabel = Label("BagMultiplier", hud);
        // A single portal-effect prefab, referenced by every item prefab below.
        GameObject portal = Prefab("PortalEffect");
        Art(portal);
        // In the order UpdatePowerupSpawnRates reads them; odds as the Luck table's first level.
        string[] names = { "Gem_lvl1", "Gem_lvl2", "Gem_lvl3", "Gem_lvl4", "Gem_lvl5", "Yolk", "FuelCanister", "Teleport", "XRay", "Amulet" };
        ItemTypes[] types = { ItemTypes.Item_lvl1, ItemTypes.Item_lvl2, ItemTypes.Item_lvl3, ItemTypes.Item_lvl4, ItemTypes.Item_lvl5,
            ItemTypes.MiniGame, ItemTypes.Item_time, ItemTypes.Powerup_Teleport, ItemTypes.Powerup_Xray, ItemTypes.Item_Amulet };
        // Names, types and odds are parallel arrays, and the odds add up to 100. Gem_lvl1 holds 38
        // of them and Amulet holds 1.
        int[] odds = { 38, 25, 15, 8, 4, 2, 3, 2, 2, 1 };
        items.m_ItemDescription = new ItemDescription[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject prefab = Prefab(names[i]);
            Touchable(Art(prefab), 0.15f, 0.15f);
            Item item = Add<Item>(prefab);
            item.m_ItemType = types[i];
            item.m_ItemName = names[i];
            item.m_ItemColor = Color.white;
            // Gem UVs step by 0.2 across the atlas, so Gem_lvl5 (i = 4) gets 0.8. The non-gem
            // items use 0.
            item.m_fItemUV = i < 5 ? 0.2f * i : 0f;
            item.m_portalEffect = portal;
            // Only the MiniGame item gets the fly-away clip, and it does not play until started.
            if (types[i] == ItemTypes.MiniGame)
                Animate(prefab, false, Anim("yolk_flyAway", 1.5f));
            items.m_ItemDescription[i] = new ItemDescription { m_ItemPrefab = prefab, m_OddsOfSpawning = odds[i] };
        }
        // The game scaled the cloud layer down; here it sits so that a cloud comes in at the right edge.
        items.m_CloudParent = Obj("Clouds", hud, -55.5f, 0.45f, 8).transform;
        GameObject cloud = items.m_CloudObject = Prefab("Cloud");
        // The cloud's single renderer is also its only entry in the cloud renderer list.
        Add<ItemInCloud>(cloud).m_mrAllClouds = new[] { Art(cloud) };
        Animate(cloud, false, Anim("cloud_poof", 0.5f));
        GameObject clutter = items.m_ClutterItem = Prefab("Clutter");
        Touchable(Art(clutter), 0.2f, 0.2f);
        // The clutter's poof part is the clutter object itself.
        Add<ClutterItem>(clutter).m_mPoofParts = new[] { clutter };
        Animate(clutter, false, Anim("cloudPoof", 0.5f));

        GameObject background = Obj("Background", null, 0, 0, 5);
        // The background's box is 3.2 by 2.2 around the origin. It reaches past the camera view of
        // 3 by 2, so any screen point lies over it.
        Touchable(Art(background), 3.2f, 2.2f);
        BackgroundScroll scroll = Add<BackgroundScroll>(background);
        // Three layers, far to near. Every array below is indexed in the same order.
        scroll.m_ScrollingLayers = new[] { Obj("FarHills", background, 0, 0, 4), Obj("NearHills", background, 0, 0, 2), Obj("Ground", background, 0, 0, 1) };
        foreach (GameObject layer in scroll.m_ScrollingLayers)
            Art(layer);
        scroll.m_vTopLeftBounds = new[] { new Vector2(0.2f, 0), new Vector2(0.4f, 0), new Vector2(0.6f, 0) };
        scroll.m_vBottomRightBounds = new[] { new Vector2(-0.2f, 0), new Vector2(-0.4f, 0), new Vector2(-0.6f, 0) };
        // Nearer layers scroll faster and over wider bounds. FarHills moves 0.0005 per step within
        // ±0.2, and Ground moves 0.0015 within ±0.6.
        scroll.m_fScrollSpeed = new[] { new Vector2(0.0005f, 0), new Vector2(0.001f, 0), new Vector2(0.0015f, 0) };
        scroll.m_zPos = new[] { 9f, 7f, 6f };

        GameObject weather = Obj("Weather", null);
        PrecipitationParticles precipitation = Add<PrecipitationParticles>(weather);
        precipitation.p_PrecipPrefab = new ParticleSystem[LevelNames.Length];
        // One particle object per level, its renderer off, indexed as LevelNames.
        for (int i = 0; i < LevelNames.Length; i++)
        {
            GameObject particles = Obj("Weather_" + LevelNames[i], weather);
            Art(particles).enabled = false;
            precipitation.p_PrecipPrefab[i] = Add<ParticleSystem>(particles);
        }
        precipitation.n_vinette = Art(Obj("Vignette", weather)).gameObject;

        Add<PowerupManager>(Obj("PowerupManager", null));
        gui.m_MiniQuestTracking = Add<MiniQuestTracking>(Obj("MiniQuestTracking", null));
        GameObject floating = itemBag.m_FloatingText = Prefab("FloatingText");
        Add<SpriteText>(floating);
        Add<FloatingText>(floating);

        // Must run before BuildFlow, which takes this prefab from Prefabs by name. If it were
        // missing, that lookup would throw.
        GameObject reveal = Prefab("ElderReveal");
        ElderReveal elder = Add<ElderReveal>(reveal);
        Animate(Art(reveal).gameObject, true, Anim("elder_reveal", 16f));
        Source(reveal, Clip("Audio/ElderReveal", 16f));
        elder.m_Items = new GameObject[5];
        elder.m_ItemPointValue = new SpriteText[5];
        for (int i = 0; i < 5; i++)
        {
            // Five gems in a row, x = -0.8 + 0.4 × i: lvl1 at -0.8, lvl3 at 0 and lvl5 at 0.8.
            GameObject gem = elder.m_Items[i] = Obj("RevealGem_lvl" + (i + 1), reveal, -0.8f + 0.4f * i, 0, 0);
            Art(gem);
            Item item = Add<Item>(gem);
            item.m_ItemType = (ItemTypes)i;
            item.m_fItemUV = 0.2f * i;
            // Marked as reveal items and kept out of the InputManager, like the level select gems.
            item.m_bElderRevealItem = true;
            item.m_bAutoAddToInputManager = false;
            elder.m_ItemPointValue[i] = Label("RevealPoints_lvl" + (i + 1), reveal);
        }
        elder.m_LookFortext = Label("LookForText", reveal);
        // The empty text still gives the button a label. The hide on the next line keeps it from
        // Look's touch list.
        elder.m_TapToContinue = Button("TapToContinue", reveal, elder, "TapToContinue", "");
        elder.m_TapToContinue.Hide(true); // shown once the reveal has played
    }

    static void BuildTutorial()
    {
        GameObject panel = Panel<UIPanel>("TutorialPanel", s_Manager.gameObject);
        Tutorial tutorial = Add<Tutorial>(Obj("Tutorial", panel));
        tutorial.m_TutorialItemPrefab = TutorialItemPrefab("TutorialGem");
        tutorial.m_YolkTutorialItem = TutorialItemPrefab("TutorialYolk");
        tutorial.m_ElderMessageText = Label("TutorialMessage", panel);
        tutorial.m_TimerBar = Control<UIProgressBar>("TutorialFuelBar", panel, null, null);
        // The tutorial's own Timer, flagged as the tutorial timer. It shares the tutorial's fuel
        // bar rather than the HUD's.
        Timer timer = tutorial.m_Timer = Add<Timer>(Obj("TutorialTimer", panel));
        timer.m_bIsTutorialTimer = true;
        timer.m_TimerBar = tutorial.m_TimerBar;
        timer.m_FuelBoostSonar = Add<ParticleSystem>(Obj("TutorialFuelSonar", panel));
        tutorial.m_PointLabel = Label("TutorialScore", panel);
        tutorial.m_MultiplierLabel = Label("TutorialMultiplier", panel);
        tutorial.m_PowerupLabel = Label("TutorialPowerUp", panel);
        tutorial.m_ElderFace = Art(Obj("TutorialElder", panel)).gameObject;
        tutorial.m_SpikeyBubble = Art(Obj("SpikeyBubble", panel)).gameObject;
        tutorial.m_MatchThreeParent = Obj("MatchThreeStrip", panel, 0, 0.8f, 0.6f);
        Art(tutorial.m_MatchThreeItem = Prefab("MatchGem"));
        Add<ParticleSystem>(tutorial.m_Sparkle = Prefab("Sparkle"));
        // [0] the stage, [1] tap to continue, [2] the clutter the X-ray sees through, [3] the match hint, [4] the fuel hint
        string[] centerpieces = { "TutorialStage", "TutorialContinue", "TutorialClutter", "MatchThreeHint", "FuelHint" };
        tutorial.m_Centerpieces = new GameObject[centerpieces.Length];
        for (int i = 0; i < centerpieces.Length; i++)
        {
            GameObject piece = tutorial.m_Centerpieces[i] = Prefab(centerpieces[i]);
            Art(piece);
            // Indexes 1, 3 and 4 become buttons with a "Tap to continue" label. The stage (0) and
            // the clutter (2) are art only.
            if (i == 1 || i >= 3)
            {
                // Added directly rather than through Control, so no script or method is set on
                // these buttons here.
                UIButton button = Add<UIButton>(piece);
                button.spriteText = Label(centerpieces[i] + "Text", piece, "Tap to continue");
            }
        }
        // Each list holds three slots running left to right at depth 0.6, as the match strip's
        // parent does.
        tutorial.m_vMatchThreeItemPositions = new[] { new Vector3(0.3f, 0.3f, 0.6f), new Vector3(0.7f, 0.3f, 0.6f), new Vector3(1.1f, 0.3f, 0.6f) };
        tutorial.m_vItemsBehindClutterPosition = new[] { new Vector3(0.5f, -0.1f, 0.6f), new Vector3(0.8f, -0.1f, 0.6f), new Vector3(1.1f, -0.1f, 0.6f) };
        tutorial.m_vTeleportItemPosition = new[] { new Vector3(0.6f, 0.5f, 0.6f), new Vector3(0.9f, 0.5f, 0.6f), new Vector3(1.2f, 0.5f, 0.6f) };
        // Parallel with the points below: Item_lvl2 scores 10, Item_lvl3 scores 25 and Item_lvl4
        // scores 50.
        tutorial.m_TeleportItemTypes = new[] { TutorialItemTypes.Item_lvl2, TutorialItemTypes.Item_lvl3, TutorialItemTypes.Item_lvl4 };
        tutorial.m_fTeleportItemPoints = new[] { 10f, 25f, 50f };
        // The same 0.2 steps the level item prefabs use for gems 1..5.
        tutorial.m_ItemUVs = new[] { 0f, 0.2f, 0.4f, 0.6f, 0.8f };
    }

    // EndingCinematics with its four cinematics; the last one holds Mother Nog's prize wheel.
    static void BuildEnding()
    {
        GameObject endingObject = Obj("EndingCinematics", null);
        EndingCinematics ending = Add<EndingCinematics>(endingObject);
        ending.m_EndingCinematicSkipBtn = Button("SkipEndingButton", endingObject, ending, "SkipEndingCinematics", "");
        // The skip button's renderer is off. Player's touch check looks only at a control's
        // visibility, not at its renderer.
        ending.m_EndingCinematicSkipBtn.renderer.enabled = false;
        AnimationClip third = Anim("ending_3", 8f);
        // The event fires at 7.5 s of the 8-second clip, half a second before it ends.
        third.AddEvent(new AnimationEvent { time = 7.5f, functionName = "CallMenu" });
        // One clip list per cinematic. Animate makes the first clip of each list the default, so
        // Mother Nog starts on "motherNog_intro".
        AnimationClip[][] clips = {
            new[] { Anim("ending_1", 6f) }, new[] { Anim("ending_2", 6f) }, new[] { third },
            new[] { Anim("motherNog_intro", 3f), Anim("motherNog_amulet_copy", 1.5f), Anim("motherNog_outro_copy", 3f), Anim("motherNog_cashOut_copy", 2f) } };
        string[] names = { "Ending1", "Ending2", "Ending3", "MotherNog" };
        ending.m_EndingCinematics = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject cinematic = ending.m_EndingCinematics[i] = Prefab(names[i]);
            Animate(Art(cinematic).gameObject, true, clips[i]);
            // Each cinematic's audio lasts as long as its first clip, so Mother Nog's audio lasts
            // 3 s.
            Source(cinematic, Clip("Audio/" + names[i], clips[i][0].length));
        }
        // The connector goes on the third cinematic, the one carrying the CallMenu event.
        Add<AnimationConnector>(ending.m_EndingCinematics[2]);

        GameObject mother = ending.m_EndingCinematics[3];
        GameObject wheel = Obj("PrizeWheel", mother, 0.4f, -0.1f, 0.5f);
        Touchable(Art(wheel), 1f, 1f);
        WheelSpinner spinner = Add<WheelSpinner>(wheel);
        spinner.m_Wheel = Add<Wheel>(Obj("PrizeSegments", wheel));
        spinner.m_WheelMultiplier = Add<WheelMultiplier>(Obj("MultiplierRing", wheel));
        spinner.m_FinalPrizeEquation = Label("PrizeEquation", mother);
        spinner.m_FinalPrizeAmount = Label("PrizeAmount", mother);
        spinner.m_InstructionLabel = Label("WheelInstruction", mother, "Flick the wheel to spin it!");
        spinner.m_SpinLabel = Label("AmuletsLeft", mother);
        spinner.m_CoinsWonLabel = Label("GemsWon", mother);
        spinner.m_OverallCoinsLabel = Label("TotalGems", mother);
        spinner.m_Particle = Obj("PrizeSparkles", mother);
        Add<ParticleSystem>(spinner.m_Particle);
        // Created already shown, unlike every other panel in the scene.
        GameObject help = Panel<UIPanel>("WheelHelp", mother, true);
        spinner.m_InstructionPanel = help.GetComponent<UIPanel>();
        Label("WheelHelpText", help, "Each amulet buys a spin: flick the wheel!");
        Buttons(help, spinner, "OkButton:DismissInstructions:Got It");
        // Both of these buttons call the wheel spinner, not the GUI script.
        Buttons(mother, spinner, "CashInButton:CashInSpins:Cash In Amulets", "MoreAmuletsButton:GetMoreAmulets:More Amulets");
    }

    // List item prefabs: a UIListItemContainer holding its handler's labels and buttons.
    static GameObject PowerupItemPrefab()
    {
        GameObject prefab = Prefab("PowerupItem");
        // The list container sits on the prefab root, and the item handler on its child.
        Add<UIListItemContainer>(prefab);
        GameObject item = Obj("Powerup", prefab);
        PowerupItemHandler handler = Add<PowerupItemHandler>(item);
        handler.m_Title = Label("Title", item);
        handler.m_Description = Label("Description", item);
        handler.m_Level = Control<UISlider>("UpgradeLevel", item, null, null);
        handler.m_Button = Button("UpgradeButton", item, handler, "ButtonClicked", "");
        handler.m_PowerupIcon = Control<UIButton>("Icon", item, null, null);
        return prefab;
    }

    static GameObject PodItemPrefab()
    {
        GameObject prefab = Prefab("PodItem");
        Add<UIListItemContainer>(prefab);
        GameObject item = Obj("Pod", prefab);
        PodUpgradeItemHandler handler = Add<PodUpgradeItemHandler>(item);
        handler.m_Title = Label("Title", item);
        handler.m_Description = Label("Description", item);
        handler.m_BG = Control<UIButton>("PodBackground", item, null, null);
        handler.m_Button = Button("PodButton", item, handler, "ButtonClicked", "");
        handler.m_Icon = Control<UIButton>("Icon", item, null, null);
        handler.m_IconFront = Control<UIButton>("IconFront", item, null, null);
        // Textures the pod handler swaps in itself; they are not attached to any control here.
        handler.m_IconLocked = Tex("Store/PodLocked");
        handler.m_IconRate = Tex("Store/PodRate");
        return prefab;
    }

    static GameObject PackItemPrefab(string name)
    {
        GameObject prefab = Prefab(name);
        Add<UIListItemContainer>(prefab);
        GameObject item = Obj("Pack", prefab);
        GemPackItemHandler handler = Add<GemPackItemHandler>(item);
        handler.m_Title = Label("Title", item);
        handler.m_Description = Label("Description", item);
        // Every pack prefab routes its buy button to its own handler's ButtonClicked.
        handler.m_Button = Button("BuyButton", item, handler, "ButtonClicked", "");
        handler.m_Icon = Control<UIButton>("Icon", item, null, null);
        return prefab;
    }

    static GameObject TutorialItemPrefab(string name)
    {
        GameObject prefab = Prefab(name);
        // Both tutorial item prefabs get this one position and a 0.15 collider.
        prefab.transform.position = new Vector3(0.9f, 0.25f, 0.6f); // where the tutorial's lone items appear
        Touchable(Art(prefab), 0.15f, 0.15f);
        Add<TutorialItem>(prefab);
        return prefab;
    }

    // Three mini-quest rows (title, description, reward, icon) for a panel.
    static GameObject[] QuestItems(GameObject panel)
    {
        GameObject[] rows = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            string name = "Quest" + (i + 1);
            GameObject row = rows[i] = Obj(name, panel);
            MiniQuestItemHandler quest = Add<MiniQuestItemHandler>(row);
            quest.m_Title = Label(name + "Title", row);
            quest.m_Description = Label(name + "Text", row);
            quest.m_RewardAmount = Label(name + "Reward", row);
            quest.m_Icon = Control<UIButton>(name + "Icon", row, null, null);
            // Every row of every panel points at the same check prefab.
            quest.m_QuestCompleteCheck = s_QuestCheck;
        }
        return rows;
    }

    // ---- small helpers ----

    // A new object under parent at local x, y, z; without a parent, a scene root kept asleep until Build ends.
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            // The root is switched off before any component is added. None of them wake until
            // Build's final loop switches the roots on.
            go.SetActive(false);
            s_Roots.Add(go);
        }
        else
            go.transform.parent = parent.transform;
        // The position is set after parenting, so x, y and z are relative to the parent; for a
        // root they are world coordinates.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Prefab(string name)
    {
        // A second prefab with the same name replaces the first one's entry in Prefabs.
        return Prefabs[name] = GameObject.CreatePrefab(name);
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    static MeshRenderer Art(GameObject go, string texture = null)
    {
        MeshRenderer renderer = go.AddComponent<MeshRenderer>();
        // Without a texture name the texture takes the object's name. Each call makes a new 64x64
        // texture, so two objects passing the atlas path still get separate textures.
        renderer.material.mainTexture = Tex(texture ?? go.name);
        return renderer;
    }

    static void Touchable(Renderer renderer, float width, float height)
    {
        // The collider matches the given width and height with 0.1 depth. Callers pass Art's
        // renderer, so an object always has art before it is made touchable.
        renderer.gameObject.AddComponent<MeshCollider>().size = new Vector3(width, height, 0.1f);
    }

    static Texture2D Tex(string name)
    {
        return new Texture2D(64, 64) { name = name };
    }

    static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }

    static AudioSource Source(GameObject go, AudioClip clip)
    {
        // The source only gets its clip; looping and playing are left to the caller, as Build does
        // for the menu music.
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }

    static AnimationClip Anim(string name, float length)
    {
        return new AnimationClip { name = name, length = length };
    }

    // An Animation with these clips, the first one its default.
    static void Animate(GameObject go, bool playAutomatically, params AnimationClip[] clips)
    {
        Animation animation = go.AddComponent<Animation>();
        animation.playAutomatically = playAutomatically;
        foreach (AnimationClip clip in clips)
            animation.AddClip(clip, clip.name);
        // The first clip becomes the default. Every call here passes at least one clip; an empty
        // list would fail at this index.
        animation.clip = clips[0];
    }

    // A panel (UIPanel or UIBistateInteractivePanel) under parent, out of sight unless shown.
    static GameObject Panel<T>(string name, GameObject parent, bool shown = false) where T : UIPanelBase
    {
        GameObject go = Obj(name, parent);
        T panel = Add<T>(go);
        // Unless asked to show, a panel is dismissed at once. Player.Shown then treats everything
        // under it as hidden.
        if (!shown)
            panel.Dismiss();
        return go;
    }

    static SpriteText Label(string name, GameObject parent, string text = "")
    {
        SpriteText label = Add<SpriteText>(Obj(name, parent));
        // Text defaults to empty, and Look skips labels with empty text.
        label.Text = text;
        return label;
    }

    static T Control<T>(string name, GameObject parent, MonoBehaviour script, string method, string text = null) where T : AutoSpriteControlBase
    {
        GameObject go = Obj(name, parent);
        Art(go);
        T control = Add<T>(go);
        control.scriptWithMethodToInvoke = script;
        // A null method becomes an empty string. Player's touch check reads an empty method as a
        // control that does nothing, unless it is a panel-changing, toggle or radio button.
        control.methodToInvoke = method ?? "";
        // A label is added only when text is non-null. An empty string still makes a label, while
        // null leaves the control with no text at all.
        if (text != null)
            control.spriteText = Label(name + "Text", go, text);
        return control;
    }

    static UIButton Button(string name, GameObject parent, MonoBehaviour script, string method, string text)
    {
        return Control<UIButton>(name, parent, script, method, text);
    }

    static UIStateToggleBtn Toggle(string name, GameObject parent, MonoBehaviour script, string method, string text, params string[] states)
    {
        UIStateToggleBtn toggle = Control<UIStateToggleBtn>(name, parent, script, method, text);
        // The states are kept in the given order; Look shows the current state's name.
        toggle.stateNames = states;
        return toggle;
    }

    // Buttons from "Name:Method:Text" (a UIButton calling script.Method) or "Name>Panel:Method:Text" (EZ GUI's
    // panel-changing button: brings in that panel of the panel manager, or dismisses the current one for "-").
    static UIButton[] Buttons(GameObject parent, MonoBehaviour script, params string[] specs)
    {
        UIButton[] buttons = new UIButton[specs.Length];
        for (int i = 0; i < specs.Length; i++)
        {
            // Each spec needs three colon-separated parts. "StoreButton>Store:GoToStore:Store"
            // splits into "StoreButton>Store", "GoToStore" and "Store", and then into the button
            // name "StoreButton" and the panel "Store".
            string[] part = specs[i].Split(':');
            string[] target = part[0].Split('>');
            if (target.Length == 1)
            {
                buttons[i] = Button(part[0], parent, script, part[1], part[2]);
                continue;
            }
            // The panel-changing button also calls the given method on the script.
            // "BackButton>-::Back" calls none, because its method part is empty.
            UIBtnChangePanel change = Control<UIBtnChangePanel>(target[0], parent, script, part[1], part[2]);
            change.panelManager = s_Manager;
            // "-" turns into an empty panel name and a Dismiss change. Any other target is brought
            // in by name from the main manager, never from the level strip's manager.
            change.panel = target[1] == "-" ? "" : target[1];
            change.changeType = target[1] == "-" ? UIBtnChangePanel.ChangeType.Dismiss : UIBtnChangePanel.ChangeType.BringIn;
            buttons[i] = change;
        }
        return buttons;
    }
}
