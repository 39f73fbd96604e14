/*
 * Serializable data holder for one pod upgrade: its kind, premium flag, text, status, cost,
 * multiplier, two spawn-rate values, fuel capacity and two ship textures, with no behavior of its
 * own.
 */
using UnityEngine;
[System.Serializable]
public class PodUpgradeInfo {

    public enum PodUpgradeTypes {
        BasicPod,
        BathTub,
        DuneBuggy,
        DrumKit,
        VintageTV,
        Jukebox,
        XWing,
        Sphere,
        Orange,
        Gold
    }
    public PodUpgradeTypes m_Type;
    public bool m_Premium;
    public string m_Name = string.Empty;
    public string m_Description = string.Empty;
    /// <summary>
    /// Defaults to -1 until serialized or assigned data supplies a status.
    /// </summary>
    public int m_Status = -1;
    public int m_Cost = 1200;
    public int m_BaseMultiplier = 1;
    public float[] m_SpawnRate = new float[] { 3.0f, 8.0f };
    public float m_FuelCapacity = 60.0f;
    public Texture2D m_ShipBehind;
    public Texture2D m_ShipFront;
}
