// Stand-in for EZ GUI's panels (Above and Beyond Software's UI kit for Unity): UIPanel,
// UIBistateInteractivePanel and UIPanelManager. No transitions: a panel only remembers whether it is
// shown (every panel starts shown; the host dismisses/hides the ones that start out of sight).
using UnityEngine;

public class UIPanelBase : MonoBehaviour
{
	protected bool m_Shown = true;

	public bool IsShown { get { return m_Shown; } }

	public void BringIn() { m_Shown = true; }
	public void BringInImmediate() { m_Shown = true; }
	public void Dismiss() { m_Shown = false; }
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

	public void Reveal() { m_Shown = true; }
	public void Hide() { m_Shown = false; }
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

	public void Dismiss()
	{
		if (m_Current != null)
			m_Current.Dismiss();
		m_Current = null;
	}
}
