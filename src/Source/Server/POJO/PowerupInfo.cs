/*
 * Serializable data holder for one powerup: its kind, current level, value unit, text, icon, and
 * per-level cost and value tables.
 */
using UnityEngine;
[System.Serializable]
public class PowerupInfo {

    public enum PowerupTypes {
        MiniGame,
        EggPortal,
        XRayVision,
        FuelCanister,
        Luck
    }

    public enum PowerupValues {
        Items,
        Seconds,
        Gallons,
        Coins,
        Units
    }

    public PowerupTypes m_Type;
    public int m_Level;
    public PowerupValues m_ValueType;
    public string m_Name = string.Empty;
    public string m_Description = string.Empty;
    //Index == Level
    public int[] m_Cost = new int[] { 0, 750, 1500, 3000, 5000 };
    /// <summary>
    /// Read in step with m_Cost: at level 2 the defaults give cost 1500 and value 3.
    /// </summary>
    public int[] m_Value = new int[] { 1, 2, 3, 4, 5 };
    public Texture2D m_Icon;
}
