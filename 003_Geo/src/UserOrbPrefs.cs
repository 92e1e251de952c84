/*
 * Keeps an orb count in prefs with a save version; loading accepts only this type with version 1,
 * so any other data leaves UserOrb untouched.
 */
using UnityEngine;

public class UserOrbPrefs : PrefsBase
{
    const string PREFS_KEY = "UserOrb";
    const int SAVE_VERSION = 1;

    [SaveData(key = PREFS_KEY)] public int SaveVersion;
    [SaveData(key = PREFS_KEY)] public int UserOrb;

    public UserOrbPrefs() : base(PREFS_KEY)
    {
        // Every instance is stamped with the current version, so data it writes passes the load
        // check.
        SaveVersion    = SAVE_VERSION;
    }

    public override void ReadData()
    {
        read_data<UserOrbPrefs>();
    }

    public void WriteData()
    {
        write_data(this);
    }

    protected override void load_function<T>(T _data)
    {
        if( _data == null ) return;
        UserOrbPrefs prefs_data = _data as UserOrbPrefs;
        if( prefs_data == null ) return;

        if( prefs_data.SaveVersion != SAVE_VERSION ) return;

        UserOrb = prefs_data.UserOrb;
    }
}
