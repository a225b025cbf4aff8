/*
 * Keeps ints in PlayerPrefs, with 0 for keys never saved. A bool is stored as 1 or 0, and GetBool
 * is true only for a stored 1, so any other number reads as false.
 */
using UnityEngine;

namespace QFramework
{
    /// <summary>
    /// 存档读写，保存在 PlayerPrefs 中；布尔值存为 1 和 0，未保存过的值为 0 或 false。
    /// </summary>
    public static class GameDataManager
    {
        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key, 0);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static bool GetBool(string key)
        {
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
