// Stand-in for EZ GUI's panels (Above and Beyond Software's UI kit for Unity): UIPanel,
// UIBistateInteractivePanel and UIPanelManager. No animated transitions: a panel remembers whether it is
// shown (every panel starts shown; the host dismisses/hides the ones that start out of sight), and dismissed it
// stands off the screen with all it holds, as EZ GUI's dismiss transition leaves it, out of every touch's reach.
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
	static readonly Vector3 s_OffScreen = new Vector3(0f, 1000f, 0f);
	protected bool m_Shown = true;

	public bool IsShown { get { return m_Shown; } }

	public void BringIn() { Show(true); }
	public void BringInImmediate() { Show(true); }
	public void Dismiss() { Show(false); }

	protected void Show(bool shown)
	{
		if (shown != m_Shown)
			transform.localPosition += shown ? -s_OffScreen : s_OffScreen;
		m_Shown = shown;
	}
}

public class UIPanel : UIPanelBase { }

public class UIBistateInteractivePanel : UIPanelBase
{
	public enum STATE
	{
		eRevealed,
		eHidden,
	}

	public STATE State { get { return m_Shown ? STATE.eRevealed : STATE.eHidden; } }

	public void Reveal() { Show(true); }
	public void Hide() { Show(false); }
}

// Knows its panels by name: its direct children's; one is current.
public class UIPanelManager : MonoBehaviour
{
	UIPanelBase m_Current;

	public UIPanelBase CurrentPanel { get { return m_Current; } }

	public UIPanelBase FindPanel(string panelName)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			UIPanelBase p = transform.GetChild(i).gameObject.GetComponent<UIPanelBase>();
			if (p != null && p.name == panelName)
				return p;
		}
		return null;
	}

	// Dismisses the current panel and brings in the named one, which becomes current.
	public void BringIn(string panelName)
	{
		UIPanelBase p = FindPanel(panelName);
		if (p == null)
		{
			Host.Print("warning", "UIPanelManager " + name + ": no panel named " + panelName);
			return;
		}
		if (m_Current != null && m_Current != p)
			m_Current.Dismiss();
		m_Current = p;
		p.BringIn();
	}

	public void BringInImmediate(string panelName) { BringIn(panelName); }

	// Brings in the panel after (before) the current one among its children, the first shown one when none is.
	public void MoveForward() { Move(1); }
	public void MoveBack() { Move(-1); }

	void Move(int step)
	{
		int current = -1;
		for (int i = 0; i < transform.childCount && current < 0; i++)
		{
			UIPanelBase p = transform.GetChild(i).gameObject.GetComponent<UIPanelBase>();
			if (p != null && (p == m_Current || (m_Current == null && p.IsShown)))
			{
				current = i;
				m_Current = p;
			}
		}
		for (int i = current + step; current >= 0 && i >= 0 && i < transform.childCount; i += step)
		{
			UIPanelBase p = transform.GetChild(i).gameObject.GetComponent<UIPanelBase>();
			if (p != null)
			{
				BringIn(p.name);
				return;
			}
		}
	}

	public void Dismiss()
	{
		if (m_Current != null)
			m_Current.Dismiss();
		m_Current = null;
	}
}
