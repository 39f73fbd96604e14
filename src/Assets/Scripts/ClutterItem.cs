/*
 * Touchable clutter that hides another object. The first touch over it claims a finger and plays
 * the select sound. If an object lies underneath, it also plays the child "cloudPoof" animation,
 * enables that object's collider and destroys itself once the clip ends. An "XrayToggle" message
 * fades the poof parts and can expose the hidden object's collider early. At start, every poof
 * part gets a texture picked from the current level.
 */
using UnityEngine;


	public class ClutterItem : TouchHandler 
	{
		public string m_SelectSound = "CrunchyBubble";
		public GameObject m_ObjectUnder;
		public GameObject[ ] m_mPoofParts;
		MeshRenderer m_MeshRenderer;
		int m_iFingerId = -1;

		public override bool HandleTouch ( int iFingerId , TouchPhase phase, Vector2 position, int iTapCount )
		{	
			// While a finger is claimed, only that finger's touches are consumed, and Ended or
			// Canceled releases it. Other fingers' touches return false so other handlers can take
			// them.
			if(m_iFingerId > -1)
			{
				if ( iFingerId == m_iFingerId )
				{
					if ( phase == TouchPhase.Ended ) 
					{
						m_iFingerId = -1;
					}
					else if ( phase == TouchPhase.Canceled ) 
					{
						m_iFingerId = -1;
					}
					return true;
				}
			}
			else if( phase == TouchPhase.Began 
				&& CheckOverHandler( position ) )
			{
				m_iFingerId = iFingerId;
				AudioManager.Instance.PlayOneShot(m_SelectSound);
				
				if(m_ObjectUnder != null)
				{

					GetComponentInChildren<Animation>().Play ("cloudPoof");
					// Destruction waits for the child clip's length, so the poof plays out before
					// the object disappears.
					Invoke("Suicide", GetComponentInChildren<Animation>().clip.length);
					m_ObjectUnder.collider.enabled = true;

				}
				
				return true;
			}
			return false;
		}
		
		
		private void Suicide()
		{
			Destroy(this.gameObject);
		}

		private void XrayToggle(bool bOn)
		{
			for(int i=0; i<m_mPoofParts.Length; i++)
			{
				m_mPoofParts[i].renderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, bOn ? 0.35f : 1.0f));
			}
			if(m_ObjectUnder != null)
			{
				// With x-ray off, the collider stays on only if the hidden object no longer sits
				// at this clutter's position.
				m_ObjectUnder.collider.enabled = bOn || m_ObjectUnder.transform.position != transform.position;
			}
		}

		void OnEnable()
		{
			Messenger<bool>.AddListener("XrayToggle", XrayToggle);
		}

		void OnDisable()
		{
			Messenger<bool>.RemoveListener("XrayToggle", XrayToggle);
		}

		public string ItemResourcePath ( int level )
		{
			string resourcePath = LevelManager.Instance.ResourcePath;
			
			switch(level)
			{
			case 0:

				return resourcePath + "EggIcons/poof";                

			case 1:

				return resourcePath + "EggIcons/poof";  

			case 2:

				return resourcePath + "EggIcons/poof";  

			case 3:

				return resourcePath + "EggIcons/poof";  

			case 4:

				return resourcePath + "EggIcons/poof";
                
			// Levels 0 to 4 all give the same poof icon path; any other level gives the bare
			// resource path.
			default:
				return resourcePath;
				
			}		
			
		}

		public override void GalmeraStart()
		{
			
			
			base.GalmeraStart();
			
			for(int i=0; i<m_mPoofParts.Length; i++)
			{
				m_mPoofParts[i].renderer.material.mainTexture = Resources.Load(ItemResourcePath(LevelManager.Instance.CurrentLevel), typeof(Texture2D)) as Texture2D;	
			}

		}


	}
