/*
 * Persists a map of asset bundle names to version strings under one key, with save version 2.
 * Loading copies entries into the existing dictionary. Data saved with another version empties the
 * map instead of being used.
 */
using System.Collections.Generic;

/// <summary> アセットバンドル情報を格納するクラス. </summary>
public class AssetBundlePrefs : PrefsBase
{
    const string PREFS_KEY = "AssetBundleVersions";
    const int SAVE_VERSION = 2;

    [SaveData(key = PREFS_KEY)] public int SaveVersion;
    [SaveData(key = PREFS_KEY)] public Dictionary<string, string> AssetBundleVersions;

    public AssetBundlePrefs() : base( PREFS_KEY )
    {
        SaveVersion        = SAVE_VERSION;
        AssetBundleVersions = new Dictionary<string, string>();
    }

    public override void ReadData()
    {
        read_data<AssetBundlePrefs>();
    }

    public void WriteData()
    {
        write_data(this);
    }
    
    /// <summary> アセットバンドルのバージョンリストを取得する. </summary>
    public Dictionary<string, string> GetAssetBundleVersions()
    {
        // Returns the live dictionary, so any edits a caller makes are what WriteData later saves.
        return AssetBundleVersions;
    }

    protected override void load_function<T>(T _data)
    {
        if( _data == null ) return;
        AssetBundlePrefs prefs_data = _data as AssetBundlePrefs;
        if( prefs_data == null ) return;

        if( prefs_data.SaveVersion != SAVE_VERSION )
        {
            AssetBundleVersions = new Dictionary<string, string>();
            return;
        }

        // Clearing and refilling keeps the same instance that GetAssetBundleVersions may already
        // have handed out. The version-mismatch branch above replaces the instance instead.
        AssetBundleVersions.Clear();
        foreach( KeyValuePair<string, string> data in prefs_data.AssetBundleVersions )
        {
            AssetBundleVersions.Add( data.Key, data.Value );
        }
    }
}
