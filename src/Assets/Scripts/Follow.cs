/*
 * Each late frame, eases this object toward the target plus offset, but only while a volume light
 * renderer is visible.
 */
using UnityEngine;

public class Follow : GalmeraBehaviour 
{
	public GameObject m_Target;
	public float m_SmoothTime = 0.3f;
	public Vector3 m_Offset = Vector3.zero;

	public GameObject[] m_VolumeLight;

    void LateUpdate () 
	{
		// A larger m_SmoothTime moves faster; 0.3 at 60 frames a second covers about 0.5% of the
		// distance left.
		float t = Time.deltaTime * m_SmoothTime;

		foreach(GameObject vl in m_VolumeLight)
		{
			if(vl.renderer.isVisible)
			{
				transform.position = Vector3.Lerp(transform.position, m_Target.transform.position + m_Offset, t );
				// The break applies the move at most once per frame.
				break;
			}
		}
    }

	public override void GalmeraStart()
	{
		base.GalmeraStart();
	}
}
