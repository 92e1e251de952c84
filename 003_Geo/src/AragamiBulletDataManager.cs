/*
 * Loads the aragami bullet table asynchronously at game start into AragamiBulletMaster objects
 * keyed by AragamiBulletId. In AttachOnGameStart, each entry resolves its per-gun ids against
 * MasterDataManager.editProjectileData. The required order is RequestLoadOnGameStart, then waiting
 * for isReady, then AttachOnGameStart. Attaching earlier walks an empty dictionary and leaves
 * every AllProjectileId null. The projectile edit master must also be loaded before attaching.
 */
using System.Collections.Generic;
using Geo.MasterData;
using Geo.Common.Tools;

public class AragamiBulletDataManager : IMasterDataLoader, IReadyCheckable{

	//ローカル変数区分
	Dictionary<int, AragamiBulletMaster> dic_data = new Dictionary<int, AragamiBulletMaster>();
	readonly string MASTER_DATA_PATH = "Data/MasterData/"+AragamiBulletData.MASTER_BASE_NAME;
	private AsyncMasterDataLoader<AragamiBulletData> master_data_loader = new AsyncMasterDataLoader<AragamiBulletData>();

	/// <summary>
	/// ready済みフラグ
	/// </summary>
	public bool isReady{
		get{
			return IsLoadEndOnStartup && IsLoadEndOnGameStart;
		}
	}

	/// <summary>
	/// 起動時ロード終了確認
	/// </summary>
	public bool IsLoadEndOnStartup{
		get{
			return true;//スタートアップ時の確認は簡易的に済ませる仕様であることのダミー
		}
	}

	/// <summary>
	/// 起動時マスタ読み込み
	/// </summary>
	public void RequestLoadOnStartup(){}

	/// <summary>
	/// ゲーム開始時ロード終了確認
	/// </summary>
	public bool IsLoadEndOnGameStart{
		get{
			return master_data_loader.IsLoadEnd;//当コンテナはstatic的な役割なので
		}
	}

	/// <summary>
	/// ゲーム開始時用　マスタ読み込み
	/// </summary>
	public void RequestLoadOnGameStart(){
		//初期化
		dic_data.Clear();
		TSVTextDataImporter.ImportType _import_type = TSVTextDataImporter.ImportType.TAB_SEPARATED_FORMAT_TYPE1;
		master_data_loader.Load( MASTER_DATA_PATH, _import_type, loaded_callback );
	}
	
	/// <summary>
	/// 起動時アタッチ
	/// </summary>
	public void AttachOnStartup(){
		//★このモジュールはreadyCheckを行わない
	}
	/// <summary>
	/// ゲーム開始時アタッチ
	/// </summary>
	public void AttachOnGameStart(){
		// Until this runs, each entry's AllProjectileId is null.
		foreach( KeyValuePair<int, AragamiBulletMaster> _data  in dic_data ){
			_data.Value.AttachMaster();
		}
	}

	//変換したアイテムマスタを格納
	private bool loaded_callback( AragamiBulletData[] _loaded_master_datas ){
		// A null or empty table returns false, so IsLoadEndOnGameStart and isReady stay false.
		if( null == _loaded_master_datas || 0 == _loaded_master_datas.Length ){
			return false;
		}

		for( int _i = 0; _i < _loaded_master_datas.Length; _i++ )
		{
			AragamiBulletData _loaded_data = _loaded_master_datas[ _i ];
			int _sho_id = _loaded_data.AragamiBulletId;
			// The indexer overwrites, so for a repeated id the last row wins.
			dic_data[ _sho_id ] = new AragamiBulletMaster( _loaded_data );
		}
		return true;
	}

	/// <summary>
	/// データを取得
	/// </summary>
	public AragamiBulletMaster GetData( int _shot_id ){
		AragamiBulletMaster _data;
		// An unknown id yields null.
		if( !dic_data.TryGetValue( _shot_id, out _data ) ){
			return null;
		}
		return _data;
	}
}
