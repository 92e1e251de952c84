/*
 * Loads voice clips asynchronously by voice ID, caches them, and plays each one on a single lazily
 * created AudioSource per voice type. The ID's upper digits pick a table row that decides the
 * resource folder and whether playback is 3D; the same attribute also maps to a voice type.
 * PlayVoice returns an operation only once the clip is cached, and Update must run regularly to
 * mark finished operations.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ボイス管理.
/// ボイスIDはSEマスターのIDで、上位桁の属性から再生する種類とパスを決める( SeManager と同じ桁割り ).
/// 種類ごとに 1 チャンネルで再生する.
/// </summary>
public class VoiceManager
{
	/// <summary>
	/// ボイス格納時属性桁数 (1234567 : 123が属性,4567がボイス固有の値).
	/// </summary>
	private const int VOICE_ATTRIBUTE_DIGIT = 10000;

	/// <summary>
	/// 2Dボイスのパス.
	/// </summary>
	public const string PATH_2D_VOICE = "Sound/Voice/2D/";

	/// <summary>
	/// 3Dボイスのパス.
	/// </summary>
	public const string PATH_3D_VOICE = "Sound/Voice/3D/";

	/// <summary>
	/// ボイス属性の設定一覧( SeAttribute の順 ).
	/// </summary>
	private static readonly VoiceAttributeSetting[] VOICE_ATTRIBUTE_SETTINGS =
		new VoiceAttributeSetting[]{
			new VoiceAttributeSetting(false, string.Empty),		//!< 無効.
			new VoiceAttributeSetting(true, PATH_3D_VOICE),		//!< プレイヤー.
			new VoiceAttributeSetting(true, PATH_3D_VOICE),		//!< 敵.
			new VoiceAttributeSetting(false, PATH_2D_VOICE),	//!< システム.
			new VoiceAttributeSetting(true, PATH_3D_VOICE),		//!< 環境.
			new VoiceAttributeSetting(false, string.Empty),		//!< 予約属性.
			new VoiceAttributeSetting(false, string.Empty),		//!< 予約属性.
			new VoiceAttributeSetting(false, string.Empty),		//!< 予約属性.
			new VoiceAttributeSetting(false, string.Empty),		//!< 予約属性.
			new VoiceAttributeSetting(false, PATH_2D_VOICE),	//!< ストーリーパート.
			new VoiceAttributeSetting(false, PATH_2D_VOICE),	//!< メニュー.
		};

	/// <summary>
	/// 読み込んだクリップ.
	/// </summary>
	private AudioResourceManager audio_resource_manager = new AudioResourceManager();

	/// <summary>
	/// 読み込み中のボイスID.
	/// </summary>
	private List<int> list_loading_voice_id = new List<int>();

	/// <summary>
	/// 種類ごとの再生チャンネル.
	/// </summary>
	private AudioSource[] audio_sources = new AudioSource[(int)TYPE_VOICE.MAX_COUNT];

	/// <summary>
	/// 種類ごとの再生中の操作.
	/// </summary>
	private VoicePlayOperation[] play_operations = new VoicePlayOperation[(int)TYPE_VOICE.MAX_COUNT];

	/// <summary>
	/// PlayVoice pre-increments this, so the first operation gets management ID 1 and each play
	/// gets a new one.
	/// </summary>
	private int management_id_counter = 0;

	/// <summary>
	/// Applied to each source at play time and pushed to existing sources by SetVoiceVolume, so
	/// sources created later still pick it up.
	/// </summary>
	private float voice_volume = SoundManager.MAX_VOLUME;

	/// <summary>
	/// ボイス読込完了を判定する.
	/// </summary>
	public bool IsLoadEnd
	{
		get { return 0 == list_loading_voice_id.Count; }
	}

	/// <summary>
	/// ボイスIDの属性.
	/// </summary>
	private static SeAttribute calc_voice_attribute( int _voice_id )
	{
		// Integer division strips the four low digits, e.g. 30012 gives attribute 3 (System, 2D
		// path). IDs below 10000, negative IDs and attributes past the table's end become Invalid.
		int attribute = _voice_id / VOICE_ATTRIBUTE_DIGIT;
		if( 0 >= attribute || VOICE_ATTRIBUTE_SETTINGS.Length <= attribute )
		{
			return SeAttribute.Invalid;
		}
		// Rows with no path, such as the reserved rows 5 to 8, count as Invalid too.
		if( string.IsNullOrEmpty( VOICE_ATTRIBUTE_SETTINGS[attribute].Path ) )
		{
			return SeAttribute.Invalid;
		}
		// The row index is cast straight to SeAttribute, so this relies on the table following the
		// enum order.
		return (SeAttribute)attribute;
	}

	/// <summary>
	/// 2Dで再生するボイスか( 0 や属性の無いIDは false ).
	/// </summary>
	public static bool Is2dVoice( int _voice_id )
	{
		SeAttribute attribute = calc_voice_attribute( _voice_id );
		if( SeAttribute.Invalid == attribute )
		{
			return false;
		}
		return !VOICE_ATTRIBUTE_SETTINGS[(int)attribute].Is3dSound;
	}

	/// <summary>
	/// ボイスの種類.
	/// </summary>
	public TYPE_VOICE GetTypeVoice( int _voice_id )
	{
		// Voices of each listed attribute share one channel; anything unlisted, including Invalid,
		// uses the Menu channel.
		switch( calc_voice_attribute( _voice_id ) )
		{
		case SeAttribute.Player:		return TYPE_VOICE.PlayerBattle;
		case SeAttribute.System:		return TYPE_VOICE.PlayerTalk;
		case SeAttribute.Enemy:			return TYPE_VOICE.NpcBattle;
		case SeAttribute.Environment:	return TYPE_VOICE.NpcBattle;
		case SeAttribute.StoryPartSe:	return TYPE_VOICE.NpcTalk;
		default:						return TYPE_VOICE.Menu;
		}
	}

	/// <summary>
	/// ボイスリソースのロード.
	/// </summary>
	public void LoadVoice( int _voice_id )
	{
		if( audio_resource_manager.Contains( _voice_id ) )
		{
			audio_resource_manager.GetCache( _voice_id );
			return;
		}

		string file_name;
		// The file name comes from the SE table first and the system SE table second; an ID found
		// in neither is ignored.
		if( !MasterDataManager.seData.GetMasterSe().TryGetValue( _voice_id, out file_name )
		&& !MasterDataManager.seData.GetMasterSeSystem().TryGetValue( _voice_id, out file_name ) )
		{
			return;
		}

		SeAttribute attribute = calc_voice_attribute( _voice_id );
		if( SeAttribute.Invalid == attribute )
		{
			return;
		}

		// A second request for an ID that is still loading goes to AddLoading instead of issuing
		// another async load.
		if( list_loading_voice_id.Contains( _voice_id ) )
		{
			audio_resource_manager.AddLoading( _voice_id );
			return;
		}

		list_loading_voice_id.Add( _voice_id );
		// The ID doubles as the kickback ID, so callback_load_end knows which entry finished.
		Singleton<ResourceManager>.Instance.LoadResourceAsync<AudioClip>( VOICE_ATTRIBUTE_SETTINGS[(int)attribute].Path + file_name, _voice_id, callback_load_end, ResourceManager.ResourceLocation.Auto );
	}

	private void callback_load_end( ResourceHolder _load_object, int _kickback_id )
	{
		// The ID is removed before the result is checked, so a failed load still clears
		// IsLoadEnd's pending list while IsLoadEndVoice stays false.
		list_loading_voice_id.Remove( _kickback_id );
		if( null == _load_object || null == _load_object.GetResource<AudioClip>() )
		{
			return;
		}
		if( !audio_resource_manager.Contains( _kickback_id ) )
		{
			audio_resource_manager.Add( _kickback_id, _load_object );
		}
	}

	/// <summary>
	/// 対象のボイスのロードが終了したかどうか.
	/// </summary>
	public bool IsLoadEndVoice( int _voice_id )
	{
		return audio_resource_manager.Contains( _voice_id );
	}

	/// <summary>
	/// ボイスリソースの開放.
	/// </summary>
	public void ReleaseVoice( int _voice_id )
	{
		audio_resource_manager.Release( _voice_id );
	}

	/// <summary>
	/// ボイス再生( 読み込まれていなければ null ).
	/// </summary>
	public VoicePlayOperation PlayVoice( int _voice_id )
	{
		AudioClip clip = audio_resource_manager.GetAudioClip( _voice_id );
		if( null == clip )
		{
			return null;
		}

		TYPE_VOICE type_voice = GetTypeVoice( _voice_id );
		AudioSource audio_source = get_audio_source( type_voice );
		// A spatial blend of 0 is fully 2D and 1 is fully 3D, chosen per ID from its attribute
		// row.
		audio_source.spatialBlend	= Is2dVoice( _voice_id ) ? 0.0f : 1.0f;
		audio_source.clip			= clip;
		audio_source.loop			= false;
		audio_source.volume			= voice_volume;
		// Because a type has one source, this replaces and restarts whatever voice of that type
		// was playing.
		audio_source.Play();

		VoicePlayOperation operation = new VoicePlayOperation( _voice_id, ++management_id_counter, STATE_VOICE_PLAY_OPERATION.Playing, audio_source );
		// The slot holds only the newest operation, which is the one StopVoice and Update act on.
		play_operations[(int)type_voice] = operation;
		return operation;
	}

	/// <summary>
	/// 種類のボイスを停止.
	/// </summary>
	public void StopVoice( TYPE_VOICE _type_voice )
	{
		VoicePlayOperation operation = play_operations[(int)_type_voice];
		if( null == operation )
		{
			return;
		}
		if( null != operation.AudioSource )
		{
			operation.AudioSource.Stop();
		}
		operation.State = STATE_VOICE_PLAY_OPERATION.Finish;
		play_operations[(int)_type_voice] = null;
	}

	/// <summary>
	/// ボイス音量.
	/// </summary>
	public void SetVoiceVolume( float _volume )
	{
		voice_volume = _volume;
		for( int i = 0; i < audio_sources.Length; i++ )
		{
			if( null != audio_sources[i] )
			{
				audio_sources[i].volume = voice_volume;
			}
		}
	}

	/// <summary>
	/// 更新処理( 再生が終わった操作を終了にする ).
	/// </summary>
	public void Update()
	{
		for( int i = 0; i < play_operations.Length; i++ )
		{
			VoicePlayOperation operation = play_operations[i];
			if( null == operation )
			{
				continue;
			}
			// A missing or stopped source means the clip ended, so the operation is marked
			// finished and the slot is freed.
			if( null == operation.AudioSource || !operation.AudioSource.isPlaying )
			{
				operation.State = STATE_VOICE_PLAY_OPERATION.Finish;
				play_operations[i] = null;
			}
		}
	}

	private AudioSource get_audio_source( TYPE_VOICE _type_voice )
	{
		AudioSource audio_source = audio_sources[(int)_type_voice];
		if( null == audio_source )
		{
			// Created on first use for each type and named after it, e.g. Voice_PlayerTalk.
			GameObject obj = new GameObject( "Voice_" + _type_voice.ToString() );
			// Parented under SoundManager only when it exists; otherwise the object stays at the
			// scene root.
			if( SingletonMonoBehaviour<SoundManager>.IsEntity )
			{
				obj.transform.parent = SingletonMonoBehaviour<SoundManager>.Instance.transform;
			}
			audio_source = obj.AddComponent<AudioSource>();
			audio_source.playOnAwake = false;
			audio_sources[(int)_type_voice] = audio_source;
		}
		return audio_source;
	}
}
