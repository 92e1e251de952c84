/*
 * Loads the enemy pop table at game start and groups its rows by EnemyPopAreaGroupId, keeping them
 * in load order. FindEnemyPopGroupIds walks every row of one area group and collects the non-zero
 * values of its four pop group id columns into one flat array. Readiness depends only on the
 * master loader having finished.
 */
using System;
using System.Collections.Generic;

using Geo.Common.GameParameter;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// 敵の出現テーブルのマスターデータの管理クラス.
/// </summary>
public class EnemyPopDataManager : IMasterDataLoader
{
	#region 定数
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.Assets;
	/// <summary>マスタデータのパスということで.</summary>
	private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + EnemyPopData.MASTER_BASE_NAME;
    //-----------------------------------------------
    #endregion
	
	#region 型
	/// <summary>
	/// どの状態のときの出現リストを返すか
	/// </summary>
	private enum FieldState : Int32
	{
		City = 0,
		Battle,
	};
    //-----------------------------------------------
	#endregion

    #region 変数
    /// <summary>エリアグループIDごとの出現データ.</summary>
    private Dictionary<Int32, List<EnemyPopData>> dic_enemy_pop_data = new Dictionary<Int32, List<EnemyPopData>>();
    /// <summary>マスターデータのロード用.</summary>
    private AsyncMasterDataLoader<EnemyPopData> master_data_loader = new AsyncMasterDataLoader<EnemyPopData>();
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
        // The dictionary is cleared so rows from an earlier load are not appended to again.
        this.dic_enemy_pop_data.Clear();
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

    /// <summary>
    /// 指定した種類のグループIDのアラガミを返す
    /// </summary>
    public Int32[] FindEnemyPopGroupIds(Int32 _enemy_pop_area_group_id)
    {
        List<EnemyPopData> list_pop_data = this.find_list_enemy_pop_data(_enemy_pop_area_group_id);
        // An unknown area group gives null. An area whose rows have only zero ids gives an empty
        // array.
        if(null == list_pop_data){return(null);}
        
        List<Int32> list_pop_group_ids = new List<Int32>();
        foreach(var pop_data in list_pop_data)
        {
            // Zero slots are skipped, and duplicates are kept in row and slot order: rows
            // (10,0,12,0) and (10,0,0,0) give [10, 12, 10].
            if(0 != pop_data.EnemyPopGroupId1){list_pop_group_ids.Add(pop_data.EnemyPopGroupId1);}
            if(0 != pop_data.EnemyPopGroupId2){list_pop_group_ids.Add(pop_data.EnemyPopGroupId2);}
            if(0 != pop_data.EnemyPopGroupId3){list_pop_group_ids.Add(pop_data.EnemyPopGroupId3);}
            if(0 != pop_data.EnemyPopGroupId4){list_pop_group_ids.Add(pop_data.EnemyPopGroupId4);}
        }
        
        return(list_pop_group_ids.ToArray());
    }

    /// <summary> 同じグループの出現データを返します </summary>
    private List<EnemyPopData> find_list_enemy_pop_data(Int32 _enemy_pop_area_group_id)
    {
        List<EnemyPopData> ret_list_pop_data = null;
        // Returns the stored list itself, not a copy, or null when the area group is absent.
        if(!this.dic_enemy_pop_data.TryGetValue(_enemy_pop_area_group_id, out ret_list_pop_data))
        {
            return(null);
        }
        
        return(ret_list_pop_data);
    }


    private bool convert_data(EnemyPopData[] _loaded_master_datas)
	{
		// A null or empty table reports false to the loader and stores nothing.
		if(null == _loaded_master_datas || 0 == _loaded_master_datas.Length)
		{
			return(false);
		}
		
		foreach(var load_data in _loaded_master_datas)
		{
            List<EnemyPopData> list_pop_data = null;
            Int32 pop_field_id = load_data.EnemyPopAreaGroupId;
            // Every row is kept and appended to its area's list in table order; duplicate rows are
            // not filtered out.
            if(this.dic_enemy_pop_data.ContainsKey(pop_field_id))
            {
                list_pop_data = this.dic_enemy_pop_data[pop_field_id];
            }
            else
            {
                list_pop_data = new List<EnemyPopData>();
                this.dic_enemy_pop_data.Add(pop_field_id, list_pop_data);
            }

            list_pop_data.Add(load_data);
            
		}
        return(true);
	}
    #endregion
}
