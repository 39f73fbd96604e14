/*
 * Drives a level's countdown display and its emergency fuel button. While the level runs, Update
 * reads the time left from LevelManager each frame, shows it as minutes:seconds and fills the bar
 * against the level's duration. A "SetEmergencyFuel" message arms the button and the sonar flag.
 * With ten seconds or less left, the very first time pauses the level and shows instructions;
 * later runs play the sonar. Pressing the button adds the fuel time and disables the button.
 */
using UnityEngine;
using System.Collections.Generic;

public class Timer : GalmeraBehaviour {
	
	public bool m_bIsTutorialTimer;
	
	public SpriteText m_Label;
	public UIProgressBar m_TimerBar;
	public UIButton m_EmergencyFuelBtn;
	public ParticleSystem m_FuelBoostSonar;
	public UIPanel m_InstructionPanel;
	
	public float m_fEmergencyFuelAmt = 10;
	
	bool m_bActivateSonar;
	
	
	/// <summary>
	/// If the level is paused by the first-time prompt, the prompt is dismissed first; clearing the
	/// sonar flag stops Update from replaying the sonar.
	/// </summary>
	void EmergencyFuel() {
		if (!LevelManager.Instance.IsLevelRunning) {
			DismissInstructions();
		}
		AudioManager.Instance.PlayOneShot("PowerUpFuelCannister", 0f);
		LevelManager.Instance.IncreaseTimer(m_fEmergencyFuelAmt);	
		Messenger<float>.Broadcast("EmergencyFuel",m_fEmergencyFuelAmt);
		
		m_EmergencyFuelBtn.controlIsEnabled = false;
		LevelManager.Instance.SetTotalLevelTime(m_fEmergencyFuelAmt);
		m_bActivateSonar = false;
		if (m_FuelBoostSonar.isPlaying)
			m_FuelBoostSonar.Stop();
		
		Messenger<bool>.Broadcast("HidePauseButton", false);
		
		// Marking the prompt as seen here means fuel used early never triggers the pause prompt
		// later.
		if (PlayerPrefs.GetString("FirstTimeEFuel","True") == "True") {			
			PlayerPrefs.SetString("FirstTimeEFuel", "False");
		}
		
		string eventname = "UsedEmergencyFuel";
		Dictionary<string, string> eventdata = new Dictionary<string,string>();
		eventdata.Add("Amount", m_fEmergencyFuelAmt.ToString());
		Analytics.logEvent(eventname, eventdata);
		
	}
	
	/// <summary>
	/// A positive amount arms the button and sonar; zero or negative stores 0 and disables the
	/// button.
	/// </summary>
	void OnSetEmergencyFuel(float f) {
		if (f > 0) {
			m_fEmergencyFuelAmt = f;
			m_EmergencyFuelBtn.controlIsEnabled = true;
			
			m_bActivateSonar = true;
		} else {
			m_fEmergencyFuelAmt = 0;
			m_EmergencyFuelBtn.controlIsEnabled = false;	
		}
	}
	
	void DismissInstructions() {
		// Tutorial timers never hide the panel or resume the level here.
		if (!m_bIsTutorialTimer) {
			m_InstructionPanel.Dismiss();	
			LevelManager.Instance.ResumeLevel();
		}
	}
	
	void Update() {
		
		if (LevelManager.Instance.IsLevelRunning) {
		float timeLeft = LevelManager.Instance.CurrentTimeLeft;
		
		if (m_Label != null) {
			// Example: 125.7 seconds truncates to 125, shown as "02:05".
			m_Label.Text = string.Format("{0:00}:{1:00}", (int)timeLeft/60, (int)timeLeft % 60);
		}
		
		if (m_TimerBar != null) {
			// Example: 30 of 60 seconds left gives 0.5, half the bar.
			m_TimerBar.Value = timeLeft / LevelManager.Instance.m_LevelInfo[LevelManager.Instance.CurrentLevel].m_TimerDuration;	
		}
		
		if (timeLeft <= 10.0f) {
			
				if (PlayerPrefs.GetString("FirstTimeEFuel","True") == "True") {			
					if (!m_bIsTutorialTimer) {
						LevelManager.Instance.PauseLevel();
						Messenger<bool>.Broadcast("HidePauseButton", true);
						m_FuelBoostSonar.Play();
						m_InstructionPanel.BringIn();
						PlayerPrefs.SetString("FirstTimeEFuel", "False");
					}
				} else if (!m_FuelBoostSonar.isPlaying && m_bActivateSonar) {
					DismissInstructions();
					if (m_EmergencyFuelBtn.controlIsEnabled) {
						m_bActivateSonar = false;
						m_FuelBoostSonar.Play();
					}
				}
			}
		}
	}
	
	public override void GalmeraStart () {
		base.GalmeraStart ();
		
		if (m_Label != null)
			m_Label.Text = "00:00";
	}
	
	/// <summary>
	/// Paired with OnDisable so a disabled timer stops receiving fuel amounts.
	/// </summary>
	void OnEnable() {
		if (!m_bIsTutorialTimer) {
			Messenger<float>.AddListener("SetEmergencyFuel", OnSetEmergencyFuel);
		}
	}
	
	void OnDisable() {
		if (!m_bIsTutorialTimer) {
			Messenger<float>.RemoveListener("SetEmergencyFuel", OnSetEmergencyFuel);
		}
	}
}
