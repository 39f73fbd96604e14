// Stand-in for EZ GUI (Above and Beyond Software's UI kit for Unity): sprites and controls.
// Nothing is drawn; a control keeps its state, IsVisible tells whether a player would see it and
// HostPress() is the host's tap: it invokes methodToInvoke on scriptWithMethodToInvoke as EZ GUI does.
using System;
using UnityEngine;

static internal class EZGUIHost
{
	// Active, own renderer on, and no hidden sprite/control or dismissed panel from here up to the root.
	static public bool Shown(MonoBehaviour c)
	{
		if (!c.gameObject.activeInHierarchy || (c.renderer != null && !c.renderer.enabled))
			return false;
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			UIPanelBase panel = t.gameObject.GetComponent<UIPanelBase>();
			SpriteRoot sprite = t.gameObject.GetComponent<SpriteRoot>();
			if ((panel != null && !panel.IsShown) || (sprite != null && sprite.IsHidden))
				return false;
		}
		return true;
	}

	static public void EnsureRenderer(MonoBehaviour c)
	{
		if (c.renderer == null)
			c.gameObject.AddComponent<MeshRenderer>();
	}

	// Called by name as MonoBehaviour.Invoke does (the engine's own lookup: class hierarchy, private methods too).
	static public void Call(MonoBehaviour script, string method)
	{
		if (script != null && !string.IsNullOrEmpty(method) && !Callbacks.Send(script, method))
			Host.Print("error", "Trying to Invoke method: " + script.GetType().Name + "." + method + " couldn't be called.");
	}
}

public class SpriteRoot : MonoBehaviour
{
	[SerializeField] protected bool m_Hidden;
	protected int m_State;

	public bool IsHidden { get { return m_Hidden; } }
	public bool IsVisible { get { return EZGUIHost.Shown(this); } }

	void Awake() { EZGUIHost.EnsureRenderer(this); }

	public virtual void Hide(bool tf) { m_Hidden = tf; }

	public virtual void SetState(int stateNum) { m_State = stateNum; }

	public void SetTexture(Texture tex)
	{
		EZGUIHost.EnsureRenderer(this);
		renderer.material.mainTexture = tex;
	}
}

public class PackedSprite : SpriteRoot { }

public class AutoSpriteControlBase : SpriteRoot
{
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public SpriteText spriteText;

	// The control's label: its spriteText (else a SpriteText below it); setting text on a control without one makes one.
	public string Text
	{
		get { return FindText() != null ? spriteText.Text : ""; }
		set
		{
			if (FindText() == null)
			{
				GameObject go = new GameObject(name + " text");
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				spriteText = go.AddComponent<SpriteText>();
			}
			spriteText.Text = value;
		}
	}

	SpriteText FindText()
	{
		if (spriteText == null)
			spriteText = GetComponentInChildren<SpriteText>();
		return spriteText;
	}

	// The host's tap: true when the control was visible and enabled, and so fired.
	public bool HostPress()
	{
		if (!IsVisible || !controlIsEnabled)
			return false;
		OnPress();
		EZGUIHost.Call(scriptWithMethodToInvoke, methodToInvoke);
		return true;
	}

	protected virtual void OnPress() { }
}

public class UIButton : AutoSpriteControlBase { }

public class UIBtnChangePanel : UIButton
{
	public enum ChangeType
	{
		BringIn,
		BringInImmediate,
		Dismiss,
		DismissImmediate,
		Forward,
		Back,
	}

	public UIPanelManager panelManager;
	public string panel = "";
	public ChangeType changeType;

	protected override void OnPress()
	{
		if (panelManager == null)
			return;
		switch (changeType)
		{
			case ChangeType.BringIn: panelManager.BringIn(panel); break;
			case ChangeType.BringInImmediate: panelManager.BringInImmediate(panel); break;
			case ChangeType.Forward: panelManager.MoveForward(); break;
			case ChangeType.Back: panelManager.MoveBack(); break;
			default: panelManager.Dismiss(); break;
		}
	}
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] stateNames = { "On", "Off" };

	public string StateName { get { return m_State < stateNames.Length ? stateNames[m_State] : ""; } }

	public void SetToggleState(string stateName)
	{
		int s = Array.IndexOf(stateNames, stateName);
		if (s >= 0)
			SetState(s);
	}

	protected override void OnPress() { SetState(stateNames.Length > 0 ? (m_State + 1) % stateNames.Length : 0); }
}

public class UIRadioBtn : AutoSpriteControlBase
{
	public int radioGroup;
	bool m_Value;

	// Setting true clears the other radio buttons of the same group under the same parent.
	public bool Value
	{
		get { return m_Value; }
		set
		{
			m_Value = value;
			if (!value || transform.parent == null)
				return;
			Transform parent = transform.parent;
			for (int i = 0; i < parent.childCount; i++)
			{
				UIRadioBtn other = parent.GetChild(i).gameObject.GetComponent<UIRadioBtn>();
				if (other != null && other != this && other.radioGroup == radioGroup)
					other.m_Value = false;
			}
		}
	}

	protected override void OnPress() { Value = true; }
}

public class UISlider : AutoSpriteControlBase
{
	public float Value { get; set; }
}

public class UIProgressBar : AutoSpriteControlBase
{
	public float Value { get; set; }
}

public class UITextField : AutoSpriteControlBase { }
