/*
 * Thin static wrappers over PlayerPrefs for integer values and saving. Load reads nothing and
 * returns true.
 */
using UnityEngine;

namespace Qualalin.Util
{
	public static class PlayerPrefUtil
	{
		public static void SetInt(string szKey, int iValue)
		{
			PlayerPrefs.SetInt(szKey, iValue);
		}

		public static int GetInt(string szKey, int iDefaultValue)
		{
			return PlayerPrefs.GetInt(szKey, iDefaultValue);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}


		public static bool Load()
		{
			return true;
		}
	}
}
