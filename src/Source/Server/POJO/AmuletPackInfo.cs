/*
 * Serializable display data for a consumable amulet pack, with its icon.
 */
using UnityEngine;
[System.Serializable]
public class AmuletPackInfo {
    public int m_ConsumablePackIndex;
    public string m_Name = string.Empty;
    public string m_Description = string.Empty;
    public Texture2D m_Icon;
}
