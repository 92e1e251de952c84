/*
 * Loads the world map master table at game start and answers background file names by world map
 * id. RequestLoadOnGameStart empties the table and starts an asynchronous load, and
 * load_callback_world_map fills the table from the loaded rows. The startup phase loads nothing
 * and always reports itself finished, so readiness depends only on the game-start loader. Lookups
 * made before the load ends find nothing and return an empty string.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.MasterData;
using Geo.Common;
using Geo.Common.Tools;

/// <summary>
/// ワールドマップのマスターデータ( 世界地図ID → 背景ファイル名とエリア配置 )
/// </summary>
public class WorldMapDataManager : IMasterDataLoader, IReadyCheckable
{
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.TAB_SEPARATED_FORMAT_TYPE1;
	readonly string MASTER_DATA_PATH = "Data/MasterData/"+WorldMapData.MASTER_BASE_NAME;

	private Dictionary<int, WorldMapData> dic_world_map_data = new Dictionary<int, WorldMapData>();		//世界地図IDをキーとして、マスタを格納するディクショナリ
	private AsyncMasterDataLoader<WorldMapData> master_data_loader = new AsyncMasterDataLoader<WorldMapData>();

	//ready済みフラグ
	public bool isReady
	{
		// IsLoadEndOnStartup is always true, so this becomes true exactly when the game-start
		// loader reports its load has ended.
		get { return (IsLoadEndOnStartup && IsLoadEndOnGameStart); }
	}

	//起動時ロード終了確認
	public bool IsLoadEndOnStartup
	{
		get { return true; }
	}

	//ゲーム開始時ロード終了確認
	public bool IsLoadEndOnGameStart
	{
		get { return this.master_data_loader.IsLoadEnd; }
	}

	//起動時マスタ読み込み
	public void RequestLoadOnStartup()
	{
	}

	//ゲーム開始時用　マスタ読み込み
	public void RequestLoadOnGameStart()
	{
		// Clearing first means a later game start rebuilds the table from the new load instead of
		// keeping rows from the previous one.
		this.dic_world_map_data.Clear();
		this.master_data_loader.Load( this.MASTER_DATA_PATH, IMPORT_TYPE, this.load_callback_world_map );
	}

	public void AttachOnStartup()
	{
	}

	public void AttachOnGameStart()
	{
	}

	/// <summary>
	/// 背景ファイル名を返す( 無い世界地図IDは空文字 )
	/// </summary>
	public string GetBackGroundName( int _world_map_id )
	{
		WorldMapData data;
		// An id that is not in the table, including any id asked for before the load ends, gives
		// string.Empty rather than null.
		if( !this.dic_world_map_data.TryGetValue( _world_map_id, out data ) )
		{
			return string.Empty;
		}
		return data.BackGroundFileName;
	}

	private bool load_callback_world_map( WorldMapData[] _loaded_datas )
	{
		if( null == _loaded_datas )
		{
			// On a null array the table stays as RequestLoadOnGameStart left it, which is empty.
			return false;
		}

		foreach( WorldMapData data in _loaded_datas )
		{
			// When several rows share a WorldMapID, the first one loaded is kept and the later
			// ones are skipped, so Add never throws on a duplicate key.
			if( !this.dic_world_map_data.ContainsKey( data.WorldMapID ) )
			{
				this.dic_world_map_data.Add( data.WorldMapID, data );
			}
		}
		return true;
	}
}
