/// <summary>
/// Holds the GeoPasscord and GeoLegacyToken strings under the GeoAuthData key with a save version.
/// Both default to empty. load_function copies them only from a non-null GeoAuthPrefs whose
/// SaveVersion matches; otherwise the current values stay.
/// </summary>
public class GeoAuthPrefs : PrefsBase
{
    const string PREFS_KEY = "GeoAuthData";
    const int    SAVE_VERSION = 1;

    [SaveData(key = PREFS_KEY)] public int    SaveVersion;
    [SaveData(key = PREFS_KEY)] public string GeoPasscord       = string.Empty;
    [SaveData(key = PREFS_KEY)] public string GeoLegacyToken    = string.Empty;

    public GeoAuthPrefs() : base( PREFS_KEY )
    {
        SaveVersion = SAVE_VERSION;
    }

    public override void ReadData()
    {
        read_data<GeoAuthPrefs>();
    }

    public void WriteData()
    {
        write_data(this);
    }

    protected override void load_function<T>(T _data)
    {
        if( _data == null ) return;
        GeoAuthPrefs prefs_data = _data as GeoAuthPrefs;
        if( prefs_data == null ) return;

        if( prefs_data.SaveVersion != SAVE_VERSION ) return;

        GeoPasscord    = prefs_data.GeoPasscord;
        GeoLegacyToken = prefs_data.GeoLegacyToken;
    }
}
