/*
 * Stores a single first-start flag under the FirstStart key with a save version. IsFirstStart
 * starts true and is replaced by the loaded value only when the loaded object is of this type and
 * carries the matching SaveVersion.
 */
using UnityEngine;

public class FirstStartPrefs : PrefsBase
{
    const string PREFS_KEY = "FirstStart";
    const int SAVE_VERSION = 1;

    [SaveData(key = PREFS_KEY)] public int SaveVersion;
    [SaveData(key = PREFS_KEY)] public bool IsFirstStart = true;

    public FirstStartPrefs() : base(PREFS_KEY)
    {
        SaveVersion    = SAVE_VERSION;
    }

    public override void ReadData()
    {
        read_data<FirstStartPrefs>();
    }

    public void WriteData()
    {
        write_data(this);
    }

    protected override void load_function<T>(T _data)
    {
        if( _data == null ) return;
        FirstStartPrefs prefs_data = _data as FirstStartPrefs;
        if( prefs_data == null ) return;

        if( prefs_data.SaveVersion != SAVE_VERSION ) return;

        IsFirstStart = prefs_data.IsFirstStart;
    }
}
