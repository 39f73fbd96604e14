/*
 * Makes an object bob up and down around its local origin while shown, and lets Messenger events
 * switch the bobbing, visibility, touch-following and collider at run time. Listeners are added in
 * OnEnable and removed in OnDisable, so a disabled object ignores these events. While moving is
 * on, HandleTouch slides the object sideways to the touch and claims the touch.
 */
using UnityEngine;

public class HoveringObject : TouchHandler
{	
	public float m_Rate = 0.1f;
	public float m_Rise = 0.1f;
	
	public bool m_bShow = false;
	private Vector3 m_vPosition = Vector3.zero;
	private MeshRenderer m_MeshRenderer = null;
	private bool m_bTurnOffHover = false;
	private bool m_bMoveNog = false;
	
	void Awake() 
	{
		m_MeshRenderer = gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
	}
	
	public void  Show (bool show)
	{
		// Zeroing the cached position drops any x or z offset; y is set again by the next Update
		// while the object is shown.
		m_vPosition = Vector3.zero;
		m_MeshRenderer.enabled = m_bShow = show;
	}
	
	void OnTurnOffHover( bool b )
	{
		m_bTurnOffHover = b;
	}
	
	void OnMoveNog( bool b )
	{
		m_bMoveNog = b;
	}
	
	void OnMoveNogBack()
	{
		transform.localPosition = Vector3.zero;
	}
	
	void OnSwitchNogCollider( int i )
	{
		collider.enabled = i > 0;
	}
	
	/// <summary>
	/// Returns true only while moving is enabled, so otherwise the touch is left for other
	/// handlers.
	/// </summary>
	public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
	{
		if(m_bMoveNog)
			MoveToHorizontalTouchPosition(position);
		return m_bMoveNog;
	}
	
	void  Update ()
	{
		if(!m_bTurnOffHover && m_bShow)
		{
			// PingPong runs from 0 to 2*m_Rise and back, and the shift gives -m_Rise to +m_Rise;
			// with the defaults 0.1 and 0.1 the object swings ±0.1 units over a 4 second cycle.
			m_vPosition.y = (Mathf.PingPong(Time.time * m_Rate, m_Rise * 2.0f) - m_Rise);
			transform.localPosition = m_vPosition;
		}
	}
	
	void OnEnable()
    {
        Messenger<bool>.AddListener("TurnOffHover", OnTurnOffHover);
        Messenger<bool>.AddListener("HideNog", Show);
        Messenger<bool>.AddListener("MoveNog", OnMoveNog);
        Messenger.AddListener("MoveNogBack", OnMoveNogBack);
        Messenger<int>.AddListener("SwitchNogCollider", OnSwitchNogCollider);
    }

    void OnDisable()
    {
        Messenger<bool>.RemoveListener("TurnOffHover", OnTurnOffHover);
        Messenger<bool>.RemoveListener("HideNog", Show);
        Messenger<bool>.RemoveListener("MoveNog", OnMoveNog);
        Messenger.RemoveListener("MoveNogBack", OnMoveNogBack);
        Messenger<int>.RemoveListener("SwitchNogCollider", OnSwitchNogCollider);
    }
}
