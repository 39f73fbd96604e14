/// <summary>
/// Serializable settings and score record for one level; ItemGroup overwrites the base multiplier
/// and timer for every level from ship stats.
/// </summary>
[System.Serializable]
public class LevelInfo
{
    public string m_LevelName;
    public LevelLockStatus m_LockStatus;
    public int m_iPointsNeededToUnlock;
    public string m_BGAudio;
    public int m_InitialItems;
    public float m_TimerDuration;
    public int m_BaseMultiplier = 1;
    public int m_MultiplierThreshold = 4;
    public float m_BestScore;
    public float[] m_fItemPoints;
    public float m_fItemUV;
    public MiniQuestInfo[] m_MiniQuestInfo;
}
