/*
 * Loads the area-of-effect table asynchronously at game start and indexes each row as an
 * AreaOfEffectMaster by MasterId. convert_data's return value becomes the loader's IsLoadEnd,
 * which drives IsLoadEndOnGameStart and isReady. Find looks entries up by master id.
 */
using System.Collections.Generic;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// 範囲Dot MasterManager
/// </summary>
public class AreaOfEffectDataManager : IMasterDataLoader, IReadyCheckable
{
	//Enum Const
	readonly string MASTER_DATA_PATH = "Data/MasterData/"+AreaOfEffectData.MASTER_BASE_NAME;
	private const int INVALID_MASTER_ID = 0;
	private const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.TAB_SEPARATED_FORMAT_TYPE1;

	//Const Class
	
	//Public Var

	//Private Var
	private Dictionary<int,AreaOfEffectMaster> area_of_effect_dict = new Dictionary<int, AreaOfEffectMaster>();
	private AsyncMasterDataLoader<AreaOfEffectData> master_data_loader = new AsyncMasterDataLoader<AreaOfEffectData>();

	//Events & Delegates

	//Constuctor
	public AreaOfEffectDataManager(){}

	//Public Method
	public bool isReady { get { return IsLoadEndOnStartup && IsLoadEndOnGameStart; } } 
	public bool IsLoadEndOnStartup { get { return true; } }
	public bool IsLoadEndOnGameStart { get{ return this.master_data_loader.IsLoadEnd; } }

	public void RequestLoadOnStartup() {}

	public void RequestLoadOnGameStart()
	{
		this.area_of_effect_dict.Clear();
		this.master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, this.convert_data );
		return;
	}

	public void AttachOnStartup() {}
	public void AttachOnGameStart() {}

	/// <summary>
	/// 出力用Master異常の変換を行う
	/// </summary>
	/// <returns>true:成功 / false:失敗</returns>
	private bool convert_data( AreaOfEffectData[] _loaded_master_datas )
	{
		// A null or empty table returns false, so isReady stays false for this load.
		if( null == _loaded_master_datas || 0 == _loaded_master_datas.Length )
			return false;
		
		foreach( AreaOfEffectData data in _loaded_master_datas )
		{
			// Rows with MasterId 0 are skipped, so Find(0) returns null.
			if( INVALID_MASTER_ID == data.MasterId )
				continue;

			// A repeated MasterId keeps the first row.
			if( this.area_of_effect_dict.ContainsKey( data.MasterId ) )
				continue;

			this.area_of_effect_dict.Add( data.MasterId, new AreaOfEffectMaster( data ) );
		}
		
		return true;
	}

	public AreaOfEffectMaster Find( int _master_id )
	{
		AreaOfEffectMaster ret = null;
		// An unknown id returns null.
		if( !this.area_of_effect_dict.TryGetValue( _master_id, out ret ) )
			return null;

		return ret;
	}
}
