/*
 * Loads the player and enemy projectile master tables at game start into two dictionaries keyed by
 * projectile id. It answers lookups by id, and effect-name queries for player projectiles.
 * RequestLoadOnGameStart clears both dictionaries and starts one asynchronous load per table, each
 * with its own callback that wraps rows in PlayerProjectileMaster or EnemyProjectileMaster.
 * isReady turns true only when both loaders report IsLoadEnd; lookups made before the callbacks
 * fill the dictionaries return null or an empty array.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Geo.Common;
using Geo.Common.Tools;
using Geo.Common.MasterData;
using Geo.MasterData;

/// <summary>プレイヤー・敵の攻撃に使用する弾のマスターデータを管理するクラス</summary>
public class ProjectileDataManager : IMasterDataLoader, IReadyCheckable
{

	//プレイヤーの攻撃に使用する弾の辞書
	private Dictionary<int, PlayerProjectileMaster> dic_player_data = new Dictionary<int, PlayerProjectileMaster>();
	//敵の攻撃に使用する弾の辞書
	private Dictionary<int, EnemyProjectileMaster> dic_enemy_data = new Dictionary<int, EnemyProjectileMaster>();

	private readonly string PLAYER_MASTER_DATA_PATH = "Data/MasterData/" + PlayerProjectileData.MASTER_BASE_NAME;
	private readonly string ENEMY_MASTER_PATH = "Data/MasterData/" + EnemyProjectileData.MASTER_BASE_NAME;

	private AsyncMasterDataLoader<PlayerProjectileData> player_master_data_loader = new AsyncMasterDataLoader<PlayerProjectileData>();
	private AsyncMasterDataLoader<EnemyProjectileData> enemy_master_data_loader = new AsyncMasterDataLoader<EnemyProjectileData>();

	//攻撃要求ID列のから引き出しに使われる一時メモリ
	private List<int> list_effectname_request_id = new List<int>();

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
		this.dic_player_data.Clear();
		this.dic_enemy_data.Clear();

		TSVTextDataImporter.ImportType load_type = TSVTextDataImporter.ImportType.USE_CONVERTED_BIN_DATA;
		this.player_master_data_loader.Load( this.PLAYER_MASTER_DATA_PATH, load_type, this.loaded_callback_player );
		// The two loads start back to back and fill separate dictionaries, so the order in which
		// their callbacks run does not matter.
		this.enemy_master_data_loader.Load( this.ENEMY_MASTER_PATH, load_type, this.loaded_callback_enemy );
	}

	// 起動時データのアタッチの開始をリクエストする
	public void AttachOnStartup()
	{
	}

	// ゲーム開始時データのアタッチの開始リクエストをする
	public void AttachOnGameStart()
	{
	}

	// プレイヤー攻撃用弾のマスターデータを読み込んだ際のCallBack
	private bool loaded_callback_player( PlayerProjectileData[] _loaded_master_datas )
	{
		// A null or empty array returns false without touching the dictionary.
		if ( _loaded_master_datas == null || _loaded_master_datas.Length == 0 )
		{
			return false;
		}

		for ( int i = 0 ; i < _loaded_master_datas.Length ; i++ )
		{
			PlayerProjectileData data = _loaded_master_datas[ i ];
			int key = data.ProjectileId;
			// The indexer overwrites instead of throwing, so if two rows share a ProjectileId the
			// later row wins.
			this.dic_player_data[ key ] = new PlayerProjectileMaster( data );
		}

		return true;
	}

	// 敵攻撃用弾のマスターデータを読み込んだ際のCallBack
	private bool loaded_callback_enemy( EnemyProjectileData[] _loaded_master_datas )
	{
		if ( _loaded_master_datas == null || _loaded_master_datas.Length == 0 )
		{
			return false;
		}

		for ( int i = 0 ; i < _loaded_master_datas.Length ; i++ )
		{
			EnemyProjectileData data = _loaded_master_datas[ i ];
			int key = data.ProjectileId;
			this.dic_enemy_data[ key ] = new EnemyProjectileMaster( data );
		}

		return true;
	}

	/// <summary>指定した攻撃IDに対応する弾のパラメータ取得</summary>
	/// <returns>弾パラメータマスターデータ</returns>
	public PlayerProjectileMaster GetPlayerProjectileData( int _projectile_id )
	{
		PlayerProjectileMaster data;
		if ( !this.dic_player_data.TryGetValue( _projectile_id, out data ) )
		{
			// A missing id gives null, which callers must check before use.
			return null;
		}

		return data;
	}

	/// <summary>指定した攻撃IDに対応する弾のパラメータ取得</summary>
	/// <returns>弾パラメータマスターデータ</returns>
	public EnemyProjectileMaster GetEnemyProjectileData( int _projectile_id )
	{
		EnemyProjectileMaster data;
		if ( !this.dic_enemy_data.TryGetValue( _projectile_id, out data ) )
		{
			return null;
		}

		return data;
	}

	/// <summary>プレイヤー側の攻撃要求IDからエフェクト名を取得する</summary>
	/// <returns>エフェクト名</returns>
	public string[] GetEffectNamesPlayer( int[] _a_request_id )
	{
		List<string> list_effectnames = new List<string>();

		//引数がnullのとき空のリストを返す
		if ( _a_request_id == null )
		{
			// Null input gives an empty array, not null.
			return list_effectnames.ToArray();
		}

		// The request ids are copied into the shared member list, which is cleared first so ids
		// from a previous call do not carry over.
		this.list_effectname_request_id.Clear();
		this.list_effectname_request_id.AddRange( _a_request_id );

		for ( int i = 0 ; i < this.list_effectname_request_id.Count ; i++ )
		{
			//idで弾を引っ張りエフェクト名を列に追加する
			int id_req = this.list_effectname_request_id[ i ];
			PlayerProjectileMaster data;
			if ( !this.dic_player_data.TryGetValue( id_req, out data ) )
			{
				// Ids with no player projectile are skipped, so the result can be shorter than the
				// input, e.g. [10, 99, 10] with no entry 99 gives two names.
				continue;
			}
			if ( data == null )
			{
				continue;
			}

			// Duplicates are kept in request order, and a null EffectName is added as null.
			list_effectnames.Add( data.EffectName );

		}

		return list_effectnames.ToArray();
	}

}
