/*
 * Tints this renderer's material from white to red and back while fewer than 10 seconds of level
 * time remain, and plays an alarm three times when that window begins. A ResetLevel message
 * re-arms the alarm for the next level.
 */
using UnityEngine;

public class HudWarningEffect : MonoBehaviour
{
    int m_iSoundAlarmNum = 0;
    Color m_hudColor = Color.white;
    bool m_bSoundTheAlarm = true;
	
    /// <summary>
    /// Reschedules itself every 0.8 seconds; the counter ends the chain after the plays at counts
    /// 0, 1 and 2.
    /// </summary>
    void PlayAlarm()
    {
        if (m_iSoundAlarmNum < 3)
        {
			
			AudioManager.Instance.PlayOneShot("alarm");
	
            Invoke("PlayAlarm", 0.8f);
            m_iSoundAlarmNum++;
        }
    }

    void ResetLevel()
    {
        m_bSoundTheAlarm = true;
        m_iSoundAlarmNum = 0;
    }
	
    void Update()
    {
        if(LevelManager.Instance.IsLevelRunning)
        {
            float fTimeLeft = LevelManager.Instance.CurrentTimeLeft;
            if (fTimeLeft >= 10.0f)
            {
                m_hudColor = Color.white;
                renderer.material.color = m_hudColor;
            } else {
				
               // t goes from 0 to 1 and back over 2 seconds, so the tint reaches full red and
               // returns to white every 2 seconds.
               float t = Mathf.PingPong(Time.time, 1.0f) / 1.0f; 
               m_hudColor = Color.Lerp(Color.white, Color.red, t);
  
                
				renderer.material.color = m_hudColor;
            
                if (m_bSoundTheAlarm)
                {
                    m_bSoundTheAlarm = false;                    
                    PlayAlarm();                    
                }
            }

            // Runs after the flashing branch, so at 0.1 seconds or less the frame ends white.
            if (fTimeLeft <= 0.1f)
            {
                m_hudColor = Color.white;
                renderer.material.color = m_hudColor;
            }
        }
    }
	
	void OnEnable()
    {
        Messenger.AddListener("ResetLevel", ResetLevel);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("ResetLevel", ResetLevel);
    }
	
}
