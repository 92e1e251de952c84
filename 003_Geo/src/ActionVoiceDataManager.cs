/*
 * Loads the player action voice master at game start and maps each voice type ID to a
 * PlayerActionVoiceMaster. The startup phase does nothing and always reports itself finished, so
 * isReady depends only on the game-start load. GetVoiceResourceId returns 0 while loading, for the
 * invalid type 0 and for an unknown type. Otherwise it asks the matching master for the voice of
 * the given situation.
 */
using System.Collections.Generic;

using Geo.Common;
using Geo.Common.Tools;

using Geo.MasterData;

/// <summary>
/// アクションボイス管理クラス
/// </summary>
public class ActionVoiceDataManager : IMasterDataLoader, IReadyCheckable
{
	public const  int	INVALID_VOICE_TYPE = 0;
	static readonly string MASTER_DATA_PATH = "Data/MasterData/" + PlayerActionVoiceData.MASTER_BASE_NAME;
	const TSVTextDataImporter.ImportType IMPORT_TYPE = TSVTextDataImporter.ImportType.FromResource;

	Dictionary<int, PlayerActionVoiceMaster> dic_action_voice = new Dictionary<int, PlayerActionVoiceMaster>();

	public bool	isReady { get{ return IsLoadEndOnStartup && IsLoadEndOnGameStart; } }

	AsyncMasterDataLoader<PlayerActionVoiceData> master_data_loader = new AsyncMasterDataLoader<PlayerActionVoiceData>();

	public bool IsLoadEndOnStartup { get{ return true; } }
	public bool	IsLoadEndOnGameStart { get{ return this.master_data_loader.IsLoadEnd; } }

	public void	RequestLoadOnStartup(){}
	public void	RequestLoadOnGameStart()
	{
		// Clearing first makes a second game start rebuild the map; otherwise old entries would
		// block the reloaded rows, because duplicates are skipped.
		this.dic_action_voice.Clear();
		this.master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, this.load_callback );
	}
	public void	AttachOnStartup(){}
	public void	AttachOnGameStart(){}

	private bool load_callback( PlayerActionVoiceData[] _loaded_master_datas )
	{
		if( _loaded_master_datas == null )
		{
			return false;
		}
		for( int i = 0; i < _loaded_master_datas.Length; ++i )
		{
			PlayerActionVoiceData pavd = _loaded_master_datas[i];
			// Rows of type 0 are never stored, so a lookup with 0 and the 0 error result cannot
			// collide with real data.
			if( pavd.voiceTypeId == INVALID_VOICE_TYPE )
			{
				continue;
			}
			// The first row for a voice type wins.
			if( this.dic_action_voice.ContainsKey( pavd.voiceTypeId ) )
			{
				continue;
			}
			this.dic_action_voice[ pavd.voiceTypeId ] = new PlayerActionVoiceMaster( pavd );
		}
		return true;
	}

	/// <summary>
	/// 指定の喋り分類と状況の喋りのidを取得する
	/// 何らかのエラーが有れば、0を返す
	/// </summary>
	public int GetVoiceResourceId( int _voice_type_id, int _situation_id )
	{
		// Lookups return 0 until the load has finished.
		if( !this.isReady )
		{
			return 0;
		}

		if( _voice_type_id == INVALID_VOICE_TYPE )
		{
			return 0;
		}
		PlayerActionVoiceMaster pavd;
		if( !this.dic_action_voice.TryGetValue( _voice_type_id, out pavd ) )
		{
			return 0;
		}
		return pavd.GetVoiceId( _situation_id );
	}
}
