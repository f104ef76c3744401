/*
 * Stores booleans and int arrays in PlayerPrefs under the caller's own key, so PlayerPrefs.HasKey
 * sees what it writes: a bool as the int 1 or 0, an array as its numbers joined by commas.
 */
using System;
using UnityEngine;

public static class PlayerPrefz
{
    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static bool GetBool(string key)
    {
        return GetBool(key, false);
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", values));
    }

    public static int[] GetIntArray(string key)
    {
        string saved = PlayerPrefs.GetString(key, "");
        if (saved.Length == 0)
        {
            return new int[0];
        }
        return Array.ConvertAll(saved.Split(','), int.Parse);
    }
}
