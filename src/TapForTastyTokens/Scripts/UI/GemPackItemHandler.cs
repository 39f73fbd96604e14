/*
 * Drives one store list row. It gets a category (0 for gems, 1 for amulets) and a pack index,
 * fills the title, description, icon and price from LevelManager and StoreManager data, and on
 * click starts the matching purchase. Negative pack indices select special rows: -2 is the offer
 * wall and -1 is the 2X non-consumable. A successful purchase is rebroadcast as "PurchasedGems",
 * which the surrounding panels use to close. "UpdateNonConsumable" refreshes the row's text and
 * button.
 */
using UnityEngine;

public class GemPackItemHandler : MonoBehaviour
{	
	
	public SpriteText m_Title;
	public SpriteText m_Description;
	public UIButton m_Button;
	public UIButton m_Icon;
	
	/// <summary>
	/// Holds the pack row index, -2 for the offer wall or -1 for 2X; it is checked before the
	/// category in both UpdateState and ButtonClicked.
	/// </summary>
	private int m_GemPackIndex = 0;
	private int m_ConsumableIndex = 0;
	/// <summary>
	/// Store pack index, passed to StoreManager for the price and to LevelManager for the buy call.
	/// </summary>
	private int m_ConsumablePackIndex = 0;
	
	public void Initialize(int index, int pack)
	{		
		m_ConsumableIndex = index;
		
		//The value passed in is the gems info index for Gems and the amulet info index for Amulets
		if(m_ConsumableIndex == 0)
		{
			// The pack value is stored only when this category value is below the length of the
			// info array; otherwise m_GemPackIndex keeps its current value.
			if(index < LevelManager.Instance.m_GemPackInfo.Length)
			{
				m_GemPackIndex = pack;
			}
		}
		else if(m_ConsumableIndex == 1)
		{
			if(index < LevelManager.Instance.m_AmuletPackInfo.Length)
			{
				m_GemPackIndex = pack;
			}
		}
		
		
		UpdateState();	
	}
	
	private void UpdateState()
	{
		//Offer Wall
		if(m_GemPackIndex <= -2)
		{
			m_Button.controlIsEnabled = OfferWall.Instance.HasOfferWall;	
		}	
		//2X
		else if(m_GemPackIndex <= -1)
		{
			 m_ConsumablePackIndex = -1;
		
			NonConsumableInfo info = StoreManager.Instance.GetNonConsumableInfo(0);
			
			m_Title.Text = info.m_NonConsumableName;
			m_Description.Text = info.m_NonConsumableName;
			
			// Once the item is owned, the button reads Bought and is disabled; otherwise it shows
			// the cost and is enabled only when in-app purchase is available.
			m_Button.Text = ( info.HasNonConsumable == true ) ? "Bought" : "$" + info.m_Cost.ToString();
			m_Button.controlIsEnabled = StoreManager.Instance.HasIAP && !info.HasNonConsumable;
		}
		else
		{
			if(m_ConsumableIndex == 0)
			{
				// The pack index is used directly as an array index, so here it must be within the
				// info array.
				GemPackInfo packinfo = LevelManager.Instance.m_GemPackInfo[m_GemPackIndex];
				
				m_Title.Text = packinfo.m_Name;
				m_Description.Text = packinfo.m_Description;
				m_Icon.SetTexture(packinfo.m_Icon);
				
				m_ConsumablePackIndex = packinfo.m_ConsumablePackIndex;
			}
			else if(m_ConsumableIndex == 1)
			{
				AmuletPackInfo amuletinfo = LevelManager.Instance.m_AmuletPackInfo[m_GemPackIndex];
				
				m_Title.Text = amuletinfo.m_Name;
				m_Description.Text = amuletinfo.m_Description;
				m_Icon.SetTexture(amuletinfo.m_Icon);
				
				m_ConsumablePackIndex = amuletinfo.m_ConsumablePackIndex;
			}
			
			// The category and the pack's own store index together select the price entry.
			ConsumablePackInfo consumableinfo = StoreManager.Instance.GetConsumablePackInfo(m_ConsumableIndex, m_ConsumablePackIndex);
			
			m_Button.Text = "$" + consumableinfo.m_Cost.ToString();
			m_Button.controlIsEnabled = StoreManager.Instance.HasIAP;
		}
				
	}
	
	public void ButtonClicked()
	{
		//Offer Wall
		if(m_GemPackIndex <= -2)
		{
			Analytics.logEvent("GetFreeTokensFromStore");
			LevelManager.Instance.GetFreeTokens();	
		}
		//2X
		else if(m_GemPackIndex <= -1)
		{
			Analytics.logEvent("GetX2FromStore");
			LevelManager.Instance.BuyX2GemsNonConsumable();	
		}
		else
		{
			//Has selected a gem pack
			if(m_ConsumablePackIndex >= 0)
			{
				//Gems
				if(m_ConsumableIndex == 0)
				{
					Analytics.logEvent("GetGemsFromStore");
					print(m_ConsumablePackIndex.ToString());
					print(m_ConsumableIndex.ToString());
					LevelManager.Instance.BuyGemsConsumable(m_ConsumablePackIndex);	
				}
				//Amulets
				else if(m_ConsumableIndex == 1)
				{
					Analytics.logEvent("GetAmuletsFromStore");
					LevelManager.Instance.BuyAmuletsConsumable(m_ConsumablePackIndex);	
				}
			}
		}
		
	}

    
    /// <summary>
    /// Ignores the name and rebuilds the whole row, so a 2X row switches to Bought once
    /// StoreManager reports ownership.
    /// </summary>
    void UpdateNonConsumable(string name)
    {
        UpdateState();
    }

    void PurchaseSucceeded(string item)
    {
        Messenger.Broadcast("PurchasedGems");
    }

    void OnEnable()
    {
        Messenger<string>.AddListener("PurchaseSucceeded", PurchaseSucceeded);
        Messenger<string>.AddListener("UpdateNonConsumable", UpdateNonConsumable);

    }

    void OnDisable()
    {
        Messenger<string>.RemoveListener("PurchaseSucceeded", PurchaseSucceeded);
        Messenger<string>.RemoveListener("UpdateNonConsumable", UpdateNonConsumable);
    }	
}
