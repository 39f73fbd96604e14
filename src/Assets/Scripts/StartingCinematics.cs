/*
 * Plays the opening cinematics when Messenger events arrive. Each one instantiates the chosen
 * prefab from m_StartingCinematics as a child, replacing whichever cinematic was current. The
 * first and third also schedule a follow-up broadcast for when their animation clip ends.
 * Listeners are added in OnEnable and removed in OnDisable, so events reach this component only
 * while it is enabled.
 */
using UnityEngine;

public class StartingCinematics : GalmeraBehaviour
{

	/// <summary>
	/// Indexed 0 to 3 by the four handlers; entries 0 and 2 also need an animation clip, whose
	/// length sets the delay of the follow-up broadcast.
	/// </summary>
	public GameObject[] m_StartingCinematics;
	
	private GameObject m_CurrentCinematic;

	void BeginStartingOne()
	{
		BeginStarting(0);
		
		Invoke("EndOfFirstCinematic", m_StartingCinematics[0].animation.clip.length);
	}
	
	private void BeginStartingTwo()
	{
		BeginStarting(1);
	}
	
	private void BeginStartingThree()
	{
		BeginStarting(2);
		
		Invoke("BringInLevelSelect", m_StartingCinematics[2].animation.clip.length);
	}
	
	private void BeginStartingFour()
	{
		BeginStarting(3);
	}
	
	private void BeginStarting(int i)
	{
		// Cancels a pending EndOfFirstCinematic or BringInLevelSelect, so switching cinematics
		// early does not fire the previous one's follow-up.
		CancelInvoke();
		
		Destroy(m_CurrentCinematic);
		
		m_CurrentCinematic = Instantiate(m_StartingCinematics[i]) as GameObject;
		m_CurrentCinematic.transform.parent = transform;
		
		// The new cinematic starts muted when the MusicToggle preference is stored as Off.
		m_CurrentCinematic.audio.mute = (PlayerPrefs.GetString("MusicToggle") == "Off") ? true : false;
	}
	
	private void EndOfFirstCinematic()
	{
		Messenger.Broadcast("BringInMainMenu");
		Messenger.Broadcast("EndOfFirstCinematic");
	}
	
	private void BringInLevelSelect()
	{
		Messenger.Broadcast("BringInLevelSelect");
	}
	
	private void ToggleIntroAudio(bool b)
	{
		m_CurrentCinematic.audio.mute = !b;
	}
	
	private void DestroyCurrentStarting()
	{
		Destroy(m_CurrentCinematic);
	}
	
	private void OnEnable()
	{
		Messenger.AddListener("BeginStartingCinematics", BeginStartingOne);
		Messenger.AddListener("BeginStartingTwo", BeginStartingTwo);
		Messenger.AddListener("BeginStartingThree", BeginStartingThree);
		Messenger.AddListener("BeginStartingFour", BeginStartingFour);
		Messenger.AddListener("DestroyCurrentStarting", DestroyCurrentStarting);
		Messenger<bool>.AddListener("ToggleIntroAudio", ToggleIntroAudio);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener("BeginStartingCinematics", BeginStartingOne);
		Messenger.RemoveListener("BeginStartingTwo", BeginStartingTwo);
		Messenger.RemoveListener("BeginStartingThree", BeginStartingThree);
		Messenger.RemoveListener("BeginStartingFour", BeginStartingFour);
		Messenger.RemoveListener("DestroyCurrentStarting", DestroyCurrentStarting);
		Messenger<bool>.RemoveListener("ToggleIntroAudio", ToggleIntroAudio);
	}
}
