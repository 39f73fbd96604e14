/*
 * Runs one collectible item in the bunny mini game. GalmeraStart gives it a random type and point
 * value, loads the matching icon, tints its break effect and records its resting scale. A touch
 * that begins over the item enlarges it and announces EggTouched. Each move then drags it and
 * broadcasts EggMoved. Lifting the finger restores its scale and broadcasts PokeBunnyItemInBag,
 * which PokeBunnyGame answers by checking whether the drop landed on the bag.
 */
using UnityEngine;

public class PokeBunnyItem : TouchHandler
{

    public string m_ItemName;
    public PokeBunnyItemTypes m_ItemType;

    #region Game Info
        public string m_SelectSound = "PresentWrapB";
        public float m_Points = 1;
        public Color m_cBreakColor = Color.white;
    #endregion

    #region Sub Object Controls
        public GameObject m_Break;
    #endregion

    /// <summary>
    /// Finger currently dragging this item, or -1; while it is set, touches from other fingers
    /// return false.
    /// </summary>
    private int m_iFingerId = -1;
    private MeshRenderer m_MeshRenderer;
    /// <summary>
    /// Stays zero until the end of GalmeraStart, where it takes the transform's scale; SetDragging
    /// scales relative to it.
    /// </summary>
    private Vector3 m_OriginalScale = Vector3.zero;


    #region Accessor Functions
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
    #endregion

    #region Texture Control Fucntions
        /// <summary>
        /// Builds the icon path from the level resource root and, as a side effect, sets
        /// m_cBreakColor. A type outside the five cases returns the bare root and keeps the colour.
        /// </summary>
        public string ItemResourcePath(PokeBunnyItemTypes type)
        {
            string sTexturePath = LevelManager.Instance.AcrossLevelResourcePath;

            switch (type)
            {
                case PokeBunnyItemTypes.Item_5pt:
                    {
                        m_cBreakColor = Color.green;
                        sTexturePath += "ItemIcons/5ptItem";
                        break;
                    }
                case PokeBunnyItemTypes.Item_10pt:
                    {
                        m_cBreakColor = new Color((203f / 255f), (0f / 255f), (135f / 255f));
                        sTexturePath += "ItemIcons/10ptItem";
                        break;
                    }
                case PokeBunnyItemTypes.Item_25pt:
                    {
                        m_cBreakColor = new Color((203f / 255f), (119f / 255f), (0f / 255f));
                        sTexturePath += "ItemIcons/25ptItem";
                        break;
                    }
                case PokeBunnyItemTypes.Item_50pt:
                    {
                        m_cBreakColor = new Color((203f / 255f), (0f / 255f), (0f / 255f));
                        sTexturePath += "ItemIcons/50ptItem";
                        break;
                    }
                case PokeBunnyItemTypes.Item_100pt:
                    {
                        m_cBreakColor = new Color((0f / 255f), (220f / 255f), (255f / 255f));
                        sTexturePath += "ItemIcons/100ptItem";
                        break;
                    }

            }

            return sTexturePath;
        }
    #endregion

    #region Action Functions
        /*******************************************************************************************
        * Handle Touch - When called checks if touch is over the item, if it is the item is moved
        *              to touch position.
        *******************************************************************************************/
        public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
        {

            // Touches from the dragging finger are consumed even in phases no branch handles, such
            // as Stationary.
            if (m_iFingerId > -1)
            {
                if (iFingerId == m_iFingerId)
                {
                    if (phase == TouchPhase.Moved)
                    {
                        MoveToTouchPosition(position);
                        // transform.position is a Vector3, so the Vector2 that is broadcast keeps
                        // only x and y.
                        Messenger<Vector2>.Broadcast("EggMoved", transform.position);
                    }
                    else if (phase == TouchPhase.Ended)
                    {
                        m_iFingerId = -1;
                        MoveToTouchPosition(position);
                        SetDragging(false);

                        // Sent after the scale is reset; PokeBunnyGame uses the item's position to
                        // decide whether it landed in the bag.
                        Messenger<GameObject>.Broadcast("PokeBunnyItemInBag", gameObject);
                    }
                    else if (phase == TouchPhase.Canceled)
                    {
                        // A cancelled drag releases the finger and the scale but sends no drop
                        // message.
                        m_iFingerId = -1;
                        SetDragging(false);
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
                        AudioManager.Instance.PlayOneShot(m_SelectSound, 0);
                        SetDragging(true);
                        Messenger.Broadcast("EggTouched");

                        return true;
                    }
                }
            }

            return false;
        }

        /*******************************************************************************************
        * Set Dragging - Changes the scaling of the item while it is being moved.
        *******************************************************************************************/
        public void SetDragging(bool enabled)
        {
            // For example, a resting scale of (2, 2, 2) becomes (3, 3, 3) while dragged.
            Vector3 vScale = m_OriginalScale;
            if (enabled)
                vScale *= 1.5f;
            transform.localScale = vScale;
        }

        /*******************************************************************************************
        * Update Texture - Sets new texture for prefab
        *******************************************************************************************/
        public void UpdateTexture()
        {
            // Needs m_MeshRenderer, which GalmeraStart assigns, so call this only afterwards.
            m_MeshRenderer.material.mainTexture = Resources.Load(ItemResourcePath(m_ItemType), typeof(Texture2D)) as Texture2D;
        }
    #endregion

    #region Unity Functions

        public override void GalmeraStart()
        {
            base.GalmeraStart();

            // Integer Random.Range excludes 5, so each of the five types is equally likely, and
            // its points equal the value in its name: for example, 3 gives Item_50pt worth 50.
            int iRand = Random.Range(0, 5);
            switch (iRand)
            {
                case 0:
                    {
                        m_ItemType = PokeBunnyItemTypes.Item_5pt;
                        m_Points = 5.0f;
                        break;
                    }
                case 1:
                    {
                        m_ItemType = PokeBunnyItemTypes.Item_10pt;
                        m_Points = 10.0f;
                        break;
                    }
                case 2:
                    {
                        m_ItemType = PokeBunnyItemTypes.Item_25pt;
                        m_Points = 25.0f;
                        break;
                    }
                case 3:
                    {
                        m_ItemType = PokeBunnyItemTypes.Item_50pt;
                        m_Points = 50.0f;
                        break;
                    }
                case 4:
                    {
                        m_ItemType = PokeBunnyItemTypes.Item_100pt;
                        m_Points = 100.0f;
                        break;
                    }
            }

            m_MeshRenderer = gameObject.GetComponent<MeshRenderer>();
            // Must come before the next line, since ItemResourcePath is what sets m_cBreakColor.
            m_MeshRenderer.material.mainTexture = Resources.Load(ItemResourcePath(m_ItemType), typeof(Texture2D)) as Texture2D;
            m_Break.renderer.material.color = m_cBreakColor;

            // Captured last, from the scale the item starts with, before any drag can enlarge it.
            m_OriginalScale = transform.localScale;
        }

    #endregion
}
