/*
 * Loads the camera shake table at game start and indexes CameraShakeMaster objects by shake id.
 * RequestLoadOnGameStart clears the dictionary and starts the loader, and the callback fills it.
 * GetData returns null for an unknown id. The startup phase does nothing and reports done.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// カメラシェイクのマスターデータ管理クラス
/// </summary>
public class CameraShakeDataManager : IMasterDataLoader, IReadyCheckable
{
    /// <summary>無効なマスターID</summary>
	const int INVALID_MASTER_ID = 0;

    /// <summary>格納辞書</summary>
	Dictionary<int, CameraShakeMaster> dic_master = new Dictionary<int, CameraShakeMaster>();

    /// <summary>マスターデータパス</summary>
	readonly string MASTER_DATA_PATH = "Data/MasterData/" + CameraShakeData.MASTER_BASE_NAME;

    /// <summary>マスターデータローダー</summary>
	AsyncMasterDataLoader<CameraShakeData> master_data_loader = new AsyncMasterDataLoader<CameraShakeData>();

    /// <summary>準備完了</summary>
	public bool isReady { get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; } }

    /// <summary>起動時読み込みの完了状況</summary>
	public bool IsLoadEndOnStartup { get { return true; } }

    /// <summary>起動時読み込み開始のリクエスト</summary>
	public void RequestLoadOnStartup() { }

    /// <summary>ゲーム開始時のロード完了状況</summary>
	public bool IsLoadEndOnGameStart { get { return master_data_loader.IsLoadEnd; } }

    /// <summary>ゲーム開始時の読み込み開始リクエスト</summary>
	public void RequestLoadOnGameStart()
    {
        // Clearing is needed because the callback keeps the first entry per id, so stale entries
        // would otherwise shadow reloaded rows.
        dic_master.Clear();
        var import_type = TSVTextDataImporter.ImportType.DELETE_TAG;
        master_data_loader.Load(MASTER_DATA_PATH, import_type, loaded_callback);
    }

    /// <summary>
    /// 起動時読み込み結果の反映
    /// </summary>
    public void AttachOnStartup() { }

    /// <summary>
    /// ゲーム開始時読み込み結果の反映
    /// </summary>
    public void AttachOnGameStart() { }

    /// <summary>
    /// 読み込み完了コールバック
    /// </summary>
    /// <param name="_loaded_master_datas"></param>
    /// <returns></returns>
    private bool loaded_callback(CameraShakeData[] _loaded_master_datas)
    {
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0) { return false; }

        foreach (var _data in _loaded_master_datas)
        {
            // Id 0 rows are skipped, so GetData(0) always returns null.
            if (_data.shakeId == INVALID_MASTER_ID) { continue; }

            // The first row per shake id wins.
            if (dic_master.ContainsKey(_data.shakeId)) { continue; }

            dic_master.Add(_data.shakeId, new CameraShakeMaster(_data));
        }

        return true;
    }

    /// <summary>
    /// Returns null for an unknown or zero id.
    /// </summary>
    public CameraShakeMaster GetData(int _shake_id)
    {
        CameraShakeMaster _out;
        if ( !dic_master.TryGetValue(_shake_id, out _out) ) { return null; }
        return _out;
    }
}
