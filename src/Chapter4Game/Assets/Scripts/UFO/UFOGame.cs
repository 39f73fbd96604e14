/*
 * Runs a catch-the-falling-items minigame. Awake configures a looping spline and shows the
 * instruction panel only on the first play; otherwise the spline starts 1.5 s later and begins a
 * self-rescheduling DropItem loop that spawns items at the ship with ever shorter gaps and faster
 * falls. Items reported in the nog are tested against the bag by a HUD ray and scored by type, and
 * each "MissedOne" message adds a strike. Reaching the strike limit stops drops, writes score and
 * per-type counts to LevelManager 0.72 s later, reverses the nog setup made in GalmeraStart and
 * destroys this object.
 */
using UnityEngine;


public class UFOGame : GalmeraBehaviour
{
	public PackedSprite	m_YolkShip				=	null;	
	private float	m_SolvedPoints = 0f;
	public SplineController m_MainSpline = null;
	public GameObject m_PathRoot = null;
	public GameObject[] m_Nodes = null;
	public GameObject m_Item	=	null;
	public UIPanel		m_InstructionPanel		=	null;
	string[] m_sNodeNames = new string[24]
    {
       "b",
       "c",
       "d",
       "e",
       "f",
       "g",
       "h",
       "i",
       "j",
       "k",
       "l",
       "m",
       "n",
       "o",
       "p",
       "q",
       "r",
       "s",
       "t",
       "u",
       "v",
       "w",
       "x",
       "y"
    };
	
	private ItemBag m_ItemBag = null;
	private float m_fMiniGamePoints = 0f;
	
	private float m_fDropRate = 0f;
	private float m_fFallRate = 0.75f;
	
	private int m_iNumOfStrikes = 0;
	private int m_iNumberOfItems = 0;
	/// <summary>
	/// Catch counts per type: indexes 0 to 3 hold the 5, 10, 25 and 50 point items, index 4 the 100
	/// point item.
	/// </summary>
	private int[] m_iNumberOfItemsByType = new int[5];
	
	/// <summary>
	/// Init member vars
	/// </summary>
	private void Awake()
	{
		foreach(GameObject node in m_Nodes)
		{
			// Names are drawn at random, so several nodes can share a name.
			node.name = m_sNodeNames[Random.Range(0, m_sNodeNames.Length)];
		}
		
		m_MainSpline.SplineRoot = m_PathRoot;
		m_MainSpline.Duration = 8f;
		m_MainSpline.OrientationMode = eOrientationMode.NODE;
		m_MainSpline.WrapMode = eWrapMode.LOOP;		
		m_MainSpline.AutoStart = false;
		m_MainSpline.AutoClose = true;
		m_MainSpline.HideOnExecute = true;
		
		Messenger<bool, int>.Broadcast("MuteBackgroundMusic", false, 1);
		audio.mute = (PlayerPrefs.GetString("MusicToggle", "On") == "Off") ? true : false;
		
		// The preference flips to False on first show, so later runs skip the panel and start at
		// once.
		if(PlayerPrefs.GetString("FirstTimePlayingUFO", "True") == "True")
		{
			m_InstructionPanel.BringIn();
			PlayerPrefs.SetString("FirstTimePlayingUFO", "False");
		}
		else
		{
			DismissInstructions();
		}
	}
	
	private void DismissInstructions()
	{
		m_InstructionPanel.Dismiss();
		Invoke("StartSpline", 1.5f);
	}
	
	private void StartSpline()
	{
		m_MainSpline.FollowSpline();
		DropItem();
	}
	
	/// <summary>
	/// Update internal variables from messages.
	/// </summary>
	private	void	OnUFOItemInBag( GameObject item )
	{
		UFOItem ufoItem = item.GetComponent<UFOItem>();
		
		if(item != null)
		{
			switch(ufoItem.m_ItemType)
			{
			case UFOItemTypes.Item_100pt:
				{
					AudioManager.Instance.PlayOneShot("diamondGulp");
					// IncreaseMiniGamePoints returns the running total, so the floating number and
					// label show the total so far, not this item's value.
					float points = IncreaseMiniGamePoints(ufoItem.m_Points);
					Messenger<int, string>.Broadcast("SetFloatingNumber", Mathf.RoundToInt(points), ufoItem.ItemName);
					Messenger.Broadcast("AnimateBag");
					Messenger<string>.Broadcast("SetMiniGamePointsLabel", points.ToString());
					m_iNumberOfItems++;
					m_iNumberOfItemsByType[4]++;
					Destroy(item);
				}
				break;
			case UFOItemTypes.Item_Amulet:
				AudioManager.Instance.PlayOneShot("amuletGulp");
				Messenger.Broadcast("AnimateBag");
				// Amulets add no points and are counted in neither m_iNumberOfItems nor the
				// per-type counts.
				LevelManager.Instance.AddToAmulets(1);
				Destroy(item);
				break;
			default:
				{
					float points = IncreaseMiniGamePoints(ufoItem.m_Points);
					Messenger<int, string>.Broadcast("SetFloatingNumber", Mathf.RoundToInt(points), ufoItem.ItemName);
					Messenger.Broadcast("AnimateBag");
					Messenger<string>.Broadcast("SetMiniGamePointsLabel", points.ToString());
					AudioManager.Instance.PlayOneShot("gulp_" + Random.Range(1, 7).ToString());
					m_iNumberOfItems++;
					switch(ufoItem.m_ItemType)
					{
					case UFOItemTypes.Item_5pt:
						m_iNumberOfItemsByType[0]++;
						break;
					case UFOItemTypes.Item_10pt:
						m_iNumberOfItemsByType[1]++;
						break;
					case UFOItemTypes.Item_25pt:
						m_iNumberOfItemsByType[2]++;
						break;
					case UFOItemTypes.Item_50pt:
						m_iNumberOfItemsByType[3]++;
						break;				
				}
				
					Destroy(item);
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
	
	private void NextLevel()
	{
		// Cancels every pending Invoke, including DropItem, before the broadcasts undo what
		// GalmeraStart set up.
		CancelInvoke();	
		
		Messenger<bool>.Broadcast( "MoveNog", false );
		Messenger<int>.Broadcast("SwitchNogCollider", 0);
		Messenger<bool>.Broadcast( "TurnOffHover",  false );
		Messenger.Broadcast( "MoveNogBack" );
		Messenger<bool, int>.Broadcast("MuteBackgroundMusic", true, 1);
		
		// Destroying the object runs OnDisable, which removes both message listeners.
		DestroyObject(gameObject);
	}
	
	private void Outro()
	{
		// m_SolvedPoints starts at 0, so the stored score is the rounded minigame total, e.g. 87.6
		// becomes 88.
		m_SolvedPoints += m_fMiniGamePoints;
		LevelManager.Instance.MiniGameScore = Mathf.RoundToInt(m_SolvedPoints);
		LevelManager.Instance.CurrentMiniGameItems = m_iNumberOfItems;	
		for(int i = 0; i < m_iNumberOfItemsByType.Length; i++)	
			LevelManager.Instance.AddToMiniGameItems(i, m_iNumberOfItemsByType[i]);
		Messenger<int>.Broadcast("CountDownMiniGamePoints", Mathf.RoundToInt(m_SolvedPoints));
		Messenger<int>.Broadcast("StartOutro", 6); //This starts countdown.
		NextLevel();
	}
	
	private void DropItem()
	{
		GameObject item = Instantiate(m_Item, m_YolkShip.transform.position, m_Item.transform.rotation) as GameObject;
		
		//Increse frequency of drops
		if(m_fDropRate >= 0.35f)
		{
			// Starting from 1.2 s the gap shrinks about 3% per drop, 1.2 → 1.165 → 1.131, and
			// stops shrinking once it falls below 0.35.
			m_fDropRate /= 1.03f;
		}
		
		// Fall speed grows 2% on every drop with no cap: 0.75 → 0.765 → 0.780.
		m_fFallRate *= 1.02f;
		item.GetComponent<UFOItem>().SetFallRate(m_fFallRate);
		
		AudioManager.Instance.PlayOneShot("CatchTheGemsDrop");
		// Each drop schedules the next, so the loop runs until CancelInvoke in EndGame or
		// NextLevel.
		Invoke("DropItem", m_fDropRate);
	}
	

	/// <summary>
	/// Determines whether UFO Item is in nog or not
	/// </summary>
	/// <param name="item">Game object.</param>
	private void	OnUFOItemInNog( GameObject item )
	{
		// The item's position becomes a HUD ray so the bag's hit test decides the catch; items not
		// over the bag are ignored here.
		Ray ray = CameraHUD.m_Singleton.HUDWorldPointToRay(item.transform.position);
		
		if( m_ItemBag.IsOverObject( ray ) )
		{
			OnUFOItemInBag( item );
		}
	}	
	
	private void AddStrike()
	{
		m_iNumOfStrikes += 1;
		
		// The limit is the value of powerup 0 at its current level; the exact equality means the
		// game ends on the strike that reaches it.
		if(m_iNumOfStrikes == LevelManager.Instance.m_PowerupInfo[0].m_Value[LevelManager.Instance.m_PowerupInfo[0].m_Level])
		{
			EndGame();
		}
	}
	
	private void EndGame()
	{		
		Messenger.Broadcast("BreakItems");
		CancelInvoke("DropItem");
		Invoke("Outro", 0.72f);
	}
	
	public override void GalmeraStart()
	{
		base.GalmeraStart();
		
		InputManager.m_Singleton.EnableInput( true );
		
		m_ItemBag = GameObject.Find( "NogBag" ).GetComponent<ItemBag>();
		// DropItem uses this as its first gap and shrinks it from there.
		m_fDropRate = 1.2f;
		
		Messenger<bool>.Broadcast( "MoveNog", true );
		Messenger<int>.Broadcast("SwitchNogCollider", 1);
		Messenger<bool>.Broadcast( "TurnOffHover",  true );
	}
	
	private void Update()
	{
		// Slides the bag's parent right at 3 units per second until its x is no longer negative.
		if(m_ItemBag.transform.parent.position.x < 0)
			m_ItemBag.transform.parent.Translate(Vector3.right * Time.deltaTime * 3f);
	}
	
	private void OnEnable()
	{
		Messenger<GameObject>.AddListener("UFOItemInNog", OnUFOItemInNog);
		Messenger.AddListener("MissedOne", AddStrike);
	}
	
	private void OnDisable()
	{
		Messenger<GameObject>.RemoveListener("UFOItemInNog", OnUFOItemInNog);
		Messenger.RemoveListener("MissedOne", AddStrike);
	}
}
