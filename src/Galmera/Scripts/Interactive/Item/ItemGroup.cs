/*
 * Spawns, tracks and respawns collectible items, either scattered inside a sphere-shaped volume or
 * riding in drifting clouds, picking each kind by the weighted odds in m_ItemDescription. Messages
 * registered in OnEnable drive it. ResetLevel rebuilds the whole set. ItemEnded and ItemDestroy
 * remove one item and schedule a delayed Respawn, while CloudItemDestroyed respawns at once. Other
 * messages retune odds, respawn delays and teleport flags. The three lists hold every spawned
 * object so ClearItems can destroy them and HandleTouch can offer touches to items in spawn order.
 * Each description's spawn count is capped, and a capped pick rerolls through RespawnItems(1).
 */
using System.Collections;
using UnityEngine;

public class ItemGroup : TouchHandler {
    /// <summary>
    /// Fade rate given to items spawned during play; InitItems overrides it with 0 for the initial
    /// batch.
    /// </summary>
    public float m_FadeInRate = 0.0020f;
    /// <summary>
    /// Bounds of the random delay before a removed item is replaced; both are overwritten by
    /// UpdateItemRespawnTimes, including via ship stats.
    /// </summary>
    public float m_RespawnMinTime = 3.0f;
    public float m_RespawnMaxTime = 8.0f;
    /// <summary>
    /// Index 0 is the centre offset and index 1 the per-axis radius of the spawn volume, so at
    /// least two entries are required.
    /// </summary>
    public Vector3[] m_Bounds;
    public ItemBag m_ItemBag;
    /// <summary>
    /// Order matters: index 0 is the fallback cloud item, index 5 always spawns in a cloud, and a
    /// Luck update writes indices 0 to 9.
    /// </summary>
    public ItemDescription[] m_ItemDescription;
    public GameObject m_CloudObject;
    public Transform m_CloudParent;
    public GameObject m_ClutterItem;
    /// <summary>
    /// Current teleport state, copied onto each newly spawned item.
    /// </summary>
    private bool m_bTeleportOn = false;

    /// <summary>
    /// Holds both free items and items parented to clouds.
    /// </summary>
    private ArrayList m_aItems = new ArrayList();
    private ArrayList m_aClouds = new ArrayList();
    private ArrayList m_aClutterItems = new ArrayList();

	// Cloud Placement Variables
    private Vector3 m_vCloudPosition = new Vector3(57.00f, -0.28f, -2.7f);
    private Vector3 m_vCloudEulerAngles = new Vector3(90.00f, -180.00f, 0.00f);
    private Vector3 m_vCloudScale = new Vector3(20.4792f, 16.66667f, 16.0276f);
    /// <summary>
    /// Local offsets relative to the cloud, since cloud items are parented to it.
    /// </summary>
    private Vector3 m_vItemCloudPosition = new Vector3(0.12f, .017f, .002f);
    private Vector3 m_vItemCloudScale = new Vector3(.02f, .02f, .02f);
    private Vector3 m_vMiniGameCloudPosition = new Vector3(.14f, .035f, .002f); //Mini game is a slightly different size to acount for Bonus Text
    private Vector3 m_vMiniGameCloudEulerAngles = new Vector3(-90f, 0f, 0f); //Mini game is a slightly different size to acount for Bonus Text
    private Vector3 m_vMiniGameCloudScale = new Vector3(.5f, .5f, .5f); //Mini game is a slightly different size to acount for Bonus Text

    #region Private Functions
    /// <summary>
    /// Builds a fresh set, then sets fade rate 0 on every item, replacing the rate SpawnItem gave,
    /// so initial items differ from later respawns.
    /// </summary>
    private void InitItems(int numItems)
    {
        ClearItems();
        RespawnItems(numItems);
        foreach(GameObject item in m_aItems) {
            item.GetComponent<Item>().SetFadeIn(0f);
        }
    }

    /// <summary>
    /// Clutter objects are separate from the items they cover, so they must be destroyed along with
    /// items and clouds.
    /// </summary>
    private void ClearItems()
    {
        foreach(GameObject item in m_aItems) {
            DestroyObject(item);
        }
        m_aItems.Clear();

        foreach(GameObject item in m_aClouds) {
            DestroyObject(item);
        }
        m_aClouds.Clear();
        
        foreach(GameObject item in m_aClutterItems) {
            DestroyObject(item);
        }
        m_aClutterItems.Clear();
    }
	
	// This function respawns a Cloud item
    private void RespawnCloud(int rndnum)
    {
        int numSoFar = 0;
        for(int i = 0; i < m_ItemDescription.Length; ++i) {
            numSoFar += m_ItemDescription[i].m_OddsOfSpawning;
            if(rndnum <= numSoFar) {
                SpawnItemInCloud(i);
                break;
            }
            // 0 will be our bullet proof default case
            if(i == m_ItemDescription.Length - 1) {
                SpawnItemInCloud(0);
                break;
            }
        }
    }
	
    private void RespawnItems(int Items)
    {
        for(int i = 0; i < Items; ++i) {
            // Integer Random.Range excludes its maximum, so tmpNum is 0 to 14 and the cloud path
            // is taken with a 1 in 15 chance; rndnum is 0 to 102.
            int tmpNum = Random.Range(0, 15);
            int rndnum = Random.Range(0, 103);
            int numSoFar = 0;
            // Same cumulative walk as RespawnCloud but with no fallback: if rndnum exceeds the
            // summed odds, this iteration spawns nothing.
            if(tmpNum > 0) {
                for(int j = 0; j < m_ItemDescription.Length; ++j) {
                    numSoFar += m_ItemDescription[j].m_OddsOfSpawning;
                    if(rndnum <= numSoFar) {
                        // Spawn Mini Game in Cloud
                        if(j == 5) {
                            SpawnItemInCloud(j);
                            break;
                        }
						// Spawn a normal item
                        else {
                            SpawnItem(j);
						}
						
                        break;
                    }
                }
            }
            else {
                RespawnCloud(rndnum);
            }
        } // end for Items
    }
	
    private void SpawnItem(int descriptionIndex)
    {
		// ItemDescription contains all the information the Item Group needs to either spawn or not spawn an item. e.g. Limited or never ending.
        ItemDescription itemDesc = m_ItemDescription[descriptionIndex];
        // Rolled before the cap check; a value of 0 (1 in 4) hides the item under clutter.
        int randSpawnVal = Random.Range(0, 4);
		// A negative maximum indicates a never ending spawn.
        if(itemDesc.m_NumberOfItems < 0 || itemDesc.m_NumberOfItemsSpawned < itemDesc.m_NumberOfItems) {
            ++itemDesc.m_NumberOfItemsSpawned;

            Vector3 position = Random.insideUnitSphere;
            // Maps the unit-sphere sample into the volume: x = 0.5 with radius 4 and centre 1
            // gives 0.5*4+1 = 3.
            position.x = (position.x * m_Bounds[1].x) + m_Bounds[0].x;
            position.y = (position.y * m_Bounds[1].y) + m_Bounds[0].y;
            position.z = (position.z * m_Bounds[1].z) + m_Bounds[0].z;

            // Spawn our item in
            GameObject newItem = Instantiate(itemDesc.m_ItemPrefab) as GameObject;
            newItem.transform.parent = transform;
            newItem.transform.localPosition = position;
            // Assigning transform.parent keeps the world transform, so local scale is restored to
            // the prefab's value.
            newItem.transform.localScale = itemDesc.m_ItemPrefab.transform.localScale;
            newItem.GetComponent<Item>().SetFadeIn(m_FadeInRate);

			// Chance to spawn with a clutter item
            if(randSpawnVal == 0) {
                // The hidden item cannot be clicked; the clutter at the same position keeps a
                // reference to it in m_ObjectUnder.
                newItem.collider.enabled = false;
                newItem.GetComponent<Item>().IsHidden = true;
                GameObject newClutter = Instantiate(m_ClutterItem) as GameObject;
                newClutter.transform.parent = transform;
                newClutter.transform.localPosition = position;
                newClutter.transform.localScale = m_ClutterItem.transform.localScale;
                newClutter.GetComponentInChildren<ClutterItem>().m_ObjectUnder = newItem;
                m_aClutterItems.Add(newClutter);
            }

			// Teleporter
            if(m_bTeleportOn) {
                newItem.GetComponent<Item>().TeleportMe = true;
            }

            m_aItems.Add(newItem);
        }
        else {
            // Description is at its cap, so a new pick is drawn for a replacement.
            RespawnItems(1);
        }
    }

    private void SpawnItemInCloud(int descIndex)
    {
        ItemDescription itemDesc = m_ItemDescription[descIndex];
        if(itemDesc.m_NumberOfItems < 0 || itemDesc.m_NumberOfItemsSpawned < itemDesc.m_NumberOfItems) {
            ++itemDesc.m_NumberOfItemsSpawned;

            // Spawn Cloud
            GameObject newCloud = Instantiate(m_CloudObject) as GameObject;
            newCloud.transform.parent = m_CloudParent;
            // Fixed x and y; depth is randomised between -8.5 and -2.7.
            newCloud.transform.localPosition = new Vector3(m_vCloudPosition.x, m_vCloudPosition.y, Random.Range(-8.5f, -2.7f));
            newCloud.transform.localEulerAngles = m_vCloudEulerAngles;
            newCloud.transform.localScale = m_vCloudScale;

            // Spawn the Item
            GameObject newItem = Instantiate(itemDesc.m_ItemPrefab) as GameObject;
            // The item rides with the cloud as the cloud moves.
            newItem.transform.parent = newCloud.transform;
            newItem.GetComponent<Item>().m_ClickedParent = transform; //Need to set clicked parent before collider becomes active.
            // Mini game items use their own offset, rotation and scale inside the cloud.
            if(newItem.GetComponent<Item>().m_ItemType == ItemTypes.MiniGame) {
                newItem.transform.localPosition = m_vMiniGameCloudPosition;
                newItem.transform.localEulerAngles = m_vMiniGameCloudEulerAngles;
                newItem.transform.localScale = m_vMiniGameCloudScale;
            }
            else {
                newItem.transform.localPosition = m_vItemCloudPosition;
                newItem.transform.localScale = m_vItemCloudScale;
            }
            newItem.GetComponent<Item>().m_CancelHover = false;
            // Links the item to the cloud's mover component.
            newItem.GetComponent<Item>().m_ItemInCloudParent = newCloud.GetComponent<ItemInCloud>();

            if(m_bTeleportOn) {
                newItem.GetComponent<Item>().TeleportMe = true;
            }

            m_aClouds.Add(newCloud);
            m_aItems.Add(newItem);
        }
        else {
            RespawnItems(1);
        }
    }
    #endregion

    #region Event Handlers
    private void OnItemEnded(GameObject item)
    {
        // Casts through the HUD camera from the item's position to test whether it was dropped
        // over the bag.
        Ray ray = CameraHUD.m_Singleton.HUDWorldPointToRay(item.transform.position);
        if(m_ItemBag.IsOverObject(ray)) {
            Messenger<GameObject>.Broadcast("ItemInBag", item);
            m_aItems.Remove(item);
            DestroyObject(item);
            // Each call schedules an independent Respawn, so several pending respawns can stack
            // until OnResetLevel cancels them.
            Invoke("Respawn", Random.Range(m_RespawnMinTime, m_RespawnMaxTime));
        }
        else {
            // A drop outside the bag leaves the item in play.
            Messenger.Broadcast("ItemReleased", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    /// <summary>
    /// Removes an item without the bag test and schedules its replacement like a bagged item.
    /// </summary>
    private void OnItemDestroy(GameObject item)
    {
        m_aItems.Remove(item);
        DestroyObject(item);
        Invoke("Respawn", Random.Range(m_RespawnMinTime, m_RespawnMaxTime));
    }

    ///<summary>
    ///Entry point to reset level, called on the ResetLevel message
    /// </summary>
    private void OnResetLevel()
    {
        // Cancelling first stops respawns scheduled in the previous round from adding items on top
        // of the new set.
        CancelInvoke("Respawn");
        foreach(ItemDescription desc in m_ItemDescription) {
            desc.m_NumberOfItemsSpawned = 0;
        }

        InitItems(LevelManager.Instance.LevelInitialItems);
    }

    /// <summary>
    /// Invoked by name, so the string "Respawn" used with Invoke and CancelInvoke must match this
    /// method.
    /// </summary>
    private void Respawn()
    {
        RespawnItems(1);
    }

    /// <summary>
    /// Callback for the UpdatePowerupSpawnRates message
    ///
	///POWERUP TYPES
	///  MiniGame = 0,
    ///  EggPortal = 1,
    ///  XRayVision = 2,
    ///  FuelCanister = 3,
    ///  Luck = 4,
    /// </summary>
    private void UpdatePowerupSpawnRates(int powerupIndex, int powerupLevel)
    {
        // Only Luck changes spawning. It replaces the odds of descriptions 0 to 9 with the
        // LuckInfo row at powerupLevel; note index 7 takes m_Teleport and 8 takes m_XRay.
        switch(powerupIndex) {
            case (int)PowerupInfo.PowerupTypes.MiniGame:
            case (int)PowerupInfo.PowerupTypes.EggPortal:
            case (int)PowerupInfo.PowerupTypes.XRayVision:
            case (int)PowerupInfo.PowerupTypes.FuelCanister:
                break;
            case (int)PowerupInfo.PowerupTypes.Luck:
                LuckInfo luckInfo = LevelManager.Instance.m_LuckInfo[powerupLevel];
                m_ItemDescription[0].m_OddsOfSpawning = luckInfo.m_Level1Gem;
                m_ItemDescription[1].m_OddsOfSpawning = luckInfo.m_Level2Gem;
                m_ItemDescription[2].m_OddsOfSpawning = luckInfo.m_Level3Gem;
                m_ItemDescription[3].m_OddsOfSpawning = luckInfo.m_Level4Gem;
                m_ItemDescription[4].m_OddsOfSpawning = luckInfo.m_Level5Gem;
                m_ItemDescription[5].m_OddsOfSpawning = luckInfo.m_Minigame;
                m_ItemDescription[6].m_OddsOfSpawning = luckInfo.m_Time;
                m_ItemDescription[7].m_OddsOfSpawning = luckInfo.m_Teleport;
                m_ItemDescription[8].m_OddsOfSpawning = luckInfo.m_XRay;
                m_ItemDescription[9].m_OddsOfSpawning = luckInfo.m_Amulet;
                break;
        }
    }

    /// <summary>
    /// Callback for the UpdateShipStats message
    /// </summary>
    private void UpdateShipStats(int iShipNumber)
    {
        // Copies the pod's base multiplier and fuel capacity into every level, and uses
        // m_SpawnRate[0] and [1] as the minimum and maximum respawn delay.
        PodUpgradeInfo info = LevelManager.Instance.m_PodUpgradeInfo[iShipNumber];
        for(int i = 0; i < LevelManager.Instance.m_LevelInfo.Length; i++) {
            LevelManager.Instance.m_LevelInfo[i].m_BaseMultiplier = info.m_BaseMultiplier;
        }
        UpdateItemRespawnTimes(info.m_SpawnRate[0], info.m_SpawnRate[1]);
        for(int i = 0; i < LevelManager.Instance.m_LevelInfo.Length; i++) {
            LevelManager.Instance.m_LevelInfo[i].m_TimerDuration = info.m_FuelCapacity;
        }
    }

    private void ItemTeleporter(bool b)
    {

        foreach(GameObject item in m_aItems) {
            // Destroyed Unity objects compare equal to null, so stale entries are skipped.
            if(item != null)
                item.GetComponent<Item>().TeleportMe = b;
        }
        // Stored so items spawned later receive the same state.
        m_bTeleportOn = b;
    }


    private void UpdateItemRespawnTimes(float min, float max)
    {
        m_RespawnMinTime = min;
        m_RespawnMaxTime = max;
    }
    #endregion

    #region Public Functions
    public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
    {
        bool result = false;
        foreach(GameObject item in m_aItems) {
            if(item != null) {
                Item target = item.GetComponent<Item>();
                // Assignment inside the condition keeps the accepting item's result; the first
                // item in list order to accept the touch stops the loop, and false is returned if
                // none does.
                if(result = target.HandleTouch(iFingerId, phase, position, iTapCount)) {
                    break;
                }
            }
        }
        return result;
    }
    #endregion

    #region GalmeraBehaviour
    public override void GalmeraStart()
    {
        base.GalmeraStart();
    }
    #endregion

    #region Unity Callbacks
    private void Update()
    {
        // Tab toggles fullscreen, independent of item handling.
        if(Input.GetKeyDown(KeyCode.Tab)) {
            Screen.fullScreen = !Screen.fullScreen;
        }
    }
    #endregion

    #region Event Handling
    private void OnEnable()
    {
        Messenger<float, float>.AddListener("UpdateItemRespawnTimes", UpdateItemRespawnTimes);
        Messenger<GameObject>.AddListener("ItemDestroy", OnItemDestroy);
        Messenger<GameObject>.AddListener("ItemEnded", OnItemEnded);
        Messenger<int, int>.AddListener("UpdatePowerupSpawnRates", UpdatePowerupSpawnRates);
        Messenger<bool>.AddListener("TeleportItems", ItemTeleporter);
        Messenger<int>.AddListener("UpdateShipStats", UpdateShipStats);
        Messenger.AddListener("CloudItemDestroyed", Respawn);
        Messenger.AddListener("ResetLevel", OnResetLevel);
    }

    /// <summary>
    /// Removes the same eight listeners, so a disabled group receives no messages and re-enabling
    /// does not register twice.
    /// </summary>
    private void OnDisable()
    {
        Messenger<float, float>.RemoveListener("UpdateItemRespawnTimes", UpdateItemRespawnTimes);
        Messenger<GameObject>.RemoveListener("ItemEnded", OnItemEnded);
        Messenger<GameObject>.RemoveListener("ItemDestroy", OnItemDestroy);
        Messenger<int, int>.RemoveListener("UpdatePowerupSpawnRates", UpdatePowerupSpawnRates);
        Messenger<bool>.RemoveListener("TeleportItems", ItemTeleporter);
        Messenger<int>.RemoveListener("UpdateShipStats", UpdateShipStats);
        Messenger.RemoveListener("CloudItemDestroyed", Respawn);
        Messenger.RemoveListener("ResetLevel", OnResetLevel);
    }
    #endregion
}
