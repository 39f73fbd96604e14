/*
 * Shows one pod upgrade in the shop list and handles buying and selecting it, reading and writing
 * the shared entry in LevelManager.Instance.m_PodUpgradeInfo. Initialize stores the index and
 * draws the entry; ButtonClicked changes statuses and broadcasts "UpdatePodList", which makes
 * every enabled entry redraw through UpdateState. A status below zero shows as locked, zero as
 * owned, and above zero as selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class PodUpgradeItemHandler : MonoBehaviour
{
	public SpriteText m_Title;
	public SpriteText m_Description;
	public UIButton m_BG;
	public UIButton m_Button;
	public UIButton m_Icon;
	public UIButton m_IconFront;

	public Texture2D m_IconLocked;
	public Texture2D m_IconRate;

	private int m_PodUpgradeIndex;

	public void Initialize (int index)
	{
		// An out-of-range index is ignored, leaving the index at its default of 0 and nothing
		// drawn.
		if(index < LevelManager.Instance.m_PodUpgradeInfo.Length)
		{
			m_PodUpgradeIndex = index;
			UpdateState();
		}
	}

	private void UpdateState()
	{
		PodUpgradeInfo info = LevelManager.Instance.m_PodUpgradeInfo[m_PodUpgradeIndex];
		m_Title.Text = info.m_Name;
		m_Description.Text = info.m_Description;
		
		m_BG.SetState( info.m_Status > 0 ? 1 : 0);
		m_Button.SetState(info.m_Status > 1 ? 1 : 0 );
		m_Icon.SetTexture(info.m_ShipBehind);
		if(info.m_Status < 0)
		{
			m_Button.Text = info.m_Cost > 0 ? info.m_Cost.ToString() : "Free";
			m_Button.spriteText.Color = Color.white;
			m_IconFront.SetTexture(m_IconLocked);
		}
		else if(info.m_Status < 1)
		{
			m_Button.Text = "Select";
			m_Button.spriteText.Color = Color.white;
			m_IconFront.SetTexture(info.m_ShipFront);
		}
		else
		{
			m_Button.Text = "Selected";
			m_Button.spriteText.Color = Color.red;
			m_IconFront.SetTexture(info.m_ShipFront);
			// Every redraw of the selected entry pushes its sprites to LevelManager and announces
			// the ship change.
			LevelManager.Instance.SetShip(info.m_ShipBehind, info.m_ShipFront);
			Messenger.Broadcast("ChangeShip");
			Messenger<int>.Broadcast("UpdateShipStats", m_PodUpgradeIndex);
		}
	}
	
	public void ButtonClicked()
	{
		
		PodUpgradeInfo info = LevelManager.Instance.m_PodUpgradeInfo[m_PodUpgradeIndex];

		if(info.m_Status < 0)
		{
			if(LevelManager.Instance.CurrentCoins >= info.m_Cost)
			{
				// A status below -1 is unlocked without charging coins or posting the achievement.
				if(info.m_Status == -1)
				{
					// A negative cost unlocks the pod by opening the rate link instead of taking
					// coins.
					if(info.m_Cost < 0)
					{
						Analytics.logEvent("RateThisApp");
						Application.OpenURL(LevelManager.Instance.RateThisAppURL);
					}
					else
					{
						LevelManager.Instance.SubFromCoins(info.m_Cost);
						AudioManager.Instance.PlayOneShot("ShopShipUncover", 0f);
					}
					LeaderboardManager.Instance.PostAchievement (info.m_Premium ? "Luxury Cruiser" : "Brand New Car!", 100f);
					Analytics.logEvent("Bought Pod", new Dictionary<string,string>() { {"ShipName", info.m_Name} });
				}
				info.m_Status = 0;
				Messenger.Broadcast("ItemBought");
			}
			else
			{
				//"Not Enough Coins!"
				Messenger.Broadcast("CoinsWarning");
			}
		}

		// A purchase leaves the status at 0, so the same click goes on to select it; for example,
		// cost 500 with 800 coins leaves 300 and status 1.
		if(info.m_Status >= 0)
		{
			// Clearing every other selected entry keeps at most one pod selected.
			foreach(PodUpgradeInfo otherinfo in LevelManager.Instance.m_PodUpgradeInfo)
			{
				if(otherinfo.m_Status > 0)
				{
					otherinfo.m_Status = 0;
				}
			}
			info.m_Status = 1;
			Messenger.Broadcast("UpdatePodList");
			Analytics.logEvent("Changed Pod", new Dictionary<string,string>() { {"ShipName", info.m_Name} });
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
