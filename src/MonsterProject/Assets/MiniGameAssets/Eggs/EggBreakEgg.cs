/*
 * Runs a draggable egg in a mini-game. On start it randomly picks one of five point tiers, loads
 * the matching icon texture and tints its break object. A touch that begins over the egg claims it
 * for that finger. Moves then drag the egg and broadcast its position, and ending or cancelling
 * the touch releases it and broadcasts the egg object. While enabled, a "BreakItems" message hides
 * the egg and shows its break object emitting particles.
 */
using UnityEngine;

public enum EggBreakEggTypes {
	Item_5pt,
	Item_10pt,
	Item_25pt,
	Item_50pt,
	Item_100pt,	
};

public class EggBreakEgg : TouchHandler {
	[SerializeField]public string m_SelectSound = "PresentWrapB"; //play this when egg is selected.
	public string m_ItemName;	
	public EggBreakEggTypes m_ItemType;
	public float m_Points = 1.0f;
	public Color m_EggColor;
	public GameObject m_Break;
	private int m_iFingerId=-1;
	private MeshRenderer m_MeshRenderer;

	public Color m_cBreakColor = Color.white;
	
	
	public string ItemName
	{
		get{ return m_ItemName;}
	}
	
	public float Points
	{
		get{return m_Points;}
	}
	
	/// <summary>
	/// Also sets m_cBreakColor as a side effect, so GalmeraStart must call this before tinting
	/// m_Break. An unlisted type leaves the colour unchanged and returns only the base path.
	/// </summary>
	public string ItemResourcePath(EggBreakEggTypes type)
	{
		string str=LevelManager.Instance.AcrossLevelResourcePath;
		switch(type)
		{
		case EggBreakEggTypes.Item_5pt: 		m_cBreakColor=Color.green; 				return str+"ItemIcons/5ptItem";
		case EggBreakEggTypes.Item_10pt: 		m_cBreakColor=new Color(0.796f,0f,0.53f); return str+"ItemIcons/10ptItem";
		case EggBreakEggTypes.Item_25pt: 		m_cBreakColor=new Color(0.796f,0.467f,0f); return str+"ItemIcons/25ptItem";
		case EggBreakEggTypes.Item_50pt: 		m_cBreakColor=new Color(0.796f,0f,0f); return str+"ItemIcons/50ptItem";
		case EggBreakEggTypes.Item_100pt: 	m_cBreakColor=new Color(0,0.863f,1); return str+"ItemIcons/100ptItem";
		}
		
		return str;
	}
	
	public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
	{
		// A value of -1 means no finger owns the egg. While one does, touches from other fingers
		// fall through and return false.
		if(m_iFingerId>-1)
		{
			if (iFingerId == m_iFingerId)
			{
				if (phase == TouchPhase.Moved)
				{
					MoveToTouchPosition(position);
					Messenger<Vector2>.Broadcast("EggMoved", transform.position);
				}
				else if (phase == TouchPhase.Ended)
			    {
					m_iFingerId=-1;
					MoveToTouchPosition(position);
					Messenger<GameObject>.Broadcast("EggBreakEggEnded",gameObject);

			    }
				else if (phase == TouchPhase.Canceled)
				{
					m_iFingerId=-1;
					Messenger<GameObject>.Broadcast("EggBreakEggEnded",gameObject);
				}				
				
				// Returns true for every phase of the owning finger, including Stationary, so that
				// touch is consumed.
				return true;
			}
		}
		else
		{
			if(phase== TouchPhase.Began)
			{
				// m_MiniGameItem has to be true for touch input
				m_MiniGameItem = true;
				if(CheckOverHandler(position))
				{
					m_iFingerId=iFingerId;
					AudioManager.Instance.PlayOneShot(m_SelectSound, 0);
					Messenger.Broadcast("EggTouched");
					return true;
				}
			}	
		}
		return false;
	}
	
	
	public override void GalmeraStart ()
	{
		base.GalmeraStart ();
		
		// The integer overload excludes the maximum, so iChoice is 0 to 4 and each tier is equally
		// likely. The default case takes 4 and gives 100 points.
		int iChoice=Random.Range(0,5);
		
		switch(iChoice)
		{
		case 0:m_ItemType=EggBreakEggTypes.Item_5pt; m_Points=5;break;
		case 1:m_ItemType=EggBreakEggTypes.Item_10pt; m_Points=10;break;
		case 2:m_ItemType=EggBreakEggTypes.Item_25pt; m_Points=25;break;
		case 3:m_ItemType=EggBreakEggTypes.Item_50pt; m_Points=50;break;
		default:m_ItemType=EggBreakEggTypes.Item_100pt; m_Points=100;break;
		}
		
		
		m_MeshRenderer = GetComponent<MeshRenderer>();
		m_MeshRenderer.material.mainTexture = Resources.Load(ItemResourcePath(m_ItemType), typeof(Texture2D)) as Texture2D;
		m_Break.renderer.material.color=m_cBreakColor;
	}
	
	
	private void OnBreakItems()
	{
		renderer.enabled=false;
		m_Break.renderer.enabled=true;
		m_Break.particleEmitter.emit=true;
		
	}
	
	private void OnEnable()
	{
		// Listening only while enabled keeps disabled eggs from reacting to BreakItems.
		Messenger.AddListener("BreakItems", OnBreakItems);
	}
	
	private void OnDisable()
	{
		Messenger.RemoveListener("BreakItems", OnBreakItems);
	}
}
