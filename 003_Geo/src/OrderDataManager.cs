/*
 * Loads order master rows at game start and indexes them by OrderId, for lookup by id or as a full
 * list. RequestLoadOnGameStart empties the index before starting the asynchronous load, and the
 * load callback fills it. Both getters return null until the loader reports completion.
 */
using Geo.MasterData;
using System.Collections.Generic;
using Geo.Common.Tools;

public class OrderDataManager : IMasterDataLoader , IReadyCheckable {

	/// <summary>
	/// サーバーマスターデータのデフォルトインポートタイプ
	/// </summary>
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.Type1;	// Type1:常時Decode

	// パス
	private static readonly string MASTER_DATA_PATH = "Data/MasterData/OrderData";

	public bool isReady { get { return master_data_loader.IsLoadEnd; } }

	// マスターデータのローダー.
	private AsyncMasterDataLoader<OrderData> master_data_loader = new AsyncMasterDataLoader<OrderData>();

	// OrderData辞書にまとめる
	private Dictionary<int, OrderData> dic_data = new Dictionary<int, OrderData>();

	// 起動時ロード
	public bool IsLoadEndOnStartup { get { return true; } }
	public bool IsLoadEndOnGameStart { get { return master_data_loader.IsLoadEnd; } }

	//########################################
	//# プロセス制御
	// 起動時データロードリクエスト
	public void RequestLoadOnStartup() {
	}

	// ゲーム開始時データロードリクエスト
	public void RequestLoadOnGameStart( ) {

		// The index is emptied first so that a reload does not keep orders missing from the new
		// data.
		dic_data.Clear();
		master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, on_loading_callback );
	}

	// 起動時データのアタッチ
	public void AttachOnStartup() {
	}

	// ゲーム開始時データのアタッチ
	public void AttachOnGameStart( ) {
	}

	//########################################
	//# プロセス制御
	/// <summary>
	/// ロード完了コールバック
	/// </summary>
	/// <param name="_loaded_master_datas"></param>
	/// <returns></returns>
	private bool on_loading_callback( OrderData[] _loaded_master_datas ) {

		if ( _loaded_master_datas == null ) {
			return false;
		}

		// データ整形
		foreach ( OrderData _data in _loaded_master_datas ) {
			// When two rows share an OrderId, the first one loaded is kept.
			if ( dic_data.ContainsKey( _data.OrderId ) ) {
				continue;
			}
			dic_data.Add( _data.OrderId , _data );
		}
		return true;
	}

	/// <summary>
	/// IDでデータを取得します。
	/// </summary>
	/// <returns></returns>
	public OrderData GetMasterData( int _order_id ) {
		if ( !isReady ) {
			return null;
		}

		if ( !dic_data.ContainsKey( _order_id ) ) {
			return null;
		}

		return dic_data[_order_id];
	}

	/// <summary>
	/// 全データ渡します。
	/// </summary>
	/// <returns></returns>
	public List<OrderData> GetMasterDataList() {

		if ( !isReady ) {
			return null;
		}

		// A new list is built on each call, so callers may change it without touching the index.
		// Its order is the dictionary's enumeration order.
		return new List<OrderData>( dic_data.Values );
	}
}
