/*
 * Gives typed get and set pairs over PlayerPrefs, with each getter returning its default when the
 * key is absent. A key has to be read with the same pair that wrote it, because a double is stored
 * as a string and a bool as an int.
 */
using UnityEngine;

/// <summary>
/// Typed store over PlayerPrefs. Values are kept plainly; a double is kept as text so that it keeps its
/// full precision, and a bool as 1 or 0.
/// </summary>
public class CPlayerPrefs
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key, float defaultValue = 0)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static double GetDouble(string key, double defaultValue = 0)
    {
        // HasKey alone decides whether the default is used, so text under the key that is not a
        // number throws in double.Parse.
        return PlayerPrefs.HasKey(key) ? double.Parse(PlayerPrefs.GetString(key), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
    }

    public static void SetDouble(string key, double value)
    {
        // The "R" format with the invariant culture writes text that parses back to the same
        // double.
        PlayerPrefs.SetString(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        // Only a stored 1 reads true; any other int, such as 2, reads false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
