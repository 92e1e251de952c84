/*
 * Loads the enemy part-break table at game start and groups its rows by species id. Each group is
 * sorted by partsIndex and stored as an array. Lookups use the integer value of an EnemyPartsId as
 * the array position, so they rely on the sorted position of each part. The name, text and bone
 * getters return an empty string when a species or part is not found, and GetSpeciesAllData
 * returns null. Loading state is exposed only through IsLoadEndOnStartup and IsLoadEndOnGameStart.
 */
using System;
using System.Collections.Generic;
using Geo.Common.Enemy;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// 敵のパーツ破壊データの管理クラス.
/// </summary>
public class EnemyPartBreakDataManager : IMasterDataLoader
{
	#region 定数
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.Assets;
	/// <summary>マスタデータのパスということで.</summary>
	private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + EnemyPartBreakData.MASTER_BASE_NAME;
	//-----------------------------------------------
	#endregion
	
	#region 変数
	/// <summary>種族IDごとの部位データ.</summary>
	private Dictionary<Int32, EnemyPartsMaster[]> dict_master_enemy_part_break = new Dictionary<int, EnemyPartsMaster[]>();
    /// <summary>マスターデータのロード用.</summary>
    private AsyncMasterDataLoader<EnemyPartBreakData> master_data_loader = new AsyncMasterDataLoader<EnemyPartBreakData>();
    //-----------------------------------------------
    #endregion
	
	#region プロパティ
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
        // The dictionary is cleared so species from an earlier load do not survive a reload.
        this.dict_master_enemy_part_break.Clear();
        this.master_data_loader.Load(MASTER_DATA_PATH, IMPORT_TYPE, this.read_master_enemy_part_break);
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

    private bool read_master_enemy_part_break(EnemyPartBreakData[] _loaded_master_datas)
    {
        // Only null is rejected here; an empty table returns true and leaves no species stored.
        if(null == _loaded_master_datas)
        {
            return(false);
        }

        // Rows are first collected into lists per species, because the count per species is not
        // known until the whole table has been read.
        Dictionary<Int32, List<EnemyPartsMaster>> tmpData = new Dictionary<int, List<EnemyPartsMaster>>();
        for(int i = 0; i < _loaded_master_datas.Length; i++)
        {
            EnemyPartBreakData loaded_data = _loaded_master_datas[i];
            Int32 speciesId = loaded_data.EnemySpeciesID;
            List<EnemyPartsMaster> list = null;
            // The list for a species is created when its first row is seen.
            if(!tmpData.TryGetValue(speciesId, out list))
            {
                list = new List<EnemyPartsMaster>();
                tmpData[speciesId] = list;
            }
            
            EnemyPartsMaster add_data = new EnemyPartsMaster(loaded_data);
            
            list.Add(add_data);
        }

        Dictionary<Int32, List<EnemyPartsMaster>>.Enumerator it = tmpData.GetEnumerator();
        while(it.MoveNext())
        {
            List<EnemyPartsMaster> list = it.Current.Value;
            // List.Sort is not stable, so rows with the same partsIndex may end up in either
            // order.
            list.Sort(EnemyPartsMaster.CompareByIndex);
            Int32 key = it.Current.Key;
            // Indexer assignment replaces any array already stored for this species.
            this.dict_master_enemy_part_break[key] = list.ToArray();
        }
        
        return(true);
    }

    /// <summary> 検索 </summary>
    private EnemyPartsMaster find_parts_master(Int32 _enemy_species_id, EnemyPartsId _parts_id)
    {
        // The parts id is used as a position and is not compared with partsIndex. With indices 0,
        // 1, 2, id 1 returns the row with index 1, and id 3 or a negative id returns null.
        Int32 parts_index = (Int32)_parts_id;
        var list_parts_data = this.check_and_get_data(_enemy_species_id);
        if(null == list_parts_data || 0 > parts_index || list_parts_data.Length <= parts_index)
        {
            return(null);
        }
        
        return(list_parts_data[parts_index]);
    }

    /// <summary>
    /// 指定したIDの部位名文字列.
    /// </summary>
    public string GetPartsName(Int32 _enemy_species_id, EnemyPartsId _parts_id)
    {
        var parts_master = this.find_parts_master(_enemy_species_id, _parts_id);
        
        // A missing species or part gives an empty string rather than null.
        if(null == parts_master){return(string.Empty);}
        return (parts_master.breakKeyName);
    }
	
	/// <summary>
	/// 指定したIDの部位名文字列.
	/// </summary>
	public string GetPartsTextName(Int32 _enemy_species_id, EnemyPartsId _parts_id)
	{
        var parts_master = this.find_parts_master(_enemy_species_id, _parts_id);
		if(null == parts_master){return(string.Empty);}
		
		// The display text is fetched from TextDataManager using the EnemyParts category and the
		// part's text id.
		return(Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.EnemyParts, parts_master.partsTextId));
	}
    

    /// <summary>
    /// 指定したIDのエフェクトを出すポインタを返す.
    /// </summary>
    public string GetPartsEffectBoneName(Int32 _enemy_species_id, EnemyPartsId _parts_id)
    {
        var parts_master = this.find_parts_master(_enemy_species_id, _parts_id);
        
        if(null == parts_master){return(string.Empty);}
        return (parts_master.effectBoneName);
    }
	

	/// <summary>
	/// 指定したIDの部位全て
	/// </summary>
	public EnemyPartsMaster[] GetSpeciesAllData(Int32 _enemy_species_id)
	{
        EnemyPartsMaster[] list_all_data = null;
        list_all_data = this.check_and_get_data(_enemy_species_id);
        if(null == list_all_data){return(null);}
        
        // The stored array itself is returned, so a caller that changes an element changes the
        // table.
        return(list_all_data);
	}
    
    private EnemyPartsMaster[] check_and_get_data(Int32 _species_id)
    {
        EnemyPartsMaster[] list_all_data = null;
        // Returns null when the species has no rows.
        if(!this.dict_master_enemy_part_break.TryGetValue(_species_id, out list_all_data))
        {
            return(null);
        }
        return(list_all_data);
    }
    #endregion

}


/// <summary>
/// 敵のパーツ破壊データのマスターデータ受け渡し用クラス.
/// </summary>
public class EnemyPartsMaster
{
    #region プロパティ
    /// <summary> 敵の種族ID </summary>
    public Int32 speciesId { get; private set; }
    /// <summary> 部位インデックス </summary>
    public Int32 partsIndex { get; private set; }
	/// <summary> 部位名 </summary>
	public string breakKeyName { get; private set; }
	/// <summary> エフェクトを出すポインタ </summary>
	public string effectBoneName { get; private set; }
    /// <summary> ダメージを受けるボーン名 </summary>
    public string damageBoneName { get; private set; }
	/// <summary> 部位名テキストID </summary>
	public Int32 partsTextId { get; private set; }
    //-----------------------------------------------
    #endregion
    
    #region 関数
    /// <summary>
	/// 呼び出しはパーサによる しかない
	/// </summary>
	public EnemyPartsMaster(EnemyPartBreakData _auto_export_data)
    {
        this.speciesId = _auto_export_data.EnemySpeciesID;
		this.partsIndex = _auto_export_data.PartsIndex;
		// The table's PartsName column is stored as breakKeyName.
		this.breakKeyName = _auto_export_data.PartsName;
        this.effectBoneName = _auto_export_data.EffectBoneName;
        this.damageBoneName = _auto_export_data.DamagedBoneName;
		this.partsTextId = _auto_export_data.PartsTextId;
	}

    /// <summary> 部位インデックスでの比較 </summary>
    public static Int32 CompareByIndex(EnemyPartsMaster _a, EnemyPartsMaster _b)
    {
        // Nulls sort before any part, and two nulls are equal. Otherwise the lower partsIndex
        // comes first: comparing index 2 with index 5 gives -1.
        if(null == _a && null == _b){return(0);}
        if(null == _a){return(-1);}
        if(null == _b){return(1);}
        if(_a.partsIndex == _b.partsIndex){return(0);}
        return(_a.partsIndex > _b.partsIndex ? 1 : -1);
    }
    
    #endregion
}
