/*
 * Saves integers per profile as obscured text: the decimal digits are XORed byte by byte with a
 * repeating key, Base64-encoded, and stored as a PlayerPrefs string under a profile-prefixed key.
 * Reading reverses those steps, and a missing key falls back to the caller's default.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// PlayerPrefs of the selected player profile with the values stored encrypted (XOR with a key, then Base64)
/// </summary>
public static class EncryptedProfilePrefs
{
	public static class PlayerPrefs
	{
		private static int m_iProfile = 0;
		private static byte[] m_Key = Encoding.UTF8.GetBytes("Nog&Yolk");

		private static string ProfileKey(string key)
		{
			// For profile 1 and key "gems" this gives "EncryptedProfile1_gems"; the prefix is
			// distinct from the one ProfilePrefs uses.
			return "EncryptedProfile" + m_iProfile + "_" + key;
		}

		/// <summary>
		/// XOR changes the array in place and undoes itself, so the same call both encrypts and
		/// decrypts; i % length repeats the key over longer data.
		/// </summary>
		private static byte[] Crypt(byte[] data)
		{
			for (int i = 0; i < data.Length; i++)
				data[i] ^= m_Key[i % m_Key.Length];
			return data;
		}

		public static void SetPlayerProfile(int profile)
		{
			m_iProfile = profile;
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value = UnityEngine.PlayerPrefs.GetString(ProfileKey(key), string.Empty);
			// A key that was never written reads back as empty, which maps to the default.
			if (value.Length == 0)
				return defaultValue;
			// A stored string that is not valid Base64, or that does not decrypt to digits, throws
			// here instead of returning the default.
			return int.Parse(Encoding.UTF8.GetString(Crypt(System.Convert.FromBase64String(value))));
		}

		public static void SetInt(string key, int value)
		{
			UnityEngine.PlayerPrefs.SetString(ProfileKey(key), System.Convert.ToBase64String(Crypt(Encoding.UTF8.GetBytes(value.ToString()))));
		}

		public static void Save()
		{
			UnityEngine.PlayerPrefs.Save();
		}
	}
}
