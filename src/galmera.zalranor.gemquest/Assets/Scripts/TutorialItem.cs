/*
 * A tutorial item driven by the touch system. A touch that begins over it either sends it straight
 * to the bag (teleport mode or a mini-game item) or starts a drag tied to that finger; releasing
 * over the NogBag object, tested with a ray from the HUD camera, counts it in. A static list of
 * live items, filled in OnEnable and emptied on disable or bagging, decides when a phase is
 * finished: the last item of a phase to reach the bag broadcasts the switch to it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tutorial item: dragged to Nog's bag (tapped once teleporting) it scores its points, shows gems in the
/// match-three strip, and the last item of its phase switches the tutorial to m_TutorialPhase.
/// </summary>
public class TutorialItem : TouchHandler
{
    public TutorialItemTypes m_ItemType;
    public TutorialPhase m_TutorialPhase;   // the phase to switch to once every item of this phase is in the bag
    public float m_Points;
    public string m_SelectSound = "Gulp";
    public bool m_bTeleport = false;

    private static List<TutorialItem> m_Items = new List<TutorialItem>();   // the items not yet in the bag

    /// <summary>
    /// -1 means no finger holds the item; only the finger that began the drag can move or drop it.
    /// </summary>
    private int m_iFingerId = -1;
    private Vector3 m_OriginalScale = Vector3.one;

    public void SetTeleport(bool teleport)
    {
        m_bTeleport = teleport;
    }

    public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
    {
        // While the item is held, touches from other fingers return false so other handlers can
        // take them, and the owning finger's touches are consumed in every phase, Stationary
        // included.
        if (m_iFingerId > -1)
        {
            if (iFingerId == m_iFingerId)
            {
                if (phase == TouchPhase.Moved)
                {
                    MoveToTouchPosition(position);
                }
                else if (phase == TouchPhase.Ended)
                {
                    m_iFingerId = -1;
                    // The item moves to the lift point before the test, so the bag check uses
                    // where the finger left the screen.
                    MoveToTouchPosition(position);
                    SetDragging(false);
                    Ray ray = CameraHUD.m_Singleton.HUDWorldPointToRay(transform.position);
                    // The bag is looked up by name on every release, so an active object named
                    // "NogBag" carrying an ItemBag must exist.
                    if (GameObject.Find("NogBag").GetComponent<ItemBag>().IsOverObject(ray))
                        ItemInBag();
                }
                else if (phase == TouchPhase.Canceled)
                {
                    m_iFingerId = -1;
                    // A cancelled drag leaves the item where it was last moved and only restores
                    // its scale.
                    SetDragging(false);
                }
                return true;
            }
        }
        else if (phase == TouchPhase.Began && CheckOverHandler(position))
        {
            if (m_bTeleport || m_ItemType == TutorialItemTypes.MiniGame)
            {
                AudioManager.Instance.PlayOneShot("portalSound", 0.3f);
                ItemInBag();
            }
            else
            {
                m_iFingerId = iFingerId;
                SetDragging(true);
                AudioManager.Instance.PlayOneShot(m_SelectSound, 0f);
            }
            return true;
        }
        return false;
    }

    void ItemInBag()
    {
        m_iFingerId = -1;
        // The item leaves the list before the phase check below so that it does not hold back its
        // own phase.
        m_Items.Remove(this);
        Destroy(gameObject);

        LevelManager.Instance.IncreaseLevelPoints(m_Points);
        Messenger.Broadcast("UpdateTutorialBag");
        // Only types ordered up to Item_lvl5 are sent to the match strip.
        if (m_ItemType <= TutorialItemTypes.Item_lvl5)
            Messenger<TutorialItemTypes>.Broadcast("SendTutorialItemType", m_ItemType);

        // With three items in phase B, the first two return here because items of B remain; the
        // third finds none and broadcasts B. Disabled items are not in the list, so they never
        // hold a phase back.
        foreach (TutorialItem item in m_Items)
        {
            if (item.m_TutorialPhase == m_TutorialPhase)
                return;
        }
        Messenger<TutorialPhase>.Broadcast("SwitchTutorialPhase", m_TutorialPhase);
    }

    void SetDragging(bool enabled)
    {
        // Scaling from the recorded scale keeps repeated drags from compounding: a scale of 1
        // becomes 1.5 while dragged and goes back to 1.
        Vector3 newScale = m_OriginalScale;
        if (enabled)
            newScale *= 1.5f;
        transform.localScale = newScale;
    }

    void EnableXrayItem()
    {
        // Every enabled tutorial item receives this broadcast, so all of them get their colliders
        // at once.
        collider.enabled = true;
    }

    public override void GalmeraStart()
    {
        base.GalmeraStart();
        // Until this runs the stored scale is Vector3.one, so a drag ending before Start would
        // leave the item at unit scale.
        m_OriginalScale = transform.localScale;
    }

    void OnEnable()
    {
        // The list is static and shared by every tutorial item, and it drives the phase check in
        // ItemInBag.
        m_Items.Add(this);
        Messenger.AddListener("EnableTutorialXrayItem", EnableXrayItem);
    }

    void OnDisable()
    {
        m_Items.Remove(this);
        Messenger.RemoveListener("EnableTutorialXrayItem", EnableXrayItem);
    }
}
