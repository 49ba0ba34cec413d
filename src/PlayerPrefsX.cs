/*
 * Each getter reads the keys its setter wrote, so a value must be read back with the same key and
 * kind; an unset key reads as false, an empty array or zeros.
 */
using UnityEngine;

/// <summary>
/// Bools, bool arrays, vectors and rotations stored over PlayerPrefs. A bool is an int 0/1, an
/// array a string of '0'/'1', a vector or rotation one float per component.
/// </summary>
public static class PlayerPrefsX
{
    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static bool GetBool(string key)
    {
        // Only a stored 1 reads as true, so an unset key (0) gives false.
        return PlayerPrefs.GetInt(key) == 1;
    }

    public static void SetBoolArray(string key, bool[] values)
    {
        char[] chars = new char[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            // One character per element, so {true, false, true} is stored as "101".
            chars[i] = values[i] ? '1' : '0';
        }
        PlayerPrefs.SetString(key, new string(chars));
    }

    public static bool[] GetBoolArray(string key)
    {
        string stored = PlayerPrefs.GetString(key);
        bool[] values = new bool[stored.Length];
        for (int i = 0; i < stored.Length; i++)
        {
            // Any character but '1' reads as false, and the result has as many elements as the
            // string has characters.
            values[i] = stored[i] == '1';
        }
        return values;
    }

    public static void SetVector3(string key, Vector3 value)
    {
        // Three keys are built from the given one: "spawn" gives "spawn_x", "spawn_y" and
        // "spawn_z".
        PlayerPrefs.SetFloat(key + "_x", value.x);
        PlayerPrefs.SetFloat(key + "_y", value.y);
        PlayerPrefs.SetFloat(key + "_z", value.z);
    }

    public static Vector3 GetVector3(string key)
    {
        return new Vector3(PlayerPrefs.GetFloat(key + "_x"), PlayerPrefs.GetFloat(key + "_y"), PlayerPrefs.GetFloat(key + "_z"));
    }

    public static void SetQuaternion(string key, Quaternion value)
    {
        // These keys share _x, _y and _z with SetVector3, so a vector and a rotation stored under
        // one key overwrite each other's first three components.
        PlayerPrefs.SetFloat(key + "_x", value.x);
        PlayerPrefs.SetFloat(key + "_y", value.y);
        PlayerPrefs.SetFloat(key + "_z", value.z);
        PlayerPrefs.SetFloat(key + "_w", value.w);
    }

    public static Quaternion GetQuaternion(string key)
    {
        return new Quaternion(PlayerPrefs.GetFloat(key + "_x"), PlayerPrefs.GetFloat(key + "_y"), PlayerPrefs.GetFloat(key + "_z"), PlayerPrefs.GetFloat(key + "_w"));
    }
}
