/*
 * Loads the factor tree placement master from a TSV sheet at game start and files each record
 * under its weapon category. For every record it also starts an asynchronous read of the skill
 * tree that record names. RequestLoadOnGameStart clears all state and starts the master load.
 * loaded_callback groups the records and counts the tree reads it starts in load_count_max, and
 * load_callback counts finished reads and stores each tree. isReady and GetTreeData wait until the
 * master load has ended and every started tree read has reported back; the category lookups give
 * empty results for unknown categories.
 */
using System;
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// ファクターツリーデータを扱う
/// </summary>
public class FactorTreeDataManager : IMasterDataLoader, IReadyCheckable {

    // ファイル
    readonly string MASTER_DATA_PATH = "Data/MasterData/" + FactorTreePlaceData.MASTER_BASE_NAME;

    // カテゴリごとのファクターツリー配置データ
    SortedDictionary<SkillCategoryID, List<FactorTreePlaceMaster>> dic_category_place_data = new SortedDictionary<SkillCategoryID, List<FactorTreePlaceMaster>>();

    // ファクターツリーロード用
    bool is_load_end_tree = false;
    /// <summary>
    /// Number of tree reads that have reported back, successful or not; load_callback compares it
    /// with load_count_max.
    /// </summary>
    int load_count = 0;
    /// <summary>
    /// Number of tree reads started by loaded_callback, one per placement record.
    /// </summary>
    int load_count_max = 0;
    /// <summary>
    /// Loaded trees, keyed by the id each read hands back to load_callback; only non-null trees are
    /// stored.
    /// </summary>
    Dictionary<int, SkillTreeData> dic_tree_data = new Dictionary<int, SkillTreeData>();

    /// <summary>
    /// Runs the master load; its IsLoadEnd is what IsLoadEndOnGameStart reports.
    /// </summary>
    AsyncMasterDataLoader<FactorTreePlaceData> master_data_loader = new AsyncMasterDataLoader<FactorTreePlaceData>();

    //=========================================================
    /// <summary>
    /// 全データの準備が完了しているかどうか
    /// </summary>
    //========================================================
    public bool isReady { get { return IsLoadEndOnStartup && IsLoadEndOnGameStart && is_load_end_tree; } }

    //=========================================================
    /// <summary>
    /// 起動時にロードするデータのロード完了判定
    /// </summary>
    //========================================================
    public bool IsLoadEndOnStartup { get { return true; } }

    //============================================================
    /// <summary>
    /// 起動時に読み込みをスタートする
    /// </summary>
    //=============================================================
    public void RequestLoadOnStartup() { }

    //=========================================================
    /// <summary>
    /// ゲーム起動時にロードするデータのロード完了判定
    /// </summary>
    //========================================================
    public bool IsLoadEndOnGameStart { get { return (master_data_loader.IsLoadEnd); } }

    //============================================================
    /// <summary>
    /// ゲーム起動時に読み込みをスタートする
    /// </summary>
    //=============================================================
    public void RequestLoadOnGameStart() {
        // 値を初期化しながらロードを開始する
        is_load_end_tree = false;
        load_count = 0;
        load_count_max = 0;
        // Clearing both dictionaries makes a second call start from nothing, instead of adding a
        // second set of placement entries to the category lists.
        dic_tree_data.Clear();
        dic_category_place_data.Clear();

        Geo.Common.Tools.TSVTextDataImporter.ImportType type = Geo.Common.Tools.TSVTextDataImporter.ImportType.TSVTextSheet;
        master_data_loader.Load( MASTER_DATA_PATH, type, loaded_callback );
    }
    //============================================================
    /// <summary>
    /// ゲーム起動時にアタッチするデータ(起動時にロードしたデータの吸い出しをするイメージ)
    /// </summary>
    //=============================================================
    public void AttachOnStartup() { }

    //============================================================
    /// <summary>
    /// ゲーム起動時にアタッチするデータ(起動時にロードしたデータの吸い出しをするイメージ)
    /// </summary>
    //=============================================================
    public void AttachOnGameStart() { }


    //配置データロード完了コールバック
    // 返り値は成功ならTrue,失敗ならFalse
    bool loaded_callback( FactorTreePlaceData[] _loaded_master_datas ) {
        // With no records, no tree reads start and is_load_end_tree stays false, so isReady stays
        // false and GetTreeData keeps returning null.
        if( _loaded_master_datas == null ||
            _loaded_master_datas.Length == 0 ) {
            return false;
        }

        // 詰め替え
        for( int i = 0 ; i < _loaded_master_datas.Length ; i++ ) {
            FactorTreePlaceData data = _loaded_master_datas[ i ];

            // The key is the record's WeaponCategory cast to SkillCategoryID, the same cast
            // FactorTreePlaceMaster uses for its Category.
            SkillCategoryID category_table_id = (SkillCategoryID)data.WeaponCategory;

            // カテゴリの取り出し
            List<FactorTreePlaceMaster> category_list_data;
            // The list is created and stored the first time a category appears, so the records of
            // one category keep their load order in a single list.
            if( dic_category_place_data.TryGetValue( category_table_id, out category_list_data ) == false ) {
                category_list_data = new List<FactorTreePlaceMaster>();
                dic_category_place_data[ category_table_id ] = category_list_data;
            }

            // 生成
            FactorTreePlaceMaster place_data = new FactorTreePlaceMaster( data );
            category_list_data.Add( place_data );

            //ファクターツリーの生成もこのタイミングでする(高速化)
            load_count_max++;
            // load_count_max is raised before each read starts, so it counts every record.
            // Example: three records give load_count_max 3, and the third read to report back sets
            // is_load_end_tree.
            SkillTreeDataIO.ReadAsync( data.FactorTreeId, load_callback );
        }

        return true;
    }

    //ファクターツリー生成
    void load_callback( SkillTreeData _load_data, int _kick_back_id ) {
        // The count rises before the null and duplicate checks, so failed or duplicate reads still
        // count toward completion; a finished flag does not mean every tree was stored.
        load_count++;

        //ファクターツリーの読み込み完了
        if( load_count >= load_count_max ) {
            is_load_end_tree = true;
        }

        if( _load_data == null ) {
            return;
        }

        // When two reads hand back the same id, the first stored tree is kept and the later ones
        // are dropped.
        if( dic_tree_data.ContainsKey( _kick_back_id ) == true ) {
            return;
        }

        // リストに突っ込む
        dic_tree_data.Add( _kick_back_id, _load_data );
    }

    /// <summary>
    /// ファクター木IDからスキルツリーを取得
    /// </summary>
    public SkillTreeData GetTreeData( int _skill_tree_id ) {
        // ファクターツリーの読み込み完了前
        if( is_load_end_tree == false ) {
            // Returns null for every id until all started tree reads have reported back, even for
            // trees already stored.
            return null;
        }

        // 指定IDのデータを返す
        SkillTreeData data;
        if( dic_tree_data.TryGetValue( _skill_tree_id, out data ) == false ) {
            return null;
        }
        return data;
    }

    //木IDから木の中に見つかった支流の配置位置をIDリストにして返す
    public int[] GetAllFactorIdInTree( int _factor_tree_id ) {
        List<int> list_factor = new List<int>();

        SkillTreeData tree_data = GetTreeData( _factor_tree_id );
        // A tree that is not loaded, or not yet finished loading, gives an empty array; otherwise
        // the result holds the skillID of each panel in listPanel order, duplicates included.
        if( tree_data == null ) {
            return list_factor.ToArray();
        }

        for( int tree_data_length = tree_data.listPanel.Count, i = 0 ; i < tree_data_length ; i++ ) {
            var d = tree_data.listPanel[ i ];

            list_factor.Add( d.skillID );
        }

        return list_factor.ToArray();
    }

    /// <summary>
    /// デフォルトのファクターツリー配置情報
    /// </summary>
    public FactorTreePlaceMaster GetDefaultBaseCategoryTree( SkillBaseCategoryID _category_set ) {
        // Only Blades and Passive have a default, taken from ShortBlade and Offense respectively;
        // any other base category gives null.
        switch( _category_set ) {
        // 戦技
        case SkillBaseCategoryID.Blades:
            return GetDefaultCategoryTree( SkillCategoryID.ShortBlade );

        // 加護
        case SkillBaseCategoryID.Passive:
            return GetDefaultCategoryTree( SkillCategoryID.Offense );
        }
        return null;
    }
    /// <summary>
    /// デフォルトのファクターツリー配置情報
    /// </summary>
    public FactorTreePlaceMaster GetDefaultCategoryTree( SkillCategoryID _category ) {
        // The default is the category's first placement record in load order; a category with no
        // records gives null.
        List<FactorTreePlaceMaster> list = get_category_data( _category );
        if( list.Count == 0 ) {
            return null;
        }

        return list[ 0 ];
    }

    /// <summary>
    /// ファクターツリー配置情報の取得
    /// </summary>
    public FactorTreePlaceMaster[] GetCategoryArray( SkillCategoryID _category ) {
        List<FactorTreePlaceMaster> list = get_category_data( _category );
        // ToArray gives the caller a separate array, so the stored list cannot be changed through
        // it.
        return list.ToArray();
    }

    List<FactorTreePlaceMaster> get_category_data( SkillCategoryID _category ) {
        List<FactorTreePlaceMaster> list;
        // An unknown category gets a fresh empty list that is not stored; a known category returns
        // the stored list itself, so any change to it changes the stored data.
        if( dic_category_place_data.TryGetValue( _category, out list ) == false ) {
            list = new List<FactorTreePlaceMaster>();
        }
        return list;
    }

    /// <summary>
    /// マスタ―データの全取得
    /// </summary>
    public IEnumerable<FactorTreePlaceMaster> GetAllPlaceData() {
        // Builds a new list on each call, with categories in ascending key order from the
        // SortedDictionary and records within each category in load order.
        List<FactorTreePlaceMaster> results = new List<FactorTreePlaceMaster>();
        using( var it = dic_category_place_data.GetEnumerator() ){
            while( it.MoveNext() ) {
                results.AddRange( it.Current.Value );
            }
        }
        return results;
    }
}
