/*
 * A collectible that falls and spins. On start it randomly picks one of six tiers and textures
 * itself from a shared atlas or a separate amulet image. It shatters into particles when it
 * reaches the floor, or when a "BreakItems" message arrives. It reports a missed item through the
 * messenger, and broadcasts itself while passing through a height band. GalmeraStart requires
 * m_Break to be assigned, because it colours the break effect right after choosing the tier.
 */
using UnityEngine;

public class UFOItem : TouchHandler
{
	public string	m_ItemName;
	public UFOItemTypes m_ItemType;
	public string m_SelectSound = "PresentWrapB";
	public GameObject m_Break = null;
	public Color m_cBreakColor;
	public float m_Points = 1f;
	private bool m_bPlayBreakSound = true;
	private MeshRenderer m_MeshRenderer = null;
	private float m_FallRate = 0.75f;
	/// <summary>
	/// Column offsets into a five-column atlas, each column 0.2 wide; the row comes from the
	/// current level's m_fItemUV.
	/// </summary>
	private float[] m_fItemUVs = new float[5] {0f, 0.2f, 0.4f, 0.6f, 0.8f};
	private float m_fRandomRotation = 0f;
	
	public string ItemName
	{
		get { return m_ItemName; }
	}
	
	public float Points
	{
		get { return m_Points; }
	}
	
	/// <summary>
	/// Overrides the default fall speed of 0.75 world units per second used by Update.
	/// </summary>
	public void SetFallRate(float f)
	{
		m_FallRate = f;
	}
	
	#region Item Handling
	/// <summary>
	/// Besides returning a texture path, this sets texture scale and offset, break colour and
	/// points as side effects, so callers must run it before reading m_cBreakColor or Points.
	/// </summary>
	public string ItemResourcePath(UFOItemTypes type)
	{		
		// A 0.2 scale shows one fifth of the atlas per axis, which is one item tile; the amulet
		// case restores 1 because its texture holds a single image.
		renderer.material.SetTextureScale("_MainTex", new Vector2(0.2f, 0.2f));
		string resourcesDir = LevelManager.Instance.AcrossLevelResourcePath;	
		switch(type)
		{
		case UFOItemTypes.Item_5pt:				
				m_cBreakColor = Color.green;	
				renderer.material.SetTextureOffset("_MainTex", new Vector2(m_fItemUVs[0], LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemUV));
				m_Points = LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemPoints[0];
			return resourcesDir + "ItemIcons/allitems";

		case UFOItemTypes.Item_10pt:		
				m_cBreakColor = new Color(203.0f / 255.0f, 0, 135.0f / 255.0f, 1.0f);
				renderer.material.SetTextureOffset("_MainTex", new Vector2(m_fItemUVs[1], LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemUV));
				m_Points = LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemPoints[1];
			return resourcesDir + "ItemIcons/allitems";				

		case UFOItemTypes.Item_25pt:		
				m_cBreakColor = new Color(203.0f / 255.0f, 119.0f / 255.0f, 0, 1.0f);
				renderer.material.SetTextureOffset("_MainTex", new Vector2(m_fItemUVs[2], LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemUV));
				m_Points = LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemPoints[2];
			return resourcesDir + "ItemIcons/allitems";	
			
		case UFOItemTypes.Item_50pt:	
				m_cBreakColor = new Color(203.0f / 255.0f, 0, 0, 1.0f);
				renderer.material.SetTextureOffset("_MainTex", new Vector2(m_fItemUVs[3], LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemUV));
				m_Points = LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemPoints[3];
			return resourcesDir + "ItemIcons/allitems";	
			
		case UFOItemTypes.Item_100pt:
				m_cBreakColor = new Color(0, 220.0f / 255.0f, 1, 1.0f);
				renderer.material.SetTextureOffset("_MainTex", new Vector2(m_fItemUVs[4], LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemUV));
				m_Points = LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_fItemPoints[4];
			return resourcesDir + "ItemIcons/allitems";
			
		case UFOItemTypes.Item_Amulet:
				m_cBreakColor = Color.white;
				renderer.material.SetTextureScale("_MainTex", new Vector2(1.0f, 1.0f));
				renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
				m_Points = 0;
			return resourcesDir + "ItemIcons/amulet";
			
		// Other types get only the directory, and colour, points and UV offset keep their previous
		// values.
		default:
			return resourcesDir;
		}
	}
	
	private void DestroyItem()
	{
		m_bPlayBreakSound = true;
		Destroy(gameObject);
	}
	
	public void UpdateTexture()
	{
		m_MeshRenderer.material.mainTexture = Resources.Load(ItemResourcePath(m_ItemType), typeof(Texture2D)) as Texture2D;
	}
	#endregion

	private void Update()
	{
		// Above the floor the item falls by deltaTime times rate; for example, 0.75 × 0.02 s gives
		// 0.015 units in that frame.
		if(transform.position.y > -0.82f)
		{
			transform.Translate(Vector3.down * (Time.deltaTime * m_FallRate), Space.World);
		}
		else
		{
			if(m_Break != null)
			{
				m_MeshRenderer.enabled = false;
				m_Break.renderer.enabled = true;
				m_Break.particleEmitter.emit = true;
				Invoke("DestroyItem", m_Break.particleEmitter.maxEnergy);
				
				// This branch runs every frame until DestroyItem fires, so the flag limits the
				// sound and "MissedOne" to one play per break.
				if(m_bPlayBreakSound)
				{
					AudioManager.Instance.PlayOneShot("eggbreak");
					m_bPlayBreakSound = false;
					Messenger.Broadcast("MissedOne");
				}
			}
		}
		
		transform.Rotate(Vector3.forward, m_fRandomRotation, Space.World);
		
		// The item is broadcast on every frame while its height lies strictly between -0.6 and
		// -0.45.
		if(transform.position.y < -0.45f)
		{
			if(transform.position.y > -0.6f)
			{
				Messenger<GameObject>.Broadcast("UFOItemInNog", gameObject );
			}
		}		
	}
	
	public override void GalmeraStart()
	{
		base.GalmeraStart();	

		m_MeshRenderer = GetComponent<MeshRenderer>();
		
		// The integer Range excludes 100, giving weights of 45, 23, 15, 9, 5 and 3 percent; for
		// example, 70 falls in the 68–82 band and yields Item_25pt.
		int rand = Random.Range(0, 100);
		
		if(rand < 45)
		{
			m_ItemType = UFOItemTypes.Item_5pt;
		}
		else if(rand < 68)
		{
			m_ItemType = UFOItemTypes.Item_10pt;
		}
		else if(rand < 83)
		{
			m_ItemType = UFOItemTypes.Item_25pt;
		}
		else if(rand < 92)
		{
			m_ItemType = UFOItemTypes.Item_50pt;
		}
		else if(rand < 97)
		{
			m_ItemType = UFOItemTypes.Item_100pt;
		}
		else if(rand < 100)
		{
			m_ItemType = UFOItemTypes.Item_Amulet;
		}
		m_MeshRenderer.material.mainTexture = Resources.Load(ItemResourcePath(m_ItemType), typeof(Texture2D)) as Texture2D;
		// This relies on the colour set by ItemResourcePath on the line above.
		m_Break.renderer.material.color = m_cBreakColor;
		
		// Degrees per frame around world Z, applied in Update.
		m_fRandomRotation = Random.Range(-4.5f, 4.5f);
	}
	
	/// <summary>
	/// Runs the same shatter sequence as the floor break, but plays no sound and sends no
	/// "MissedOne".
	/// </summary>
	void OnBreakItems()
	{
		renderer.enabled = false;
		m_Break.renderer.enabled = true;
		m_Break.particleEmitter.emit = true;
		Invoke("DestroyItem", m_Break.particleEmitter.maxEnergy);
	}
	
	/// <summary>
	/// Subscribing on enable and removing on disable keeps disabled or destroyed items from
	/// receiving "BreakItems".
	/// </summary>
	private void OnEnable()
	{
		Messenger.AddListener("BreakItems", OnBreakItems);
	}
	
	private void OnDisable()
	{
		Messenger.RemoveListener("BreakItems", OnBreakItems);
	}
}
