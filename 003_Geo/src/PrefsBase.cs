/*
 * Base for each stored preference object: it fixes the PlayerPrefs key at construction, reads
 * through PrefsStream into the subclass's load_function, and writes the object as JSON under that
 * key.
 */
using JsonFx.Json;
using UnityEngine;

public abstract class PrefsBase
{
    public const int GENERAL_DATA = -1; //ログイン状態とかに依存しないデータの場合のIDはこれを設定する

    private string data_key = string.Empty;

    public PrefsBase(string _key, int _player_id)
    {
        // The player id is appended unless it is GENERAL_DATA, so "SlotConfig" with id 42 gives
        // "SlotConfig42", while "TutorialInfo" with -1 stays "TutorialInfo".
        if (_player_id != GENERAL_DATA)
        {
            data_key = _key + _player_id.ToString();
        }
        else
        {
            data_key = _key;
        }
    }

    public PrefsBase(string _key) : this(_key, GENERAL_DATA) { }

    public string prefsKey { get { return data_key; } }
    public abstract void ReadData();
    protected void read_data<T>() where T : PrefsBase
    {
        T _data = PrefsStream.Read<T>(data_key);

        // load_function also receives null when the key is missing or its JSON fails to parse.
        load_function(_data);
    }

    protected void write_data<T>(T _data) where T : PrefsBase
    {
        PrefsStream.Write(data_key, _data);
    }

    public void DeleteData()
    {
        if (string.IsNullOrEmpty(data_key)) { return; }
        // Only removes the key; unlike PrefsStream.Write, it does not call PlayerPrefs.Save.
        PlayerPrefs.DeleteKey(data_key);
    }

    protected abstract void load_function<T>(T _data) where T : PrefsBase;
}
