/*
 * Serializable mini quest: icon, title, description and a reward whose kind, points or gem, is
 * m_RewardType.
 */
using UnityEngine;
[System.Serializable]
public class MiniQuestInfo {
    public enum RewardType {
        Points,
        Gem
    }
    public Texture2D m_Icon;
    public RewardType m_RewardType;
    public int m_iReward;
    public string m_sTitle = string.Empty;
    public string m_sDescription = string.Empty;
}
