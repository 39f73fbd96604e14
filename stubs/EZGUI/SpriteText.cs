// Stand-in for EZ GUI's SpriteText (Above and Beyond Software's UI kit for Unity): a text label.
// The text is kept as a plain string; its colour also goes to the renderer's material.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public Color Color
	{
		get { return color; }
		set
		{
			color = value;
			if (renderer != null)
				renderer.material.color = value;
		}
	}

	// Not hidden by its renderer, by a sprite or control above it, or by a dismissed panel above it.
	public bool IsVisible { get { return EZGUIHost.Shown(this); } }

	void Awake() { EZGUIHost.EnsureRenderer(this); }
}
