using UnityEngine;

public class HoveringObject : GalmeraBehaviour
{	
	public float m_Rate = 0.1f;
	public float m_Rise = 0.1f;
	
	public bool m_bShow = false;
	private Vector3 m_vPosition = Vector3.zero;
	private MeshRenderer m_MeshRenderer = null;
	private bool m_bTurnOffHover = false;
	
	void Awake() 
	{
		m_MeshRenderer = gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
	}
	
	public void  Show (bool show)
	{
		m_vPosition = Vector3.zero;
		m_MeshRenderer.enabled = m_bShow = show;
	}
	
	void OnTurnOffHover( bool b )
	{
		m_bTurnOffHover = b;
	}
	
	void  Update ()
	{
		if(!m_bTurnOffHover && m_bShow)
		{
			m_vPosition.y = (Mathf.PingPong(Time.time * m_Rate, m_Rise * 2.0f) - m_Rise);
			transform.localPosition = m_vPosition;
		}
	}
	
	void OnEnable()
    {
        Messenger<bool>.AddListener("TurnOffHover", OnTurnOffHover);
    }

    void OnDisable()
    {
        Messenger<bool>.RemoveListener("TurnOffHover", OnTurnOffHover);
    }
}
