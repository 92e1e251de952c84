/*
 * Loads the player and enemy projectile edit tables at game start and keeps each in a dictionary
 * keyed by EditID, which the lookups treat as the id of the projectile before derivation.
 * RequestLoadOnGameStart empties both dictionaries and starts one asynchronous load per table.
 * Each callback wraps its rows in PlayerProjectileEditMaster or EnemyProjectileEditMaster. isReady
 * needs both loaders to report IsLoadEnd, while startup loading and both attach steps do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.Common;
using Geo.Common.Tools;
using Geo.MasterData;

public class ProjectileEditDataManager : IMasterDataLoader, IReadyCheckable
{
	// プレイヤー攻撃用の武器攻撃派生エディットデータ
	private Dictionary<int, PlayerProjectileEditMaster> dic_player_data = new Dictionary<int, PlayerProjectileEditMaster>();

	// 敵攻撃用の武器攻撃派生エディットデータ
	private Dictionary<int, EnemyProjectileEditMaster> dic_enemy_data = new Dictionary<int, EnemyProjectileEditMaster>();

	private readonly string PLAYER_MASTER_DATA_PATH = "Data/MasterData/" + PlayerEditProjectileData.MASTER_BASE_NAME;

	private readonly string ENEMY_MASTER_PATH = "Data/MasterData/" + EnemyEditProjectileData.MASTER_BASE_NAME;

	private AsyncMasterDataLoader<PlayerEditProjectileData> player_master_data_loader = new AsyncMasterDataLoader<PlayerEditProjectileData>();

	private AsyncMasterDataLoader<EnemyEditProjectileData> enemy_master_data_loader = new AsyncMasterDataLoader<EnemyEditProjectileData>();

	// 準備ができているか取得
	public bool isReady
	{
		get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; }
	}

	// アプリ起動時にロードするデータのロードが完了しているかどうか
	public bool IsLoadEndOnStartup
	{
		get { return true; }
	}

	// アプリ起動時に必要なマスターデータのロードを開始する
	public void RequestLoadOnStartup()
	{
	}

	// ゲーム開始（ロード開始）時にロードするデータのロードが完了しているかどうか
	public bool IsLoadEndOnGameStart
	{
		get { return this.player_master_data_loader.IsLoadEnd && this.enemy_master_data_loader.IsLoadEnd; }
	}

	// ゲーム開始（ロード開始）時に必要なマスターデータのロードを開始する
	public void RequestLoadOnGameStart()
	{
		// Clearing first means a second game-start request rebuilds both tables from the new load
		// alone.
		this.dic_player_data.Clear();
		this.dic_enemy_data.Clear();

		TSVTextDataImporter.ImportType load_type = TSVTextDataImporter.ImportType.USE_CONVERTED_BIN_DATA;
		this.player_master_data_loader.Load( this.PLAYER_MASTER_DATA_PATH, load_type, this.loaded_callback_player );
		this.enemy_master_data_loader.Load( this.ENEMY_MASTER_PATH, load_type, this.loaded_callback_enemy );
	}

	// 起動時データのアタッチの開始をリクエストする
	public void AttachOnStartup()
	{
		// 何もしない
	}

	// ゲーム開始時データのアタッチの開始リクエストをする
	public void AttachOnGameStart()
	{
		// サーバーでは何もしない
	}


	/// <summary>
	/// プレイヤー攻撃用弾のマスターデータを読み込んだ際のCallBack
	/// </summary>
	private bool loaded_callback_player( PlayerEditProjectileData[] _loaded_master_datas )
	{
		// A null or empty table returns false and adds nothing, so GetPlayerData then finds no
		// entries.
		if ( _loaded_master_datas == null || _loaded_master_datas.Length == 0 )
		{
			return false;
		}

		for ( int i = 0 ; i < _loaded_master_datas.Length ; i++ )
		{
			PlayerEditProjectileData data = _loaded_master_datas[ i ];
			int key = data.EditID;
			// Rows are keyed by EditID through the indexer, so a repeated EditID keeps the last
			// row.
			this.dic_player_data[ key ] = new PlayerProjectileEditMaster( data );
		}

		return true;
	}


	/// <summary>
	/// 敵攻撃用弾のマスターデータを読み込んだ際のCallBack
	/// </summary>
	private bool loaded_callback_enemy( EnemyEditProjectileData[] _loaded_master_datas )
	{
		if ( _loaded_master_datas == null || _loaded_master_datas.Length == 0 )
		{
			return false;
		}

		for ( int i = 0 ; i < _loaded_master_datas.Length ; i++ )
		{
			EnemyEditProjectileData data = _loaded_master_datas[ i ];
			int key = data.EditID;
			// Enemy rows use the same keying, and since player and enemy EditIDs sit in separate
			// dictionaries they may overlap.
			this.dic_enemy_data[ key ] = new EnemyProjectileEditMaster( data );
		}

		return true;
	}

	/// <summary>
	/// 派生前のマスターデータを取得する
	/// </summary>
	/// <param name="_edit_projectile_id"> 取得したい派生データの派生前id </param>
	public PlayerProjectileEditMaster GetPlayerData( int _edit_projectile_id )
	{
		PlayerProjectileEditMaster editmaster;
		// The bool from TryGetValue is ignored: on a miss it sets the out value to null, and that
		// null is returned.
		this.dic_player_data.TryGetValue( _edit_projectile_id, out editmaster );
		
		return editmaster;
	}

	/// <summary>
	/// 派生前のマスターデータを取得する
	/// </summary>
	/// <param name="_edit_projectile_id">取得したい派生データの派生前id</param>
	public EnemyProjectileEditMaster GetEnemyData( int _edit_projectile_id )
	{
		EnemyProjectileEditMaster editmaster;
		// A missing id likewise returns null, including before the enemy load has filled the
		// dictionary.
		this.dic_enemy_data.TryGetValue( _edit_projectile_id, out editmaster );
		
		return editmaster;

	}
}
