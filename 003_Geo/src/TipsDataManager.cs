/*
 * Loads the tips master table from a tab-separated file when the game starts and serves a random
 * tip from it. RequestLoadOnGameStart empties the table and starts an asynchronous load whose rows
 * pass through convert_data into a dictionary keyed by Id. IsLoadEndOnGameStart reports when that
 * load has finished, while the startup phase loads nothing and reports done at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Geo.MasterData;
using Geo.Common.Tools;

public class TipsDataManager : IMasterDataLoader {

	//---------------------------------------
	//	マスターデータの読み込み関連
	//---------------------------------------

	private static readonly string MASTER_DATA_PATH = "Data/MasterData/" + TipsData.MASTER_BASE_NAME;

	/// <summary>ロード開始時のロード完了判定</summary>
	public bool IsLoadEndOnStartup { get { return true; } }
	/// <summary>ゲーム開始時のロード完了判定</summary>
	public bool IsLoadEndOnGameStart { get { return master_data_loader.IsLoadEnd; } }

	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.FILE;
	private AsyncMasterDataLoader<TipsData> master_data_loader = new AsyncMasterDataLoader<TipsData>();

	//===============================================
	// override : IMasterDataLoader
	//===============================================
	public void RequestLoadOnStartup(){
	}
	public void RequestLoadOnGameStart(){
		tips_data.Clear();
		master_data_loader.Load (MASTER_DATA_PATH, IMPORT_TYPE, convert_data);
	}
	public void AttachOnStartup(){
	}
	public void AttachOnGameStart(){
	}


	//---------------------
	//	マスターデータの公開API
	//---------------------
	
	Dictionary<int, TipsData> tips_data = new Dictionary<int, TipsData> ();	
	
	/// <summary>ランダムにTIPSを一個返す</summary>
	public TipsData FindTipsDataRandom()
	{
		System.Random random = new System.Random ();
		List<TipsData> data = tips_data.Values.ToList<TipsData>();
		int data_count = tips_data.Count;
		// Next(n) returns an index from 0 to n-1, so at least one tip must be loaded before this
		// is called.
		return data[random.Next(data_count)];
	}

	//---------------------
	//	内部関数
	//---------------------
	
	/// <summary>TIPSテーブル用のデータ変換</summary>
	private bool convert_data(TipsData[] _loaded_master_datas)
	{
		if (_loaded_master_datas == null || _loaded_master_datas.Length == 0) {
			return false;
		}
		foreach(TipsData data in _loaded_master_datas) {
			// Dictionary.Add throws on a duplicate Id, so each row's Id must be unique.
			tips_data.Add (data.Id, data);
		}
		return true;
	}
}
