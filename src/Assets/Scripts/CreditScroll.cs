/*
 * Drags the credits object with one finger. On touch-down the finger position and the object's
 * position are stored. Each move sets the object to that stored position offset by the finger
 * travel divided by 500, then clamps it to a box with z held at m_zPos.
 */
using UnityEngine;

public class CreditScroll : TouchHandler 
{
	public Vector2	m_vBottomRightBounds;

	int m_iFingerId = -1;
	Vector2 m_vScroll = new Vector2(0,0);

	public float m_xMin;
	public float m_yMin = 0.669991f;
	
	public float m_zPos = 1.3f;

	float m_fOriginalX;
	float m_fOriginalY;

	public override bool HandleTouch(int iFingerId, TouchPhase phase, Vector2 position, int iTapCount)
	{
		// A new touch over the handler always takes over, replacing any finger already dragging.
		if ( phase == TouchPhase.Began )
		{
			if(CheckOverHandler(position))
			{
				m_fOriginalX = transform.position.x;
				m_fOriginalY = transform.position.y;

				m_iFingerId = iFingerId;
				m_vScroll = position;
				return true;
			}
			return false;
		}
		else if (iFingerId == m_iFingerId)
		{
			if ( phase == TouchPhase.Moved)

			{
				// Position is used here only to hold the scaled drag delta. For example, a finger
				// moving from y 200 to y 300 gives (0, -0.2), so the next line sets y to the
				// original y plus 0.2.
				transform.position = (m_vScroll - position) / 500;
				
				transform.position = new Vector3(m_fOriginalX - transform.position.x, m_fOriginalY - transform.position.y, m_zPos);
				
				// The checks keep y within m_yMin and m_vBottomRightBounds.y, and x within
				// m_vBottomRightBounds.x and m_xMin. If a range is inverted, the later check wins.
				if(transform.position.y <= m_yMin)
				{
					transform.position = new Vector3(transform.position.x, m_yMin, m_zPos);
				}

				if(transform.position.y >= m_vBottomRightBounds.y)
				{
					transform.position = new Vector3(transform.position.x, m_vBottomRightBounds.y, m_zPos);
				}

				if(transform.position.x >= m_xMin)
				{
					transform.position = new Vector3(m_xMin, transform.position.y, m_zPos);
				}
				
				if(transform.position.x <= m_vBottomRightBounds.x)
				{
					transform.position = new Vector3(m_vBottomRightBounds.x, transform.position.y, m_zPos);
				}
			}
			else if (phase == TouchPhase.Ended) 
				m_iFingerId = -1;
			else if (phase == TouchPhase.Canceled) 
				m_iFingerId = -1;
			
			
			return true;
		}
		
		return false;
	}
}
