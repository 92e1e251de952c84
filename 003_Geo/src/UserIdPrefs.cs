/*
 * Keeps the user ID in prefs under one key with a save version; loading copies the ID only from
 * data of this type with a matching version, otherwise it stays as it was.
 */
using UnityEngine;

public class UserIdPrefs : PrefsBase
{
    const string PREFS_KEY = "UserId";
    const int SAVE_VERSION = 1;

    [SaveData(key = PREFS_KEY)] public int SaveVersion;
    [SaveData(key = PREFS_KEY)] public string UserId = null;

    public UserIdPrefs() : base(PREFS_KEY)
    {
        SaveVersion    = SAVE_VERSION;
    }

    public override void ReadData()
    {
        read_data<UserIdPrefs>();
    }

    public void WriteData()
    {
        write_data(this);
    }

    protected override void load_function<T>(T _data)
    {
        if( _data == null ) return;
        UserIdPrefs prefs_data = _data as UserIdPrefs;
        if( prefs_data == null ) return;

        if( prefs_data.SaveVersion != SAVE_VERSION ) return;

        UserId = prefs_data.UserId;
    }
}
