/// <summary>
/// Spawn weights for each item kind at one luck level, copied by ItemGroup into its description
/// odds.
/// </summary>
[System.Serializable]
public class LuckInfo {
    public int m_Level1Gem;
    public int m_Level2Gem;
    public int m_Level3Gem;
    public int m_Level4Gem;
    public int m_Level5Gem;
    public int m_Minigame;
    public int m_Time;
    public int m_XRay;
    public int m_Teleport;
    public int m_Amulet;
}
