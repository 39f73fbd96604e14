/*
 * UFO item kinds: five point values from 5 to 100, plus an amulet.
 */
using UnityEngine;

#region public enums
public enum UFOItemTypes
{
    Item_5pt,
    Item_10pt,
    Item_25pt,
    Item_50pt,
    Item_100pt,
    Item_Amulet,
}
#endregion
