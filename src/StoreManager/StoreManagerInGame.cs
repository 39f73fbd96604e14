/*
 * Builds the in-game store's scroll list from LevelManager's powerup and pod-upgrade tables, in
 * three sections, each headed by a separator item: powerups, non-premium pods, then premium pods.
 * Start builds the list once. A "LoadedPrefs" message clears and rebuilds it, "UpdatePodList" only
 * refreshes the list's camera, and "UpdateCoins" rewrites the coin label. Listeners are added in
 * OnEnable and removed in OnDisable, so a disabled store ignores these messages.
 */
using UnityEngine;

public class StoreManagerInGame : GalmeraBehaviour {
	
	public UIScrollList m_PowerupsList;
	public GameObject m_PowerupItemPrefab;
	public GameObject m_PodUpgradeItemPrefab;
	public GameObject m_StoreItemSeparatorPrefab;
	public SpriteText m_CoinsLabel;
	
	public void UpdateCoins() {
		// Shows the current coin count as plain integer text.
		m_CoinsLabel.Text =  LevelManager.Instance.CurrentCoins.ToString();
	}
	
	public void PowerupsSelect() {
		
	}
	
	
	void UpdatePowerupsList() {
		m_PowerupsList.UpdateCamera();
		
	}
	
	void InitPowerupsList() {
		
		//POWERPODS
		GameObject powerpodsSeperator = Instantiate(m_StoreItemSeparatorPrefab) as GameObject;
		UIListItemContainer powerpodsContainer = powerpodsSeperator.GetComponent<UIListItemContainer>();
		// A separator's container text becomes the section heading.
		powerpodsContainer.Text = "Power-Ups";
		m_PowerupsList.AddItem(powerpodsContainer);
		
		for (int i = 0; i < LevelManager.Instance.m_PowerupInfo.Length; i++) {
			GameObject listItem = Instantiate(m_PowerupItemPrefab) as GameObject;
			PowerupItemHandler powerup = listItem.GetComponentInChildren<PowerupItemHandler>();
			// The handler gets index i and the container's Data gets entry i of the same array, so
			// both refer to one powerup.
			powerup.Initialize(i);
			
			UIListItemContainer uiList = listItem.GetComponent<UIListItemContainer>();
			uiList.Data = LevelManager.Instance.m_PowerupInfo[i];
			
			m_PowerupsList.AddItem(uiList);
		}
		
		//NORMAL PODS
		GameObject seperator = Instantiate(m_StoreItemSeparatorPrefab) as GameObject;
		UIListItemContainer container = seperator.GetComponent<UIListItemContainer>();
		container.Text = "Pods";
		m_PowerupsList.AddItem(container);
		
		
		for (int i = 0; i < LevelManager.Instance.m_PodUpgradeInfo.Length; i++) {
			// Both pod loops walk the same array with opposite premium tests, so each pod appears
			// once; premium flags [false, true, false] put indices 0 and 2 under "Pods" and 1
			// under "Power Pods", and Initialize keeps the array index, not the position in the
			// section.
			if (LevelManager.Instance.m_PodUpgradeInfo[i].m_Premium)
				continue;
			
			GameObject listItem = Instantiate(m_PodUpgradeItemPrefab) as GameObject;
			PodUpgradeItemHandler pod = listItem.GetComponentInChildren<PodUpgradeItemHandler>();
			pod.Initialize(i);
			
			UIListItemContainer uiList = listItem.GetComponent<UIListItemContainer>();
			uiList.Data = LevelManager.Instance.m_PodUpgradeInfo[i];
			
			m_PowerupsList.AddItem(uiList);
		}
		
		// PREMIUM PODS
		GameObject pseperator = Instantiate(m_StoreItemSeparatorPrefab) as GameObject;
		UIListItemContainer pcontainer = pseperator.GetComponent<UIListItemContainer>();
		pcontainer.Text = "Power Pods";
		m_PowerupsList.AddItem(pcontainer);
		
		for (int i = 0; i < LevelManager.Instance.m_PodUpgradeInfo.Length; i++) {
			if (!LevelManager.Instance.m_PodUpgradeInfo[i].m_Premium)
				continue;
			
			GameObject listItem = Instantiate(m_PodUpgradeItemPrefab) as GameObject;
			PodUpgradeItemHandler pod = listItem.GetComponentInChildren<PodUpgradeItemHandler>();
			pod.Initialize(i);
			
			UIListItemContainer uiList = listItem.GetComponent<UIListItemContainer>();
			uiList.Data = LevelManager.Instance.m_PodUpgradeInfo[i];
			
			m_PowerupsList.AddItem(uiList);
		}
		
		
	}
	
	void UpdateStoreList() {
		// Clearing first matters, since InitPowerupsList only appends and would otherwise
		// duplicate every section.
		m_PowerupsList.ClearList(true);
		InitPowerupsList();		
	}
	
	void GetFreeTokens() {
		// The event is logged before LevelManager handles the request.
		Analytics.logEvent("GetFreeTokens");
		LevelManager.Instance.GetFreeTokens();
	}
	
	void GetMoreGems() {
		Messenger.Broadcast("ShowGetMoreGemsPanel");		
	}

	// Use this for initialization
	void Start () {
		InitPowerupsList();
	}
	
	void OnEnable() {
		Messenger.AddListener("UpdateCoins", UpdateCoins);		
		Messenger.AddListener("UpdatePodList", UpdatePowerupsList);
		Messenger.AddListener("LoadedPrefs", UpdateStoreList);
	}
	
	void OnDisable() {
		Messenger.RemoveListener("UpdateCoins", UpdateCoins);		
		Messenger.RemoveListener("UpdatePodList", UpdatePowerupsList);
		Messenger.RemoveListener("LoadedPrefs", UpdateStoreList);
	}
}
