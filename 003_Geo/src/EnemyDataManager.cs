/*
 * Loads the enemy master table asynchronously at game start and wraps each row in an
 * EnemyDataMaster keyed by MasterId. For every row it then starts a separate async load of that
 * enemy's resistance text asset, whose path is the resistance base plus the id. The ids of pending
 * loads are kept in a list. Readiness needs both the master loader to have finished and that list
 * to be empty. Each resistance callback removes its id, deserializes the JSON and attaches the
 * result to the matching entry. GetData finds nothing until RequestLoadOnGameStart has run and its
 * callback has filled the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Geo.Common.Enemy;
using Geo.Common.GameParameter;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// 敵のマスターデータの管理クラス.
/// </summary>
public class EnemyDataManager : IMasterDataLoader, IReadyCheckable
{
    #region 定数
    /// <summary>マスタデータのパス.</summary>
    private readonly string MASTER_DATA_PATH = "Data/MasterData/" + EnemyData.MASTER_BASE_NAME;
    #endregion
	
	#region メンバー変数
	/// <summary>ロードしたデータ.</summary>
	private Dictionary<Int32, EnemyDataMaster> dic_data = new Dictionary<int, EnemyDataMaster>();
    /// <summary>マスタデータのロード用.</summary>
    private AsyncMasterDataLoader<Geo.MasterData.EnemyData> master_data_loader = new AsyncMasterDataLoader<EnemyData>();
    /// <summary>耐性データのパス.</summary>
    private readonly string RESISTENCE_DATA_BASE = "Data/ResistanceData/EnemyResistanceData_";
    /// <summary>耐性テータのロードが終わってないモノのデータのリスト.</summary>
    private List<Int32> list_loading_resistance_data_id = new List<int>();
    //-----------------------------------------------
    #endregion
	
	#region プロパティ
    public bool isReady { get { return this.IsLoadEndOnStartup && this.IsLoadEndOnGameStart; } }
    public bool IsLoadEndOnStartup { get { return true; } }
    /// <summary>
    /// Both conditions are needed because the pending list is empty before the master callback has
    /// queued anything, so an empty list alone does not mean loading is done.
    /// </summary>
    public bool IsLoadEndOnGameStart { get { return (0 == this.list_loading_resistance_data_id.Count) && this.master_data_loader.IsLoadEnd; } }
    //-----------------------------------------------
    #endregion
	
	#region 関数

    public EnemyDataManager() : base() { }

    public void RequestLoadOnStartup()
	{
        // なにもしない
    }

    public void RequestLoadOnGameStart()
	{
        // Entries from a previous load are dropped so a reload starts from an empty table.
        this.dic_data.Clear();
        var importtype = TSVTextDataImporter.ImportType.Assets;
        this.master_data_loader.Load(MASTER_DATA_PATH, importtype, this.loaded_callback);
	}

    /// <summary> 起動時に実行し必要な初期化を行う </summary>
    public void AttachOnStartup()
    {
        // なにもしない
    }

    /// <summary> ゲーム開始時に実行し必要な初期化を行う </summary>
    public void AttachOnGameStart()
    {
        // なにもしない
    }

    private bool loaded_callback(EnemyData[] _loaded_master_datas)
    {
        // A null or empty table reports false to the loader and queues no resistance loads.
        if(null == _loaded_master_datas || 0 == _loaded_master_datas.Length)
        {
            return(false);
        }

        for(int i = 0; i < _loaded_master_datas.Length; i++)
        {
            EnemyData load_data = _loaded_master_datas[i];
            int full_id = load_data.MasterId;
            // Indexer assignment means a repeated MasterId overwrites the earlier row instead of
            // throwing.
            this.dic_data[full_id] = new EnemyDataMaster(load_data);
            
            // 耐性データロードしておく
            this.list_loading_resistance_data_id.Add(full_id);
            // For an id of 1203 this gives "Data/ResistanceData/EnemyResistanceData_1203".
            string path_name = RESISTENCE_DATA_BASE + full_id.ToString();
            Singleton<ResourceManager>.Instance.LoadResourceAsync<TextAsset>(path_name, full_id, this.callback_load, ResourceManager.ResourceLocation.Auto);
        }
        return(true);
	}

    /// <summary> リソースロード完了 </summary>
    private void callback_load(ResourceHolder _load_object, int _kickback_id)
    {
        // The id is removed before any early return, so a missing or unreadable asset still counts
        // as finished. Otherwise readiness could never become true. List.Remove drops only the
        // first match, so an id queued twice needs two callbacks.
        this.list_loading_resistance_data_id.Remove(_kickback_id);

        if(null == _load_object)
        {
            return;
        }
        var text_asset = _load_object.GetResource<TextAsset>();
        if(null == text_asset)
        {
            return;
        }
        
        var load_data = JsonDataIO.Deserialize<EnemyResistanceDataExporter>(text_asset.text);
        // The holder is disposed once its text has been read, before the parsed data is checked.
        _load_object.Dispose();
        if(null == load_data)
        {
            return;
        }
        
        EnemyDataMaster dst_data;
        // Resistance data for an id that has no master entry is dropped.
        if(!this.dic_data.TryGetValue(_kickback_id, out dst_data))
        {
            return;
        }

        dst_data.SetResistanceData(load_data);
    }

    /// <summary>
    /// 指定したIDの敵データ.
    /// </summary>
    public EnemyDataMaster GetData(Int32 _enemy_full_id)
	{
		EnemyDataMaster res_data;
		// Returns null for an unknown id or before the master data has loaded.
		if(!this.dic_data.TryGetValue(_enemy_full_id, out res_data))
		{
			return(null);
		}
		return(res_data);
	}
    //-----------------------------------------------
    #endregion
}

/// <summary>
/// 敵のマスターデータ受け渡し用クラス.
/// </summary>
public class EnemyDataMaster
{
	#region プロパティ
    /// <summary>
	/// 種族+Modelを表すID.
	/// </summary>
	public Int32 enemyFullId { get; private set; }
	/// <summary>
	/// モデルサイズ.
	/// </summary>
	public float enemyModelSize { get; private set; }
    /// <summary>
    /// 耐性データ
    /// </summary>
    public EnemyResistanceMaster resistanceData { get; private set; }
	/// <summary>
	/// アラガミバレットにについてのID.
	/// </summary>
	public Int32 aragamiBulletId { get; private set; }
	//-----------------------------------------------
    #endregion
	
	#region 関数
    /// <summary>
	/// 呼び出しはパーサによる しかない
	/// </summary>
	public EnemyDataMaster(EnemyData _load_data)
	{
        // A null row leaves every property at its default (id 0, size 0, bullet id 0).
        if(null == _load_data)
        {
            return;
        }
		enemyFullId    = _load_data.MasterId;
		enemyModelSize = _load_data.ModelSize;
		aragamiBulletId = _load_data.BulletEditId;
	}

    /// <summary> 耐性データのセット </summary>
    public void SetResistanceData(EnemyResistanceDataExporter _load_data)
    {
        if(null == _load_data)
        {
            return;
        }
        // A fresh master is built and assigned at the end, so any earlier resistance data is
        // replaced as a whole rather than merged.
        var master = new EnemyResistanceMaster();
        for(int i = 0; i < _load_data.listPartsData.Count; i++)
        {
            var load_parts_data = _load_data.listPartsData[i];
            // Null part entries are skipped; parts that share an Id overwrite each other inside
            // AddData, so the last one wins.
            if(null == load_parts_data)
            {
                continue;
            }

            master.AddData(new EnemyResistancePartsMaster(load_parts_data));
        }

        this.resistanceData = master;
    }
    //-----------------------------------------------
    #endregion
}
