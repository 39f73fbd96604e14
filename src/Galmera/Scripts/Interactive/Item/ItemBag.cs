/*
 * Scores whatever is dropped into the bag and hands mini-games on, driven entirely by Messenger
 * messages that are registered in OnEnable and removed in OnDisable, so it reacts only while
 * enabled. An ItemInBag message is routed by item type to LevelManager (points, counts, timer
 * fuel, amulets), to other listeners (powerups) or to a mini-game intro; it then re-runs the quest
 * check for every stored slot and refreshes both labels. The match-streak fields and the chosen
 * mini-game index persist between messages, so a streak spans consecutive drops, and StartMiniGame
 * passes on whichever index the last mini-game drop or outro stored.
 */
using UnityEngine;

/// <summary>
/// Nog's bag ("NogBag"): items dropped over its collider go in; Yolk starts a mini-game. Its labels show the
/// level's points and multiplier.
/// </summary>
public class ItemBag : MonoBehaviour
{
    public GameObject m_FloatingText;
    public GameObject m_MiniGameIntro;
    public GameObject[] m_MiniGames;
    public SpriteText m_PointLabel;
    public SpriteText m_MultiplierLabel;

    int m_iQuestLevel;
    int[] m_iQuestNumber = new int[3];
    int m_iMatchType;
    int m_iMatchCount;
    int m_iMiniGameAnim;

    /// <summary>
    /// Collider.Raycast tests only this bag's own collider, up to 1000 units, ignoring anything in
    /// front; tutorial items call it with a ray through their position to decide whether a drag
    /// ended over the bag.
    /// </summary>
    public bool IsOverObject(Ray ray)
    {
        RaycastHit hit;
        return collider.Raycast(ray, out hit, 1000.0f);
    }

    void OnItemInBag(GameObject itemObject)
    {
        Item item = itemObject.GetComponent<Item>();
        // The enum's integer value is both the match key and the index into LevelManager's
        // per-type tallies; the <= test treats every type ordered up to Item_lvl5 as a gem.
        int gem = (int)item.m_ItemType;
        if (item.m_ItemType <= ItemTypes.Item_lvl5)
        {
            // This message also reaches this object's own SetFloatingNumber, so the rounded value
            // returned by IncreaseLevelPoints appears as "+N" over the bag; the item name is not
            // used there.
            Messenger<int, string>.Broadcast("SetFloatingNumber", Mathf.RoundToInt(LevelManager.Instance.IncreaseLevelPoints(item.Points)), item.ItemName);
            LevelManager.Instance.IncreaseLevelItems(1);
            LevelManager.Instance.AddToLevelItems(gem, 1);
            if (item.IsHidden)
                LevelManager.Instance.SetHiddenItems(1);

            // Trace: gems of type 2, 2, 2 give counts 1, 2, 3, and the third scores a match and
            // resets to 0; 2 then 3 restarts at 1. Non-gem drops never reach this code, so gem,
            // timer, gem still extends a streak.
            m_iMatchCount = (gem == m_iMatchType ? m_iMatchCount + 1 : 1);
            m_iMatchType = gem;
            if (m_iMatchCount == 3)
            {
                m_iMatchCount = 0;
                LevelManager.Instance.SetMatches(1);
                LevelManager.Instance.AddToLevelItemMatches(gem, 1);
                // The match bonus is a fixed 15 points and goes to the same floating-number
                // handler as a normal drop.
                Messenger<int, string>.Broadcast("SetMatchFloatingNumber", Mathf.RoundToInt(LevelManager.Instance.IncreaseLevelPoints(15)), string.Empty);
            }
        }
        else if (item.m_ItemType == ItemTypes.Item_time)
        {
            // The fuel comes from powerup slot 3's value table at its current level (level 2 reads
            // m_Value[2]), and it is added to both the running timer and the level's total time.
            float fuel = LevelManager.Instance.m_PowerupInfo[3].m_Value[LevelManager.Instance.m_PowerupInfo[3].m_Level];
            LevelManager.Instance.IncreaseTimer(fuel);
            LevelManager.Instance.SetTotalLevelTime(fuel);
        }
        else if (item.m_ItemType == ItemTypes.Item_Amulet)
            LevelManager.Instance.AddToAmulets(1);
        else if (item.m_ItemType == ItemTypes.Powerup_Xray || item.m_ItemType == ItemTypes.Powerup_Teleport)
            Messenger<ItemTypes>.Broadcast("PowerupInBag", item.m_ItemType);
        else if (item.m_ItemType == ItemTypes.MiniGame)
        {
            LevelManager.Instance.SetMiniGameStarted(true);
            // Random.Range with ints excludes the upper bound, so the pick runs from 0 to Length -
            // 1; it is kept here until StartMiniGame passes it on.
            m_iMiniGameAnim = Random.Range(0, m_MiniGames.Length);
            Instantiate(m_MiniGameIntro);
        }

        // This runs after every drop, not only after gems, using the single stored quest level and
        // each slot's quest number; a slot that was never set holds 0.
        for (int i = 0; i < m_iQuestNumber.Length; i++)
            Messenger<int, int, int>.Broadcast("CheckMiniQuests", m_iQuestLevel, m_iQuestNumber[i], i);
        OnUpdateBag();
    }

    void OnUpdateBag()
    {
        m_PointLabel.Text = LevelManager.Instance.CurrentLevelPoints.ToString();
        OnNewMultiplier(LevelManager.Instance.CurrentMultiplier);
    }

    void OnNewMultiplier(float multiplier)
    {
        // Float concatenation gives "x1.5" for 1.5 and "x2" for 2.
        m_MultiplierLabel.Text = "x" + multiplier;
    }

    /// <summary>
    /// The slot must be 0 to 2 to fit the array; the level is shared by all slots, so the last call
    /// wins.
    /// </summary>
    void SetMiniQuestNumbers(int level, int quest, int slot)
    {
        m_iQuestLevel = level;
        m_iQuestNumber[slot] = quest;
    }

    void SetFloatingNumber(int points, string itemName)
    {
        GameObject floatingText = Instantiate(m_FloatingText, transform.position, Quaternion.identity) as GameObject;
        floatingText.GetComponent<FloatingText>().SetFloatingText("+" + points);
    }

    void OnStartMiniGame()
    {
        Messenger<int>.Broadcast("MiniGameStart", m_iMiniGameAnim);
    }

    /// <summary>
    /// The game index carried by the message, not the stored one, selects which prefab is spawned.
    /// </summary>
    void OnIntroOver(int game)
    {
        Instantiate(m_MiniGames[game]);
    }

    /// <summary>
    /// The outro reuses the intro prefab; storing the index first means the next StartMiniGame
    /// relays this one.
    /// </summary>
    void OnStartOutro(int anim)
    {
        m_iMiniGameAnim = anim;
        Instantiate(m_MiniGameIntro);
    }

    void OnEndMiniGame()
    {
        LevelManager.Instance.SetMiniGameStarted(false);
        LevelManager.Instance.ResumeLevel();
        // false here means the pause button is shown again.
        Messenger<bool>.Broadcast("HidePauseButton", false);
    }

    void OnCountDownMiniGamePoints(int points)
    {
        LevelManager.Instance.CurrentLevelMiniGamePoints += points;
    }

    void OnEnable()
    {
        Messenger<GameObject>.AddListener("ItemInBag", OnItemInBag);
        Messenger<int, int, int>.AddListener("SetMiniQuestNumbers", SetMiniQuestNumbers);
        Messenger<int, string>.AddListener("SetFloatingNumber", SetFloatingNumber);
        Messenger<int, string>.AddListener("SetMatchFloatingNumber", SetFloatingNumber);
        Messenger.AddListener("StartMiniGame", OnStartMiniGame);
        Messenger<int>.AddListener("IntroOver", OnIntroOver);
        Messenger<int>.AddListener("StartOutro", OnStartOutro);
        Messenger.AddListener("EndMiniGame", OnEndMiniGame);
        Messenger<int>.AddListener("CountDownMiniGamePoints", OnCountDownMiniGamePoints);
        Messenger.AddListener("UpdateBag", OnUpdateBag);
        Messenger.AddListener("ResetLevel", OnUpdateBag);
        Messenger<float>.AddListener("NewMultiplier", OnNewMultiplier);
    }

    void OnDisable()
    {
        Messenger<GameObject>.RemoveListener("ItemInBag", OnItemInBag);
        Messenger<int, int, int>.RemoveListener("SetMiniQuestNumbers", SetMiniQuestNumbers);
        Messenger<int, string>.RemoveListener("SetFloatingNumber", SetFloatingNumber);
        Messenger<int, string>.RemoveListener("SetMatchFloatingNumber", SetFloatingNumber);
        Messenger.RemoveListener("StartMiniGame", OnStartMiniGame);
        Messenger<int>.RemoveListener("IntroOver", OnIntroOver);
        Messenger<int>.RemoveListener("StartOutro", OnStartOutro);
        Messenger.RemoveListener("EndMiniGame", OnEndMiniGame);
        Messenger<int>.RemoveListener("CountDownMiniGamePoints", OnCountDownMiniGamePoints);
        Messenger.RemoveListener("UpdateBag", OnUpdateBag);
        Messenger.RemoveListener("ResetLevel", OnUpdateBag);
        Messenger<float>.RemoveListener("NewMultiplier", OnNewMultiplier);
    }
}
