/*
 * Shows the items to look for in the next level and their point values, then lets the player
 * continue. UpdateItems takes each item's points from the level info, writes transparent point
 * labels and sets each item's texture offset. It then schedules the label fade-in, and the
 * continue button for 2.5 seconds after the animation clip. Update raises the label alpha while
 * fading. TapToContinue broadcasts that the screen should be removed and which level to start.
 */
using UnityEngine;

public class ElderReveal : GalmeraBehaviour
{
	public GameObject [] m_Items;

	public SpriteText[] m_ItemPointValue;

	public UIButton m_TapToContinue;
	public SpriteText m_LookFortext;

	private bool m_bFadeIn;

	private float m_fFadeInTime;

	private float m_fFadeInLength = 1.0f;
	
	private int m_iLevel;
	/// <summary>
	/// Indexed by level, so the level passed in must fall within these five entries.
	/// </summary>
	private string[] m_sLevelNames = new string[] {"the Farm", "the Field", "the Swamp", "Space", "Og World"};

	private Color m_cFullAlpha = new Color(1.0f,1.0f,1.0f,1.0f);
	private Color m_cNoAlpha = new Color(1.0f,1.0f,1.0f,0.0f);

	private void ShowTapToContinue()
	{
		m_TapToContinue.Hide(false);
	}

	void TapToContinue()
	{
		Messenger.Broadcast("RemoveElderReveal");
		Messenger<int>.Broadcast("StartLevelAfterElderReveal", m_iLevel);
	}

	public void UpdateItems(int level)
	{
		m_iLevel = level;

		for(int i=0; i < m_Items.Length; i++)
		{
			m_Items[i].GetComponent<Item>().m_Points = LevelManager.Instance.m_LevelInfo[level].m_fItemPoints[i];
			m_ItemPointValue[i].Text = m_Items[i].GetComponent<Item>().m_Points.ToString() + " pts";
			m_ItemPointValue[i].renderer.material.color = m_cNoAlpha;
			// The offset's x comes from the item's own UV and y from the level's UV.
			m_Items[i].renderer.material.SetTextureOffset("_MainTex", new Vector2(m_Items[i].GetComponent<Item>().m_fItemUV, LevelManager.Instance.m_LevelInfo[level].m_fItemUV));
		}

		m_LookFortext.Text = "Your next mission is to go to " + m_sLevelNames[m_iLevel] + "!" + "\n" + "Look for these gems there...";

		Invoke("FadeInPointValues", 15.833f);
		Invoke("ShowTapToContinue", animation.clip.length + 2.5f);
	}

	private void FadeInPointValues()
	{
		m_bFadeIn = true;
	}
	
	private void Start()
	{
		Messenger<bool, int>.Broadcast("MuteBackgroundMusic", false, 0);
		
		// Mutes audio if user has music toggle off in from start menu
		gameObject.audio.mute = (PlayerPrefs.GetString("MusicToggle") == "Off") ? true : false;
		
		m_TapToContinue.Text = "Click To Continue";
	}
	
	private void Update()
	{
	
		if(m_bFadeIn)
		{
			// Time builds up as a fraction of m_fFadeInLength. Color.Lerp clamps it to 1, so alpha
			// reaches exactly 1 and the check below can end the fade.
			m_fFadeInTime += Time.deltaTime / m_fFadeInLength;
			for(int i = 0; i < m_ItemPointValue.Length; i++)
			{
				m_ItemPointValue[i].renderer.material.color = Color.Lerp(m_cNoAlpha, m_cFullAlpha, m_fFadeInTime);
			}
			
			// Only the first label is checked, since every label gets the same color.
			if(m_ItemPointValue[0].renderer.material.color.a == 1.0f)
			{
				m_bFadeIn = false;
			}
	
		}
	}
}
