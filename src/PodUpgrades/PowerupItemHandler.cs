/*
 * Drives one shop row for a pod upgrade. Initialize stores the index, and a quarter second later
 * UpdateState fills in the title, description, icon, level bar and next price from LevelManager's
 * powerup info. A purchase raises the level and broadcasts UpdatePodList, which every enabled row
 * listens to, so all rows refresh and rebroadcast their spawn rates.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupItemHandler : MonoBehaviour
{
	public SpriteText m_Title;
	public SpriteText m_Description;
	public UISlider m_Level;
	public UIButton m_Button;
	public UIButton m_PowerupIcon;
	
	private int m_PowerupIndex;
	
	public void Initialize (int index)
	{
		if(index < LevelManager.Instance.m_PowerupInfo.Length)
		{
			m_PowerupIndex = index;
			// Indexes past the end of m_PowerupInfo are ignored, and the row then stays unfilled.
			Invoke("UpdateState", .25f);
		}
	}
	
	private void UpdateState()
	{
		PowerupInfo info = LevelManager.Instance.m_PowerupInfo[m_PowerupIndex];
		m_Title.Text = info.m_Name;
		m_Description.Text = info.m_Description;
		m_PowerupIcon.SetTexture(info.m_Icon);
		m_Level.Value = info.m_Level * .25f;
		// The price shown is for the next level; at the last m_Value entry the button reads MAX
		// and is disabled, e.g. with four values level 3 is the maximum.
		m_Button.Text = info.m_Level < info.m_Value.Length -1 ? info.m_Cost[info.m_Level+1].ToString() : "MAX";
		m_Button.controlIsEnabled = info.m_Level < info.m_Value.Length -1;
		Messenger<int,int>.Broadcast ("UpdatePowerupSpawnRates", m_PowerupIndex, info.m_Level);
	}

	
	public void ButtonClicked()
	{
		PowerupInfo info = LevelManager.Instance.m_PowerupInfo[m_PowerupIndex];
		
		// The next level's cost is charged; on success the level rises before the refresh
		// broadcast.
		if(LevelManager.Instance.SubFromCoins(info.m_Cost[info.m_Level+1]))
		{		
			info.m_Level++;
			Messenger.Broadcast("UpdatePodList");
			Messenger.Broadcast("ItemBought");
			AudioManager.Instance.PlayOneShot("ShopShipUncover", 0f);
			Analytics.logEvent("Upgraded " + info.m_Name, new Dictionary<string,string>() { {"Level", info.m_Level.ToString() } });

		}
		else
		{
			//"Not Enough Coins!"
			Messenger.Broadcast("CoinsWarning");
		}
	}
	
	void OnEnable()
	{
		Messenger.AddListener ("UpdatePodList", UpdateState);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener ("UpdatePodList", UpdateState);
	}
}
