/*
 * Loads the enemy status-effect table asynchronously and keeps one EnemyBuffEffectMaster per enemy
 * species id. RequestLoadOnGameStart clears the table and starts the loader with loaded_callback,
 * and GetData then returns the entry for a species or null. Each master holds an attach-bone name
 * and an offset vector for three effects: venom, sealgod and decrease defense.
 */
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.Common.Player;
using Geo.MasterData;

/// <summary>
/// 敵キャラクターに付与する状態異常のエフェクトのデータを管理するためのクラス。
/// </summary>
public class EnemyBuffEffectDataManager : IMasterDataLoader, IReadyCheckable
{
    // ロードする csv
    private readonly string MASTER_DATA_PATH = "Data/MasterData/" + EnemyBuffEffectData.MASTER_BASE_NAME;

    private AsyncMasterDataLoader<EnemyBuffEffectData> master_data_loader = new AsyncMasterDataLoader<EnemyBuffEffectData>();

    /// <summary>
    /// Keyed by the row's SpeciesId and filled only by loaded_callback.
    /// </summary>
    private Dictionary<int, EnemyBuffEffectMaster> dic_data = new Dictionary<int, EnemyBuffEffectMaster>();

    /// <summary>
    /// IロードしたデータがあるかどうかReadyをチェックしたいメソッドを呼んでください。
    /// </summary>
    public bool isReady { get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; } }

    /// <summary>
    /// ゲーム起動時データ読み込みが完了しているか
    /// </summary>
    public bool IsLoadEndOnStartup
    {
        get
        {
            // 起動時読み込みは実装しないので常に完了しているものとする
            return true;
        }
    }
    /// <summary>
    /// ゲーム起動時データ読み込みを要求する
    /// </summary>
    public void RequestLoadOnStartup()
    {
    }

    /// <summary>
    /// ゲーム中のデータ読み込みが完了しているか
    /// </summary>
    public bool IsLoadEndOnGameStart
    {
        get { return master_data_loader.IsLoadEnd; }
    }

    /// <summary>
    /// ゲーム中のデータ読み込みを要求する
    /// </summary>
    public void RequestLoadOnGameStart()
    {
        // Clearing first matters here because loaded_callback uses Add, which would throw on ids
        // kept from an earlier load.
        dic_data.Clear();
        var import_type = TSVTextDataImporter.ImportType.MasterData;
        master_data_loader.Load(MASTER_DATA_PATH, import_type, loaded_callback);
    }

    public void AttachOnStartup()
    {
    }

    public void AttachOnGameStart()
    {
    }

    private bool loaded_callback(EnemyBuffEffectData[] _loaded_master_datas)
    {
        // Null or empty input returns false and leaves the table empty.
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < _loaded_master_datas.Length; i++)
        {
            var data = _loaded_master_datas[i];
            // Add throws ArgumentException on a repeated SpeciesId, so the table must list each
            // species only once.
            dic_data.Add(data.SpeciesId, new EnemyBuffEffectMaster(data));
        }
        return true;
    }

    /// <summary>
    /// Returns null for an unknown species, and also while loading is still running, since the
    /// table is empty then; isReady is not checked.
    /// </summary>
    public EnemyBuffEffectMaster GetData(int _enemy_species_id)
    {
        EnemyBuffEffectMaster effect_data;
        if (!dic_data.TryGetValue(_enemy_species_id, out effect_data))
        {
            return null;
        }
        return effect_data;
    }
}

/// <summary>
/// 敵キャラクターの状態異常データマスタ
/// </summary>
public class EnemyBuffEffectMaster
{
    public EnemyBuffEffectMaster(EnemyBuffEffectData _loaded_date)
    {
        // A null row leaves every property at its default: null bone names and zero offsets.
        if (_loaded_date == null)
        {
            return;
        }
        jointVenom = _loaded_date.VenomAttachBone;
        // Each offset is built from the row's X, Y and Z columns; for example, 0, 1.5 and 0 give
        // (0, 1.5, 0).
        offsetVenom = new UnityEngine.Vector3(_loaded_date.VenomOffsetX, _loaded_date.VenomOffsetY, _loaded_date.VenomOffsetZ);
        jointSealgod = _loaded_date.SealgodAttachBone;
        offsetSealgod = new UnityEngine.Vector3(_loaded_date.SealgodOffsetX, _loaded_date.SealgodOffsetY, _loaded_date.SealgodOffsetZ);
        jointDecreaseDefense = _loaded_date.DecreaseDefenseAttachBone;
        offsetDecreaseDefense = new UnityEngine.Vector3(_loaded_date.DecreaseDefenseOffsetX, _loaded_date.DecreaseDefenseOffsetY, _loaded_date.DecreaseDefenseOffsetZ);
    }

    /// <summary>
    /// 毒のエフェクトの付与先ボーン
    /// </summary>
    public string jointVenom { get; private set; }

    /// <summary>
    /// 毒のエフェクトのオフセット値
    /// </summary>
    public UnityEngine.Vector3 offsetVenom { get; private set; }

    /// <summary>
    /// 呪いのエフェクトの付与先ボーン
    /// </summary>
    public string jointSealgod { get; private set; }

    /// <summary>
    /// 呪いのエフェクトのオフセット値
    /// </summary>
    public UnityEngine.Vector3 offsetSealgod { get; private set; }

    /// <summary>
    /// 防御ダウンのエフェクトの付与先ボーン
    /// </summary>
    public string jointDecreaseDefense { get; private set; }

    /// <summary>
    /// 防御ダウンのエフェクトのオフセット値
    /// </summary>
    public UnityEngine.Vector3 offsetDecreaseDefense { get; private set; }
}
