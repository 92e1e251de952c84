/*
 * Loads placeable field object rows at game start, indexes them by Id, and answers group queries
 * by scanning every stored row. IsReady combines the always-true startup flag with the loader's
 * completion flag. The group query returns null until IsReady is true.
 */
using Geo.MasterData;
using System.Collections.Generic;
using Geo.Common.Tools;

public class PlaceableFieldObjectDataManager : IMasterDataLoader {

	/// <summary>
	/// サーバーマスターデータのデフォルトインポートタイプ
	/// </summary>
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.Type1;	// Type1:常時Decode

	// パス
	private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + PlaceableFieldObjectData.MASTER_BASE_NAME;

	// ロード
	public bool IsReady { get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; } }
	public bool IsLoadEndOnStartup { get { return true; } }

	public bool IsLoadEndOnGameStart { get { return master_data_loader.IsLoadEnd; } }

	// マスターデータのローダー.
	private AsyncMasterDataLoader<PlaceableFieldObjectData> master_data_loader = new AsyncMasterDataLoader<PlaceableFieldObjectData>();

	// 配置オブジェクト
	private Dictionary<int, PlaceableFieldObjectData> placeable_field_object_data = new Dictionary<int, PlaceableFieldObjectData>();

	// 起動時処理
	public void RequestLoadOnStartup() {
	}

	// フィールド開始処理
	public void RequestLoadOnGameStart( ) {
		// Needed because convert_data uses Dictionary.Add, which throws on an Id still present
		// from an earlier load.
		placeable_field_object_data.Clear();

		master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, convert_data );
	}

	// 起動時データのアタッチ
	public void AttachOnStartup() {
	}

	// ゲーム開始時データのアタッチ
	public void AttachOnGameStart( ) {
	}

	/// <summary>
	/// 配置オブジェクトデータを返します。
	/// </summary>
	/// <param name="_placeable_field_object_group_id"></param>
	/// <returns></returns>
	public PlaceableFieldObjectData[] GetPlaceableFieldObjectDatas( int _placeable_field_object_group_id ) {
		if ( !IsReady ) {
			return null;
		}

		List<PlaceableFieldObjectData> return_list = new List<PlaceableFieldObjectData>();
		// This is a linear scan over all rows. The result is an empty array when no row has the
		// group id, and it follows dictionary enumeration order.
		foreach ( PlaceableFieldObjectData _data in placeable_field_object_data.Values ) {
			if ( _data.PlaceableFieldObjectGroupId == _placeable_field_object_group_id ) {
				return_list.Add( _data );
			}
		}

		return return_list.ToArray();
	}

	//←内部処理

	/// <summary>
	/// データのコンバート
	/// </summary>
	/// <param name="_loaded_master_datas">ロードした計算前のデータ</param>
	/// <returns></returns>
	private bool convert_data( PlaceableFieldObjectData[] _loaded_master_datas ) {
		// Null or empty data leaves the index empty and returns false to the loader.
		if ( _loaded_master_datas == null
			|| _loaded_master_datas.Length == 0 ) {
			return false;
		}

		foreach ( PlaceableFieldObjectData _data in _loaded_master_datas ) {
			// Two rows with the same Id in one load make Add throw ArgumentException.
			placeable_field_object_data.Add( _data.Id, _data );
		}

		return true;
	}
}
