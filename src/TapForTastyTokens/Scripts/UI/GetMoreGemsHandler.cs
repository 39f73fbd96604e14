/*
 * Builds the gem store list at Start, and after a purchase hides the panel and broadcasts
 * "DismissGetMoreGems". Rows are added in a fixed order: an offer wall row if one is available,
 * then a 2X row if the player does not own it, then one row per gem pack. The special rows use
 * their own prefabs and pass the negative pack indices that GemPackItemHandler reads as offer wall
 * (-2) and 2X (-1).
 */
using UnityEngine;

public class GetMoreGemsHandler : GalmeraBehaviour
{	
	//Panel
	public UIBistateInteractivePanel m_GetMorePanel;
	public UIScrollList m_GemPacksList;
	public GameObject m_GemPackItemPrefab;
	public GameObject m_GemFeatureItemPrefab;
	public GameObject m_GemFreeItemPrefab;
	
	void InitGemPacksList()
	{
		m_GemPacksList.ClearList(true);
		
		if(OfferWall.Instance.HasOfferWall)
		{
			GameObject listItem = Instantiate(m_GemFreeItemPrefab) as GameObject;			
			GemPackItemHandler gemPack = listItem.GetComponentInChildren<GemPackItemHandler>();			
			gemPack.Initialize(0, -2); //0 is so we can specify Gems	
			
			UIListItemContainer itemContainer = listItem.GetComponent<UIListItemContainer>();
			m_GemPacksList.AddItem(itemContainer);
		}		
			
		//2X Non-Consumable Item
		if(!LevelManager.Instance.HasX2)
		{			
			GameObject listItem = Instantiate(m_GemFeatureItemPrefab) as GameObject;			
			GemPackItemHandler gemPack = listItem.GetComponentInChildren<GemPackItemHandler>();			
			gemPack.Initialize(0, -1); //0 is so we can specify Gems	
			
			UIListItemContainer itemContainer = listItem.GetComponent<UIListItemContainer>();
			m_GemPacksList.AddItem(itemContainer);
		}		
		
		// When both special rows are present, gem pack i lands at list position i + 2.
		for(int i = 0; i < LevelManager.Instance.m_GemPackInfo.Length; ++i)
		{
			
			GameObject listItem = Instantiate(m_GemPackItemPrefab) as GameObject;
			GemPackItemHandler gemPack = listItem.GetComponentInChildren<GemPackItemHandler>();
			gemPack.Initialize(0, i); //0 is so we can specify Gems
			
			UIListItemContainer itemContainer = listItem.GetComponent<UIListItemContainer>();
			m_GemPacksList.AddItem(itemContainer);
					
		}
	}
	
    void Start()
    {
		InitGemPacksList();
    }
	
	void DismissPanel()
	{
		m_GetMorePanel.Hide();
		
		Messenger.Broadcast("DismissGetMoreGems");		
	}

	void OnEnable()
    {
		Messenger.AddListener("PurchasedGems", DismissPanel);
    }

    void OnDisable()
    {
		Messenger.RemoveListener("PurchasedGems", DismissPanel);
    }
	
}
