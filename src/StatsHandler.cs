/*
 * Fills the statistics screen from LevelManager's totals, best scores and per-type counts, but
 * only when an UpdateStats message arrives while the component is enabled.
 */
using UnityEngine;

public class StatsHandler : GalmeraBehaviour
{
    public SpriteText m_TotalItemsLabel, m_TotalMatchesLabel, m_TotalAmuletsLabel;
    public SpriteText m_MiniGameBestScoreLabel, m_OverallBestScoreLabel, m_UniversalScoreLabel;
    public SpriteText[] m_LevelItemsLabels, m_LevelMatchesLabels;

    void UpdateStats()
    {
        m_TotalItemsLabel.Text = LevelManager.Instance.TotalItems.ToString();
        m_TotalMatchesLabel.Text = LevelManager.Instance.TotalMatches.ToString();
        m_TotalAmuletsLabel.Text = LevelManager.Instance.TotalAmulets.ToString();
        m_MiniGameBestScoreLabel.Text = LevelManager.Instance.GetMiniGameBestScore().ToString();
        m_OverallBestScoreLabel.Text = LevelManager.Instance.GetOverallBestScore().ToString();
        m_UniversalScoreLabel.Text = LevelManager.Instance.UniversalScore.ToString();

        // The loop length comes from the items labels, so the matches array must be at least as
        // long; label i shows item type i's totals.
        for (int i = 0; i < m_LevelItemsLabels.Length; i++)
        {
            m_LevelItemsLabels[i].Text = LevelManager.Instance.GetTotalLevelItems(i).ToString();
            m_LevelMatchesLabels[i].Text = LevelManager.Instance.GetTotalLevelItemMatches(i).ToString();
        }
    }

    void OnEnable()
    {
        // Enabling the screen does not refresh anything by itself; the labels keep their old text
        // until UpdateStats is broadcast.
        Messenger.AddListener("UpdateStats", UpdateStats);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateStats", UpdateStats);
    }
}
