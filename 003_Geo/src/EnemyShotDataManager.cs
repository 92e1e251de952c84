/*
 * Loads the enemy shot table at game start and wraps each row in an EnemyShotMaster keyed by
 * ShotId. GetData looks up a shot by id and returns null when the id is unknown or the table has
 * not loaded yet. Readiness depends only on the master loader having finished.
 */
using System;
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.MasterData;
using UnityEngine;

public class EnemyShotDataManager : IMasterDataLoader, IReadyCheckable
{
    /// <summary>ロードしたデータ.</summary>
	private Dictionary<Int32, EnemyShotMaster> dic_data = new Dictionary<int, EnemyShotMaster>();
    /// <summary>マスタデータのパス</summary>
    private readonly string MASTER_DATA_PATH = "Data/MasterData/" + EnemyShotData.MASTER_BASE_NAME;
    /// <summary>マスタデータのロード用.</summary>
    private AsyncMasterDataLoader<EnemyShotData> master_data_loader = new AsyncMasterDataLoader<EnemyShotData>();

    public EnemyShotDataManager() : base() { }

    public bool isReady { get { return this.IsLoadEndOnStartup && this.IsLoadEndOnGameStart; } }
    public bool IsLoadEndOnStartup { get { return true; } }

    public void RequestLoadOnStartup()
	{
        // なにもしない
    }

    public bool IsLoadEndOnGameStart { get { return this.master_data_loader.IsLoadEnd; } }

    public void RequestLoadOnGameStart()
	{
        // The dictionary is cleared so shots from an earlier load do not survive a reload.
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

    private bool loaded_callback(EnemyShotData[] _loaded_master_datas)
    {
        // A null or empty table reports false to the loader and leaves the dictionary empty.
        if(null == _loaded_master_datas || 0 == _loaded_master_datas.Length)
        {
            return(false);
        }

        for(int i = 0; i < _loaded_master_datas.Length; i++)
        {
            EnemyShotData load_data = _loaded_master_datas[i];
            int full_id = load_data.ShotId;
            // Indexer assignment means a later row with the same ShotId replaces the earlier one.
            this.dic_data[full_id] = new EnemyShotMaster(load_data);
        }
        return(true);
	}

    /// <summary>
    /// 指定したショットIDのデータを返すよ.
    /// </summary>
    /// <param name="_shot_id">あらがみのショットIDを渡してね</param>
    public EnemyShotMaster GetData(Int32 _shot_id)
	{
		EnemyShotMaster res_data;
		// Returns null before the table has loaded or when the shot id is unknown.
		if(!this.dic_data.TryGetValue(_shot_id, out res_data))
		{
			return(null);
		}
		return(res_data);
	}
}

/// <summary>
/// 敵のショットマスターデータ管理.
/// </summary>
public class EnemyShotMaster
{
    /// <summary>ショットID</summary>
    public Int32 ShotId { get; private set; }
    /// <summary>使用するEditProjectileID</summary>
    public Int32 UseEditProjectileId { get; private set; }
    /// <summary>ショットの種類</summary>
    public EnemyShotType ShotType { get; private set; }
	/// <summary>座標補正上限</summary>
	public Vector2 MaxRevise { get; private set; }
    

	/// <summary>
    /// 生成
	/// </summary>
	public EnemyShotMaster(EnemyShotData _loaded_data)
	{
        // A null row leaves every property at its default, such as a ShotId of 0 and a zero
        // MaxRevise.
        if(null == _loaded_data)
        {
            return;
        }
		this.ShotId = _loaded_data.ShotId;
		this.UseEditProjectileId = _loaded_data.UseEditProjectileId;
        // The raw integer is cast to EnemyShotType without any range check.
        this.ShotType = (EnemyShotType)_loaded_data.ShotType;
		// The separate X and Y limits from the table are combined into one Vector2.
		this.MaxRevise = new Vector2(_loaded_data.MaxReviseX, _loaded_data.MaxReviseY);
	}
}
