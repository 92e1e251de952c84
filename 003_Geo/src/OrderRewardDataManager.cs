/*
 * Loads order reward rows at game start and keeps them in one list in loaded order, duplicates
 * included. Lookups by RewardId scan that list. GetItemMasterIdList and GetAmountList build on the
 * same filter, so index i in both lists refers to the same reward row. The list getters return
 * null until the loader has finished.
 */
using Geo.MasterData;
using System.Collections.Generic;
using Geo.Common.Tools;

public class OrderRewardDataManager : IMasterDataLoader , IReadyCheckable {

	/// <summary>
	/// サーバーマスターデータのデフォルトインポートタイプ
	/// </summary>
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.Type1;	// Type1:常時Decode

	// パス
	private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + OrderRewardData.MASTER_BASE_NAME;

	public bool isReady { get { return master_data_loader.IsLoadEnd; } }

	// マスターデータのローダー.
	private AsyncMasterDataLoader<OrderRewardData> master_data_loader = new AsyncMasterDataLoader<OrderRewardData>();

	// OrderRewardDataをリストにまとめる
	private List<OrderRewardData> list_data = new List<OrderRewardData>();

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

		// Cleared because the callback only appends, so without this a reload would double every
		// row.
		list_data.Clear();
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
	private bool on_loading_callback( OrderRewardData[] _loaded_master_datas ) {

		if ( _loaded_master_datas == null ) {
			return false;
		}

		// データ整形
		foreach ( OrderRewardData _data in _loaded_master_datas ) {
			list_data.Add( _data );
		}

		return true;
	}

	/// <summary>
	/// 全データ渡します。
	/// </summary>
	/// <returns></returns>
	public List<OrderRewardData> GetMasterDataList() {

		if ( !isReady ) {
			return null;
		}

		// Returns the internal list itself, so changes made by a caller alter the manager's data.
		return list_data;
	}

	/// <summary>
	/// 報酬IDでデータを取得します。
	/// </summary>
	/// <returns></returns>
	public List<OrderRewardData> GetMasterDataList( int _reward_id ) {

		if ( !isReady ) {
			return null;
		}

		// FindAll builds a new list in loaded order, which is empty when no row has the id.
		return list_data.FindAll( ( OrderRewardData _data ) => {
			return _reward_id == _data.RewardId;
		} );
	}

	/// <summary>
	/// 報酬アイテムマスターデータのID一覧を渡す
	/// </summary>
	/// <param name="_reward_id"></param>
	/// <returns></returns>
	public List<int> GetItemMasterIdList( int _reward_id ) {

		List<OrderRewardData> _item_master_list = GetMasterDataList( _reward_id );
		List<int> _output_item_master_data_id = new List<int>();

		foreach ( OrderRewardData _data in _item_master_list ) {
			// Example: reward 7 with rows (item 100, amount 2) and (item 101, amount 5) gives
			// [100, 101] here and [2, 5] from GetAmountList.
			_output_item_master_data_id.Add( _data.ItemMasterId );
		}

		return _output_item_master_data_id;
	}

	/// <summary>
	/// 数量一覧を渡す
	/// </summary>
	/// <param name="_reward_id"></param>
	/// <returns></returns>
	public List<int> GetAmountList( int _reward_id ) {

		List<OrderRewardData> _item_master_list = GetMasterDataList( _reward_id );
		List<int> _output_amount = new List<int>();

		foreach ( OrderRewardData _data in _item_master_list ) {
			// Amounts follow the same row order as the ids from GetItemMasterIdList.
			_output_amount.Add( _data.Amount );
		}

		return _output_amount;
	}
}
