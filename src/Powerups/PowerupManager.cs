/*
 * Times the teleport and X-ray powerups during a level. Picking one up broadcasts its on toggle
 * and starts its timer, and picking it up again while active extends the limit by one base
 * duration. Update advances both timers only while the level runs and switches each off at its
 * limit. StartLevel and EndOfLevel reset both timers. The base durations come from the upgrade
 * levels read in GalmeraStart.
 */
using UnityEngine;

public class PowerupManager : GalmeraBehaviour
{

	 private bool m_bStartXRAYTimer = false;
	 private float m_fXRAYTimer = 0f;
	 private float m_fXRAYTimeMax;
	 private float m_fOriginalXRAYTime;

	 private bool m_bStartTeleportTimer = false;
	 private float m_fTeleportTimer = 0f;
	 private float m_fTeleportTimeMax;
	 private float m_fOriginalTeleportTime;

	private void HandlePowerups(ItemTypes p)
	{
		switch(p)
		{
		case ItemTypes.Powerup_Xray: 
			if(!m_bStartXRAYTimer)
			{
				m_bStartXRAYTimer = true; 
				Messenger<bool>.Broadcast("XrayToggle", true);
			} 
			
			else 
			{
				// Stacking adds one base duration while the elapsed time keeps counting, e.g. a
				// base of 10 s plus two more pickups gives a 30 s limit.
				m_fXRAYTimeMax += m_fOriginalXRAYTime;
			} 
			break;

		case ItemTypes.Powerup_Teleport: 
			if(!m_bStartTeleportTimer)
			{
				m_bStartTeleportTimer = true; 
				Messenger<bool>.Broadcast("TeleportItems", true);
			} 
			
			else 
			{
				m_fTeleportTimeMax += m_fOriginalTeleportTime;
			} 
			break;
		}
	}

	//functions to handle powerups
	private void ResetTimers()
	{
		//XRAY 
		m_bStartXRAYTimer = false;
		m_fXRAYTimer = 0f;
		// The limit goes back to the base so that stacked time does not carry into the next level.
		m_fXRAYTimeMax = m_fOriginalXRAYTime;
		Messenger<bool>.Broadcast("XrayToggle", false);

		//TELEPORT
		m_bStartTeleportTimer = false;
		m_fTeleportTimer = 0f;
		m_fTeleportTimeMax = m_fOriginalTeleportTime;
		Messenger<bool>.Broadcast("TeleportItems", false);

	}

	void Update()
	{
		// Both timers pause while the level is not running.
		if(LevelManager.Instance.IsLevelRunning)
		{
			if(m_bStartXRAYTimer) 
			{
				m_fXRAYTimer += Time.deltaTime;

				if(m_fXRAYTimer >= m_fXRAYTimeMax) 
				{
					m_fXRAYTimer = 0f;
					// The limit goes back to the base so that a later pickup starts from a single
					// duration.
					m_fXRAYTimeMax = m_fOriginalXRAYTime;
					m_bStartXRAYTimer = false; 
					Messenger<bool>.Broadcast("XrayToggle", false);
					Messenger.Broadcast("TurnOffXraySonar");


				} 
			}

			if(m_bStartTeleportTimer) 
			{
				m_fTeleportTimer += Time.deltaTime;
				
				if(m_fTeleportTimer >= m_fTeleportTimeMax) 
				{
					m_fTeleportTimer = 0f;
					m_fTeleportTimeMax = m_fOriginalTeleportTime;
					m_bStartTeleportTimer = false;
					Messenger<bool>.Broadcast("TeleportItems", false);
					Messenger.Broadcast("TurnOffTeleportSonar");

				} 
			}
		}
	}



	public override void GalmeraStart()
	{
		base.GalmeraStart();
		//get these timers from the pod upgrade code

		m_fOriginalTeleportTime = LevelManager.Instance.m_PowerupInfo[1].m_Value[LevelManager.Instance.m_PowerupInfo[1].m_Level];

		// Durations are read once here, from the m_Value entry at the current upgrade level; index
		// 1 is teleport and index 2 is X-ray.
		m_fOriginalXRAYTime = LevelManager.Instance.m_PowerupInfo[2].m_Value[LevelManager.Instance.m_PowerupInfo[2].m_Level];

		m_fTeleportTimeMax = m_fOriginalTeleportTime;
		m_fXRAYTimeMax = m_fOriginalXRAYTime;
	}


	void OnEnable()
	{

		Messenger<ItemTypes>.AddListener("PowerupInBag", HandlePowerups);

		//reset each timer at the start and end of the level
		Messenger.AddListener("StartLevel", ResetTimers);
		Messenger.AddListener("EndOfLevel", ResetTimers);
	}
	
	void OnDisable()
	{
		Messenger<ItemTypes>.RemoveListener("PowerupInBag", HandlePowerups);

		Messenger.RemoveListener("StartLevel", ResetTimers);
		Messenger.RemoveListener("EndOfLevel", ResetTimers);
	}
}
