/*
 * Makes a draggable menu item: a touch that starts over its collider captures that finger, plays a
 * sound and enlarges the item. The item then follows the finger, and when the touch ends or is
 * canceled the item is released and messages are broadcast. On each "ChangeMenuItem" message it
 * reloads its icon texture and colour and moves back to its starting position.
 */
using UnityEngine;

public class InstructionMenuItem : TouchHandler
{
    public ItemTypes m_ItemType = ItemTypes.MainMenuItem;
    public string m_ItemName = null;
    public Color m_ItemColor = Color.white;
    public AudioClip m_SelectSound = null;
    public float m_fItemUV = 0;

    MeshRenderer m_MeshRenderer = null;
    bool m_bCancelTouch = false;

    Vector3 m_OriginalScale = Vector3.one;
    Vector3 m_OriginalPosition = Vector3.zero;
	
    /// <summary>
    /// Id of the finger that owns the item; -1 means no finger has it.
    /// </summary>
    int m_iFingerId = -1;

    public string ItemName { get { return m_ItemName; } }

    /// <summary>
    /// Builds the icon path under the cross-level resource path. The default branch also shifts the
    /// texture offset using m_fItemUV and the current level's item UV, so it needs m_MeshRenderer
    /// from GalmeraStart.
    /// </summary>
    public string ItemResourcePath(ItemTypes type)
    {
		string CrossLevelPath = LevelManager.Instance.AcrossLevelResourcePath;
		
        switch (type)
        {
					case ItemTypes.Item_Amulet:
			            return CrossLevelPath + "ItemIcons/amulet"; 
					case ItemTypes.Item_time:
			            return CrossLevelPath + "ItemIcons/timer";	
                    case ItemTypes.Powerup_Xray:		
			            return CrossLevelPath + "ItemIcons/xray";	
					case ItemTypes.Powerup_Teleport:
			            return CrossLevelPath + "ItemIcons/teleport"; 
		            case ItemTypes.MiniGame:
						return CrossLevelPath + "ItemIcons/memMenu"; 
		            case ItemTypes.MainMenuItem:
						return CrossLevelPath + "ItemIcons/5ptItem"; 
		            default:				
						m_MeshRenderer.material.SetTextureOffset("_MainTex", new Vector2( m_fItemUV ,LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemUV));			
			            return CrossLevelPath + "ItemIcons/allitems";
        }
    }

    public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
    {
        // A cancel requested through CancelItemTouch takes effect here, on the next event
        // delivered, not when it is requested.
        if (m_bCancelTouch)
        {
            m_iFingerId = -1;
            m_bCancelTouch = false;
            SetDragging(false);
        }
        if (m_iFingerId > -1)
        {
            // Every phase from the owning finger is consumed by returning true, which stops
            // InputManager from passing it to deeper handlers. Events from other fingers fall
            // through and return false.
            if (iFingerId == m_iFingerId)
            {
                if (phase == TouchPhase.Moved)
                {
                    MoveToTouchPosition(position);
                    Messenger<Vector2>.Broadcast("MenuItemMoved", position); 
                }
                else if (phase == TouchPhase.Ended)
                {
                    m_iFingerId = -1;
                    MoveToTouchPosition(position);
                    SetDragging(false);
                    Messenger<GameObject>.Broadcast("MenuItemEnded", gameObject);
                }
                else if (phase == TouchPhase.Canceled)
                {
                    m_iFingerId = -1;
                    SetDragging(false);
                }
                return true;
            }
        }
        else if (phase == TouchPhase.Began && CheckOverHandler ( position))
        {
            m_iFingerId = iFingerId;
            AudioManager.Instance.PlayAudioClip(m_SelectSound);
            SetDragging(true);
            Messenger.Broadcast("MenuItemTouch");
            return true;
        }
        return false;
    }
	
	
	/// <summary>
	/// Only sets a flag, and the item keeps its drag state until HandleTouch runs again.
	/// </summary>
	public void CancelItemTouch()
	{
		m_bCancelTouch = true;
	}

    /// <summary>
    /// Runs on the "ChangeMenuItem" message. It re-enables the renderer and collider and snaps the
    /// item back to the position stored in GalmeraStart.
    /// </summary>
    void UpdateTextures()
    {
		renderer.material.mainTexture = Resources.Load(ItemResourcePath(m_ItemType), typeof(Texture2D)) as Texture2D;
        renderer.material.color = m_ItemColor;

        renderer.enabled = true;
		collider.enabled = true;
        transform.localPosition = m_OriginalPosition;
    }

    public void SetDragging(bool enabled)
    {
        // The scale is always derived from the stored original, so repeated calls do not compound:
        // an original of (2,2,2) becomes (3,3,3) while dragging.
        Vector3 vS = m_OriginalScale;
        if (enabled)
            vS *= 1.5f;
        transform.localScale = vS;
    }

	public override void GalmeraStart ()
	{
		base.GalmeraStart ();
        m_MeshRenderer = gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		// Captured after base.GalmeraStart, so the item's starting pose is recorded once at
		// startup and later used by SetDragging and UpdateTextures.
		m_OriginalScale = transform.localScale;
        m_OriginalPosition = transform.localPosition;
	}

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so inactive items ignore texture changes.
        Messenger.AddListener("ChangeMenuItem", UpdateTextures);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("ChangeMenuItem", UpdateTextures);
    }

}
