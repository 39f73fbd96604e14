/*
 * Makes a touchable game item that picks its texture and point value from its type and the current
 * level, fades in, bobs while hovering and follows one dragging finger. A tap on a teleport item
 * plays portal effects and broadcasts "ItemInBag" and "ItemDestroy" at once. Any other tap claims
 * the finger and enlarges the item, which then sends "ItemMoved" while moving and "ItemEnded" on
 * release. GalmeraStart must run first because it caches the renderer that texture, offset and
 * fade code use.
 */
using UnityEngine;

public class Item : TouchHandler {
	
	
	public string m_SelectSound = "Gulp";
	public string m_ItemName;
	public ItemTypes m_ItemType;
	public Color m_ItemColor;
	public GameObject m_portalEffect;
	public ItemInCloud m_ItemInCloudParent;
	public Transform m_ClickedParent;
	public float m_Points = 1.0f;
	public float m_fItemUV;
	public bool m_CancelHover = true;
	public bool m_bElderRevealItem = false;
	
	/// <summary>
	/// True while UpdateFadeIn is repeating.
	/// </summary>
	bool m_bFadeIn = false;
	
	float m_FadeRate = 0.01f;
	
	//cached objects
	MeshRenderer m_MeshRenderer;
	
	private bool m_bTeleportMe = false;
	/// <summary>
	/// Resting scale; SetDragging multiplies it by 1.5 while the item is held.
	/// </summary>
	Vector3 m_OriginalScale = Vector3.one;
	Vector3 m_vPosition;
	float m_fCloudFloatSpeed;
	/// <summary>
	/// -1 means no finger holds the item; otherwise only this finger's touches are consumed.
	/// </summary>
	int m_iFingerId = -1;
	bool m_bHidden;
	
	public string ItemName {
		get {
			return m_ItemName;
		}
	}
	
	public float Points {
		get {
			return m_Points;
		}
		set {
			m_Points = value;
		}
	}
	
	public bool TeleportMe {
		get {
			return m_bTeleportMe;
		}
		set { 
			m_bTeleportMe = value;
		}
	}
	
	public bool IsHidden {
		get {
			return m_bHidden;
		}
		set {
			m_bHidden = value;
		}
	}
	
	/// <summary>
	/// Also has side effects in the default branch: for Item_lvl1 to Item_lvl5 it sets m_Points
	/// from the current level's m_fItemPoints entries 0 to 4, and it sets the texture offset, which
	/// needs m_MeshRenderer already cached.
	/// </summary>
	public string ItemResourcePath(ItemTypes type) {
		string resourcePath = LevelManager.Instance.AcrossLevelResourcePath;
		switch (type) {
		case ItemTypes.Item_Amulet:
			resourcePath += "ItemIcons/amulet";
			break;			
		case ItemTypes.Item_time:
			resourcePath += "ItemIcons/timer";
			break;
		case ItemTypes.MiniGame:
			resourcePath += "ItemIcons/mem";
			break;
		case ItemTypes.Powerup_Xray:
			resourcePath += "ItemIcons/xray";
			break;
		case ItemTypes.Powerup_Teleport:
			resourcePath += "ItemIcons/teleport"; 
			break;
		case ItemTypes.MainMenuItem:
			resourcePath += "ItemIcons/main"; 
			break;
		default:
			if (type == ItemTypes.Item_lvl1) {
				m_Points = LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemPoints[0];
			} else if (type == ItemTypes.Item_lvl2) {
				m_Points = LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemPoints[1];
			} else if (type == ItemTypes.Item_lvl3) {
				m_Points = LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemPoints[2];
			} else if (type == ItemTypes.Item_lvl4) {
				m_Points = LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemPoints[3];
			} else if (type == ItemTypes.Item_lvl5) {
				m_Points = LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemPoints[4];
			}
			// U comes from this item's m_fItemUV and V from the current level's m_fItemUV.
			m_MeshRenderer.material.SetTextureOffset("_MainTex", new Vector2(m_fItemUV, LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemUV));
			resourcePath += "ItemIcons/allitems";
			break;
		}
		return resourcePath;
	}
	
	public void SetFadeIn(float rate) {
		// Cancelling first keeps repeated calls from stacking several repeating invokes.
		CancelInvoke("UpdateFadeIn");
		m_FadeRate = rate;
        // A rate of zero or less shows the item opaque at once; a rate of 0.01 starts alpha at 0
        // and takes about 100 steps to reach 1.
        m_ItemColor.a = (m_FadeRate <= 0 ? 1 : 0);
        m_bFadeIn = m_ItemColor.a < 1;
        if (m_bFadeIn)
            InvokeRepeating("UpdateFadeIn", 0.0f, 0.01f);
	}
		
	public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount) {
		// Touches from other fingers while one is held fall through and return false.
		if (m_iFingerId > -1) {
			if (iFingerId == m_iFingerId) {
				if (phase == TouchPhase.Moved) {
					MoveToTouchPosition(position);
					Messenger<Vector2>.Broadcast("ItemMoved",transform.position,MessengerMode.DONT_REQUIRE_LISTENER);
				} else if (phase == TouchPhase.Ended) {
					m_iFingerId = -1;
					MoveToTouchPosition(position);
					SetDragging(false);
					// Clearing the cloud parent means later taps no longer play the cloud
					// animation.
					m_ItemInCloudParent = null;
					Messenger<GameObject>.Broadcast("ItemEnded",gameObject);
				} else if (phase == TouchPhase.Canceled) {
					m_iFingerId = -1;
					SetDragging(false);
				}
				return true;
			}
			
		} else if (phase == TouchPhase.Began && CheckOverHandler(position)) {					
            if (TeleportMe) {
				GameObject itemPortalEffect = (GameObject)GameObject.Instantiate(m_portalEffect, transform.position,Quaternion.identity);
				GameObject.Destroy(itemPortalEffect, 1f);
				
				Vector3 bagpos = new Vector3(-0.984139f, -0.5586336f, 0.3943239f);
				
				GameObject bagPortalEffect = (GameObject)GameObject.Instantiate(m_portalEffect, bagpos, Quaternion.identity);
				GameObject.Destroy(bagPortalEffect, 1f);
				
				if (m_ItemInCloudParent != null) {
					m_ItemInCloudParent.animation.Play();
				}
			
				AudioManager.Instance.PlayOneShot("portalSound",0.3f);
				
				Messenger<GameObject>.Broadcast("ItemInBag", gameObject);
				Messenger<GameObject>.Broadcast("ItemDestroy",gameObject);
			} else {
				// Setting m_CancelHover stops the bobbing in Update.
				if (!m_CancelHover) 
					m_CancelHover = true;
				m_iFingerId = iFingerId;
				SetDragging(true);
				
				if (m_ItemInCloudParent != null) {				
					m_ItemInCloudParent.animation.Play();
					// This reads the current parent, so it must run before the item is reparented
					// on the next line.
					transform.parent.GetComponent<ItemInCloud>().m_bSelfDestruct = true;
					transform.parent = m_ClickedParent;
					if (m_ItemType == ItemTypes.MiniGame) {
						m_OriginalScale = new Vector3(0.5f, 0.25f, 2.5f);
						GetComponentInChildren<Animation>().Play("yolk_flyAway");
						// The collider is off during the fly-away clip so the item can't be
						// touched again, and MiniGameFound sends the bag and destroy messages once
						// the clip ends.
						collider.enabled = false;
						Invoke("MiniGameFound", GetComponentInChildren<Animation>().clip.length);
						Messenger<bool>.Broadcast("HidePauseButton",true);
						LevelManager.Instance.PauseLevel();
					}else {
						m_OriginalScale = new Vector3(0.02f, 0.02f, 0.1f);
					}
					AudioManager.Instance.PlayOneShot("cloudpoof",0f);
				}else {
					AudioManager.Instance.PlayOneShot(m_SelectSound,0f);					
				}
				
				Messenger.Broadcast("ItemTouched",MessengerMode.DONT_REQUIRE_LISTENER);
			}
			
			return true;
		}
		return false;
	}
	
	void MiniGameFound() {
		Messenger<GameObject>.Broadcast("ItemInBag", gameObject);
		Messenger<GameObject>.Broadcast("ItemDestroy",gameObject);
	}
	
	public void SetDragging(bool enabled) {
		Vector3 newScale = m_OriginalScale;
		if (enabled) {
			// For example, a resting scale of 0.02 becomes 0.03 while dragged.
			newScale *= 1.5f;
		}
		transform.localScale = newScale;
	}
	
	public void UpdateTexture() {
		m_MeshRenderer.material.mainTexture = Resources.Load(ItemResourcePath(m_ItemType),typeof(Texture2D)) as Texture2D;
	}
	
	void UpdateFadeIn() {
		m_ItemColor.a += m_FadeRate;
		// Alpha is clamped to 1, and the repeating invoke stops there.
		if (m_ItemColor.a >= 1) {
			m_ItemColor.a = 1;
			m_bFadeIn = false;
			CancelInvoke("UpdateFadeIn");
		}
		m_MeshRenderer.material.color = m_ItemColor;
	}
	
	void DestroyItem() {
		Messenger<GameObject>.Broadcast("ItemDestroy",gameObject);
	}
	void Update() {
		if (!m_CancelHover) {
			// Sets y to a value between 0 and 0.03, replacing the starting y rather than adding to
			// it.
			m_vPosition.y = Mathf.PingPong(Time.time * m_fCloudFloatSpeed, .03f);
			transform.localPosition = m_vPosition;
		}
	}

	public override void GalmeraStart ()
	{
		base.GalmeraStart ();
		// Captured before any drag changes the scale.
		m_OriginalScale = transform.localScale;
		m_MeshRenderer = GetComponent<MeshRenderer>();
		// Elder reveal items skip the texture load, so ItemResourcePath's point and offset side
		// effects don't run for them either.
		if (!m_bElderRevealItem) {
			m_MeshRenderer.material.mainTexture = Resources.Load(ItemResourcePath(m_ItemType),typeof(Texture2D)) as Texture2D;
		}
		m_MeshRenderer.material.color = m_ItemColor;
		m_vPosition = transform.localPosition;
		// Each item gets its own bob speed, so items don't move in step.
		m_fCloudFloatSpeed = Random.Range(0.01f, 0.04f);
	}

	/// <summary>
	/// Always broadcasts "ItemEnded", even when no finger was holding the item.
	/// </summary>
	public override void CancelTouch() {
		m_iFingerId = -1;
		SetDragging(false);
		Messenger<GameObject>.Broadcast("ItemEnded", gameObject);
    }

	/// <summary>
	/// Listeners are added here and removed in OnDisable as matching pairs, so a disabled item
	/// doesn't respond to end-of-level or end-of-game messages.
	/// </summary>
	void OnEnable() {
		Messenger.AddListener("EndOfLevel",CancelTouch);
		Messenger.AddListener("EndOfGame",CancelTouch);
    }

    void OnDisable() {
		Messenger.RemoveListener("EndOfLevel",CancelTouch);
		Messenger.RemoveListener("EndOfGame",CancelTouch);
    }
	
}
