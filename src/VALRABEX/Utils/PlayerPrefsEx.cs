using System;
using System.Globalization;
using UnityEngine;

namespace VALRABEX.Utils
{
    /// <summary>
    /// PlayerPrefs with bool and DateTime values. Ints use the same keys and values as PlayerPrefs,
    /// bools are stored as 0 or 1 and dates as round-trip ("o") strings.
    /// </summary>
    public static class PlayerPrefsEx
    {
        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        /// <summary>
        /// A missing or unreadable value gives defaultValue.
        /// </summary>
        public static DateTime GetDateTime(string key, DateTime defaultValue)
        {
            DateTime value;
            if (DateTime.TryParse(PlayerPrefs.GetString(key, string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value))
            {
                return value;
            }
            return defaultValue;
        }

        public static void SetDateTime(string key, DateTime value)
        {
            PlayerPrefs.SetString(key, value.ToString("o", CultureInfo.InvariantCulture));
        }
    }
}
