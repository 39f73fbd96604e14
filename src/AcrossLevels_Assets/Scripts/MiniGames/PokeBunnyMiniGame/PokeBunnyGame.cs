/*
 * Runs a timed mini game in which tapping a bunny launches collectible items along spline paths,
 * and dropping them on the bag scores points. GalmeraStart starts a 12.5 second clock and places
 * the bunny. Each new tap calls SpawnItems, which creates one to three items depending on the
 * powerup level and keeps each item in m_aItems and each path in m_aPaths. Items report every drop
 * through the PokeBunnyItemInBag message, and those that land on the bag are scored and destroyed.
 * When the clock runs out or MiniGameStop arrives, Outro banks the points, breaks the remaining
 * items and tears the game down 0.72 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PokeBunnyGame : TouchHandler
{
    public ItemBag m_ItemBag;
    public GameObject m_Bunny;
    public GameObject m_Item;
    public GameObject[] m_MainSpline;
    public string m_SelectSound;
    public float m_SolvedPoints = 10.0f;
    public Vector3 m_vFaceRight;
   
    /// <summary>
    /// Side the bunny is on, "r" or "l"; TurnAround, SwitchSide and SpawnItems all branch on it,
    /// and any other value makes them do nothing.
    /// </summary>
    private string m_sSideOfScreen = "r";
    private float m_fMiniGamePoints;
    /// <summary>
    /// Game length in seconds: Update ends the game once m_fTimeKeeper reaches it and divides by it
    /// to pace the label fade.
    /// </summary>
    private float m_fPwrupLblLerpTime = 12.5f;
    private float m_fTimer;
    private float m_fTimeKeeper;
    private int m_iFingerId = -1;
    private bool m_bStartTimer;
    /// <summary>
    /// Root objects of spawned items still in play. An item is removed when it is dropped on the
    /// bag, and the rest are broken and destroyed when the game ends.
    /// </summary>
    private ArrayList m_aItems = new ArrayList();
    private ArrayList m_aPaths = new ArrayList();
    private SpriteText m_PowerupLabel;
    

    /// <summary>
    /// Both branches add the item's points and then show the running total, not the item's value:
    /// dropping a 5 and then a 25 shows 5, then 30. Only the sound differs for the 100-point type.
    /// </summary>
    void OnPokeBunnyItemInBag(GameObject item)
    {
        PokeBunnyItem itemScript = item.GetComponent<PokeBunnyItem>();
        if (item != null)
        {
            switch (itemScript.m_ItemType)
            {
                case PokeBunnyItemTypes.Item_100pt:
                    {
                        AudioManager.Instance.PlayOneShot("GoldPresent", 0);
                        float fTotalPoints = IncreaseMiniGamePoints(itemScript.m_Points);
                        Messenger<int, string>.Broadcast("SetFloatingNumber", Mathf.RoundToInt(fTotalPoints), itemScript.ItemName);
                        Messenger.Broadcast("AnimateBag");
                        break;
                    }
                default:
                    {
                        AudioManager.Instance.PlayOneShot("GiftFindBling", 0);
                        float fTotalPoints = IncreaseMiniGamePoints(itemScript.m_Points);
                        Messenger<int, string>.Broadcast("SetFloatingNumber", Mathf.RoundToInt(fTotalPoints), itemScript.ItemName);
                        Messenger.Broadcast("AnimateBag");
                        break;
                    }
            }
        }
    }

    void OnPokeBunnyItemEnded(GameObject item)
    {
        // The PokeBunnyItem sits on a child of the spawned root. The bag is therefore tested with
        // a ray from the child's HUD position, and its parent is what gets removed from m_aItems
        // and destroyed.
        Ray ray = CameraHUD.m_Singleton.HUDWorldPointToRay(item.transform.position);
        if (m_ItemBag.IsOverObject(ray))
        {
            OnPokeBunnyItemInBag(item);
            m_aItems.Remove(item.transform.parent.gameObject);
            DestroyObject(item.transform.parent.gameObject);
        }
        else
        {
            // Items dropped anywhere else stay in play, and ItemReleased is broadcast instead.
            Messenger.Broadcast("ItemReleased");
        }
    }

    public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
    {
        // While a finger is held, its touches are consumed without spawning anything. A new Began
        // over the bunny spawns another batch only after that finger is released.
        if (m_iFingerId > -1)
        {
            if (iFingerId == m_iFingerId)
            {
                if (phase == TouchPhase.Ended)
                {
                    m_iFingerId = -1;
                }
                else if (phase == TouchPhase.Canceled)
                {
                    m_iFingerId = -1;
                }
                return true;
            }
        }
        else
        {
            if (phase == TouchPhase.Began)
            {
                m_MiniGameItem = true;
                if (CheckOverHandler(position))
                {
                    m_iFingerId = iFingerId;
                    SpawnItems();
                    return true;
                }
            }
        }

        return false;
    }

    public void TurnAround()
    {
        // Does nothing unless the clock is running. The bunny's parent is placed at a random
        // height between -0.68 and 0.29 and its animation replays. For "r" it sits at depth 0 with
        // no rotation; for "l" it sits at depth 1.6, turned to m_vFaceRight.
        if (m_bStartTimer)
        {
            if (m_sSideOfScreen == "r")
            {
                transform.parent.transform.localEulerAngles = Vector3.zero;
                transform.parent.transform.position = new Vector3(0f, Random.Range(-0.68f, .29f), 0f);
                animation.Play();
            }
            else if (m_sSideOfScreen == "l")
            {
                transform.parent.transform.localEulerAngles = m_vFaceRight;
                transform.parent.transform.position = new Vector3(0f, Random.Range(-0.68f, .29f), 1.6f);
                animation.Play();
            }
        }
    }

    public void SwitchSide()
    {
        // Flips the side and queues TurnAround through Invoke; Update cancels any such pending
        // call when the clock runs out.
        if (m_sSideOfScreen == "r")
        {
            m_sSideOfScreen = "l";
            Invoke("TurnAround", 0f);
        }
        else if (m_sSideOfScreen == "l")
        {
            m_sSideOfScreen = "r";
            Invoke("TurnAround", 0f);
        }
    }

    public void SpawnItems()
    {
        // The first powerup's level sets the batch size: level 0 spawns one item, 1 spawns two and
        // 2 spawns three, and any other level spawns none. Right-side items take splines from
        // index 0 upward and left-side items from index 3, so level 2 on the left uses entries 3,
        // 4 and 5 of m_MainSpline.
        int powerupLevel = LevelManager.Instance.m_PowerupInfo[0].m_Level;
        switch (powerupLevel)
        {
            case 0:
                {
                    GameObject newItem = Instantiate(m_Item) as GameObject;
                    m_aItems.Add(newItem);

                    if (m_sSideOfScreen == "r")
                    {
                        GameObject newSpline = Instantiate(m_MainSpline[0]) as GameObject;
                        // Each path is a fresh copy placed at the bunny and parented with it, so
                        // the item's path starts from the bunny's current spot.
                        newSpline.transform.position = transform.position;
                        newSpline.transform.parent = transform.parent;
                        newItem.GetComponent<SplineController>().SplineRoot = newSpline;
                        m_aPaths.Add(newSpline);
                      }
                    else if (m_sSideOfScreen == "l")
                    {
                        GameObject newSpline = Instantiate(m_MainSpline[3]) as GameObject;
                        newSpline.transform.position = transform.position;
                        newSpline.transform.parent = transform.parent;
                        newItem.GetComponent<SplineController>().SplineRoot = newSpline;
                        m_aPaths.Add(newSpline);
                    }
                    // The item starts along its path at once and runs it a single time over half a
                    // second.
                    newItem.GetComponent<SplineController>().AutoClose = false;
                    newItem.GetComponent<SplineController>().AutoStart = true;
                    newItem.GetComponent<SplineController>().Duration = .5f;
                    newItem.GetComponent<SplineController>().HideOnExecute = true;
                    newItem.GetComponent<SplineController>().OrientationMode = eOrientationMode.NODE;
                    newItem.GetComponent<SplineController>().WrapMode = eWrapMode.ONCE;
                    break;
                }
            case 1:
                {
                    for (int i = 0; i < 2; i++)
                    {
                        GameObject newItem = Instantiate(m_Item) as GameObject;
                        m_aItems.Add(newItem);

                        if (m_sSideOfScreen == "r")
                        {
                            GameObject newSpline = Instantiate(m_MainSpline[i]) as GameObject;
                            newSpline.transform.position = transform.position;
                            newSpline.transform.parent = transform.parent;
                            newItem.GetComponent<SplineController>().SplineRoot = newSpline;
                            m_aPaths.Add(newSpline);
                        }
                        else if (m_sSideOfScreen == "l")
                        {
                            GameObject newSpline = Instantiate(m_MainSpline[i + 3]) as GameObject;
                            newSpline.transform.position = transform.position;
                            newSpline.transform.parent = transform.parent;
                            newItem.GetComponent<SplineController>().SplineRoot = newSpline;
                            m_aPaths.Add(newSpline);
                        }
                        newItem.GetComponent<SplineController>().AutoClose = false;
                        newItem.GetComponent<SplineController>().AutoStart = true;
                        newItem.GetComponent<SplineController>().Duration = .5f;
                        newItem.GetComponent<SplineController>().HideOnExecute = true;
                        newItem.GetComponent<SplineController>().OrientationMode = eOrientationMode.NODE;
                        newItem.GetComponent<SplineController>().WrapMode = eWrapMode.ONCE;
                    }
                    break;
                }
            case 2:
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            GameObject newItem = Instantiate(m_Item) as GameObject;
                            m_aItems.Add(newItem);

                            if (m_sSideOfScreen == "r")
                            {
                                GameObject newSpline = Instantiate(m_MainSpline[i]) as GameObject;
                                newSpline.transform.position = transform.position;
                                newSpline.transform.parent = transform.parent;
                                newItem.GetComponent<SplineController>().SplineRoot = newSpline;
                                m_aPaths.Add(newSpline);
                            }
                            else if (m_sSideOfScreen == "l")
                            {
                                GameObject newSpline = Instantiate(m_MainSpline[i + 3]) as GameObject;
                                newSpline.transform.position = transform.position;
                                newSpline.transform.parent = transform.parent;
                                newItem.GetComponent<SplineController>().SplineRoot = newSpline;
                                m_aPaths.Add(newSpline);
                            }
                            newItem.GetComponent<SplineController>().AutoClose = false;
                            newItem.GetComponent<SplineController>().AutoStart = true;
                            newItem.GetComponent<SplineController>().Duration = .5f;
                            newItem.GetComponent<SplineController>().HideOnExecute = true;
                            newItem.GetComponent<SplineController>().OrientationMode = eOrientationMode.NODE;
                            newItem.GetComponent<SplineController>().WrapMode = eWrapMode.ONCE;
                        }
                        break;
                    }
        }
    }

    private float IncreaseMiniGamePoints(float points)
    {
        m_fMiniGamePoints += points;
        return m_fMiniGamePoints;
    }

    void Outro()
    {
        // The m_SolvedPoints bonus and the collected points go to the level together; with
        // m_SolvedPoints at its default 10 and 30 collected, 40 is added.
        m_SolvedPoints += m_fMiniGamePoints;
        LevelManager.Instance.AddToLevelPointsOnly(m_SolvedPoints);

        // Items still in play are hidden and their break particles started; they are destroyed
        // only after the 0.72 second delay.
        foreach (GameObject item in m_aItems)
        {
            item.GetComponentInChildren<MeshRenderer>().enabled = false;
            item.GetComponentInChildren<PokeBunnyItem>().m_Break.renderer.enabled = true;
            item.GetComponentInChildren<PokeBunnyItem>().m_Break.particleEmitter.emit = true;
        }
        Invoke("DestroyRemainingItems", .72f);

        Messenger<int>.Broadcast("StartOutro", 9);
    }

    /// <summary>
    /// Destroys the leftover items, then the bunny's parent and this object, which ends the game.
    /// </summary>
    void DestroyRemainingItems()
    {
        foreach (GameObject item in m_aItems)
        {
            Destroy(item);
        }
        Destroy(transform.parent.gameObject);
        DestroyObject(gameObject);
    }


#region unity functions
    void Update()
    {
        if (m_bStartTimer)
        {
            m_fTimeKeeper += Time.deltaTime;
            // Once 12.5 seconds have passed, pending turns are cancelled, the game ends and the
            // flag is cleared so that this block runs only once.
            if(m_fTimeKeeper >= m_fPwrupLblLerpTime)
            {
                CancelInvoke("TurnAround");
                Outro();
                Messenger.Broadcast("ResetPowerupLabel");
                m_bStartTimer = false;
            }
            
            // m_fTimer grows by a fraction of the game length each frame, so the label fades from
            // white to red across the whole game and is halfway there at 6.25 seconds.
            m_fTimer += (Time.deltaTime/m_fPwrupLblLerpTime);
            m_PowerupLabel.Color = Color.Lerp(Color.white, Color.red, m_fTimer);
        }
    }

    public override void GalmeraStart()
    {
        base.GalmeraStart();

        InputManager.m_Singleton.EnableInput(true);

        // Must be set before TurnAround, which returns early while the clock is off.
        m_bStartTimer = true;

        TurnAround();

        // Replaces any bag set in the inspector with the object named NogBag; the label found next
        // is the one Update fades.
        m_ItemBag = GameObject.Find("NogBag").GetComponent<ItemBag>();
        m_PowerupLabel = GameObject.Find("PowerUpLabel").GetComponent<SpriteText>();
    }

    void OnEnable()
    {
        // Items broadcast PokeBunnyItemInBag on every drop, so OnPokeBunnyItemEnded is what
        // decides whether a drop actually hit the bag.
        Messenger<GameObject>.AddListener("PokeBunnyItemInBag", OnPokeBunnyItemEnded);
        Messenger.AddListener("MiniGameStop", Outro);
    }

    void OnDisable()
    {
        Messenger<GameObject>.RemoveListener("PokeBunnyItemInBag", OnPokeBunnyItemEnded);
        Messenger.RemoveListener("MiniGameStop",Outro);
    }
#endregion
}
