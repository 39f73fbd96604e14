/*
 * Runs one draggable scoring item in an egg-chain mini game. GalmeraStart picks one of five point
 * values at random, then loads the matching icon and tints the break effect through
 * ItemResourcePath, which sets that colour as a side effect. A touch that begins over the item
 * splices it out of the Follow chain it trails in and enlarges it. Dragging then moves it, and
 * lifting the finger broadcasts EggipedeItemInBag. While the object is enabled, a BreakItems
 * message hides the item and plays its break particles.
 */
using UnityEngine;

public class EggipedeItem : TouchHandler
{

    public string m_ItemName;
    public Follow m_Follower;
    public AudioClip m_SelectSound;
    public EggipedeItemTypes m_ItemType;
    public GameObject m_Break;
    public float m_Points = 1;
    public Color m_cBreakColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    /// <summary>
    /// Finger currently dragging this item, or -1 when none is; while it is set, touches from other
    /// fingers fall through and return false.
    /// </summary>
    private int m_iFingerId = -1;
    private MeshRenderer m_MeshRenderer;
    private Follow m_FollowScript;
    /// <summary>
    /// Resting scale that SetDragging(false) restores; GalmeraStart captures it from the transform
    /// before any drag can enlarge the item.
    /// </summary>
    private Vector3 m_OriginalScale = Vector3.one;

    void Awake()
    {
        m_FollowScript = GetComponent<Follow>();
    }

    public string ItemName
    {
        get
        {
            return m_ItemName;
        }
    }
    public float Points
    {
        get
        {
            return m_Points;
        }
    }

    /// <summary>
    /// Returns the level resource root plus the icon path for the type, and also sets m_cBreakColor
    /// for that type. A type outside the five cases returns the bare root and leaves the colour as
    /// it was.
    /// </summary>
    public string ItemResourcePath(EggipedeItemTypes type)
    {
        string sTexturePath = LevelManager.Instance.AcrossLevelResourcePath;

        switch (type)
        {
            case EggipedeItemTypes.Item_5pt:
                {
                    m_cBreakColor = Color.green;
                    sTexturePath += "ItemIcons/5ptItem";
                    break;
                }
            case EggipedeItemTypes.Item_10pt:
                {
                    m_cBreakColor = new Color((203f / 255f), (0f / 255f), (135f / 255f));
                    sTexturePath += "ItemIcons/10ptItem";
                    break;
                }
            case EggipedeItemTypes.Item_25pt:
                {
                    m_cBreakColor = new Color((203f / 255f), (119f / 255f), (0f / 255f));
                    sTexturePath += "ItemIcons/25ptItem";
                    break;
                }
            case EggipedeItemTypes.Item_50pt:
                {
                    m_cBreakColor = new Color((203f / 255f), (0f / 255f), (0f / 255f));
                    sTexturePath += "ItemIcons/50ptItem";
                    break;
                }
            case EggipedeItemTypes.Item_100pt:
                {
                    m_cBreakColor = new Color((0f / 255f), (220f / 255f), (255f / 255f));
                    sTexturePath += "ItemIcons/100ptItem";
                    break;
                }
                
        }

        return sTexturePath;
    } 

    public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
    {

        if(m_iFingerId > -1)
        {
            if(iFingerId == m_iFingerId)
            {
                if(phase == TouchPhase.Moved)
                {
                    MoveToTouchPosition(position);
                }
                else if(phase == TouchPhase.Ended)
                {
                    m_iFingerId = -1;
                    MoveToTouchPosition(position);
                    SetDragging(false);

                    Messenger<GameObject>.Broadcast("EggipedeItemInBag", gameObject);
                }
                else if(phase == TouchPhase.Canceled)
                {
                    // A cancelled touch releases the finger and the scale but skips the broadcast,
                    // so the item stays where it was last dragged.
                    m_iFingerId = -1;
                    SetDragging(false);
                }
                return true;
            }
        }
        else
        {
            if(phase == TouchPhase.Began)
            {
                m_MiniGameItem = true;
                if(CheckOverHandler(position))
                {
                    // Splices this item out of the chain. For A followed by B followed by C,
                    // grabbing B makes C follow A. Unless A is the object named CubeMover, A's
                    // EggipedeItem also records C as its m_Follower.
                    if(m_Follower != null)
                    {
                        if (m_FollowScript.m_Target != null)
                        {
                            if (m_FollowScript.m_Target.name != "CubeMover")
                                m_FollowScript.m_Target.GetComponent<EggipedeItem>().m_Follower = m_Follower;
                            m_Follower.m_Target = m_FollowScript.m_Target;
                        }
                    }
                    // Disabled even when there is no follower, so the Follow component cannot pull
                    // the item away from the finger while it is dragged.
                    m_FollowScript.enabled = false;
                    m_iFingerId = iFingerId;
                    AudioManager.Instance.PlayAudioClip(m_SelectSound, 0);
                    SetDragging(true);

                    return true;
                }
            }
        }

        return false;
    }

    public void SetDragging(bool enabled)
    {
        // A resting scale of (1, 1, 1) becomes (1.5, 1.5, 1.5) while dragged and goes back to (1,
        // 1, 1) on release.
        Vector3 vScale = m_OriginalScale;
        if(enabled)
            vScale *= 1.5f;
        transform.localScale = vScale;
    }

    private void OnBreakGems()
    {

        renderer.enabled = false;
        // Only items whose collider is still enabled show the break effect; the item's own
        // renderer is hidden either way.
        if (collider.enabled)
        {
            m_Break.renderer.enabled = true;
            m_Break.GetComponent<ParticleEmitter>().emit = true;
        }
    }

    /// <summary>
    /// Relies on m_MeshRenderer, which GalmeraStart assigns, so call this only after GalmeraStart
    /// has run.
    /// </summary>
    public void UpdateTexture()
    {
        m_MeshRenderer.material.mainTexture = Resources.Load(ItemResourcePath(m_ItemType), typeof(Texture2D)) as Texture2D;
    }

    override public void GalmeraStart()
    {
        base.GalmeraStart();

        m_OriginalScale = transform.localScale;

        // Integer Random.Range excludes the upper bound, so iRand is 0 to 4 and each type is
        // equally likely. The points match the type: for example, 2 gives Item_25pt worth 25.
        int iRand = Random.Range(0, 5);
		switch(iRand)
		{
			case 0:
				{
                    m_ItemType = EggipedeItemTypes.Item_5pt;
                    m_Points = 5.0f;
					break;
				}
			case 1:
				{
                    m_ItemType = EggipedeItemTypes.Item_10pt;
                    m_Points = 10.0f;
					break;
				}
			case 2:
				{
                    m_ItemType = EggipedeItemTypes.Item_25pt;
                    m_Points = 25.0f;
					break;
				}
			case 3:
				{
                    m_ItemType = EggipedeItemTypes.Item_50pt;
                    m_Points = 50.0f;
					break;
				}
			case 4:
				{
                    m_ItemType = EggipedeItemTypes.Item_100pt;
                    m_Points = 100.0f;
					break;
				}
		}

        m_MeshRenderer = gameObject.GetComponent<MeshRenderer>();
        // Must come before the next line, since ItemResourcePath is the call that sets
        // m_cBreakColor for the chosen type.
        m_MeshRenderer.material.mainTexture = Resources.Load(ItemResourcePath(m_ItemType), typeof(Texture2D)) as Texture2D;
        m_Break.renderer.material.color = m_cBreakColor;
    }

    void OnEnable()
    {
        Messenger.AddListener("BreakItems", OnBreakGems);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("BreakItems", OnBreakGems);
    }
}
