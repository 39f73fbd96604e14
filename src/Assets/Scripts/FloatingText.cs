/*
 * Floating label that each frame rises along local z and lowers its alpha, destroying its object
 * once alpha reaches zero.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour {
	private SpriteText m_SpriteText;
	public float m_FadeRate = 0.1f;
	public float m_RiseRate = 0.5f;
	
	void Awake()
	{
		m_SpriteText = GetComponent<SpriteText>();
	}
	
	public void SetFloatingText(string text)
	{
		m_SpriteText.Text = text;
	}

	public void SetFloatingText(string text, float riseRate, float fadeRate)
	{
		m_FadeRate = fadeRate;
		m_RiseRate = riseRate;
		m_SpriteText.Text = text;
	}

	void Update()
	{
		Color c = m_SpriteText.Color;
		// Rates are per second. At the default fade of 0.1, fully opaque text lasts about ten
		// seconds.
		c.a -= m_FadeRate * Time.deltaTime;
		
		if(c.a <= 0)
		{
			DestroyObject(gameObject);
		}
		else
		{
			Vector3 v = transform.localPosition;
			v.z += m_RiseRate * Time.deltaTime;
			transform.localPosition = v;
			
			m_SpriteText.Color = c;
		}
	}
}
