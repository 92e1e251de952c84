/*
 * Saves the string UtcFirstSyvalixLogo, empty by default, under the Greco key with a save version.
 * Loaded data replaces it only when it is a non-null GrecoPrefs saved with the same SaveVersion,
 * so mismatched data leaves the empty default.
 */
using UnityEngine;

public class GrecoPrefs : PrefsBase
{
    const string PREFS_KEY = "Greco";
    const int SAVE_VERSION = 1;

    [SaveData(key = PREFS_KEY)] public int SaveVersion;
    [SaveData(key = PREFS_KEY)] public string UtcFirstSyvalixLogo = string.Empty;

    public GrecoPrefs() : base(PREFS_KEY)
    {
        SaveVersion    = SAVE_VERSION;
    }

    public override void ReadData()
    {
        read_data<GrecoPrefs>();
    }

    public void WriteData()
    {
        write_data(this);
    }

    protected override void load_function<T>(T _data)
    {
        if( _data == null ) return;
        GrecoPrefs prefs_data = _data as GrecoPrefs;
        if( prefs_data == null ) return;

        if( prefs_data.SaveVersion != SAVE_VERSION ) return;

        UtcFirstSyvalixLogo = prefs_data.UtcFirstSyvalixLogo;
    }
}
