/*
 * Loads player motion rows into a map from motion ID to a flag, and ExistMoveMotion answers
 * whether a motion has that flag set. The map is cleared on each game start before the async load
 * refills it, so queries made before the load ends return false.
 */
using System.Collections.Generic;

using Geo.Common.Tools;
using Geo.MasterData;

using SerializerImporter = Geo.Common.Tools.TSVTextDataImporter;

public class PlayerMotionDataManager : Singleton<PlayerMotionDataManager>, IMasterDataLoader
{
	private const SerializerImporter.ImportType IMPORT_TYPE = SerializerImporter.ImportType.Normal;
	private static readonly string MASTER_DATA_PATH
		= "Data/MasterData/" + Geo.MasterData.PlayerMotionData.MASTER_BASE_NAME;

	private AsyncMasterDataLoader<Geo.MasterData.PlayerMotionData> master_data_loader = new AsyncMasterDataLoader<Geo.MasterData.PlayerMotionData>();

	/// <summary>
	/// Maps each motion ID to its ExistMV value. The first row for an ID wins.
	/// </summary>
	private readonly Dictionary<string, bool> dict_player_motion_data = new Dictionary<string, bool>();

	public bool IsLoadEndOnStartup { get { return true; } }
	public bool IsLoadEndOnGameStart { get { return this.master_data_loader.IsLoadEnd; } }

	public void RequestLoadOnStartup() { }
	public void RequestLoadOnGameStart()
	{
		this.dict_player_motion_data.Clear();
		this.master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, convert_master_data );
	}
	public void AttachOnStartup() { }
	public void AttachOnGameStart() { }

	private bool convert_master_data( Geo.MasterData.PlayerMotionData[] _loaded_master_datas )
	{
		if( _loaded_master_datas == null ) {
			return false;
		}

		foreach( var data in _loaded_master_datas ) {
			// A duplicate MotionID keeps the earlier row's flag.
			if( this.dict_player_motion_data.ContainsKey( data.MotionID ) ) {
				continue;
			}

			this.dict_player_motion_data.Add( data.MotionID, data.ExistMV );
		}

		return true;
	}

	/// <summary>
	/// An unknown ID returns false, the same result as an ID whose flag is false.
	/// </summary>
	public bool ExistMoveMotion( string _motion_id )
	{
		if( !this.dict_player_motion_data.ContainsKey( _motion_id ) ) {
			return false;
		}

		return this.dict_player_motion_data[ _motion_id ];
	}
}
