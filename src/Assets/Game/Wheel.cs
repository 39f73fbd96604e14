using UnityEngine;

/// <summary>
/// The prize wheel: spins with the flick's velocity, slows down and stops on a segment, then broadcasts PrizeWon.
/// The segment under the pointer is the one m_fAngle falls in (segments of equal size, counted from angle 0).
/// </summary>
public class Wheel : GalmeraBehaviour
{
	public int[] m_Prizes = new int[] { 10, 20, 50, 10, 100, 20, 50, 300 };
	public float m_fDeceleration = 300.0f;	// degrees per second, each second
	public float m_fAngle = 0.0f;			// degrees, 0 to 360
	
	private bool	m_bSpinning = false;
	private float	m_fSpin = 0.0f;
	
	public bool GetSpinState
	{
		get { return m_bSpinning; }
	}
	
	public float GetSpin
	{
		get { return m_fSpin; }
	}
	
	public void SetSpinning(float velocity)
	{
		m_fSpin = velocity;
		m_bSpinning = velocity != 0.0f;
	}
	
	public void StopSpinning()
	{
		m_fSpin = 0.0f;
		m_bSpinning = false;
		SegmentWon((int)(m_fAngle * SegmentCount / 360.0f) % SegmentCount);
	}
	
	protected virtual int SegmentCount
	{
		get { return m_Prizes.Length; }
	}
	
	protected virtual void SegmentWon(int segment)
	{
		Messenger<int>.Broadcast("PrizeWon", m_Prizes[segment]);
	}
	
	private void Update()
	{
		if (m_bSpinning)
		{
			float fSpin = m_fSpin - Mathf.Sign(m_fSpin) * m_fDeceleration * Time.deltaTime;
			if (fSpin * m_fSpin <= 0.0f)
			{
				StopSpinning();
			}
			else
			{
				m_fSpin = fSpin;
				m_fAngle = Mathf.Repeat(m_fAngle + m_fSpin * Time.deltaTime, 360.0f);
				transform.Rotate(Vector3.forward, m_fSpin * Time.deltaTime);
			}
		}
	}
}
