/*
 * Loads the enemy bullet target table asynchronously and keeps one EnemyBulletTargetMaster per
 * enemy bullet id. Each entry holds a bullet edit id and a target offset vector. GetData returns
 * the entry for an id, or null when the id is unknown or loading has not filled the table.
 */
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.Common.Player;
using Geo.MasterData;

public class EnemyBulletTargetDataManager : IMasterDataLoader, IReadyCheckable
{
    // ロードする csv
    private readonly string MASTER_DATA_PATH = "Data/MasterData/" + EnemyBulletTargetData.MASTER_BASE_NAME;

    private AsyncMasterDataLoader<EnemyBulletTargetData> master_data_loader = new AsyncMasterDataLoader<EnemyBulletTargetData>();

    private Dictionary<int, EnemyBulletTargetMaster> dic_data = new Dictionary<int, EnemyBulletTargetMaster>();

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
        // Clearing first removes entries from an earlier load before the new rows arrive.
        dic_data.Clear();
        var import_type = TSVTextDataImporter.ImportType.MasterData;
        master_data_loader.Load(MASTER_DATA_PATH, import_type, loaded_callback);
    }

    public void AttachOnStartup() { }

    public void AttachOnGameStart() { }

    private bool loaded_callback(EnemyBulletTargetData[] _loaded_master_datas)
    {
        if (_loaded_master_datas == null || _loaded_master_datas.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < _loaded_master_datas.Length; i++)
        {
            var data = _loaded_master_datas[i];
            // Indexer assignment means a repeated bullet id keeps the last row instead of
            // throwing.
            dic_data[data.EnemyBulletId] = new EnemyBulletTargetMaster(data);
        }
        return true;
    }

    /// <summary>
    /// isReady is not checked; a lookup before loading finishes simply finds no entry and returns
    /// null.
    /// </summary>
    public EnemyBulletTargetMaster GetData(int _enemy_bullet_id)
    {
        EnemyBulletTargetMaster bullet_data;
        if (!dic_data.TryGetValue(_enemy_bullet_id, out bullet_data))
        {
            return null;
        }
        return bullet_data;
    }
}

public class EnemyBulletTargetMaster
{
    public EnemyBulletTargetMaster(EnemyBulletTargetData _loaded_data)
    {
        // A null row leaves bulletEditId at 0 and targetOffset at the zero vector.
        if (_loaded_data == null)
        {
            return;
        }
        bulletEditId = _loaded_data.BulletEditId;
        targetOffset = new UnityEngine.Vector3(_loaded_data.OffsetX, _loaded_data.OffsetY, _loaded_data.OffsetZ);
    }

    public int bulletEditId { get; private set; }

    public UnityEngine.Vector3 targetOffset { get; private set; }
}
