/*
 * Loads the area map table asynchronously at game start and keeps the raw AreaMapData for each
 * AreaId. Queries derive views from those rows: every area id, the spawn placements of an area,
 * its background file name, and its localized name through TextDataManager. RequestLoadOnGameStart
 * clears the dictionary and starts the loader. load_callback_area_map's return value becomes
 * IsLoadEndOnGameStart, which isReady combines with a startup flag that is always true. No query
 * checks readiness, so before loading they return empty arrays, null, or string.Empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.MasterData;
using Geo.Common;
using Geo.Common.Tools;

public class AreaMapDataManager : IMasterDataLoader, IReadyCheckable
{

	//ローカル変数区分
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.TAB_SEPARATED_FORMAT_TYPE1;
	readonly string MASTER_DATA_PATH = "Data/MasterData/"+AreaMapData.MASTER_BASE_NAME;

	private Dictionary<int, AreaMapData> dic_area_data = new Dictionary<int, AreaMapData>();			//エリアIDをキーとして、マスタを格納するディクショナリ
	private AsyncMasterDataLoader<AreaMapData> master_data_loader = new AsyncMasterDataLoader<AreaMapData>();

	/// <summary>
	/// Builds a new copy of the keys on each call. The order follows dictionary enumeration, not
	/// the id values.
	/// </summary>
	public int[] arrayAllAreaId
	{
		get
		{
			var internal_array	= new int[ this.dic_area_data.Keys.Count ];
			this.dic_area_data.Keys.CopyTo( internal_array, 0 );
			return internal_array;
		} // get
	}



	//ready済みフラグ
	public bool isReady
	{
		get { return (IsLoadEndOnStartup && IsLoadEndOnGameStart); }
	}

	//起動時ロード終了確認
	public bool IsLoadEndOnStartup
	{
		get { return true; }//スタートアップ時の確認は簡易的に済ませる仕様であることのダミー
	}

	//ゲーム開始時ロード終了確認
	public bool IsLoadEndOnGameStart
	{
		get { return this.master_data_loader.IsLoadEnd; }//当コンテナはstatic的な役割なので
	}

	//起動時マスタ読み込み
	public void RequestLoadOnStartup()
	{
		//何もしない
	}

	//ゲーム開始時用　マスタ読み込み
	public void RequestLoadOnGameStart()
	{
		this.dic_area_data.Clear();
		this.master_data_loader.Load( this.MASTER_DATA_PATH, IMPORT_TYPE, this.load_callback_area_map );
		return;
	}

	//起動時アタッチ
	//★このモジュールはreadyCheckを行わない
	public void AttachOnStartup()
	{
		//何もしない
	}

	//ゲーム開始時アタッチ
	//★このモジュールはreadyCheckを行わない
	public void AttachOnGameStart()
	{
		//何もしない
	}

	private bool load_callback_area_map( AreaMapData[] _loaded_master_datas )
	{
		// Only null fails. An empty table returns true, so the manager becomes ready with no
		// areas.
		if( null == _loaded_master_datas )
			return false;

		foreach( AreaMapData loaded_data in _loaded_master_datas )
		{
			// A repeated AreaId keeps the first row.
			if( this.dic_area_data.ContainsKey( loaded_data.AreaId ) )
				continue;

			this.dic_area_data[ loaded_data.AreaId ]	= loaded_data;
		}

		return true;
	}

	public PlacesData[] GetAreaPlacesData( int _area_id )
	{
		AreaMapData area_map_data;
		// An unknown area gives null. A known area whose eight spawn ids are all zero gives an
		// empty array instead.
		if( !this.dic_area_data.TryGetValue( _area_id, out area_map_data ) )
			return null;

		var internal_list	= new List<PlacesData>();

		// Slots are checked in order 1 to 8, and any slot with SpawnId 0 is skipped without
		// stopping later slots. For example, SpawnId1=3, SpawnId2=0, SpawnId3=5 gives two entries,
		// with ids 3 and 5 in that order.
		if( 0 != area_map_data.SpawnId1 )
			internal_list.Add( new PlacesData( area_map_data.SpawnId1, area_map_data.PosX1, area_map_data.PosY1 ) );
		if( 0 != area_map_data.SpawnId2 )
			internal_list.Add( new PlacesData( area_map_data.SpawnId2, area_map_data.PosX2, area_map_data.PosY2 ) );
		if( 0 != area_map_data.SpawnId3 )
			internal_list.Add( new PlacesData( area_map_data.SpawnId3, area_map_data.PosX3, area_map_data.PosY3 ) );
		if( 0 != area_map_data.SpawnId4 )
			internal_list.Add( new PlacesData( area_map_data.SpawnId4, area_map_data.PosX4, area_map_data.PosY4 ) );
		if( 0 != area_map_data.SpawnId5 )
			internal_list.Add( new PlacesData( area_map_data.SpawnId5, area_map_data.PosX5, area_map_data.PosY5 ) );
		if( 0 != area_map_data.SpawnId6 )
			internal_list.Add( new PlacesData( area_map_data.SpawnId6, area_map_data.PosX6, area_map_data.PosY6 ) );
		if( 0 != area_map_data.SpawnId7 )
			internal_list.Add( new PlacesData( area_map_data.SpawnId7, area_map_data.PosX7, area_map_data.PosY7 ) );
		if( 0 != area_map_data.SpawnId8 )
			internal_list.Add( new PlacesData( area_map_data.SpawnId8, area_map_data.PosX8, area_map_data.PosY8 ) );

		return internal_list.ToArray();
	}

	/// <summary>
	/// Areaの背景ファイル名を返す
	/// </summary>
	public string GetAreaMapFileNameBG( int _area_id )
	{
		AreaMapData area_map_data;
		if( this.dic_area_data.TryGetValue( _area_id, out area_map_data ) )
			return area_map_data.BackGroundFileName;

		// An unknown area gives string.Empty; a known area returns its stored file name unchanged.
		return string.Empty;
	}

	public string GetAreaName( int _area_id )
	{
		AreaMapData area_map_data;
		// An unknown area returns string.Empty without calling TextDataManager.
		if( !this.dic_area_data.TryGetValue( _area_id, out area_map_data ) )
			return string.Empty;

		// category と id が指定できれば言語に対応したテキストを返してくれる
		return Singleton< TextDataManager >.Instance.GetCategorizeTextData( WordsAndTextCategory.Area, area_map_data.NameId );
	}

	//=========================================================
	public class PlacesData
	{
		//Public Var
		public PlacesData( int _spawn_id, float _pos_x, float _pos_y )
		{
			// The integer is cast to FieldPlayerSpawnID without checking that it is a named value.
			this.spawnId			= (FieldPlayerSpawnID)_spawn_id;
			this.anchordPosition	= new Vector2( _pos_x, _pos_y );
		}

		public FieldPlayerSpawnID	spawnId			{ get; private set; }
		public Vector2 anchordPosition				{ get; private set; }
	} // PlacesData
	//=========================================================
}
