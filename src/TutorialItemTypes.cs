/*
 * Tutorial item kinds: the first ten names match ItemTypes, followed by Item_Clutter and
 * Item_Teleport instead of MainMenuItem.
 */
using UnityEngine;

#region public enums
public enum TutorialItemTypes
{
    Item_lvl1,
    Item_lvl2,
    Item_lvl3,
    Item_lvl4,
    Item_lvl5,
    Item_Amulet,
    Item_time,
    MiniGame,
    Powerup_Xray,
    Powerup_Teleport,
    Item_Clutter,
    Item_Teleport

}
#endregion
