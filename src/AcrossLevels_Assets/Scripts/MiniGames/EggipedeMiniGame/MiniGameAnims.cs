/*
 * Plays a mini-game's intro animation and lets animation steps drive the surrounding models. A
 * "MiniGameStart" message picks a clip from the array by index, plays it on this object and
 * remembers the index. The public methods swap textures on the yolk, speech-bubble and special
 * models and play named clips on them. IntroOver sends that index with "IntroOver", while
 * DestroyThis sends "EndMiniGame"; both then destroy the object named like the parent.
 */
using UnityEngine;

public class MiniGameAnims : GalmeraBehaviour
{
	public GameObject m_ObjectWithTextureToSwitch;
	public AnimationClip[] m_MiniGameAnims;
    public GameObject m_YolkAnimModel;
    public GameObject m_SpeechBubbleModel;
	public GameObject m_SpecialModel;
    public GameObject m_UnneededObject;

	/// <summary>
	/// Stays -1 until a "MiniGameStart" message arrives, so IntroOver before then broadcasts -1.
	/// </summary>
	int m_iMiniGame = -1;

	public void SwitchYolkTextures(Texture texture)
	{
		m_ObjectWithTextureToSwitch.renderer.material.mainTexture = texture;
	}

    public void SwitchSpeechBubbleTexture(Texture texture)
    {
        m_SpeechBubbleModel.renderer.material.mainTexture = texture;
    }

    public void SwitchSpecialTexture(Texture texture)
    {
        m_SpecialModel.renderer.material.mainTexture = texture;
    }

	public void CallYolk(string anim)
	{
		animation.Play(anim);
	}

	public void CallSpeechBubble(string anim)
	{
		m_SpeechBubbleModel.animation.Play(anim);
	}

	public void CallSpecial(string anim)
	{
		m_SpecialModel.animation.Play(anim);
	}

    public void TurnOnUnneeded()
    {
        m_UnneededObject.renderer.enabled = true;
    }
	
	private void SetMiniGameAnim(int i)
	{
		// The index must lie within the clip array, and the clip must also be in this object's
		// Animation, since it is played by name.
		CallYolk(m_MiniGameAnims[i].name);
		m_iMiniGame = i;
	}

    private void PlayAuidoOneShot(AudioClip clip)
    {
        AudioManager.Instance.PlayAudioClip(clip,0);
    }
    
	public void IntroOver()
	{
        Messenger<int>.Broadcast("IntroOver", m_iMiniGame);
        Destroy(GameObject.Find(transform.parent.name));
	}

	private void DestroyThis()
	{
		Messenger.Broadcast("EndMiniGame");
		Destroy(GameObject.Find(transform.parent.name));
		
	}

    public override void GalmeraStart()
    {
        base.GalmeraStart();
        
        Messenger.Broadcast("StartMiniGame");
    }

	void OnEnable()
	{
		// Listening only while enabled means messages sent while the object is disabled are
		// ignored.
		Messenger<int>.AddListener("MiniGameStart",SetMiniGameAnim);
	}

	void OnDisable()
	{
		Messenger<int>.RemoveListener("MiniGameStart",SetMiniGameAnim);
	}
}
