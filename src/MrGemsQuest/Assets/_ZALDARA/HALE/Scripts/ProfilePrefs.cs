/*
 * Wraps Unity's PlayerPrefs so that every key carries the selected profile number, which keeps
 * each profile's values apart. The profile is read on each call, so SetPlayerProfile must come
 * before the reads and writes meant for that profile.
 */
using UnityEngine;

/// <summary>
/// 	PlayerPrefs of the selected player profile: each key is kept apart per profile
/// </summary>
public static class ProfilePrefs
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// This is shared by every caller and is not saved; it reads 0 until it is set.
		/// </summary>
		private static int m_iProfile = 0;

		private static string ProfileKey(string key)
		{
			// For profile 2 and key "Score" this gives "Profile2_Score"; switching profile only
			// changes which set is read and leaves the others in place.
			return "Profile" + m_iProfile + "_" + key;
		}

		public static void SetPlayerProfile(int profile)
		{
			m_iProfile = profile;
		}

		public static int GetInt(string key, int defaultValue)
		{
			return UnityEngine.PlayerPrefs.GetInt(ProfileKey(key), defaultValue);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return UnityEngine.PlayerPrefs.GetFloat(ProfileKey(key), defaultValue);
		}

		public static string GetString(string key, string defaultValue)
		{
			return UnityEngine.PlayerPrefs.GetString(ProfileKey(key), defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			UnityEngine.PlayerPrefs.SetInt(ProfileKey(key), value);
		}

		public static void SetFloat(string key, float value)
		{
			UnityEngine.PlayerPrefs.SetFloat(ProfileKey(key), value);
		}

		public static void SetString(string key, string value)
		{
			UnityEngine.PlayerPrefs.SetString(ProfileKey(key), value);
		}

		public static void Save()
		{
			UnityEngine.PlayerPrefs.Save();
		}
	}
}
