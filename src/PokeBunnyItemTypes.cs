/*
 * Five PokeBunny item kinds, each named by a point value, 5 to 100.
 */
using UnityEngine;

#region public enums
public enum PokeBunnyItemTypes
{
    Item_5pt,
    Item_10pt,
    Item_25pt,
    Item_50pt,
    Item_100pt,
}
#endregion
