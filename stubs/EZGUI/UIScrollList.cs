// Stand-in for EZ GUI's scroll list (Above and Beyond Software's UI kit for Unity): UIScrollList,
// UIListItemContainer, IUIListObject. Items are parented under the list, in order; no scrolling or clipping.
using System.Collections.Generic;
using UnityEngine;

public interface IUIListObject
{
	object Data { get; set; }
}

public class UIListItemContainer : AutoSpriteControlBase, IUIListObject
{
	public object Data { get; set; }
}

public class UIScrollList : MonoBehaviour
{
	readonly List<IUIListObject> m_Items = new List<IUIListObject>();

	public void AddItem(IUIListObject item)
	{
		((Component)item).transform.parent = transform;
		m_Items.Add(item);
	}

	public void ClearList(bool destroy)
	{
		foreach (IUIListObject item in m_Items)
		{
			Component c = (Component)item;
			if (c == null)
				continue;
			if (destroy)
				Destroy(c.gameObject);
			else
				c.transform.parent = null;
		}
		m_Items.Clear();
	}

	public void UpdateCamera() { }
}
