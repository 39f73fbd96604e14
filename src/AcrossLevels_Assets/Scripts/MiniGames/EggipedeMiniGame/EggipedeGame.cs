/*
 * Runs the egg-chain mini-game: on start it spawns a chain of eggs behind the cube mover. For 12.5
 * seconds it scores each egg reported by EggipedeItemInBag whose screen point lies over the NogBag
 * ItemBag. When time is up it banks the base points plus the score, breaks the items, asks for
 * outro clip 7, and 0.72 seconds later destroys the remaining eggs and itself.
 */
using UnityEngine;
using System.Collections;

public class EggipedeGame : GalmeraBehaviour
{
    public GameObject m_Item;
    public GameObject m_CubeMover;
    public int m_NumberOfItems = 6;
    public float m_SolvedPoints = 10.0f;

    private ItemBag m_ItemBag;
    private float m_fMiniGamePoints;
    private float m_fGameTime = 12.5f;
    private float m_fTimeKeeper;
    private bool m_bStartTimer;
    private ArrayList m_aItems = new ArrayList();

    /// <summary>
    /// Handles EggipedeItemInBag; an egg that is not over the bag is ignored and stays in play.
    /// </summary>
    void OnEggipedeItemInBag(GameObject item)
    {
        Ray ray = CameraHUD.m_Singleton.HUDWorldPointToRay(item.transform.position);
        if (m_ItemBag.IsOverObject(ray))
        {
            EggipedeItem itemScript = item.GetComponent<EggipedeItem>();
            m_fMiniGamePoints += itemScript.Points;
            Messenger<int, string>.Broadcast("SetFloatingNumber", Mathf.RoundToInt(itemScript.Points), itemScript.ItemName);
            // Removed from the list so DestroyRemainingItems only sees eggs still in play.
            m_aItems.Remove(item);
            DestroyObject(item);
        }
    }

    void SpawnItems()
    {
        GameObject target = m_CubeMover;
        // Each egg follows the one spawned before it, and the first follows the cube mover: with 6
        // eggs, egg 2 follows egg 1, and egg 1's m_Follower is egg 2's Follow, while the last egg
        // has no follower.
        for (int i = 0; i < m_NumberOfItems; i++)
        {
            GameObject newItem = Instantiate(m_Item, m_CubeMover.transform.position, m_Item.transform.rotation) as GameObject;
            newItem.GetComponent<Follow>().m_Target = target;
            if (target != m_CubeMover)
                target.GetComponent<EggipedeItem>().m_Follower = newItem.GetComponent<Follow>();
            m_aItems.Add(newItem);
            target = newItem;
        }
    }

    void Outro()
    {
        // The base reward grows by the points scored, so 10 base and 15 scored gives the level 25.
        m_SolvedPoints += m_fMiniGamePoints;
        LevelManager.Instance.AddToLevelPointsOnly(m_SolvedPoints);
        Messenger.Broadcast("BreakItems", MessengerMode.DONT_REQUIRE_LISTENER);
        Invoke("DestroyRemainingItems", .72f);
        Messenger<int>.Broadcast("StartOutro", 7);
    }

    void DestroyRemainingItems()
    {
        foreach (GameObject item in m_aItems)
        {
            Destroy(item);
        }
        Destroy(gameObject);
    }

    void Update()
    {
        if (m_bStartTimer)
        {
            m_fTimeKeeper += Time.deltaTime;
            if (m_fTimeKeeper >= m_fGameTime)
            {
                Outro();
                m_bStartTimer = false;
            }
        }
    }

    public override void GalmeraStart()
    {
        base.GalmeraStart();
        InputManager.m_Singleton.EnableInput(true);
        m_bStartTimer = true;
        m_ItemBag = GameObject.Find("NogBag").GetComponent<ItemBag>();
        SpawnItems();
    }

    void OnEnable()
    {
        Messenger<GameObject>.AddListener("EggipedeItemInBag", OnEggipedeItemInBag);
    }

    void OnDisable()
    {
        Messenger<GameObject>.RemoveListener("EggipedeItemInBag", OnEggipedeItemInBag);
    }
}
