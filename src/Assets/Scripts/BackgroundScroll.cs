/*
 * Pans a set of layers by touch drag, and keeps them moving with a slowing fling after release.
 * HandleTouch claims a touch that begins over the handler and records each layer's start position
 * and the touch start point. On each move it tracks velocity from the last two samples and places
 * every layer through ScrollEquation. On release, a speed above the threshold starts the coasting
 * in Update, which moves the last position on by velocity, places the layers again and multiplies
 * velocity by the decay each frame. A "ToggleBGTouch" message can make new touches be refused.
 */
using UnityEngine;

// This is a generic scroller to pan the background

public class BackgroundScroll : TouchHandler
{

	public GameObject[] 	m_ScrollingLayers;		// This gameobject will have its position scrolled 

	public float    		m_VelocityThreshold = 0.01f;	// Speed that the user has stopped flicking the screen stops the background scrolling
	public float    		m_VelocityDecay = 0.9f;	// The speed that the velocity changes over time

	public Vector2[]  		m_vTopLeftBounds;
	public Vector2[]  		m_vBottomRightBounds;
	public Vector2[]  		m_fScrollSpeed;
	public float[]			m_zPos;
		
	/// <summary>
	/// -1 means no touch is tracked; later phases are handled only for the finger stored here.
	/// </summary>
	private int 			m_iFingerId = -1;
	private Vector2[] 		m_vOriginal = new Vector2[]{ Vector2.zero ,Vector2.zero ,Vector2.zero };
	private Vector2 		m_vOriginalScroll = Vector2.zero;
	
	
	private float 	m_LastTime;
	private Vector2 m_vLastPosition = Vector2.zero;
	private Vector2 m_vVelocity = Vector2.zero;
	
	private bool m_bVelocity;
	
	private bool m_bCancelTouch;
		
	private Vector3 ScrollEquation(int i, Vector2 position)
	{
		// The layer moves by the finger's shift since the touch began, scaled per axis by its
		// speed, then is clamped by Max with bottom-right and Min with top-left. For example,
		// original (0,0), start (100,0), now (80,0), speed (0.5,1) gives (-10,0) before clamping.
		Vector2 vScroll = (Vector2.Min(Vector2.Max(m_vOriginal[i] - Vector2.Scale(m_vOriginalScroll - position, m_fScrollSpeed[i]), m_vBottomRightBounds[i]),m_vTopLeftBounds[i]));
		
		return new Vector3(vScroll.x,vScroll.y,m_zPos[i]);
	}
	
	public override bool HandleTouch ( int iFingerId , TouchPhase phase, Vector2 position, int iTapCount )
	{
		if ( phase == TouchPhase.Began )
		{
			// While touch is cancelled, velocity and tracking are cleared so no coast continues,
			// and the touch is refused.
			if(m_bCancelTouch)
			{
				m_vVelocity = Vector2.zero;
				m_vLastPosition = position;
				m_LastTime = Time.timeSinceLevelLoad;
				m_bVelocity = false;
				m_iFingerId = -1;
				return false;
			}
			else if ( CheckOverHandler( position ) )
			{
				for(int i =0;i<m_ScrollingLayers.Length;i++)
				{
					m_vOriginal[i] = m_ScrollingLayers[i].transform.position;
				}
				m_iFingerId = iFingerId;
				m_bVelocity = false;
				m_vOriginalScroll = position;
				
				m_vLastPosition = position;
				m_LastTime = Time.timeSinceLevelLoad;
				m_vVelocity = Vector2.zero;
				return true;
			}
		}		
		else if ( iFingerId == m_iFingerId )
		{
			if ( phase == TouchPhase.Moved ) 
			{
				
				if( position != m_vLastPosition )
				{
					// Velocity is in screen units per second; an unchanged position keeps the
					// previous velocity.
					m_vVelocity = ( position - m_vLastPosition ) / (Time.timeSinceLevelLoad - m_LastTime);
				}
				m_vLastPosition = position;
				m_LastTime = Time.timeSinceLevelLoad;	
				
				
				if ( LevelManager.Instance.IsLevelRunning )
				{
					for(int i =0;i<m_ScrollingLayers.Length;i++)
					{
						m_ScrollingLayers[i].transform.position = ScrollEquation(i,  position );	
					}
				}
			}
			else if ( phase == TouchPhase.Ended ) 
			{
				if( position != m_vLastPosition )
				{
					m_vVelocity = ( position - m_vLastPosition ) / (Time.timeSinceLevelLoad - m_LastTime);
				}
				m_vLastPosition = position;
				m_LastTime = Time.timeSinceLevelLoad;
				
				// A fling starts only if the release speed is above the threshold.
				m_bVelocity = ( m_vVelocity.magnitude > m_VelocityThreshold );
				m_iFingerId = -1;
			}
			else if ( phase == TouchPhase.Canceled ) 
			{
				m_iFingerId = -1;
			}
			// Every phase from the tracked finger counts as handled.
			return true;
		}
		return false;
	}
	
	void Update()
	{
		
		if ( m_bVelocity && LevelManager.Instance.IsLevelRunning )
		{
			// Coasting goes on from the last finger position, so ScrollEquation still measures
			// from the same touch start.
			m_vLastPosition += m_vVelocity * Time.deltaTime;
			
			for(int i =0;i<m_ScrollingLayers.Length;i++)
			{
				m_ScrollingLayers[i].transform.position = ScrollEquation(i,m_vLastPosition );
			}
			
			// With a decay of 0.9, a velocity of 100 becomes 90, then 81, until it drops under the
			// threshold.
			m_vVelocity *= m_VelocityDecay;
			
			m_bVelocity = ( m_vVelocity.magnitude > m_VelocityThreshold );	
		}
	}

	public override void GalmeraStart()
	{
		base.GalmeraStart();
	}

	void OnToggleBGTouch(bool b)
	{
		m_bCancelTouch = b;
	}
	void OnEnable()
	{
		 // The listener is registered while the object is enabled and removed again in OnDisable.
		 Messenger<bool>.AddListener("ToggleBGTouch", OnToggleBGTouch );
	}
	void OnDisable()
	{
		 Messenger<bool>.RemoveListener("ToggleBGTouch", OnToggleBGTouch );
	}
}
