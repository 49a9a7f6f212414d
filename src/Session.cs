/*
 * Keeps values by string key in one static dictionary for the life of the process. A getter
 * returns a stored value only when its type matches; otherwise it returns the default.
 */
using System.Collections.Generic;

/// <summary>
/// シーンを跨いでアプリ起動中だけ保持する値(PlayerPrefsと違い保存しない).
/// </summary>
public static class Session
{
    private static Dictionary<string, object> values = new Dictionary<string, object>();

    private static T Get<T>(string key, T defaultValue)
    {
        object value;
        // For example, SetFloat("a", 1f) followed by GetInt("a") finds a float, not an int, and
        // returns 0 without converting.
        if (values.TryGetValue(key, out value) && value is T)
        {
            return (T)value;
        }
        return defaultValue;
    }

    public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
    public static void SetInt(string key, int value) { values[key] = value; }

    public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
    public static void SetFloat(string key, float value) { values[key] = value; }

    public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
    /// <summary>
    /// Storing a null string keeps null, and GetString then returns the default, because null fails
    /// the is T check.
    /// </summary>
    public static void SetString(string key, string value) { values[key] = value; }

    public static bool GetBoolean(string key, bool defaultValue = false) { return Get(key, defaultValue); }
    public static void SetBoolean(string key, bool value) { values[key] = value; }
}
