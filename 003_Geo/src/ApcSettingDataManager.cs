/*
 * Loads the APC setting table asynchronously at game start and indexes each row as an
 * ApcSettingDataMaster by ApcId. on_loading_callback's return value becomes the loader's
 * IsLoadEnd. That value is exposed directly as isReady, and GetMaster uses it as a gate.
 */
using System;
using System.Collections.Generic;
using Geo.Common;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// APCSetting管理クラス
/// </summary>
public class ApcSettingDataManager : IMasterDataLoader, IReadyCheckable {
	//Enum Const


	//Const Class

	//Public Var


	//Private Var
	private static readonly string MASTER_DATA_PATH = "Data/MasterData/"+APCSettingData.MASTER_BASE_NAME;
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.TAB_SEPARATED_FORMAT_TYPE1;

	private bool data_loaded = false;
	private AsyncMasterDataLoader<APCSettingData> master_data_loader = new AsyncMasterDataLoader<APCSettingData>();
	private Dictionary<int,ApcSettingDataMaster> dic_data = new Dictionary<int,ApcSettingDataMaster>();

	
	//Events & Delegates

	
	//Constuctor
	public ApcSettingDataManager(){}

	
	//Public Method
	public bool isReady { 	get{ return this.master_data_loader.IsLoadEnd; }	}
	public bool IsLoadEndOnStartup { get { return true; } }
	/// <summary>
	/// Reports true even while the table is loading; only isReady and GetMaster reflect the actual
	/// load state.
	/// </summary>
	public bool IsLoadEndOnGameStart { get { return true; } }
	
	public void RequestLoadOnStartup() {}
	public void RequestLoadOnGameStart()
	{
		this.dic_data.Clear();
		this.master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, this.on_loading_callback );
		return;
	}
	
	public void AttachOnStartup() {}
	public void AttachOnGameStart() {}

	private bool on_loading_callback( APCSettingData[] _loaded_master_datas )
	{
		// Only a null array fails. An empty array returns true, so the manager becomes ready with
		// no entries.
		if( null == _loaded_master_datas )
			return false;

		foreach( APCSettingData loaded_data in _loaded_master_datas )
		{
			// A repeated ApcId keeps the first row.
			if( this.dic_data.ContainsKey( loaded_data.ApcId ) )
				continue;

			this.dic_data.Add( loaded_data.ApcId, new ApcSettingDataMaster( loaded_data ) );
		}

		return true;
	}

	public ApcSettingDataMaster GetMaster( int _apc_id )
	{
		// Returns null until the callback has returned true, even for ids that are already stored.
		if (!this.isReady) {
			return null;
		}

		if( !this.dic_data.ContainsKey( _apc_id ) )
			return null;

		return this.dic_data[ _apc_id ];
	}

}
