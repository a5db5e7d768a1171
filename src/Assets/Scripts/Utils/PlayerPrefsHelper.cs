using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Stores a bool in PlayerPrefs as the int 1 or 0.
    /// </summary>
    public static class PlayerPrefsHelper
    {
        public static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
