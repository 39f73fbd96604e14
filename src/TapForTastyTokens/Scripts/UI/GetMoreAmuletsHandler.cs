/*
 * Fills a scroll list with one row per amulet pack at Start, and each row is set up as category 1
 * with its array index. When a purchase is reported through "PurchasedGems", the panel hides and
 * broadcasts "DismissGetMoreAmulets".
 */
using UnityEngine;

public class GetMoreAmuletsHandler : GalmeraBehaviour
{	
	//Panel
	public UIBistateInteractivePanel m_GetMorePanel;
	public UIScrollList m_AmuletPacksList;
	public GameObject m_GemPackItemPrefab;
	
	void InitAmuletPacksList()
	{
		m_AmuletPacksList.ClearList(true);
		
		for(int i = 0; i < LevelManager.Instance.m_AmuletPackInfo.Length; ++i)
		{
			
			// The row handler is looked up in the prefab's children, but the list container must
			// sit on the prefab's root.
			GameObject listItem = Instantiate(m_GemPackItemPrefab) as GameObject;
			GemPackItemHandler gemPack = listItem.GetComponentInChildren<GemPackItemHandler>();
			gemPack.Initialize(1, i); //1 is so we can specify Amulets
			
			UIListItemContainer itemContainer = listItem.GetComponent<UIListItemContainer>();
			m_AmuletPacksList.AddItem(itemContainer);
					
		}
	}
	
	void DismissPanel()
	{
		m_GetMorePanel.Hide();
		
		Messenger.Broadcast("DismissGetMoreAmulets");	
	}

	
    void Start()
    {
		InitAmuletPacksList();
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
