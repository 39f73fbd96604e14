// Stand-in for SplineController (Unity wiki spline follower): moves its object through the SplineRoot's
// children, sorted by name, over Duration seconds, in straight lines between the nodes, ONCE or LOOP.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SplineController : MonoBehaviour
{
	public GameObject SplineRoot;
	public float Duration = 10f;
	/// <summary>
	/// OrientationMode is never read here, so the object's rotation is left untouched; the wiki
	/// controller turns it to the node rotations or along the path.
	/// </summary>
	public eOrientationMode OrientationMode = eOrientationMode.NODE;
	public eWrapMode WrapMode = eWrapMode.ONCE;
	public bool AutoStart = true;
	public bool AutoClose = true;
	public bool HideOnExecute = true;

	List<Transform> m_Nodes = new List<Transform>();
	float m_Time;
	bool m_Running;

	void Start()
	{
		if (HideOnExecute && SplineRoot != null)
			HideRenderers(SplineRoot.transform);
		if (AutoStart)
			FollowSpline();
	}

	public void FollowSpline()
	{
		if (SplineRoot == null)
			return;
		List<Transform> nodes = new List<Transform>();
		CollectNodes(SplineRoot.transform, nodes);
		m_Nodes = nodes.OrderBy(n => n.name, System.StringComparer.Ordinal).ToList();
		m_Time = 0f;
		m_Running = m_Nodes.Count > 0;
		Move();
	}

	void Update()
	{
		if (!m_Running)
			return;
		m_Time += Time.deltaTime;
		Move();
	}

	void Move()
	{
		if (!m_Running)
			return;
		int count = m_Nodes.Count;
		int segments = AutoClose ? count : count - 1;
		float t = Duration > 0f ? m_Time / Duration : 1f;
		if (WrapMode == eWrapMode.LOOP)
			t -= (float)System.Math.Floor(t);
		else if (t >= 1f)
		{
			t = 1f;
			m_Running = false;
		}
		if (segments <= 0)
		{
			transform.position = m_Nodes[0].position;
			return;
		}
		float f = t * segments;
		int i = System.Math.Min((int)f, segments - 1);
		transform.position = Vector3.Lerp(m_Nodes[i].position, m_Nodes[(i + 1) % count].position, f - i);
	}

	static void CollectNodes(Transform parent, List<Transform> nodes)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			nodes.Add(parent.GetChild(i));
			CollectNodes(parent.GetChild(i), nodes);
		}
	}

	static void HideRenderers(Transform t)
	{
		if (t.gameObject.renderer != null)
			t.gameObject.renderer.enabled = false;
		for (int i = 0; i < t.childCount; i++)
			HideRenderers(t.GetChild(i));
	}
}
