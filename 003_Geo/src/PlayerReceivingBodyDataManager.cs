/*
 * Loads the player damage-reaction master table at game start and indexes each row by its damage
 * level id. Callers can then ask for the start and end times of the reaction window for a given
 * GameParameter.DamageLevel. RequestLoadOnGameStart empties the dictionary and starts an
 * asynchronous load whose callback fills it, and readiness follows the loader's IsLoadEnd. Startup
 * loading and both attach steps do nothing, and IsLoadEndOnStartup is fixed at true.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.Common.Tools;
using Geo.Common;
using Geo.MasterData;

public class PlayerReceivingBodyDataManager : IMasterDataLoader, IReadyCheckable
{
	/*******************************************************/
	/* インスタンス変数
	/*******************************************************/

	// マスターデータの読み込み形式
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.USE_CONVERTED_BIN_DATA;

	// ロードが完了しているか
	private bool data_loaded = false;

	private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + PlayerReceivingBody.MASTER_BASE_NAME;

	// マスターデータ
	private AsyncMasterDataLoader<PlayerReceivingBody> master_data_loader = new AsyncMasterDataLoader<PlayerReceivingBody>();

	// 稼働id（ダメージレベル）をキーにしたマスターデータ辞書
	private Dictionary<int, PlayerReceivingBodyMaster> dic_data = new Dictionary<int, PlayerReceivingBodyMaster>();


	/*******************************************************/
	/* プロパティ
	/*******************************************************/

	/// <summary>
	/// 準備ができているか取得
	/// </summary>
	public bool isReady
	{
		get { return this.master_data_loader.IsLoadEnd; }
	}


	/// <summary>
	/// アプリ起動時にロードするデータのロードが完了しているかどうか
	/// </summary>
	public bool IsLoadEndOnStartup
	{
		get { return true; }
	}

	/// <summary>
	/// ゲーム開始（ロード開始）時にロードするデータのロードが完了しているかどうか
	/// </summary>
	public bool IsLoadEndOnGameStart
	{
		get { return this.master_data_loader.IsLoadEnd; }
	}



	/*******************************************************/
	/* パブリックメソッド
	/*******************************************************/

	/// <summary>
	/// アプリ起動時に必要なマスターデータのロードを開始する
	/// </summary>
	public void RequestLoadOnStartup()
	{
	}

	/// <summary>
	/// ゲーム開始（ロード開始）時に必要なマスターデータのロードを開始する
	/// </summary>
	public void RequestLoadOnGameStart()
	{
		// Cleared first so a repeated request neither keeps rows from the previous load nor hits
		// duplicate keys in Add.
		this.dic_data.Clear();

		this.master_data_loader.Load(MASTER_DATA_PATH, IMPORT_TYPE, this.on_loading_callback);
	}

	/// <summary>
	/// 起動時データのアタッチの開始をリクエストする
	/// </summary>
	public void AttachOnStartup()
	{
	}

	/// <summary>
	/// ゲーム開始時データのアタッチの開始リクエストをする
	/// </summary>
	public void AttachOnGameStart()
	{
	
	}


	/// <summary>
	/// プレイヤー被ダメージ反応マスターのロード完了通知関数。
	/// </summary>
	/// <param name="_loaded_master_data">ロードされたマスターデータ</param>
	/// <returns>true:正常 false:不正（見つからなかった）</returns>
	private bool on_loading_callback( PlayerReceivingBody[] _loaded_master_data )
	{
		// A null array is rejected with false and leaves the dictionary unchanged.
		if ( _loaded_master_data == null )
		{
			return false;
		}

		foreach ( PlayerReceivingBody data in _loaded_master_data )
		{
			// Dictionary.Add throws if two rows share a DamageLevelId, so the ids must be unique
			// within the table.
			this.dic_data.Add( data.DamageLevelId, new PlayerReceivingBodyMaster( data ) );
		}
		return true;
	}
	
	/// <summary>
	/// 被ダメージレベルに対応する被ダメージ反応の始点を返す
	/// </summary>
	public float GetInputStartTime( GameParameter.DamageLevel _damage_level )
	{
		// An unknown level, or a lookup before the load has filled the dictionary, yields positive
		// infinity instead of throwing.
		if ( dic_data.ContainsKey( (int)_damage_level ) == false )
		{
			return float.PositiveInfinity;
		}
		
		return this.dic_data[ (int)_damage_level ].inputStartTime;
	}

	/// <summary>
	/// 被ダメージレベルに対応する被ダメージ反応の終点を返す
	/// </summary>
	public float GetInputEndTime( GameParameter.DamageLevel _damage_level )
	{
		// Same fallback as GetInputStartTime, so for a missing level both ends of the window are
		// infinite.
		if ( this.dic_data.ContainsKey( (int)_damage_level ) == false )
		{
			return float.PositiveInfinity;
		}

		return this.dic_data[ (int)_damage_level ].inputEndTime;
	}
}
