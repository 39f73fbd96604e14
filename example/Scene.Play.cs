// The play of a level (issue 5): Nog's bag shows the floating score text.
using UnityEngine;

public static partial class GameScene
{
    static partial void BuildPlay(GUIHandling gui)
    {
        s_Manager.transform.Find("HUDPanel/ItemGroup").GetComponent<ItemGroup>().m_ItemBag.m_FloatingText = Prefabs["FloatingText"];
    }
}
