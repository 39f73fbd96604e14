/*
 * On start, shows the second texture of the array on the start object's material.
 */
using UnityEngine;

public class OpenCinematicTextureSwp : MonoBehaviour
{
	public GameObject m_StartObject;
	public Texture[] m_tStartTexture;
	// Use this for initialization
	void Start ()
	{

		m_StartObject.renderer.material.mainTexture = m_tStartTexture[1];
	}
}
