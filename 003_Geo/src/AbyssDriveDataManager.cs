/*
 * Builds an in-memory table of abyss drive data from two master files, keyed by drive ID.
 * LoadInitialDataCoroutine clears the table, loads the control data and waits for it to finish,
 * and only then loads the part details. Control rows create the entries, and detail rows can only
 * attach to entries that already exist, which is why the two loads run one after the other.
 * isReady reports whether both loaders have finished. GetMaster answers lookups and returns null
 * for any ID that no control row created.
 */
using System.Collections.Generic;
using System.Collections;

using Geo.Common;
using Geo.Common.Tools;
using Geo.MasterData;

/// <summary>
/// アビスドライブ用データ管理クラス
/// </summary>
public class AbyssDriveDataManager : Singleton<AbyssDriveDataManager>, IReadyCheckable
{
	// マスタのターゲット
	static readonly string MASTER_DATA_PATH_CONTROL_DATA = "Data/MasterData/" + AbyssDriveControlData.MASTER_BASE_NAME;
	static readonly string MASTER_DATA_PATH_PART_DETAIL = "Data/MasterData/" + AbyssDrivePartDetail.MASTER_BASE_NAME;
	const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.FromResource;

	Dictionary<int, AbyssDriveDataMaster> dict_abyss_drive_data = new Dictionary<int,AbyssDriveDataMaster>();		// アビスドライブデータ一覧

	private AsyncMasterDataLoader<AbyssDriveControlData> abybss_drive_control_data_loader = new AsyncMasterDataLoader<AbyssDriveControlData>();
	private AsyncMasterDataLoader<AbyssDrivePartDetail> abybss_drive_part_detail_loader = new AsyncMasterDataLoader<AbyssDrivePartDetail>();

	/// <summary>
	/// True only after both loads end, so it stays false in the gap between the first load
	/// finishing and the second finishing.
	/// </summary>
	public bool	isReady { get{ return ( abybss_drive_control_data_loader.IsLoadEnd && abybss_drive_part_detail_loader.IsLoadEnd ); } }

	public IEnumerator LoadInitialDataCoroutine()
	{
		// Without this, entries from an earlier run would stay, and because duplicate IDs are
		// skipped they would shadow the reloaded rows.
		dict_abyss_drive_data.Clear();

		this.abybss_drive_control_data_loader.Load( MASTER_DATA_PATH_CONTROL_DATA , IMPORT_TYPE , this.on_loading_callback_control_data );
		while( !this.abybss_drive_control_data_loader.IsLoadEnd )
		{
			yield return null;
		}
		// Started only after the control data is done; a detail row handled earlier would find no
		// entry and be dropped.
		this.abybss_drive_part_detail_loader.Load( MASTER_DATA_PATH_PART_DETAIL , IMPORT_TYPE , this.on_loading_callback_part_detail );
		while( !this.abybss_drive_part_detail_loader.IsLoadEnd )
		{
			yield return null;
		}
	}

	private bool on_loading_callback_control_data( AbyssDriveControlData[] _loaded_master_datas )
	{
		if( _loaded_master_datas == null )
		{
			return false;
		}

		foreach( AbyssDriveControlData makd in _loaded_master_datas )
		{
			if( makd == null )
			{
				continue;
			}
			int abyss_drive_id = makd.AbyssDriveID;

			// When two control rows share an ID, the first one wins and the later ones are
			// ignored.
			if( dict_abyss_drive_data.ContainsKey( abyss_drive_id ) )
			{
				continue;
			}
			this.dict_abyss_drive_data.Add( abyss_drive_id, new AbyssDriveDataMaster( makd ) );
		}

		return true;
	}

	private bool on_loading_callback_part_detail( AbyssDrivePartDetail[] _loaded_master_datas )
	{
		if( _loaded_master_datas == null )
		{
			return false;
		}
		foreach( AbyssDrivePartDetail made in _loaded_master_datas )
		{
			if( made == null )
			{
				continue;
			}
			int abyss_drive_id = made.AbyssDriveID;

			if( !dict_abyss_drive_data.ContainsKey( abyss_drive_id ) )
			{//存在し無い ID を含むアクションのマスタは無視
				continue;
			}
			// Details are grouped per drive by combo count, and the entry itself decides whether
			// to keep them.
			dict_abyss_drive_data[ abyss_drive_id ].SetAbyssDrivePartDetail( made.ComboCount, made );
		}
		return true;
	}

	/// <summary>
	///指定のアビスドライブIDのマスターを取得する
	/// </summary>
	public AbyssDriveDataMaster	GetMaster( int _abyss_drive_id )
	{
		if( !this.dict_abyss_drive_data.ContainsKey( _abyss_drive_id ) )
		{//指定のIDのアビスドライブがない
			return null;
		}
		return this.dict_abyss_drive_data[ _abyss_drive_id ];
	}
}
