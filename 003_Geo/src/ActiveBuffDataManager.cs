/*
 * Loads the active buff master table asynchronously at game start and turns each row into an
 * ActiveBuffMaster keyed by BuffTypeId. It also collects the distinct effect names.
 * RequestLoadOnGameStart clears the current state and starts the loader. The loader hands the
 * parsed rows to convert_data, and that method's return value becomes the loader's IsLoadEnd,
 * which isReady reports. Find looks entries up by buff type once loading has finished. The startup
 * request and the attach hooks are empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// 能動系バフMasterデータ
/// </summary>
public class ActiveBuffDataManager : IMasterDataLoader, IReadyCheckable
{
	//Enum Const
	readonly string MASTER_DATA_PATH = "Data/MasterData/"+ActiveBuffData.MASTER_BASE_NAME;
	private TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.TAB_SEPARATED_FORMAT_TYPE1;

	//Const Class

	//Public Var
	public IEnumerable<string> listEffectName = null;

	//Private Var
	private Dictionary<int,ActiveBuffMaster> active_buff_dict = new Dictionary<int, ActiveBuffMaster>();
	private AsyncMasterDataLoader<ActiveBuffData> master_data_loader = new AsyncMasterDataLoader<ActiveBuffData>();
	
	//Events & Delegates


	//Constuctor
	public ActiveBuffDataManager(){}

	
	//Public Method
	public bool isReady { get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; } } 
	public bool IsLoadEndOnStartup { get { return true; } }
	public bool IsLoadEndOnGameStart { get { return master_data_loader.IsLoadEnd; } }

	public void RequestLoadOnStartup() {}

	public void RequestLoadOnGameStart()
	{
		// Stays null while a load is running and after a failed conversion, so callers must handle
		// null.
		listEffectName = null;
		active_buff_dict.Clear();
		master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, convert_data );
		return;
	}

	public void AttachOnStartup() {}
	public void AttachOnGameStart() {}

	/// <summary>
	/// 出力用Master異常の変換を行う
	/// </summary>
	/// <returns>true:成功 / false:失敗</returns>
	private bool convert_data(ActiveBuffData[] _loaded_master_datas)
	{
		// A null or empty table returns false, which leaves IsLoadEndOnGameStart false, so isReady
		// stays false for this load.
		if (_loaded_master_datas == null || _loaded_master_datas.Length == 0) {
			return false;
		}

		var listEffectName = new List<string>();

		active_buff_dict = new Dictionary<int, ActiveBuffMaster>();
		foreach (var data in _loaded_master_datas) {
			// For a repeated BuffTypeId the first row is kept, and the later row's effect name is
			// not collected either.
			if (active_buff_dict.ContainsKey(data.BuffTypeId)) continue;

			active_buff_dict.Add(
				data.BuffTypeId,
				new ActiveBuffMaster(data)
				);

			var effect_name = data.EffectId;
			// Empty names and repeats are dropped while first-seen order is kept, e.g. effects
			// "A", "", "A", "B" give ["A", "B"].
			if (!string.IsNullOrEmpty(effect_name) && !listEffectName.Contains(effect_name))
				listEffectName.Add(effect_name);
		}

		// The local list is assigned only after the loop, so the public field goes straight from
		// null to the full list.
		this.listEffectName = listEffectName;

		return true;
	}
	
	public ActiveBuffMaster Find( int _buff_type )
	{
		ActiveBuffMaster ret = null;
		// TryGetValue leaves ret null on a miss, so both paths return null for an unknown buff
		// type.
		if( !this.active_buff_dict.TryGetValue( _buff_type, out ret ) )
			return ret;

		return ret;
	}
}
