/*
 * Loads the common-settings master table at game start and exposes its first row as a
 * CommonSettingMaster. RequestLoadOnGameStart passes the AsyncMasterDataLoader three things: a
 * path built from the folder and the base name without the .txt extension, the JSON-array import
 * type, and loaded_callback. isReady turns true once that loader reports its load has ended,
 * because the startup half always reports done and its request and attach hooks do nothing.
 */
using Geo.Common;
using Geo.Common.Tools;
using Geo.MasterData;

public class CommonSettingMasterManager:IMasterDataLoader , IReadyCheckable
{
	private const TSVTextDataImporter.ImportType CONVERT_TYPE = TSVTextDataImporter.ImportType.JSON_ARRAY;
	private AsyncMasterDataLoader<Geo.MasterData.CommonSetting> master_data_loader = new AsyncMasterDataLoader<Geo.MasterData.CommonSetting>();
	private static readonly string	MASTER_DATA_PATH = "Data/MasterData/" + Geo.MasterData.CommonSetting.MASTER_BASE_NAME;
	/// <summary>
	/// Stays null until loaded_callback accepts a non-empty array.
	/// </summary>
	public CommonSettingMaster masterData{get;private set;}
	public CommonSettingMasterManager()
	{
	}
	public bool IsLoadEndOnStartup
	{
		get
		{
			return true;
		}
	}

	public bool IsLoadEndOnGameStart
	{
		get
		{
			return this.master_data_loader.IsLoadEnd;
		}
	}

	public void RequestLoadOnStartup()
	{
	}

	public void RequestLoadOnGameStart()
	{
		this.master_data_loader.Load(MASTER_DATA_PATH, CONVERT_TYPE, this.loaded_callback);
	}

	public void AttachOnStartup()
	{
	}

	public void AttachOnGameStart()
	{
	}
	
	#region IReadyCheckable implementation
	public bool isReady {get { return this.IsLoadEndOnStartup && this.IsLoadEndOnGameStart; }}
	#endregion

	/// <summary>
	/// Only element 0 is read and extra rows are ignored. A null or empty array returns false and
	/// leaves masterData unset.
	/// </summary>
	private bool loaded_callback(Geo.MasterData.CommonSetting[] _loaded_master_datas)
	{
		//配列がnullだったら失敗

		if( _loaded_master_datas == null || _loaded_master_datas.Length == 0 )
		{
			return false;
		}


		Geo.MasterData.CommonSetting data = _loaded_master_datas[0];

		this.masterData = new CommonSettingMaster( data );

		return true;
	}
}

public class CommonSettingMaster
{
	/// <summary>
	/// MP自動回復間隔時間（秒）
	/// </summary>
	public readonly int	MPAutoGainIntervalSecond;
	/// <summary>
	/// 1回のMP自動回復量
	/// </summary>
	public readonly int	MPAutoGainPoint;

	public CommonSettingMaster( Geo.MasterData.CommonSetting _load_data )
	{
		// The source value is multiplied by 60, so an interval of 5 becomes 300.
		this.MPAutoGainIntervalSecond = _load_data.MPAutoGainInterval * 60;
		this.MPAutoGainPoint = _load_data.MPAutoGainPoint;
	}
}
