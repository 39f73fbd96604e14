using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tutorial item: dragged to Nog's bag (tapped once teleporting) it scores its points, shows gems in the
/// match-three strip, and the last item of its phase switches the tutorial to m_TutorialPhase.
/// Dropped anywhere else it goes back to where it was.
/// </summary>
public class TutorialItem : TouchHandler
{
    public TutorialItemTypes m_ItemType;
    public TutorialPhase m_TutorialPhase;   // the phase to switch to once every item of this phase is in the bag
    public float m_Points;
    public string m_SelectSound = "Gulp";
    public bool m_bTeleport = false;

    private static List<TutorialItem> m_Items = new List<TutorialItem>();   // the items not yet in the bag

    private int m_iFingerId = -1;
    private Vector3 m_OriginalScale = Vector3.one;
    private Vector3 m_vStartPosition;

    public void SetTeleport(bool teleport)
    {
        m_bTeleport = teleport;
    }

    public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
    {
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
                    MoveToTouchPosition(position);
                    Ray ray = CameraHUD.m_Singleton.HUDWorldPointToRay(transform.position);
                    if (GameObject.Find("NogBag").GetComponent<ItemBag>().IsOverObject(ray))
                        ItemInBag();
                    else
                        ReturnItem();
                }
                else if (phase == TouchPhase.Canceled)
                {
                    ReturnItem();
                }
                return true;
            }
        }
        else if (phase == TouchPhase.Began && collider.enabled && CheckOverHandler(position))
        {
            if (m_bTeleport)
            {
                AudioManager.Instance.PlayOneShot("portalSound", 0.3f);
                ItemInBag();
            }
            else
            {
                m_iFingerId = iFingerId;
                m_vStartPosition = transform.position;
                SetDragging(true);
                AudioManager.Instance.PlayOneShot(m_SelectSound, 0f);
            }
            return true;
        }
        return false;
    }

    void ReturnItem()
    {
        m_iFingerId = -1;
        SetDragging(false);
        transform.position = m_vStartPosition;
    }

    void ItemInBag()
    {
        m_iFingerId = -1;
        m_Items.Remove(this);
        Destroy(gameObject);

        LevelManager.Instance.IncreaseLevelPoints(m_Points);
        if (m_ItemType <= TutorialItemTypes.Item_lvl5)
            Messenger<TutorialItemTypes>.Broadcast("SendTutorialItemType", m_ItemType);

        foreach (TutorialItem item in m_Items)
        {
            if (item.m_TutorialPhase == m_TutorialPhase)
                return;
        }
        Messenger<TutorialPhase>.Broadcast("SwitchTutorialPhase", m_TutorialPhase);
    }

    void SetDragging(bool enabled)
    {
        Vector3 newScale = m_OriginalScale;
        if (enabled)
            newScale *= 1.5f;
        transform.localScale = newScale;
    }

    void EnableXrayItem()
    {
        collider.enabled = true;
    }

    public override void GalmeraStart()
    {
        base.GalmeraStart();
        m_OriginalScale = transform.localScale;
    }

    void OnEnable()
    {
        m_Items.Add(this);
        Messenger.AddListener("EnableTutorialXrayItem", EnableXrayItem);
    }

    void OnDisable()
    {
        m_Items.Remove(this);
        Messenger.RemoveListener("EnableTutorialXrayItem", EnableXrayItem);
    }
}
