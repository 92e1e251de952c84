/*
 * Stores the accepted user-policy version in prefs alongside a save version; loaded data replaces
 * UserPolicyVersion only when it is this type and its save version matches.
 */
using UnityEngine;

public class VersionCheckPrefs : PrefsBase
{
    const string PREFS_KEY = "VersionCheck";
    const int SAVE_VERSION = 1;

    [SaveData(key = PREFS_KEY)] public int SaveVersion;
    [SaveData(key = PREFS_KEY)] public float UserPolicyVersion;

    public VersionCheckPrefs() : base(PREFS_KEY)
    {
        SaveVersion    = SAVE_VERSION;
    }

    public override void ReadData()
    {
        read_data<VersionCheckPrefs>();
    }

    public void WriteData()
    {
        write_data(this);
    }

    protected override void load_function<T>(T _data)
    {
        if( _data == null ) return;
        VersionCheckPrefs prefs_data = _data as VersionCheckPrefs;
        if( prefs_data == null ) return;

        // A mismatched save version leaves the current value unchanged.
        if( prefs_data.SaveVersion != SAVE_VERSION ) return;

        UserPolicyVersion = prefs_data.UserPolicyVersion;
    }
}
