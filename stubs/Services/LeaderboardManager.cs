// Stand-in for the game's leaderboard service (Game Center / Google Play style): no network; it keeps the
// best posted score per board and each achievement's percent, prints posts and lists them when shown.
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardManager
{
	internal static LeaderboardManager s_Instance;
	public static LeaderboardManager Instance { get { return s_Instance ?? (s_Instance = new LeaderboardManager()); } }

	public bool m_UseLeaderboards = true;
	readonly SortedDictionary<string, int> m_Scores = new SortedDictionary<string, int>();
	readonly SortedDictionary<string, float> m_Achievements = new SortedDictionary<string, float>();

	public void LoginToLeaderboards() { }

	public void PostScore(string board, int score)
	{
		int best;
		if (!m_Scores.TryGetValue(board, out best) || score > best)
			m_Scores[board] = score;
		Host.Print("leaderboard", "score " + board + " " + score);
	}

	public void PostAchievement(string achievement, float percent)
	{
		float had;
		if (!m_Achievements.TryGetValue(achievement, out had) || percent > had)
			m_Achievements[achievement] = percent;
		Host.Print("leaderboard", "achievement " + achievement + " " + percent + "%");
	}

	public void ShowLeaderboard()
	{
		Host.Print("leaderboard", "leaderboards:" + (m_Scores.Count == 0 ? " no scores" : ""));
		foreach (KeyValuePair<string, int> s in m_Scores)
			Host.Print("leaderboard", "  " + s.Key + ": " + s.Value);
	}

	public void ShowAchievements()
	{
		Host.Print("leaderboard", "achievements:" + (m_Achievements.Count == 0 ? " none" : ""));
		foreach (KeyValuePair<string, float> a in m_Achievements)
			Host.Print("leaderboard", "  " + a.Key + ": " + a.Value + "%");
	}
}
