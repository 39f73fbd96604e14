/*
 * Runs the egg-breaking mini-game: on start it places one egg at each offset in m_vItemPositions
 * from this object. For 12.5 seconds it scores each egg reported by EggBreakEggEnded whose screen
 * point lies over the NogBag ItemBag. When time is up it banks the base points plus the score,
 * breaks the items, asks for outro clip 8 and destroys the rest 0.72 seconds later.
 */
using UnityEngine;
using System.Collections;

public class EggBreakGame : GalmeraBehaviour {
	public GameObject m_Item;
	public Vector3[] m_vItemPositions;
	public float m_SolvedPoints = 10.0f;

	private ItemBag m_ItemBag;
	private float m_fMiniGamePoints;
	private float m_fGameTime = 12.5f;
	private float m_fTimeKeeper;
	private bool m_bStartTimer;
	private ArrayList m_aItems = new ArrayList();

	void OnEggBreakEggEnded(GameObject item)
	{
		Ray ray = CameraHUD.m_Singleton.HUDWorldPointToRay(item.transform.position);
		// The ray goes from the HUD camera through the egg's screen point; eggs outside the bag
		// stay in play.
		if (m_ItemBag.IsOverObject(ray))
		{
			EggBreakEgg itemScript = item.GetComponent<EggBreakEgg>();
			m_fMiniGamePoints += itemScript.Points;
			Messenger<int, string>.Broadcast("SetFloatingNumber", Mathf.RoundToInt(itemScript.Points), itemScript.ItemName);
			m_aItems.Remove(item);
			DestroyObject(item);
		}
	}

	void SpawnItems()
	{
		foreach (Vector3 position in m_vItemPositions)
		{
			m_aItems.Add(Instantiate(m_Item, transform.position + position, m_Item.transform.rotation));
		}
	}

	void Outro()
	{
		m_SolvedPoints += m_fMiniGamePoints;
		LevelManager.Instance.AddToLevelPointsOnly(m_SolvedPoints);
		Messenger.Broadcast("BreakItems", MessengerMode.DONT_REQUIRE_LISTENER);
		Invoke("DestroyRemainingItems", .72f);
		Messenger<int>.Broadcast("StartOutro", 8);
	}

	void DestroyRemainingItems()
	{
		foreach (GameObject item in m_aItems)
		{
			Destroy(item);
		}
		Destroy(gameObject);
	}

	void Update()
	{
		if (m_bStartTimer)
		{
			m_fTimeKeeper += Time.deltaTime;
			if (m_fTimeKeeper >= m_fGameTime)
			{
				Outro();
				// Cleared so that Outro and its broadcasts run only once.
				m_bStartTimer = false;
			}
		}
	}

	public override void GalmeraStart()
	{
		base.GalmeraStart();
		InputManager.m_Singleton.EnableInput(true);
		m_bStartTimer = true;
		m_ItemBag = GameObject.Find("NogBag").GetComponent<ItemBag>();
		SpawnItems();
	}

	void OnEnable()
	{
		Messenger<GameObject>.AddListener("EggBreakEggEnded", OnEggBreakEggEnded);
	}

	void OnDisable()
	{
		Messenger<GameObject>.RemoveListener("EggBreakEggEnded", OnEggBreakEggEnded);
	}
}
