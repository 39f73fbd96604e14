/*
 * Runs a step-by-step tutorial. Each TutorialPhase value that reaches OnSwitchTutorialPhase,
 * either as a "SwitchTutorialPhase" message or through a centerpiece button that calls one of the
 * SwitchTo methods by name, replaces or reuses the current centerpiece, spawns tutorial items that
 * each carry the phase to switch to next, and updates the elder's message and the timer bar.
 * Alongside the phases, every item type received through "SendTutorialItemType" joins a row of up
 * to three match items. Update slides that row into place, and CheckMatches awards points and
 * sends the row off when all three show the same texture offset. Update also drives timed effects
 * from shared flags: the fuel gauge fill, the elder's excited pulse and rocking, and the fade of
 * items pushed off the row. Message listeners are added in OnEnable and removed in OnDisable, so
 * the component reacts only while enabled.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Phases in the order the tutorial walks through them; lettered suffixes split one lesson into
/// steps, and each value's name is also the analytics event logged when that phase starts.
/// </summary>
public enum TutorialPhase
{
    Phase0_5ptItem,
    Phase1_10ptItem,
    Phase2_25ptItem,
    Phase3_50ptItem,
    Phase4_100ptItem,
    Phase5a_BeforeMatchThree,
    Phase5b_MatchThree,
    Phase5c_MatchThree,
    Phase5d_MatchThree,
    Phase6a_BeforeAmulet,
    Phase6b_Amulet,
    Phase7a_Fuel,
    Phase7b_Fuel,
    Phase7c_Fuel,
    Phase8a_Xray,
    Phase8b_Xray,
    Phase9a_Teleport,
    Phase9b_Teleport,
    Phase10_MiniGame,
    Phase11_GiveGems,
    PhaseFinal,
    PhaseEnd
}

public class Tutorial : GalmeraBehaviour
{
    public float m_fShakeAmount = 10.0f;
    public float m_fMaxEulerAngle = 10.0f;
    /// <summary>
    /// Speeds up the clock used for the elder's excitement: both the bubble pulse and the end time
    /// in m_fEndExcite are measured in Time.time multiplied by this rate.
    /// </summary>
    public float m_fRate = 1.5f;
    /// <summary>
    /// The bubble's scale ping-pongs from m_fMinScale up to m_fMinScale plus this value, so with
    /// the defaults it runs from 0.038 to 0.1245.
    /// </summary>
    public float m_fMaxScale = 0.0865f;
    public float m_fMinScale = 0.038f;

    #region Inspector
    /// <summary>
    /// When true, the run skips the gem gift and the amulets and finishes with "ReturnToOptions"
    /// instead of "EndTutorial"; set by the "TutorialStartedFromButton" message.
    /// </summary>
    public bool m_bStartedFromButton;
    public GameObject m_TutorialItemPrefab;
    public GameObject m_YolkTutorialItem;
    public SpriteText m_ElderMessageText;
    /// <summary>
    /// Centerpiece prefabs by index: for indexes 1, 3 and 4 the phases point the UIButton at a
    /// SwitchTo method, while 0 and 2 are instantiated without touching any button.
    /// </summary>
    public GameObject[] m_Centerpieces;
    public UIProgressBar m_TimerBar;
    public Timer m_Timer;
    public SpriteText m_PointLabel;
    public SpriteText m_MultiplierLabel;
    public SpriteText m_PowerupLabel;
    /// <summary>
    /// Positions for the gems hidden behind the X-ray clutter in Phase8a; those gems start with
    /// their colliders off.
    /// </summary>
    public Vector3[] m_vItemsBehindClutterPosition;
    /// <summary>
    /// Local positions of the teleport lesson gems; m_TeleportItemTypes and m_fTeleportItemPoints
    /// are read with the same index, so both must be at least this long.
    /// </summary>
    public Vector3[] m_vTeleportItemPosition;
    public TutorialItemTypes[] m_TeleportItemTypes;
    public float[] m_fTeleportItemPoints;
    public GameObject m_ElderFace;
    public GameObject m_SpikeyBubble;
    public GameObject m_MatchThreeParent;
    public GameObject m_MatchThreeItem;
    /// <summary>
    /// One lvl1 gem is spawned at each of these positions in Phase5b, so three entries give the
    /// player a full matching row.
    /// </summary>
    public Vector3[] m_vMatchThreeItemPositions;
    /// <summary>
    /// Horizontal texture offsets for item levels 1 to 5 in order. The vertical offset is fixed at
    /// 0.8, so the offset alone tells gem levels apart when CheckMatches compares items.
    /// </summary>
    public float[] m_ItemUVs;
    public GameObject m_Sparkle;
    #endregion

    #region GlobalVariables
    /// <summary>
    /// Local position of the single gem offered in most phases; its y and z are also reused for
    /// Yolk.
    /// </summary>
    private Vector3 m_vItemPosition = new Vector3(0.9f, 0.25f, 0.6f);
    /// <summary>
    /// The one centerpiece on screen. Phases destroy it before instantiating a replacement, and
    /// later phases reach its button through this field.
    /// </summary>
    private GameObject m_CurrentCenterpiece;
    /// <summary>
    /// While set, Update fills the timer bar from 0.30 to 0.40 over 1.5 seconds, with m_fFuelLerp
    /// as progress from 0 to 1.
    /// </summary>
    private bool m_bIncreaseFuelGauge;
    private float m_fFuelLerp;
    /// <summary>
    /// Time at which the elder may calm down, in the same scaled clock as the pulse (Time.time
    /// times m_fRate). Each excited phase sets it 0.5 ahead, which is about a third of a second at
    /// the default rate of 1.5.
    /// </summary>
    private float m_fEndExcite;
    private bool m_bExciteElder = false;
    /// <summary>
    /// Row history: 0 and 1 hold the items last placed in slots 0 and 1, and 2 holds the item in
    /// slot 2. 3 holds the item pushed off the row, which Update slides right and fades out.
    /// </summary>
    private GameObject m_PreviousItem0;
    private GameObject m_PreviousItem1;
    private GameObject m_PreviousItem2;
    private GameObject m_PreviousItem3;
    /// <summary>
    /// While true, Update moves the matched trio in m_aSlideItems off to the right instead of
    /// arranging the row.
    /// </summary>
    private bool m_bMatchSlide;
    /// <summary>
    /// Progress values for the row's fade-in and for the pushed-off item's fade-out, each reaching
    /// 1 after m_fLerpTime seconds; both restart at 0 when a new item arrives.
    /// </summary>
    private float m_fFadeInTime;
    private float m_fFadeOutTime;
    /// <summary>
    /// Progress of the matched trio's fade, reaching 1 after m_fMatchLerpTime seconds.
    /// </summary>
    private float m_fMatchFadeOut;
    /// <summary>
    /// Turned off during Phase5b so the three demonstration gems sit unmatched until Phase5d calls
    /// CheckMatches itself.
    /// </summary>
    private bool m_bCheckMatches = true;
    private Vector3 m_vExciteScale = new Vector3(0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Direction flag and per-frame step in degrees of the elder face's rocking; the first swing
    /// uses 1 degree and later swings use 3.
    /// </summary>
    private bool m_bRotateElderRight = true;
    private float m_fRotateElderAngle = 1.0f;
	/// <summary>
	/// The match row, with the newest item at index 0. Its length, 1 to 3, tells how many slots are
	/// in use, and a single null slot means the row is empty.
	/// </summary>
	private GameObject[] m_aMatchItems = new GameObject[1];
    /// <summary>
    /// The matched trio being slid away, copied out before m_aMatchItems is replaced.
    /// </summary>
    private GameObject[] m_aSlideItems = new GameObject[3];
    /// <summary>
    /// Collects every match item created by OnSendTutorialItemType.
    /// </summary>
    private ArrayList m_aAllMatchItems = new ArrayList();
    private Vector3 m_OriginalPosition = new Vector3();
    private float m_fLerpTime = 0.2f;
    private float m_fMatchLerpTime = 1.0f;
    #endregion

    #region Messengers
    /// <summary>
    /// Sets up one phase. Phases that spawn an item hand it the phase to switch to next. Phases
    /// that wait for a click instead point the centerpiece's UIButton at a SwitchTo method, so the
    /// chain continues from whichever the player acts on.
    /// </summary>
    void OnSwitchTutorialPhase(TutorialPhase phase)
	{
        // Logs the enum name, so renaming a TutorialPhase value changes its analytics event.
        Analytics.logEvent(phase.ToString());
		switch(phase)
		{
			case TutorialPhase.Phase0_5ptItem:
                // Starting over: clears the row, labels, centerpiece and level state before the
                // first gem appears.
                ResetTutorial();
                // The timer bar acts as a progress meter here, stepping down from 1.0 as the
                // phases advance.
                m_TimerBar.Value = 1.0f;
                GameObject p0 = Instantiate(m_Centerpieces[0]) as GameObject;
                m_CurrentCenterpiece = p0;
                GameObject p0Item = Instantiate(m_TutorialItemPrefab) as GameObject;
                p0Item.transform.parent = gameObject.transform.parent;
                p0Item.transform.localPosition = m_vItemPosition;
                TutorialItem p0ItemClass = p0Item.GetComponent<TutorialItem>();
                p0ItemClass.m_ItemType = TutorialItemTypes.Item_lvl1;
                // Collecting this gem leads to the 10-point lesson; each gem lesson chains to the
                // next level in the same way.
                p0ItemClass.m_TutorialPhase = TutorialPhase.Phase1_10ptItem;
                p0ItemClass.m_Points = 5;
                m_ElderMessageText.Text = "This is a 5 point gem.\nDrag it to Nog!";
                break;
			
			case TutorialPhase.Phase1_10ptItem:
                // The elder reacts to the first delivered gem; Update stops the effect once the
                // scaled clock passes m_fEndExcite and the bubble is small.
                m_bExciteElder = true;
                m_fEndExcite = (Time.time * m_fRate) + 0.5f;
                m_TimerBar.Value = 0.9f;
                GameObject p1 = Instantiate(m_TutorialItemPrefab) as GameObject;
                p1.transform.parent = gameObject.transform.parent;
                p1.transform.localPosition = m_vItemPosition;
                TutorialItem p1ItemClass = p1.GetComponent<TutorialItem>();
                p1ItemClass.m_ItemType = TutorialItemTypes.Item_lvl2;
                p1ItemClass.m_TutorialPhase = TutorialPhase.Phase2_25ptItem;
                p1ItemClass.m_Points = 10;
                m_ElderMessageText.Text = "This is a 10 point gem.\nDrag it to Nog!";
				break;
			
			case TutorialPhase.Phase2_25ptItem:
                m_TimerBar.Value = 0.8f;
                GameObject p2 = Instantiate(m_TutorialItemPrefab) as GameObject;
                p2.transform.parent = gameObject.transform.parent;
                p2.transform.localPosition = m_vItemPosition;
                TutorialItem p2ItemClass = p2.GetComponent<TutorialItem>();
                p2ItemClass.m_ItemType = TutorialItemTypes.Item_lvl3;
                p2ItemClass.m_TutorialPhase = TutorialPhase.Phase3_50ptItem;
                p2ItemClass.m_Points = 25;
                m_ElderMessageText.Text = "This is a 25 point gem.\nDrag it to Nog!";
				break;
			
			case TutorialPhase.Phase3_50ptItem:
                m_TimerBar.Value = 0.7f;
                GameObject p3 = Instantiate(m_TutorialItemPrefab) as GameObject;
                p3.transform.parent = gameObject.transform.parent;
                p3.transform.localPosition = m_vItemPosition;
                TutorialItem p3ItemClass = p3.GetComponent<TutorialItem>();
                p3ItemClass.m_ItemType = TutorialItemTypes.Item_lvl4;
                p3ItemClass.m_TutorialPhase = TutorialPhase.Phase4_100ptItem;
                p3ItemClass.m_Points = 50;
                m_ElderMessageText.Text = "This is a 50 point gem.\nDrag it to Nog!";
				break;
			
			case TutorialPhase.Phase4_100ptItem:
                m_TimerBar.Value = 0.6f;
                GameObject p4 = Instantiate(m_TutorialItemPrefab) as GameObject;
                p4.transform.parent = gameObject.transform.parent;
                p4.transform.localPosition = m_vItemPosition;
                TutorialItem p4ItemClass = p4.GetComponent<TutorialItem>();
                p4ItemClass.m_ItemType = TutorialItemTypes.Item_lvl5;
                p4ItemClass.m_TutorialPhase = TutorialPhase.Phase5a_BeforeMatchThree;
                p4ItemClass.m_Points = 100;
                m_ElderMessageText.Text = "This is a 100 point gem.\nDrag it to Nog!";
				break;

            case TutorialPhase.Phase5a_BeforeMatchThree:
                m_TimerBar.Value = 0.5f;
                DestroyObject(m_CurrentCenterpiece);
                GameObject p5a = Instantiate(m_Centerpieces[1]) as GameObject;
                p5a.transform.parent = gameObject.transform.parent;
                m_CurrentCenterpiece = p5a;
                // The button finds its handler by method name, so renaming a SwitchTo method
                // breaks the click that advances the tutorial.
                p5a.GetComponent<UIButton>().methodToInvoke = "SwitchToMatchThreePhaseB";
                p5a.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
                m_ElderMessageText.Text = "Here's a quick hint on how to get more points from those basic gems...";
                break;

            case TutorialPhase.Phase5b_MatchThree:
                m_TimerBar.Value = 0.45f;
                DestroyObject(m_CurrentCenterpiece);
                GameObject p5b = Instantiate(m_Centerpieces[0]) as GameObject;
                p5b.transform.parent = gameObject.transform.parent;
                m_CurrentCenterpiece = p5b;
                // One lvl1 gem per configured position, each carrying Phase5c as its next phase.
                for(int i = 0; i < m_vMatchThreeItemPositions.Length; i++)
                {
                    GameObject p5bItem = Instantiate(m_TutorialItemPrefab) as GameObject;
                    p5bItem.transform.parent = gameObject.transform.parent;
                    p5bItem.transform.localPosition = m_vMatchThreeItemPositions[i];
                    TutorialItem p5bItemClass = p5bItem.GetComponent<TutorialItem>();
                    p5bItemClass.m_ItemType = TutorialItemTypes.Item_lvl1;
                    p5bItemClass.m_TutorialPhase = TutorialPhase.Phase5c_MatchThree;
                    p5bItemClass.m_Points = 5;
                }
                // Matching is held off so the trio can fill the row; Phase5d later turns the
                // demonstration into an actual match.
                m_bCheckMatches = false;
                m_ElderMessageText.Text = "Look!  Three of the same gem!\nDrag them all to Nog!";
                break;

            case TutorialPhase.Phase5c_MatchThree:
                DestroyObject(m_CurrentCenterpiece);
                GameObject p5c = Instantiate(m_Centerpieces[3]) as GameObject;
                p5c.transform.parent = gameObject.transform.parent;
                m_CurrentCenterpiece = p5c;
                p5c.GetComponent<UIButton>().methodToInvoke = "SwitchToMatchThreePhaseD";
                p5c.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
                // Turned back on here, ahead of the explicit check in Phase5d.
                m_bCheckMatches = true;
                m_ElderMessageText.Text = "Watch! When you match 3 of the same gem, you'll earn 3 times the points!";
                break;

            case TutorialPhase.Phase5d_MatchThree:
                m_bExciteElder = true;
                m_fEndExcite = (Time.time * m_fRate) + 0.5f;
                // Checks by hand because the trio filled the row while matching was off. With
                // three equal gems this awards 15 times the multiplier and slides them away.
                CheckMatches();
                // The same centerpiece stays; only its button's target changes, moving on to the
                // amulet lesson.
                m_CurrentCenterpiece.GetComponent<UIButton>().methodToInvoke = "SwitchToBeforeAmuletPhase";
                m_CurrentCenterpiece.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
                m_ElderMessageText.Text = "See?!  This is a great way to boost your score!";
                break;

            case TutorialPhase.Phase6a_BeforeAmulet:
                m_TimerBar.Value = 0.4f;
                DestroyObject(m_CurrentCenterpiece);
                GameObject p6a = Instantiate(m_Centerpieces[1]) as GameObject;
                p6a.transform.parent = gameObject.transform.parent;
                m_CurrentCenterpiece = p6a;
                p6a.GetComponent<UIButton>().methodToInvoke = "SwitchToAmuletPhase";
                p6a.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
                m_ElderMessageText.Text = "There are more things that will help you on your quest!";
                break;

            case TutorialPhase.Phase6b_Amulet:
                m_bExciteElder = true;
                m_fEndExcite = (Time.time * m_fRate) + 0.5f;
                m_TimerBar.Value = 0.35f;
                DestroyObject(m_CurrentCenterpiece);
                GameObject p6bFiller = Instantiate(m_Centerpieces[0]) as GameObject;
                p6bFiller.transform.parent = gameObject.transform.parent;
                m_CurrentCenterpiece = p6bFiller;
                GameObject p6b = Instantiate(m_TutorialItemPrefab) as GameObject;
                p6b.transform.parent = gameObject.transform.parent;
                TutorialItem p6bItemClass = p6b.GetComponent<TutorialItem>();
                p6bItemClass.m_ItemType = TutorialItemTypes.Item_Amulet;
                p6bItemClass.m_TutorialPhase = TutorialPhase.Phase7a_Fuel;
                p6bItemClass.m_Points = 0;
                m_ElderMessageText.Text = "Here's an Amulet!  Cash these in with the Mother Og for a chance to win more gems!";
                break;

            case TutorialPhase.Phase7a_Fuel:
                m_TimerBar.Value = 0.30f;
                GameObject p7a = Instantiate(m_TutorialItemPrefab) as GameObject;
                p7a.transform.parent = gameObject.transform.parent;
                TutorialItem p7aClass = p7a.GetComponent<TutorialItem>();
                p7aClass.m_ItemType = TutorialItemTypes.Item_time;
                p7aClass.m_TutorialPhase = TutorialPhase.Phase7b_Fuel;
                p7aClass.m_Points = 7;
                m_ElderMessageText.Text = "Fuel canisters will make your stay on the planet longer! Drag it to Nog to use it!";
                break;

            case TutorialPhase.Phase7b_Fuel:
                DestroyObject(m_CurrentCenterpiece);
                GameObject p7b = Instantiate(m_Centerpieces[4]) as GameObject;
                p7b.transform.parent = gameObject.transform.parent;
                p7b.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
                p7b.GetComponent<UIButton>().methodToInvoke = "SwitchToFuelPhaseC";
                m_CurrentCenterpiece = p7b;
                m_ElderMessageText.Text = "Watch the bar now!";
                break;

            case TutorialPhase.Phase7c_Fuel:
                m_bExciteElder = true;
                m_fEndExcite = (Time.time * m_fRate) + 0.5f;
                // Restarts the fill from 0.30, the value Phase7a left on the bar; Update raises it
                // to 0.40.
                m_fFuelLerp = 0.0f;
                m_bIncreaseFuelGauge = true;
                // Only the method name changes; the button's target script was already set in
                // Phase7b.
                m_CurrentCenterpiece.GetComponent<UIButton>().methodToInvoke = "SwitchToXrayPhase";
                m_ElderMessageText.Text = "See that bar up there? Your fuel gauge went up!";
                break;

            case TutorialPhase.Phase8a_Xray:
                DestroyObject(m_CurrentCenterpiece);
                GameObject p8a = Instantiate(m_Centerpieces[2]) as GameObject;
                p8a.transform.parent = gameObject.transform.parent;
                m_CurrentCenterpiece = p8a;

                // Hidden gems start with colliders off so they cannot be grabbed before the X-ray
                // lesson reveals them; collecting them leads to the teleport lesson.
                for(int i = 0; i < m_vItemsBehindClutterPosition.Length; i++)
                {
                    GameObject p8aItem = Instantiate(m_TutorialItemPrefab) as GameObject;
                    p8aItem.transform.localPosition = m_vItemsBehindClutterPosition[i];
                    p8aItem.collider.enabled = false;
                    TutorialItem p8aItemClass = p8aItem.GetComponent<TutorialItem>();
                    p8aItemClass.m_ItemType = TutorialItemTypes.Item_lvl1;
                    p8aItemClass.m_TutorialPhase = TutorialPhase.Phase9a_Teleport;
                    p8aItemClass.m_Points = 5;
                }

                GameObject p8b = Instantiate(m_TutorialItemPrefab) as GameObject;
                p8b.transform.parent = gameObject.transform.parent;
                TutorialItem p8bClass = p8b.GetComponent<TutorialItem>();
                p8bClass.m_ItemType = TutorialItemTypes.Powerup_Xray;
                // Using the X-ray powerup leads to Phase8b, which reveals the hidden gems.
                p8bClass.m_TutorialPhase = TutorialPhase.Phase8b_Xray;
                p8bClass.m_Points = 0;
                m_ElderMessageText.Text = "X-Ray Panels will make it easy to find gems...";
                break;

            case TutorialPhase.Phase8b_Xray:
                m_bExciteElder = true;
                m_fEndExcite = (Time.time * m_fRate) + 0.5f;
                m_TimerBar.Value = 0.30f;
                // Makes the clutter centerpiece 35 percent opaque so the gems behind it show, then
                // broadcasts the message that enables the hidden items.
                m_CurrentCenterpiece.renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.35f));
                Messenger.Broadcast("EnableTutorialXrayItem");
                m_ElderMessageText.Text = "...but they don't last long! Drag the gems to Nog quickly!";
                break;

            case TutorialPhase.Phase9a_Teleport:
                m_TimerBar.Value = 0.15f;
                DestroyObject(m_CurrentCenterpiece);
                GameObject p9a = Instantiate(m_Centerpieces[0]) as GameObject;
                p9a.transform.parent = gameObject.transform.parent;
                m_CurrentCenterpiece = p9a;

                GameObject p9b = Instantiate(m_TutorialItemPrefab) as GameObject;
                p9b.transform.parent = gameObject.transform.parent;
                TutorialItem p9bClass = p9b.GetComponent<TutorialItem>();
                p9bClass.m_ItemType = TutorialItemTypes.Powerup_Teleport;
                p9bClass.m_TutorialPhase = TutorialPhase.Phase9b_Teleport;
                p9bClass.m_Points = 0;
                m_ElderMessageText.Text = "Teleporter pads will help you collect gems quickly...";
                break;

            case TutorialPhase.Phase9b_Teleport:
                m_bExciteElder = true;
                m_fEndExcite = (Time.time * m_fRate) + 0.5f;
                m_TimerBar.Value = 0.10f;
                // The teleport lesson runs with no centerpiece in place of the destroyed one.
                DestroyObject(m_CurrentCenterpiece);
                for (int i = 0; i < m_vTeleportItemPosition.Length; i++)
                {
                    GameObject p9bItem = Instantiate(m_TutorialItemPrefab) as GameObject;
                    p9bItem.transform.parent = gameObject.transform.parent;
                    p9bItem.transform.localPosition = m_vTeleportItemPosition[i];
                    TutorialItem p9bItemClass = p9bItem.GetComponent<TutorialItem>();
                    p9bItemClass.m_ItemType = m_TeleportItemTypes[i];
                    p9bItemClass.m_TutorialPhase = TutorialPhase.Phase10_MiniGame;
                    p9bItemClass.SetTeleport(true);
                    p9bItemClass.m_Points = m_fTeleportItemPoints[i];
                }
                m_ElderMessageText.Text = "...but also don't last very long! Click the gems to teleport them to Nog!";
                break;

            case TutorialPhase.Phase10_MiniGame:
                m_bExciteElder = true;
                m_fEndExcite = (Time.time * m_fRate) + 0.5f;
                GameObject yolk = Instantiate(m_YolkTutorialItem) as GameObject;
                yolk.transform.parent = gameObject.transform.parent;
                yolk.transform.localPosition = new Vector3(0.32f, m_vItemPosition.y, m_vItemPosition.z);
                TutorialItem minigameItem = yolk.GetComponent<TutorialItem>();
                minigameItem.m_ItemType = TutorialItemTypes.MiniGame;
                // Players who came from the button skip the gem gift and go straight to the final
                // gem.
                if (!m_bStartedFromButton)
                {
                    minigameItem.m_TutorialPhase = TutorialPhase.Phase11_GiveGems;
                }
                else
                {
                    minigameItem.m_TutorialPhase = TutorialPhase.PhaseFinal;
                }
                minigameItem.m_Points = 0;
                m_ElderMessageText.Text = "Nog look!  It's your buddy Yolk!  If you see him in the clouds, click him for his help!";
                break;

            case TutorialPhase.Phase11_GiveGems:
                GameObject p11 = Instantiate(m_Centerpieces[1]) as GameObject;
                p11.transform.parent = gameObject.transform.parent;
                m_CurrentCenterpiece = p11;
                p11.GetComponent<UIButton>().methodToInvoke = "SwitchToFinalPhase";
                p11.GetComponent<UIButton>().scriptWithMethodToInvoke = this;
                // Adds 100 coins whenever this phase runs; the 2 amulets are added only when the
                // tutorial was not started from the button.
                LevelManager.Instance.AddToCoins(100);
                if (!m_bStartedFromButton)
                {
                    LevelManager.Instance.AddToAmulets(2);
                }
                m_ElderMessageText.Text = "For completing the tutorial I'm giving you a bonus 50 gems to help you get started on your Gem Quest!";
                break;

            case TutorialPhase.PhaseFinal:
                m_TimerBar.Value = 0.02f;
                DestroyObject(m_CurrentCenterpiece);
                GameObject p12 = Instantiate(m_Centerpieces[0]) as GameObject;
                p12.transform.parent = gameObject.transform.parent;
                m_CurrentCenterpiece = p12;
                GameObject p12Item = Instantiate(m_TutorialItemPrefab) as GameObject;
                p12Item.transform.parent = gameObject.transform.parent;
                TutorialItem p12ItemClass = p12Item.GetComponent<TutorialItem>();
                p12ItemClass.m_ItemType = TutorialItemTypes.Item_lvl1;
                // Delivering this last gem leads to PhaseEnd.
                p12ItemClass.m_TutorialPhase = TutorialPhase.PhaseEnd;
                p12ItemClass.m_Points = 5;
                m_ElderMessageText.Text = "That's all I have to teach you. Give this gem to Nog to start him on his quest!";
                break;

            case TutorialPhase.PhaseEnd:
                // Hands control back: "EndTutorial" for a normal run, "ReturnToOptions" when the
                // tutorial was started from the button.
                if (!m_bStartedFromButton)
                {
                    Messenger.Broadcast("EndTutorial");
                }
                else
                {
                    Messenger.Broadcast("ReturnToOptions");
                }
                break;
		}
        // Runs after every phase, including PhaseEnd. This class listens for it too and refreshes
        // its point and multiplier labels from LevelManager.
        Messenger.Broadcast("UpdateTutorialBag");
	}

    /// <summary>
    /// Button handlers that centerpiece UIButtons call by name; each one advances to a fixed phase.
    /// </summary>
    void SwitchToMatchThreePhaseB()
    {
        OnSwitchTutorialPhase(TutorialPhase.Phase5b_MatchThree);
    }

    void SwitchToMatchThreePhaseD()
    {
        OnSwitchTutorialPhase(TutorialPhase.Phase5d_MatchThree);
    }

    void SwitchToBeforeAmuletPhase()
    {
        OnSwitchTutorialPhase(TutorialPhase.Phase6a_BeforeAmulet);
    }

    void SwitchToAmuletPhase()
    {
        OnSwitchTutorialPhase(TutorialPhase.Phase6b_Amulet);
    }

    void SwitchToFuelPhaseC()
    {
        OnSwitchTutorialPhase(TutorialPhase.Phase7c_Fuel);
    }

    void SwitchToXrayPhase()
    {
        OnSwitchTutorialPhase(TutorialPhase.Phase8a_Xray);
    }

    void SwitchToFinalPhase()
    {
        OnSwitchTutorialPhase(TutorialPhase.PhaseFinal);
    }

    /// <summary>
    /// Restores the start of a run: destroys the current row items, resets the labels to 0 points
    /// and x1, and re-enables input. It also removes any centerpiece and resets level progress in
    /// LevelManager.
    /// </summary>
    void ResetTutorial()
    {
        m_TimerBar.Value = 1.0f;
		for(int i = 0; i < m_aMatchItems.Length; i++)
		{
			DestroyObject(m_aMatchItems[i]);
		}
        m_PowerupLabel.Text = string.Empty;
        m_MultiplierLabel.Text = "x1";
        m_PointLabel.Text = "0";
        InputManager.m_Singleton.EnableInput(true);
        if(m_CurrentCenterpiece != null)
        {
            DestroyObject(m_CurrentCenterpiece);
        }
        LevelManager.Instance.ResetLevel();
    }

    /// <summary>
    /// Mirrors LevelManager's current points and multiplier into the labels; for example, a
    /// multiplier of 3 shows as x3.
    /// </summary>
    void OnUpdateTutorialBag()
    {
        m_PointLabel.Text = LevelManager.Instance.CurrentLevelPoints.ToString();
        m_MultiplierLabel.Text = "x" + LevelManager.Instance.CurrentMultiplier;
    }

    void SetStartedFromButton(bool tf)
    {
        m_bStartedFromButton = tf;
    }

    /// <summary>
    /// Adds an item of the given type to the match row as its newest entry at index 0 and shifts
    /// older entries along. The new item starts at x = -10, off to the left, and Update fades it in
    /// and slides it to its slot.
    /// </summary>
    void OnSendTutorialItemType(TutorialItemTypes type)
    {
		GameObject _m3item = Instantiate(m_MatchThreeItem) as GameObject;
        _m3item.transform.parent = m_MatchThreeParent.transform;
        _m3item.transform.localPosition = new Vector3(-10.0f, 0.0f, 0.0f);
        _m3item.transform.localEulerAngles = Vector3.zero;
        _m3item.transform.localScale = new Vector3(0.5657665f, 0.27f, 0.8307715f);
        m_aAllMatchItems.Add(_m3item);
        m_OriginalPosition = _m3item.transform.localPosition;
        // Picks the texture cell for the five gem levels; other types keep the prefab's offset.
        // CheckMatches compares these offsets.
        switch(type)
        {
            case TutorialItemTypes.Item_lvl1:
                _m3item.renderer.material.SetTextureOffset("_MainTex", new Vector2(m_ItemUVs[0], 0.8f));
                break;
            case TutorialItemTypes.Item_lvl2:
                _m3item.renderer.material.SetTextureOffset("_MainTex", new Vector2(m_ItemUVs[1], 0.8f));
                break;
            case TutorialItemTypes.Item_lvl3:
                _m3item.renderer.material.SetTextureOffset("_MainTex", new Vector2(m_ItemUVs[2], 0.8f));
                break;
            case TutorialItemTypes.Item_lvl4:
                _m3item.renderer.material.SetTextureOffset("_MainTex", new Vector2(m_ItemUVs[3], 0.8f));
                break;
            case TutorialItemTypes.Item_lvl5:
                _m3item.renderer.material.SetTextureOffset("_MainTex", new Vector2(m_ItemUVs[4], 0.8f));
                break;

        }
		// An empty row is one null slot, so the first item simply fills it.
		if(m_aMatchItems[0] == null)
		{
			m_aMatchItems.SetValue(_m3item, 0);
            m_PreviousItem0 = m_aMatchItems[0];
		}
		else
		{
            // With two filled slots the row is rebuilt as three, newest first. For example, row
            // [C, B, A] with D arriving becomes [D, C, B], and A moves to m_PreviousItem3 to be
            // faded out.
            if (m_aMatchItems.Length > 1)
            {
                if (m_aMatchItems[0] && m_aMatchItems[1])
                {
                    m_aMatchItems = new GameObject[3];
                    m_aMatchItems.SetValue(m_PreviousItem1, 2);
                    m_aMatchItems.SetValue(m_PreviousItem0, 1);
                    m_aMatchItems.SetValue(_m3item, 0);
                    m_PreviousItem0 = m_aMatchItems[0];
                    m_PreviousItem1 = m_aMatchItems[1];
                    m_fFadeOutTime = 0.0f;
                    // The item that was in slot 2 is pushed off. m_PreviousItem2 is cleared after
                    // a match, so matched items never land in the fade-out.
                    m_PreviousItem3 = m_PreviousItem2;
                    m_PreviousItem2 = m_aMatchItems[2];
                }
            }
            else
            {
                // Second item: row [A] becomes [B, A].
                if (m_aMatchItems[0])
                {
                    m_aMatchItems = new GameObject[2];
                    m_aMatchItems.SetValue(m_PreviousItem0, 1);
                    m_aMatchItems.SetValue(_m3item, 0);
                    m_PreviousItem0 = m_aMatchItems[0];
                    m_PreviousItem1 = m_aMatchItems[1];
                }
            }
		}
        // Both fades restart from zero on every arrival.
        m_fFadeInTime = 0.0f;
        m_fFadeOutTime = 0.0f;
		// A full row is checked at once; when matching is off or the three differ, nothing
		// changes.
		if(m_aMatchItems.Length == 3)
		{
			CheckMatches();
		}
    }

	/// <summary>
	/// Shifts every row item 5 units right, the spacing between slots, and zeroes y and z, then
	/// checks a full row for a match.
	/// </summary>
	void MoveOver()
	{
		for(int i = 0; i < m_aMatchItems.Length; i++)
		{
			m_OriginalPosition = m_aMatchItems[i].transform.localPosition;
            m_aMatchItems[i].transform.localPosition = new Vector3(m_OriginalPosition.x + 5.0f, 0.0f, 0.0f);
		}
		if(m_aMatchItems.Length == 3)
		{
			CheckMatches();
		}
	}

	/// <summary>
	/// A full row matches when slots 0 and 1 both have the same texture offset as slot 2. The
	/// reward is 15 times the current multiplier, for example 45 points at x3, and the same amount
	/// is broadcast as a floating number.
	/// </summary>
	void CheckMatches()
	{
        if (m_bCheckMatches)
        {
            if (m_aMatchItems[0].renderer.material.GetTextureOffset("_MainTex") == m_aMatchItems[2].renderer.material.GetTextureOffset("_MainTex")
                            && m_aMatchItems[1].renderer.material.GetTextureOffset("_MainTex") == m_aMatchItems[2].renderer.material.GetTextureOffset("_MainTex"))
            {
                // Copied out because m_aMatchItems is replaced below while Update still needs the
                // trio for the slide.
                for (int i = 0; i < m_aSlideItems.Length; i++)
                {
                    m_aSlideItems[i] = m_aMatchItems[i];
                }
                LevelManager.Instance.IncreaseLevelPoints(15 * LevelManager.Instance.CurrentMultiplier);
                Messenger<int, string>.Broadcast("SetMatchFloatingNumber", 15 * LevelManager.Instance.CurrentMultiplier, string.Empty);
                AudioManager.Instance.PlayOneShot("Match3", 0.0f);
                m_bMatchSlide = true;
                // The row restarts empty, and m_PreviousItem2 is cleared so the next full row does
                // not push a matched item into the fade-out.
                m_aMatchItems = new GameObject[1];
                m_PreviousItem2 = null;
                Messenger.Broadcast("UpdateTutorialBag");
            }
        }
	}

	/// <summary>
	/// Handles the "ResetLevel" message by destroying the row's items and leaving one empty slot.
	/// </summary>
	void OnResetLevel()
	{
		foreach(GameObject item in m_aMatchItems)
		{
			Destroy(item);
		}
		m_aMatchItems = new GameObject[1];
	}
    
    /// <summary>
    /// Each frame runs the fuel fill, the elder excitement, then either the match slide or the row
    /// arrangement, and finally the fade of the pushed-off item.
    /// </summary>
    void Update()
    {
        if(m_bIncreaseFuelGauge)
        {
            // Dividing by 1.5 makes the fill last 1.5 seconds; Lerp clamps its factor, so the bar
            // ends at exactly 0.40.
            m_fFuelLerp += Time.deltaTime / 1.50f;
            m_TimerBar.Value = Mathf.Lerp(0.30f, 0.40f, m_fFuelLerp);
            if(m_fFuelLerp >= 1.0f)
            {
                m_bIncreaseFuelGauge = false;
            }
        }
        if(m_bExciteElder)
        {
            // The scale changes by m_fRate per second, bouncing between m_fMinScale and
            // m_fMinScale plus m_fMaxScale.
            m_vExciteScale.x = Mathf.PingPong((Time.time * m_fRate), m_fMaxScale) + m_fMinScale;
            m_vExciteScale.y = Mathf.PingPong((Time.time * m_fRate), m_fMaxScale) + m_fMinScale;
            m_vExciteScale.z = Mathf.PingPong((Time.time * m_fRate), m_fMaxScale) + m_fMinScale;
            m_SpikeyBubble.transform.localScale = m_vExciteScale;
            m_SpikeyBubble.transform.Rotate(Vector3.up, 0.5f);
            // Past the end time the effect keeps running until the pulse brings the bubble under
            // 0.042, close to its 0.038 minimum, so it stops small rather than mid-pulse.
            if ((Time.time * m_fRate) >= m_fEndExcite)
            {
                if (m_SpikeyBubble.transform.localScale.x < 0.042f)
                {
                    m_bExciteElder = false;
                }
            }
            // Rocks the face about its forward axis. localEulerAngles.z reads 0 to 360, so tilts
            // the other way show near 360. Turning positive flips once z is above 10 and below
            // 345; turning negative flips once z is below 350 and above 15. With 3-degree steps
            // the face swings between about 349 and 13 degrees.
            m_ElderFace.transform.Rotate(Vector3.forward, m_fRotateElderAngle);
            if(m_bRotateElderRight)
            {
                if(m_ElderFace.transform.localEulerAngles.z > 10.0f)
                {
                    if(m_ElderFace.transform.localEulerAngles.z < 345.0f)
                    {
                        m_bRotateElderRight = false;
                        m_fRotateElderAngle = -3.0f;
                    }
                }
            }
            else
            {
                if(m_ElderFace.transform.localEulerAngles.z < 350.0f)
                {
                    if(m_ElderFace.transform.localEulerAngles.z > 15.0f)
                    {
                        m_bRotateElderRight = true;
                        m_fRotateElderAngle = 3.0f;
                    }
                }
            }
       }
        // Matched trio: slot 0 moves fastest and slot 2 slowest, all fading out over
        // m_fMatchLerpTime, until the item from slot 2 passes x = 9.
        if(m_bMatchSlide)
        {
            if (m_aSlideItems[2].transform.localPosition.x <= 9.0f)
            {
                m_aSlideItems[0].transform.Translate(Vector3.right * Time.deltaTime);
                m_aSlideItems[1].transform.Translate(Vector3.right * (Time.deltaTime / 1.5f));
                m_aSlideItems[2].transform.Translate(Vector3.right * (Time.deltaTime / 2.0f));
                m_fMatchFadeOut += Time.deltaTime / m_fMatchLerpTime;
                foreach (GameObject item in m_aSlideItems)
                {
                    item.renderer.material.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 0.0f), m_fMatchFadeOut);
                }
            }
            else
            {
                // Once past that point, the trio is destroyed and a sparkle plays at x = 7 under
                // this object.
                foreach (GameObject item in m_aSlideItems)
                {
                    Destroy(item);
                }
                m_fMatchFadeOut = 0.0f;
                GameObject _sparkle = Instantiate(m_Sparkle) as GameObject;
                _sparkle.transform.parent = this.transform;
                _sparkle.transform.localPosition = new Vector3(7.0f, 0.0f, 0.0f);
                _sparkle.GetComponent<ParticleSystem>().Play();
                m_bMatchSlide = false;
            }
        }
        else
        {
            // Row arrangement: while slot 0 is left of x = -5, the newest item fades in and the
            // whole row drifts right. Once it arrives, the slots snap to x = -5, 0 and 5.
            if (m_aMatchItems[0] != null)
            {
                if (m_aMatchItems[0].transform.localPosition.x < -5.0f)
                {
                    m_fFadeInTime += Time.deltaTime / m_fLerpTime;
                    m_aMatchItems[0].renderer.material.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), m_fFadeInTime);
                    for (int i = 0; i < m_aMatchItems.Length; i++)
                    {
                        m_aMatchItems[i].transform.Translate(Vector3.right * (Time.deltaTime / 2.0f));

                    }
                }
                else
                {
                    m_aMatchItems[0].transform.localPosition = new Vector3(-5.0f, 0.0f, 0.0f);
                    if (m_aMatchItems.Length > 1)
                    {
                        if(m_aMatchItems.Length > 2)
                        {
                            m_aMatchItems[2].transform.localPosition = new Vector3(5.0f, 0.0f, 0.0f);
                            m_aMatchItems[1].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                        }
                        else
                        {
                            m_aMatchItems[1].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                        }
                    }
                }
            }
        }
        // The pushed-off item slides right and fades over m_fLerpTime. Color.Lerp clamps, so alpha
        // reaches exactly 0 when m_fFadeOutTime hits 1; after Destroy, Unity compares the object
        // equal to null, which ends this block.
        if (m_PreviousItem3 != null)
        {
            m_PreviousItem3.transform.Translate(Vector3.right * (Time.deltaTime / 2.0f));
            m_fFadeOutTime += Time.deltaTime / m_fLerpTime;
            m_PreviousItem3.renderer.material.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 0.0f), m_fFadeOutTime);
            if (m_PreviousItem3.renderer.material.color.a == 0.0f)
            {
                Destroy(m_PreviousItem3);
            }
        }
    }
    #endregion

    #region SupportFunctions
    /// <summary>
    /// Registers the message handlers; OnDisable removes each one with the same delegate.
    /// </summary>
    void OnEnable()
    {
        Messenger<TutorialItemTypes>.AddListener("SendTutorialItemType", OnSendTutorialItemType);
        Messenger<TutorialPhase>.AddListener("SwitchTutorialPhase", OnSwitchTutorialPhase);
        Messenger<bool>.AddListener("TutorialStartedFromButton", SetStartedFromButton);
        Messenger.AddListener("ResetLevel", OnResetLevel);
        Messenger.AddListener("UpdateTutorialBag", OnUpdateTutorialBag);
    }

    void OnDisable()
    {
        Messenger<TutorialItemTypes>.RemoveListener("SendTutorialItemType", OnSendTutorialItemType);
        Messenger<TutorialPhase>.RemoveListener("SwitchTutorialPhase", OnSwitchTutorialPhase);
        Messenger<bool>.RemoveListener("TutorialStartedFromButton", SetStartedFromButton);
        Messenger.RemoveListener("ResetLevel", OnResetLevel);
        Messenger.RemoveListener("UpdateTutorialBag", OnUpdateTutorialBag);
    }
    #endregion
}
