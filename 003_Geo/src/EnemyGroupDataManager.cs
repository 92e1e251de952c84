/*
 * Loads the enemy group table at game start. Each EnemyPopGroupId becomes an EnemyGroupMaster
 * listing up to four enemy ids. Find returns the group for an id, or null when the id is unknown
 * or the table has not loaded. Readiness depends only on the master loader having finished.
 */
using System;

using Geo.Common.Enemy;
using Geo.Common.Tools;
using Geo.MasterData;

using System.Collections.Generic;

/// <summary>
/// エネミーグループテーブルのマスターデータの管理クラス.
/// </summary>
public class EnemyGroupDataManager : IMasterDataLoader, IReadyCheckable
{
	#region 定数
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.Assets;
	/// <summary>マスタデータのパスということで.</summary>
	private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + EnemyGroupData.MASTER_BASE_NAME;
    //-----------------------------------------------
    #endregion
	
	#region 変数
	/// <summary>グループIDごとのデータ.</summary>
	private Dictionary<Int32, EnemyGroupMaster> enemy_group_dict = new Dictionary<Int32, EnemyGroupMaster>();
    /// <summary>マスターデータのロード用.</summary>
    private AsyncMasterDataLoader<EnemyGroupData> master_data_loader = new AsyncMasterDataLoader<EnemyGroupData>();
    //-----------------------------------------------
    #endregion
	
	#region プロパティ
    /// <summary>Readyチェック.</summary>
    public bool isReady { get { return this.IsLoadEndOnStartup && this.IsLoadEndOnGameStart; } }
    public bool IsLoadEndOnStartup { get { return true; } }
    public bool IsLoadEndOnGameStart { get { return this.master_data_loader.IsLoadEnd; } }
    //-----------------------------------------------
    #endregion
	
	#region 関数

    public void RequestLoadOnStartup()
	{
        // なにもしない
    }

    public void RequestLoadOnGameStart()
	{
        // The dictionary is cleared so a reload does not keep groups from an earlier load.
        this.enemy_group_dict.Clear();
        this.master_data_loader.Load(MASTER_DATA_PATH, IMPORT_TYPE, this.convert_data);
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

    private bool convert_data(EnemyGroupData[] _loaded_master_datas)
	{
		// A null or empty table reports false to the loader and leaves the dictionary empty.
		if(null == _loaded_master_datas || 0 == _loaded_master_datas.Length)
		{
			return(false);
		}
		
		foreach(var load_data in _loaded_master_datas)
		{
			// Only the first row for a group id is kept; later rows with the same id are skipped
			// rather than merged.
			if(this.enemy_group_dict.ContainsKey(load_data.EnemyPopGroupId))
			{
				continue;
			}
			
			this.enemy_group_dict.Add(load_data.EnemyPopGroupId, new EnemyGroupMaster(load_data));
		}
        return(true);
	}

    /// <summary>
    /// 指定したグループIdの敵を返す
    /// </summary>
    public EnemyGroupMaster Find(Int32 _enemy_group_id)
	{
		EnemyGroupMaster ret_data = null;
		// ret_data stays null on a miss, so both branches return the right value.
		if(!this.enemy_group_dict.TryGetValue(_enemy_group_id, out ret_data))
		{
			return(ret_data);
		}
		return(ret_data);
	}
    //-----------------------------------------------
    #endregion
}

/// <summary>
/// エネミーグループテーブルのマスターデータ受け渡し用クラス.
/// </summary>
public class EnemyGroupMaster
{
	#region 変数

	/// <summary>
	/// 出現可能なアラガミリスト
	/// </summary>
	public readonly List<EnemyID> ListEnemyIds;
	//-----------------------------------------------

	#endregion

	#region 関数

	/// <summary>
	/// 呼び出しはパーサによる しかない
	/// </summary>
	public EnemyGroupMaster(EnemyGroupData _group_data)
	{
		// Zero marks an empty slot and is skipped, and the order of slots is kept: EnemyId1=101,
		// EnemyId2=0, EnemyId3=205, EnemyId4=0 gives a list of two ids, 101 then 205.
		this.ListEnemyIds = new List<EnemyID>();
		if(0 != _group_data.EnemyId1){this.ListEnemyIds.Add(new EnemyID(_group_data.EnemyId1));}
		if(0 != _group_data.EnemyId2){this.ListEnemyIds.Add(new EnemyID(_group_data.EnemyId2));}
		if(0 != _group_data.EnemyId3){this.ListEnemyIds.Add(new EnemyID(_group_data.EnemyId3));}
		if(0 != _group_data.EnemyId4){this.ListEnemyIds.Add(new EnemyID(_group_data.EnemyId4));}
	}
	//-----------------------------------------------

	#endregion
}
