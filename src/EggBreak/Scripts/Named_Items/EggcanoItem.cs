/*
 * Declares two enums: five item kinds named by point value, and three states from Perfect through
 * DecayLevel1 to Rotten.
 */
using UnityEngine;

public enum EggcanoItemTypes
{
    Item_5pt,
    Item_10pt,
    Item_25pt,
    Item_50pt,
    Item_100pt,
}
public enum EggcanoItemState
{
    Perfect,
    DecayLevel1,
    Rotten,
}
