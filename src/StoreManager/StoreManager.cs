/*
 * Keeps the current profile's consumable counts and owned non-consumables, loading them from
 * EncryptedProfilePrefs on Awake and writing each count change straight back. Purchases go through
 * Billing.Purchase; only when it returns true is a count raised or an item marked owned, and
 * listeners hear about it through the UpdateConsumable, UpdateNonConsumable and PurchaseSucceeded
 * messages. Instance finds the scene's manager or, when there is none, spawns one from Resources.
 */
using UnityEngine;

/// <summary>
/// The player's gems (consumable 0) and amulets (consumable 1), the bought features (non consumable 0 = X2 gems)
/// and the in-app purchases through the app store's billing service. Kept per profile in EncryptedProfilePrefs.
/// </summary>
public class StoreManager : MonoBehaviour {
	
	/// <summary>
	/// An index into this array is the "type" used by every method, and each id is also that
	/// count's prefs key; Awake sizes the count array from it.
	/// </summary>
	public string[] m_ConsumableIds = new string[] { "gems", "amulets" };
	public ConsumablePackInfo[] m_GemPacks;
	public ConsumablePackInfo[] m_AmuletPacks;
	public NonConsumableInfo[] m_NonConsumableInfo;
	public bool m_bUseAmazonMarket = false;
	
	private int[] m_iConsumableCount;
	
	private static StoreManager _instance = null;
	/// <summary>
	/// It looks for an existing manager first; otherwise it spawns the Resources prefab
	/// "Scripts/StoreManager", and only that spawned copy is kept across scene loads.
	/// </summary>
	public static StoreManager Instance {
		get {
			if (!_instance) {
				_instance = (StoreManager)FindObjectOfType(typeof(StoreManager));
				if (!_instance) {
					GameObject ToDontDestroy = (GameObject)Instantiate(Resources.Load("Scripts/StoreManager"));
					DontDestroyOnLoad(ToDontDestroy);
					_instance = ToDontDestroy.GetComponent<StoreManager>();
				}
			}
			return _instance;
		}
	}
	
	void Awake() {
		// The most recently woken manager becomes the instance; the count array must exist before
		// LoadPrefs fills it.
		_instance = this;
		m_iConsumableCount = new int[m_ConsumableIds.Length];
		LoadPrefs();
	}
	
	public bool HasIAP {
		get { return Billing.IsAvailable; }
	}
	
	public bool UseAmazonMarket {
		get { return m_bUseAmazonMarket; }
	}
	
	public int GetConsumableCount(int type) {
		return m_iConsumableCount[type];
	}
	
	public void SetConsumableCount(int type, int count) {
		// Only a real change writes and broadcasts. On load the counts start at 0, so a stored 0
		// stays silent while a stored 5 is written back and announced.
		if (m_iConsumableCount[type] != count) {
			m_iConsumableCount[type] = count;
			EncryptedProfilePrefs.PlayerPrefs.SetInt(m_ConsumableIds[type], count);
			Messenger<string>.Broadcast("UpdateConsumable", m_ConsumableIds[type]);
		}
	}
	
	public bool HasNonConsumable(int index) {
		return m_NonConsumableInfo[index].HasNonConsumable;
	}
	
	public NonConsumableInfo GetNonConsumableInfo(int index) {
		return m_NonConsumableInfo[index];
	}
	
	public ConsumablePackInfo GetConsumablePackInfo(int type, int pack) {
		// Type 0 selects gem packs, and any other type selects amulet packs.
		return (type == 0 ? m_GemPacks : m_AmuletPacks)[pack];
	}
	
	public void BuyConsumable(int type, int pack) {
		ConsumablePackInfo info = GetConsumablePackInfo(type, pack);
		if (Billing.Purchase(info.m_ProductId)) {
			// A 100-unit pack bought with 250 gems in hand gives 350, saved and broadcast through
			// SetConsumableCount.
			SetConsumableCount(type, GetConsumableCount(type) + info.m_Amount);
			Messenger<string>.Broadcast("PurchaseSucceeded", info.m_ProductId);
		}
	}
	
	public void BuyNonConsumable(int index) {
		NonConsumableInfo info = m_NonConsumableInfo[index];
		if (Billing.Purchase(info.m_ProductId)) {
			info.HasNonConsumable = true;
			// Ownership is stored as 1, and LoadPrefs treats only an exact 1 as owned.
			EncryptedProfilePrefs.PlayerPrefs.SetInt(info.m_ProductId, 1);
			Messenger<string>.Broadcast("UpdateNonConsumable", info.m_ProductId);
			Messenger<string>.Broadcast("PurchaseSucceeded", info.m_ProductId);
		}
	}
	
	/// <summary>
	/// Calling this after switching EncryptedProfilePrefs to another profile loads that profile,
	/// broadcasting every count that differs.
	/// </summary>
	public void LoadPrefs() {
		for (int i = 0; i < m_ConsumableIds.Length; i++) {
			SetConsumableCount(i, EncryptedProfilePrefs.PlayerPrefs.GetInt(m_ConsumableIds[i], 0));
		}
		foreach (NonConsumableInfo info in m_NonConsumableInfo) {
			info.HasNonConsumable = EncryptedProfilePrefs.PlayerPrefs.GetInt(info.m_ProductId, 0) == 1;
		}
	}
	
	public void SavePrefs() {
		for (int i = 0; i < m_ConsumableIds.Length; i++) {
			EncryptedProfilePrefs.PlayerPrefs.SetInt(m_ConsumableIds[i], m_iConsumableCount[i]);
		}
		foreach (NonConsumableInfo info in m_NonConsumableInfo) {
			EncryptedProfilePrefs.PlayerPrefs.SetInt(info.m_ProductId, info.HasNonConsumable ? 1 : 0);
		}
		// SetConsumableCount never calls Save, so this is the step that flushes PlayerPrefs to
		// storage.
		EncryptedProfilePrefs.PlayerPrefs.Save();
	}
}
