/*
 * Keeps two BGM id-to-file-name tables. The system table loads during the startup phase through
 * LoadFromResources, and the regular table loads at game start through Load. Both loaders run the
 * same read_master_bgm, which rebuilds the target dictionary passed by ref. Each load-end property
 * reports only its own loader, and the getters hand out the live dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.Tools;
using Geo.MasterData;


/// <summary>
/// BGM対応表のマスターデータを管理するクラス
/// </summary>
public class BGMDataManager : IMasterDataLoader
{
    /// <summary>システムBGM対応表のマスターデータファイルのフルパス</summary>
    const string PATH_MASTER_BGM_SYSTEM = "Data/MasterData/SystemBGMData";

    /// <summary>BGM対応表のマスターデータファイルのフルパス</summary>
    const string PATH_MASTER_BGM = "Data/MasterData/BGMData";

    /// <summary>マスタデータインポートタイプ</summary>
    const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.DELETE_TAG;

    /// <summary>システムBGM用マスターデータ</summary>
    AsyncMasterDataLoader<BGMData> system_bgm_master_loader = new AsyncMasterDataLoader<BGMData>();

    /// <summary>BGM用のマスターデータローダー</summary>
	AsyncMasterDataLoader<BGMData> bgm_master_loader = new AsyncMasterDataLoader<BGMData>();

    /// <summary>システムBGM用格納辞書</summary>
    Dictionary<int, string> dict_master_bgm_system = new Dictionary<int, string>();

    /// <summary>格納辞書</summary>
    Dictionary<int, string> dict_master_bgm = new Dictionary<int, string>();

    #region IMasterDataLoader
    /// <summary>
    /// Startup completion follows the system table loader, and game-start completion follows the
    /// regular one.
    /// </summary>
    public bool IsLoadEndOnStartup { get { return system_bgm_master_loader.IsLoadEnd; } }
    public bool IsLoadEndOnGameStart { get { return bgm_master_loader.IsLoadEnd; } }
    #endregion

    /// <summary>
    /// Returns the stored instance, not a copy, so callers see later reloads and any changes they
    /// make affect the manager.
    /// </summary>
    public Dictionary<int, string> GetMasterBgmSystem()
    {
        return dict_master_bgm_system;
    }

    public Dictionary<int, string> GetMasterBgm()
    {
        return dict_master_bgm;
    }

    #region IMasterDataLoader
    public void RequestLoadOnStartup()
    {
        system_bgm_master_loader.LoadFromResources(PATH_MASTER_BGM_SYSTEM, IMPORT_TYPE,
            (BGMData[] _loaded_master_datas) =>
            {
                // The lambda passes the field by ref, so read_master_bgm fills the manager's own
                // system dictionary.
                return read_master_bgm(_loaded_master_datas, ref dict_master_bgm_system);
            }
        );
    }

    public void RequestLoadOnGameStart()
    {
        bgm_master_loader.Load(PATH_MASTER_BGM, IMPORT_TYPE,
            (BGMData[] _loaded_master_datas) =>
            {
                return read_master_bgm(_loaded_master_datas, ref dict_master_bgm);
            }
        );
    }

    public void AttachOnStartup() { }
    public void AttachOnGameStart() { }

    /// <summary>
    /// Only null is rejected; an empty array still clears the target and returns true, unlike the
    /// other managers' empty checks.
    /// </summary>
    private bool read_master_bgm(BGMData[] _loaded_master_datas, ref Dictionary<int, string> _dic_target_master)
    {
        // 有効でなければ弾く
        if (_loaded_master_datas == null) { return false; }

        // Cleared before filling, so the dictionary holds exactly this load; when a BGM id
        // repeats, the first FileName wins.
        _dic_target_master.Clear();
        foreach (var _data in _loaded_master_datas)
        {
            // 既に追加済のIDなら弾く
            if (_dic_target_master.ContainsKey(_data.BGMID)) { continue; }

            _dic_target_master.Add(_data.BGMID, _data.FileName);
        }

        return true;
    }
    #endregion
}
