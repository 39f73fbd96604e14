/*
 * Plays the ending as a chain of cinematic prefabs. Each one is instantiated under this object
 * after the previous is destroyed, so m_CurrentCinematic holds just one at a time. The
 * "BeginEndingCinematics" message starts the chain, and the first three steps schedule the next
 * with Invoke after the prefab's animation clip length. The amulet, cash-in and outro beats in the
 * fourth cinematic are driven by messages and end by broadcasting "SetSpinnerCountdown". Cinematic
 * audio is muted whenever the "MusicToggle" preference reads "Off".
 */
using UnityEngine;

public class EndingCinematics : GalmeraBehaviour
{

	public GameObject[] m_EndingCinematics;
	
	public UIButton m_EndingCinematicSkipBtn;
	
	private GameObject m_CurrentCinematic;

	void BeginEndingOne()
	{
		// The skip button stays hidden on the very first viewing. The stored flag lets every later
		// viewing show it.
		if(PlayerPrefs.GetString("FirstTimeInEndingCinematics", "True") == "True")
		{
			m_EndingCinematicSkipBtn.Hide(true);
			
			PlayerPrefs.SetString("FirstTimeInEndingCinematics", "False");
		}
		else
		{
			m_EndingCinematicSkipBtn.Hide(false);
		}
		
		
		Messenger<bool, int>.Broadcast("MuteBackgroundMusic", false, 0);
		GameObject ending1 = Instantiate(m_EndingCinematics[0]) as GameObject;
		ending1.transform.parent = transform;
		
		ending1.GetComponent<AudioSource>().mute = (PlayerPrefs.GetString("MusicToggle") == "Off") ? true : false;
		
		m_CurrentCinematic = ending1;
		
		m_EndingCinematicSkipBtn.renderer.enabled = true;
		
		InputManager.m_Singleton.EnableInput(true);
		
		// The delay is read from the prefab asset's Animation default clip, not from the instance.
		Invoke("BeginEndingTwo", m_EndingCinematics[0].animation.clip.length);

	}
	
	private void BeginEndingTwo()
	{
		Destroy(m_CurrentCinematic);
		
		GameObject ending2 = Instantiate(m_EndingCinematics[1]) as GameObject;
		ending2.transform.parent = transform;
		
		ending2.GetComponent<AudioSource>().mute = (PlayerPrefs.GetString("MusicToggle") == "Off") ? true : false;
		
		m_CurrentCinematic = ending2;
		
		AudioManager.Instance.PlayOneShot("EndingCinematicAudio_2");

		Invoke("BeginEndingThree", m_EndingCinematics[1].animation.clip.length);
	}
	
	private void BeginEndingThree()
	{
		m_EndingCinematicSkipBtn.Hide(true);
		
		// This cancels every pending Invoke on this behaviour. A skip or message arriving during
		// ending one or two therefore keeps the scheduled BeginEndingTwo or BeginEndingThree from
		// running again afterwards.
		CancelInvoke();
		
		Destroy(m_CurrentCinematic);
		
		GameObject ending3 = Instantiate(m_EndingCinematics[2]) as GameObject;
		ending3.transform.parent = transform;
		
		ending3.GetComponent<AudioSource>().mute = (PlayerPrefs.GetString("MusicToggle") == "Off") ? true : false;
		
		m_CurrentCinematic = ending3;
		
		AudioManager.Instance.StopAllSounds();
		
		AudioManager.Instance.PlayOneShot("EndingCinematicAudio_6");
		

		Invoke("BeginEndingFour", m_EndingCinematics[2].animation.clip.length);
	}
	
	private void SkipEndingCinematics()
	{
		// Skipping jumps straight to the third cinematic, which also hides the skip button.
		BeginEndingThree();

		Analytics.logEvent ("SkippedEndingCinematics");
	}
	private void CallMenu()
	{
		Messenger.Broadcast("CallMotherNogMenu");
	}
	
	private void BeginEndingFour()
	{
		Destroy (m_CurrentCinematic);
		GameObject ending4 = Instantiate(m_EndingCinematics[3]) as GameObject;
		ending4.transform.parent = transform;
		m_CurrentCinematic = ending4;
		AudioManager.Instance.PlayOneShot("MotherNog_Intro");
		// The fourth cinematic's own audio starts one second after the intro sound begins.
		Invoke ("SpinWheelMusic", 1f);
	}

	private void SpinWheelMusic()
	{
		m_CurrentCinematic.audio.Play ();
		// Mute is applied right after Play, so the "Off" setting silences it from the start.
		m_CurrentCinematic.audio.mute = (PlayerPrefs.GetString("MusicToggle") == "Off") ? true : false;
	}

	private void ThrowAmulet()
	{
		m_CurrentCinematic.animation.Play ("motherNog_amulet_copy");
		AudioManager.Instance.PlayOneShot("amuletThrow", 0.65f);
	}
	
	private void StartMoNogOutro()
	{
		m_CurrentCinematic.animation.Play ("motherNog_outro_copy");
		m_CurrentCinematic.audio.Stop ();
		AudioManager.Instance.PlayOneShot("MotherNog_Outro");
		Invoke ("SendForCountdown", 2f);
	}

	void SendForCountdown()
	{
		Messenger.Broadcast ("SetSpinnerCountdown");
	}
	
	private void PlayCashInAnimation()
	{
		m_CurrentCinematic.animation.Play ("motherNog_cashOut_copy");
		AudioManager.Instance.PlayOneShot("MotherNog_CashOut");
		// The outro starts one second after the cash-out clip ends, and the countdown message is
		// broadcast two seconds after that.
		Invoke("StartMoNogOutro", (m_CurrentCinematic.animation.GetClip("motherNog_cashOut_copy").length + 1f));
	}

	private void ToggleEndingSkipBtn(bool b)
	{
		m_EndingCinematicSkipBtn.controlIsEnabled = b;
	}

	private void DestroyCurrentEnding()
	{
		Destroy(m_CurrentCinematic);
	}

	private void Start()
	{
		m_EndingCinematicSkipBtn.Text = "Click To Skip";
	}
	
	/// <summary>
	/// Each listener added here is removed in OnDisable, so a disabled object gets no ending
	/// messages.
	/// </summary>
	private void OnEnable()
	{
		Messenger.AddListener("BeginEndingCinematics", BeginEndingOne);
		Messenger.AddListener("DestroyCurrentEnding", DestroyCurrentEnding);
		Messenger.AddListener("PlayCashInAnimation", PlayCashInAnimation);
		Messenger.AddListener("BeginEndingFour", BeginEndingFour);
		Messenger.AddListener("StartMoNogOutro", StartMoNogOutro);
		Messenger.AddListener("BeginEndingThree", BeginEndingThree);
		Messenger.AddListener("ThrowAmulet", ThrowAmulet);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener("BeginEndingCinematics", BeginEndingOne);
		Messenger.RemoveListener("DestroyCurrentEnding", DestroyCurrentEnding);
		Messenger.RemoveListener("PlayCashInAnimation", PlayCashInAnimation);
		Messenger.RemoveListener("BeginEndingFour", BeginEndingFour);
		Messenger.RemoveListener("StartMoNogOutro", StartMoNogOutro);
		Messenger.RemoveListener("BeginEndingThree", BeginEndingThree);
		Messenger.RemoveListener("ThrowAmulet", ThrowAmulet);
	}
}
