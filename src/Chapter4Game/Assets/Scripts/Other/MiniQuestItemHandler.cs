/*
 * Fills one mini-quest row's title, description, reward text and icon from the level's quest data
 * whenever an "InitializeMiniQuest" message arrives while the object is enabled, and spawns or
 * removes a checkmark copy parented to the icon.
 */
using UnityEngine;

public class MiniQuestItemHandler : GalmeraBehaviour 
{
	public SpriteText m_Title;
	public SpriteText m_Description;
	public SpriteText m_RewardAmount;
	public UIButton m_Icon;
	public GameObject m_QuestCompleteCheck;

	GameObject m_Check;

	public void Initialize(int level, int index)
	{
		// Level is 1-based; an index past the level's quest count leaves the row as it was.
		if(index < LevelManager.Instance.m_LevelInfo[level - 1].m_MiniQuestInfo.Length)
		{
			MiniQuestInfo info = LevelManager.Instance.m_LevelInfo[level - 1].m_MiniQuestInfo[index];
            
			m_Title.Text = info.m_sTitle;
			m_Description.Text = info.m_sDescription;
			// E.g. a reward of 50 of type Points reads "50 pts"; any other reward type reads "50
			// gems".
			m_RewardAmount.Text = info.m_iReward.ToString() + ((info.m_RewardType == MiniQuestInfo.RewardType.Points) ? " pts" : " gems");
			m_Icon.SetTexture(info.m_Icon);
            RemoveCheckmarkAnim();
		}
	}

	public void ThrowCheckmarkAnim(bool bSound)
	{
		m_Check = Instantiate(m_QuestCompleteCheck) as GameObject;
		m_Check.transform.parent = m_Icon.transform;
		m_Check.transform.localPosition = new Vector3(0.015f, 0.05f, -0.03f);
		
		if(bSound)
			AudioManager.Instance.PlayOneShot("questCheck");
	}
	
	public void RemoveCheckmarkAnim()
	{
		if(m_Check != null)
		DestroyObject(m_Check);
	}

	private void OnEnable()
	{
		Messenger<int, int>.AddListener("InitializeMiniQuest", Initialize);
	}
	
	private void OnDisable()
	{
		Messenger<int, int>.RemoveListener("InitializeMiniQuest", Initialize);
	}
}
