/*
 * Serializes preference objects to JSON strings in PlayerPrefs and back, turning each failure into
 * a silent no-op or a null result.
 */
using JsonFx.Json;
using UnityEngine;

public static class PrefsStream
{
    public static void Write<T>(string _key, T _data) where T : PrefsBase
    {
        string json = string.Empty;

        try
        {
            json = JsonWriter.Serialize(_data);
        }
        catch
        {
            // On a serialization error nothing is written, and the value stored before stays in
            // place.
            return;
        }

        PlayerPrefs.SetString(_key, json);
        PlayerPrefs.Save();
    }

    public static T Read<T>(string _key) where T : PrefsBase
    {
        // Callers get null both for a missing key and for unreadable JSON, and cannot tell the two
        // apart.
        if (!PlayerPrefs.HasKey(_key))
        {
            return null;
        }

        string json_string = PlayerPrefs.GetString(_key);

        try
        {
            return JsonReader.Deserialize<T>(json_string);
        }
        catch(System.Exception)
        {
            return null;
        }
        
    }
}
