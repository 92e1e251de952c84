/*
 * A single scene-wide object that creates separate managers for effects, voices and background
 * music in Awake and ticks each of them from its own Update. Callers go through it to load, check,
 * play, pause and stop sounds by numeric ID; most methods are one-line forwards to the matching
 * manager. Volumes are clamped to 0–1 here before they are passed on, and the music level is
 * multiplied by a stored master level. Voice requests are first turned into one resource ID,
 * either through master data from a type and situation pair or by choosing between a male and a
 * female ID from the player's sex. The class also holds the numeric ID constants for effects and
 * music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The singleton base supplies the Instance that SeAudioSourceManager uses as the parent for its
/// speaker objects.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	//-------------------------------------------------
	/// 定義
	//-------------------------------------------------
	/// <summary>
	/// サウンドの種類.
	/// </summary>
	public enum SoundType
	{
		/// <summary>
		/// SoundType chooses which manager LoadResource and IsLoaded send a master ID to.
		/// </summary>
		SE,
		VOICE,
		BGM,
	}

	/// <summary>
	/// SEのチャンネル.
	/// </summary>
	private enum SeChannel
	{
		/// <summary>
		/// INVALID takes 0, so no real channel has the enum's default value.
		/// </summary>
		INVALID = 0,

		SE_2D,

		SE_3D,

		VOICE_2D,

		VOICE_3D,

		SE_LOOP,

		/// <summary>
		/// SE_CHANNEL_MAX equals 6, one past the last real channel, which leaves five real channels
		/// after INVALID.
		/// </summary>
		SE_CHANNEL_MAX,
	}

	//-------------------------------------------------
	/// 定数
	//-------------------------------------------------
	public const float MIN_VOLUME		= 0.0f;	// ボリューム最小.
	public const float MAX_VOLUME		= 1.0f;	// ボリューム最大.
	/// <summary>
	/// The PlaySE overload that takes only a maximum distance uses this as its fixed minimum
	/// distance.
	/// </summary>
	public const float MIN_3D_DISTANCE	= 500.0f;	// デフォルトの距離減衰最小距離.
	public const float MAX_3D_DISTANCE	= 5000.0f;	// デフォルトの距離減衰最大距離.

	//-------------------------------------------------
	/// SE
	//-------------------------------------------------
	/// <summary>
	/// コンフィグ
	/// </summary>
	public const int SE_BTL_CANCEL	= 30022;
	/// <summary>
	/// These effect IDs are plain numbers in the 30000 range and are not declared in numeric order,
	/// so look each one up by name.
	/// </summary>
	public const int SE_BTL_ENTER	= 30021;
	public const int SE_BTL_ERROR	= 30024;
	public const int SE_BTL_ITEM_GET = 30026;
	public const int SE_BTL_MENU	= 30020;
	public const int SE_BTL_SELECT	= 30023;
	public const int SE_BTL_WINDOW	= 30025;
	public const int SE_SYS_CANCEL1	= 30003;
	public const int SE_SYS_CANCEL2	= 30013;
	public const int SE_SYS_CASH	= 30015;
	public const int SE_SYS_COMP	= 30016;
	public const int SE_SYS_ENTER1	= 30002;
	public const int SE_SYS_ENTER2	= 30012;
	public const int SE_SYS_ERROR1	= 30005;
	public const int SE_SYS_ERROR2	= 30009;
	public const int SE_SYS_NEWRECORD = 30018;
	public const int SE_SYS_PAGE1	= 30007;
	public const int SE_SYS_PAGE2	= 30011;
	public const int SE_SYS_RANK	= 30019;
	public const int SE_SYS_SELECT1 = 30004;
	public const int SE_SYS_SELECT2 = 30008;
	public const int SE_SYS_START1	= 30001;
	public const int SE_SYS_START3	= 30014;
	public const int SE_SYS_WINDOW1	= 30006;
	public const int SE_SYS_WINDOW2	= 30010;
	public const int SE_SYS_SLEEP = 30031;

	/// <summary>
	/// 用途で呼ぶSE ID.
	/// </summary>
	public static class SoundId
	{
		/// <summary>
		/// The purpose-named aliases point at the same numbers as the raw constants; for example
		/// SE_SYSTEM_MENU_ENTER and SE30002 are both 30002.
		/// </summary>
		public const int SE_SYSTEM_MENU_ENTER	= SE_SYS_ENTER1;
		public const int SE_SYSTEM_MENU_CANCEL	= SE_SYS_CANCEL1;
		public const int SE30002				= SE_SYS_ENTER1;
	}
	public const int SE_SYS_RUNE_KEY = 30032;
	public const int SE_BTL_LVUPUI = 30028;
	public const int SE_SYS_SCROLL = 30029;
	public const int SE_BTL_MISSION_OK = 30033;
	public const int SE_BTL_MISSION_NG = 30034;
	public const int SE_SYS_REPAIR = 30035;
	public const int SE_SYS_STRENG = 30036;
	public const int SE_SYS_SKILLUP = 30037;
	/// <summary>
	/// IDs from 30300 up form a block separate from the 30001–30040 effects above.
	/// </summary>
	public const int SE_SYS_MENUIN = 30300;
	public const int SE_SYS_RESULT = 30301;
	public const int SE_SYS_RESULTALL = 30302;

	//-------------------------------------------------
	/// ゲーム
	//-------------------------------------------------
	public const int SE_BTL_MT_HELICOPTER = 30027;
	public const int SE_BTL_MT_FOOT	= 30030;
	public const int SE_CUTIN = 30038;
	public const int SE_GREAT_SUCCESS = 30039;
	public const int SE_BTL_BREAK	= 30040;
	
	//-------------------------------------------------
	/// ゲーム - 技工.
	//-------------------------------------------------
	public const int SE_VO_FORGE_GRADEUP = 30303;
	public const int SE_VO_FORGE_COMP1   = 30305;
	public const int SE_VO_FORGE_COMP2   = 30306;
	public const int SE_VO_FORGE_REPAIR  = 30307;
	public const int SE_VO_FORGE_START   = 30308;
	
	public const int SE_VO_SHOP_BUY_BAG  = 30312;
	public const int SE_VO_SHOP_BUT_GARAGE= 30311;
	public const int SE_VO_SHOP_START_SELL= 30310;

	public const int SE_VO_FORGE_CRAFT	  = 30314;
	public const int SE_VO_FORGE_GREAT_SUCCESS = 30317;
	public const int SE_VO_FORGE_FAILED	  = 30315;
	public const int SE_VO_FORGE_CUT_IN	  = 30316;

	public const int SE_VO_FORGE_DISMANTLE = 30319;
	public const int SE_VO_FORGE_DISMANTLE_END = 30320;
	public const int SE_VO_FORGE_IMPROVE  = 30323;

	//-------------------------------------------------
	/// BGM
	//-------------------------------------------------
	public const int BGM_SYS_TITLE		= 10001;	//タイトル画面
	public const int BGM_SYS_MENU_1		= 10002;	//メニュー画面
	public const int BGM_SYS_BRIEFING	= 10003;	//クエスト・任務選択画面
	public const int BGM_SYS_RESULT		= 10004;	//リザルト画面

	/// <summary>
	/// Field music sits in the 20000 block, apart from the 10000 block used for the system screens.
	/// </summary>
	public const int BGM_BTL_006CITYPARK = 20001;	//フィールド(市街地キャニオン)
	public const int BGM_BTL_007DAM_MASTER = 20002;	//フィールド(地底ダム)
	public const int BGM_BTL_004SHIP_MASTER = 20003;	//フィールド(海底 第7トンネル)
	public const int BGM_BTL_005METRO_MASTER = 20004;	//フィールド(廃墟メガロポリス)
	public const int BGM_BTL_006EDEN_MASTER = 20005;	//爆心地エデン
	public const int BGM_BTL_007STEP_MASTER = 20006;	//アナグラ襲撃
	public const int BGM_BTL_008MBOSS_MASTER = 20007;	//戦え戦え
	public const int BGM_BTL_RED_CALIGULA    = 20008;	//ボス
	public const int BGM_IND_007         = 20009;		// 石油プラント(セリフあり)
	public const int BGM_IND_011         = 20010;		// 巨大歯車工場
	public const int BGM_IND_2MIX_ANAGURACLEAR = 20011; // 穏やかな戦い

	//-------------------------------------------------
	/// BGM - 汎用BGM
	//-------------------------------------------------
	public const int BGM_GENERAL_PURPOSE_001    = 30001;			// 正統派アクションロック
	/// <summary>
	/// General-purpose music IDs reuse numbers from the effect range; for example 30001 here is
	/// also SE_SYS_START1. They are told apart only by being given to the BGM manager, through
	/// PlayBGM or through LoadResource with SoundType.BGM.
	/// </summary>
	public const int BGM_GENERAL_PURPOSE_002    = 30002;			// トランスジャンルロック
	public const int BGM_GENERAL_PURPOSE_003    = 30003;			// 緊迫感・スリル感のある曲
	public const int BGM_GENERAL_PURPOSE_004    = 30004;			// 疾走感ロック
	public const int BGM_GENERAL_PURPOSE_005    = 30005;			// サスペンス・ミステリー
	public const int BGM_GENERAL_PURPOSE_006    = 30006;			// ハイテンポロック

	public const int BGM_MIX_FENRIL_JOUHOUKANRIKYOKU_01 = 30007;	// 【自作楽曲】情報管理局
	public const int BGM_MIX_FENRIL_JOUHOUKANRIKYOKU_02 = 30008;	// 【自作楽曲】情報管理局
	public const int BGM_MIX_KIKEITAI		= 30009;			// 【嘆かわしいVer】機械帝
	public const int BGM_MIX_NICHIJOU_01	= 30010;			// 【自作楽曲】日常
	public const int BGM_MIX_NICHIJOU_02	= 30011;			// 【自作楽曲】日常
	public const int BGM_MIX_NICHIJOU_03	= 30012;			// 【自作楽曲】日常
	public const int BGM_MIX_KANASHIMI		= 30013;			// 【自作楽曲】悲しみ

	/// SE管理クラス.
	private SeManager se_manager;

	/// ボイス管理クラス.
	private VoiceManager voice_manager;

	/// BGM管理クラス.
	private BGMManager bgm_manager;

	/// マスター音量.
	private float master_volume = MAX_VOLUME;

	/// BGM音量.
	private float bgm_volume = MAX_VOLUME;

	/// <summary>
	/// The constructor does nothing. The managers exist only after Awake, so no member that uses
	/// them may run before it.
	/// </summary>
	public SoundManager()
	{
	}
	//-------------------------------------------------
	// Public method
	//-------------------------------------------------
	/// <summary>
	/// 準備完了かどうか.
	/// trueの場合、管理クラスの操作が行える.
	/// </summary>
	public bool IsReady
	{
		get
		{
			// This always reports ready, whatever the loading state.
			return true;
		}
	}

	/// <summary>
	/// サウンドローディングが完了しているかどうか 
	/// 
	/// 出なくていいSEを毎フレーム読み込むのを防止.
	/// </summary>
	/// <value><c>true</c> if this instance is load end; otherwise, <c>false</c>.</value>
	public bool isLoadEnd
	{
		get
		{
			// All three managers must have finished loading. Their fields are read directly, so
			// this needs Awake to have run.
			return se_manager.IsLoadEnd && voice_manager.IsLoadEnd && bgm_manager.IsLoadEnd;
		}
	}
	//-------------------------------------------------
	// System method
	//-------------------------------------------------
	private void Awake()
	{
		// SetParent runs first. The three managers below are created with new, so they need no
		// GameObject of their own.
		this.SetParent( "SysManager" );

		// SE管理クラスの生成.
		se_manager		= new SeManager();
		voice_manager	= new VoiceManager();
		bgm_manager		= new BGMManager();

	}

	//--------------------------------------------------------------------------------
	#region 初期化
	// ・システムSEロード
	//--------------------------------------------------------------------------------

	//--------------------------------------------------------------------------------
	/// <summary>
	/// サウンドマネージャの初期データロード　
	///
	/// * システムSEをロード
	/// </summary>
	/// <returns>ロード用のコルーチン.</returns>
	public IEnumerator LoadInitialDataCoroutine()
	{
		// The SE manager's loading routine runs as a nested coroutine on this object, so the
		// caller's yield completes only when the system effects have loaded.
		yield return StartCoroutine( se_manager.LoadSystemSeCoroutine() );
	}

	#endregion		// 初期化

	//--------------------------------------------------------------------------------
	#region 共通
	//--------------------------------------------------------------------------------

	//--------------------------------------------------------------------------------
	/// <summary>
	/// サウンドリソースのロード.
	/// </summary>
	/// <param name="_type">Type.</param>
	/// <param name="_master_id">Master identifier.</param>
	public void LoadResource( SoundType _type, int _master_id )
	{
		// ID 0 is treated as no sound and skipped for every type.
		if ( _master_id == 0 )
		{
			return;
		}

		switch( _type )
		{
		case SoundType.SE:
			se_manager.LoadSE( _master_id );
			break;

		case SoundType.VOICE:
			voice_manager.LoadVoice( _master_id );
			break;

		case SoundType.BGM:
			bgm_manager.LoadBGM( _master_id );
			break;

		// Any value outside the three types is ignored.
		default:
			break;
		}
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ロード終了を検知.
	/// </summary>
	/// <returns><c>true</c>ロード終了<c>false</c>ロード中</returns>
	/// <param name="_sound_type">Sound type.</param>
	/// <param name="_master_id">Master identifier.</param>
	public bool IsLoaded( SoundType _sound_type, int _master_id  )
	{
		switch( _sound_type )
		{
		case SoundType.SE:
			return se_manager.IsLoadEndSe( _master_id );
		case SoundType.VOICE:
			return voice_manager.IsLoadEndVoice( _master_id );
		case SoundType.BGM:
			return bgm_manager.IsLoadEndBgm( _master_id );
		default:
			break;
		}

		// Any type outside the three cases reports not loaded.
		return false;
	}

	/// <summary>
	/// SEをメモリから削除.
	/// </summary>
	/// <param name="_master_id">指定したSEのID</param>
	public void UnloadSe( int _master_id )
	{
		// Only effects are unloaded by master ID here; voices are released through UnloadVoice or
		// Unload2dVoice.
		se_manager.ReleaseSE( _master_id );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// Update.
	/// </summary>
	private void Update()
	{
		// Each manager's per-frame work depends on this being called every frame; the order is
		// effects, then voices, then music.
		se_manager.Update();
		voice_manager.Update();
		bgm_manager.Update();
	}

	/// <summary>
	/// SEとBGM用のマスター音量の設定.
	/// </summary>
	/// <param name="_master_volume">サウンド用マスター音量.</param>
	public void SetMasterVolume( float _master_volume )
	{
		// Example: 1.3 becomes 1.0 and -0.2 becomes 0.0 before anything else uses the value.
		_master_volume = Mathf.Clamp( _master_volume, MIN_VOLUME, MAX_VOLUME );

		// Effects are given the master value alone.
		se_manager.SetMasterVolume(_master_volume);
		master_volume = _master_volume;
		// Music gets the product of the two levels, e.g. master 0.8 and a stored BGM level of 0.5
		// give 0.4. The voice manager is not given the master level by this method.
		bgm_manager.SetMasterVolume(master_volume * bgm_volume);
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE音量の設定.
	/// </summary>
	/// <param name="_volume">SE音量.</param>
	public void SetSeVolume( float _volume )
	{
		// Only the clamped value is passed on. Unlike the BGM level, it is not stored here.
		_volume = Mathf.Clamp( _volume, MIN_VOLUME, MAX_VOLUME );

		se_manager.SetSeVolume(_volume);
	}

	public void SetVoiceVolume( float _volume )
	{
		// The clamped voice level goes straight to the voice manager and is not combined with the
		// master level here.
		_volume = Mathf.Clamp( _volume, MIN_VOLUME, MAX_VOLUME );

		voice_manager.SetVoiceVolume(_volume);
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// BGM音量の設定.
	/// </summary>
	/// <param name="_volume">BGM音量.</param>
	public void SetBgmVolume( float _volume )
	{
		_volume = Mathf.Clamp( _volume, MIN_VOLUME, MAX_VOLUME );

		// This goes to the BGM manager's master setter as the product of the BGM level and the
		// global master value.
		bgm_volume = _volume;
		bgm_manager.SetMasterVolume(master_volume * bgm_volume);
	}

	#endregion	// 共通

	//--------------------------------------------------------------------------------
	#region SE関連
	//--------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生中かを判定.
	/// </summary>
	/// <returns>SE再生中ならtrue.</returns>
	public bool IsPlaySe( SePlayOperation _se_play_operation )
	{
		// The check is made by the SE manager from the operation handle, not by ID.
		return this.se_manager.IsPlaySe( _se_play_operation );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SEを一度だけ再生する.
	/// </summary>
	/// <returns>SE再生オペレーション</returns>
	/// <param name="_se_id">SEのID</param>
	public SePlayOperation PlayOneShotSE( int _se_id )
	{
		return this.se_manager.PlaySe( _se_id );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生.
	/// </summary>
	/// <returns>SE再生オペレーション</returns>
	/// <param name="_se_id">SEのID</param>
	/// <param name="_is_loop">ループさせるか。</param>
	public SePlayOperation PlaySe( int _se_id, bool _is_loop )
	{
		return this.se_manager.PlaySe( _se_id, _is_loop );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生.
	/// </summary>
	/// <returns>SE再生オペレーション.</returns>
	/// <param name="_se_id">SEのID.</param>
	/// <param name="_channel">チャンネル.</param>
	/// <param name="_is_loop">ループさせるか.</param>
	/// <param name="_position">再生位置.</param>
	public SePlayOperation PlaySE( int _se_id, int _channel, bool _is_loop, Vector3 _position )
	{
		return this.se_manager.PlaySe( _se_id, _is_loop, _position );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生.
	/// </summary>
	/// <returns>SE再生オペレーション.</returns>
	/// <param name="_se_id">SEのID.</param>
	/// <param name="_channel">チャンネル. </param>
	/// <param name="_is_loop">ループさせるか.</param>
	/// <param name="_position">再生位置.</param>
	/// <param name="_max_distance">最大距離.</param>
	public SePlayOperation PlaySE( int _se_id, int _channel, bool _is_loop, Vector3 _position, float _max_distance )
	{
		// Maximum distances below 1000 are raised to 1000; e.g. 300 becomes 1000. With the fixed
		// minimum of 500 and linear rolloff, the fade therefore always spans at least 500 to 1000.
		if ( _max_distance < 1000f )
		{
			_max_distance = 1000.0f;
		}

		return this.se_manager.PlaySe( _se_id, _is_loop, _position, AudioRolloffMode.Linear, MIN_3D_DISTANCE, _max_distance );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生.
	/// </summary>
	/// <returns>SE再生オペレーション.</returns>
	/// <param name="_se_id">SEのID.</param>
	/// <param name="_is_loop">ループさせるか.</param>
	/// <param name="_position">再生位置.</param>
	/// <param name="_audio_rolloff_mode">音の減衰モード.</param>
	/// <param name="_min_distance">最小距離.</param>
	/// <param name="_max_distance">最大距離.</param>
	public SePlayOperation PlaySE( int _se_id, bool _is_loop, Vector3 _position, AudioRolloffMode _audio_rolloff_mode, float _min_distance, float _max_distance )
	{
		// All 3D parameters are passed through unchanged, without the distance floor used by the
		// overload above.
		return this.se_manager.PlaySe( _se_id, _is_loop, _position, _audio_rolloff_mode, _min_distance, _max_distance );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生停止.
	/// </summary>
	public void StopSE( SePlayOperation _se_play_operation )
	{
		this.se_manager.StopSe( _se_play_operation );
	}

	//---------------------------------------------------------------------------------
	/// <summary>
	/// SE一時停止.
	/// </summary>
	public void PauseSE( SePlayOperation _se_play_operation )
	{
		this.se_manager.PauseSe( _se_play_operation );
	}

	//---------------------------------------------------------------------------------
	/// <summary>
	/// SE再開.
	/// </summary>
	public void ReplaySE( SePlayOperation _se_play_operation )
	{
		this.se_manager.ReplaySe( _se_play_operation );
	}

#endregion	// SE関連


	//--------------------------------------------------------------------------------
	#region BGM関連
	//--------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------
	/// <summary>
	/// BGM再生.
	/// </summary>
	/// <param name="_bgm_id">BGMのID.</param>
	/// <param name="_fade_time">フェードにかかる時間.</param>
	public void PlayBGM( int _bgm_id, float _fade_time )
	{
		// Fade time and ID go straight to the BGM manager.
		this.bgm_manager.Play( _bgm_id, _fade_time );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// BGM再生停止.
	/// </summary>
	/// <param name="_fade_time">フェードにかかる時間.</param>
	/// <param name="_is_release">フェード後にリソースを開放するかどうか.</param>
	public void StopBGM( float _fade_time, bool _is_release )
	{
		// Whether the clip is released after the fade is decided by the caller.
		this.bgm_manager.Stop( _fade_time, _is_release );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// BGM一時停止.
	/// </summary>
	public void PauseBGM()
	{
		this.bgm_manager.Pause();
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// BGM再開.
	/// </summary>
	public void ReplayBGM()
	{
		this.bgm_manager.Replay();
	}

	#endregion // BGM関連

	#region	ボイス関連

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボイスをロード.
	/// </summary>
	/// <param name="_voice_type_id">ボイス種別ID.</param>
	/// <param name="_situation_id">状況ID.</param>
	public void LoadVoice( int _voice_type_id, int _situation_id )
	{
		// The voice type and situation are mapped to one resource ID through master data.
		// IsEndLoadVoice, UnloadVoice and PlayVoice repeat the same lookup, so all four address
		// the same clip.
		int resourceId = MasterDataManager.actionVoiceData.GetVoiceResourceId( _voice_type_id, _situation_id );

		voice_manager.LoadVoice( resourceId );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボイスのロード、再生が可能かを検知.
	/// </summary>
	/// <returns>ロード終了のとき<c>true</c> そうでない場合　<c>false</c>.</returns>
	/// <param name="_voice_type_id">ボイス種別ID.</param>
	/// <param name="_situation_id">状況ID.</param>
	public bool IsEndLoadVoice( int _voice_type_id, int _situation_id )
	{
		int resourceId = MasterDataManager.actionVoiceData.GetVoiceResourceId( _voice_type_id, _situation_id );
		return voice_manager.IsLoadEndVoice( resourceId );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボイスをメモリから開放.
	/// </summary>
	/// <param name="_voice_type_id">ボイス種別ID.</param>
	/// <param name="_situation_id">状況ID.</param>
	public void UnloadVoice( int _voice_type_id, int _situation_id )
	{
		int resourceId = MasterDataManager.actionVoiceData.GetVoiceResourceId( _voice_type_id, _situation_id );
		voice_manager.ReleaseVoice( resourceId );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボイス再生.
	/// </summary>
	/// <param name="_voice_type_id">ボイス種別ID.</param>
	/// <param name="_situation_id">状況ID.</param>
	public VoicePlayOperation PlayVoice( int _voice_type_id, int _situation_id )
	{
		int resourceId = MasterDataManager.actionVoiceData.GetVoiceResourceId( _voice_type_id, _situation_id );

		// 同じ種類の物が再生されていたら止める.
		this.StopVoice( this.voice_manager.GetTypeVoice( resourceId ) );

		// Voices of the same type as the new resource are stopped first, so only one voice of that
		// type plays through this path.
		return this.voice_manager.PlayVoice( resourceId );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボイス再生停止.
	/// </summary>
	public void StopVoice( TYPE_VOICE _type_voice )
	{
		this.voice_manager.StopVoice( _type_voice );
	}

	#endregion	// ボイス関連

	#region	ボイス関連(新ボイス関連)
	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボイスをロード.
	/// </summary>
	/// <param name="_male_voice_id">男声ボイスID.</param>
	/// <param name="_female_voice_id">女声ボイスID.</param>
	public void Load2dVoice(int _male_voice_id, int _female_voice_id )
	{
		//再生する音声IDを取得
		int se_id = this._get_voice_se_id_from_player_sex( _male_voice_id, _female_voice_id );
		// The chosen ID goes to the voice manager even when it is 0 (no male voice set), unlike
		// LoadResource, which skips 0.
		voice_manager.LoadVoice( se_id );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボイスのロード、再生が可能かを検知.
	/// </summary>
	/// <returns>ロード終了のとき<c>true</c> そうでない場合　<c>false</c>.</returns>
	/// <param name="_male_voice_id">男声ボイスID.</param>
	/// <param name="_female_voice_id">女声ボイスID.</param>
	public bool IsLoadEnd2dVoice(int _male_voice_id, int _female_voice_id )
	{
		int se_id = this._get_voice_se_id_from_player_sex( _male_voice_id, _female_voice_id );
		// The same male/female choice as in Load2dVoice is made here, so the check refers to the
		// clip that was loaded.
		return voice_manager.IsLoadEndVoice( se_id );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボイスをメモリから開放.
	/// </summary>
	/// <param name="_male_voice_id">男声ボイスID.</param>
	/// <param name="_female_voice_id">女声ボイスID.</param>
	public void Unload2dVoice(int _male_voice_id, int _female_voice_id )
	{
		//再生する音声IDを取得
		int se_id = this._get_voice_se_id_from_player_sex( _male_voice_id, _female_voice_id );
		
		// The same choice is made again, so the clip that was loaded is the one released.
		voice_manager.ReleaseVoice( se_id );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボイス再生.
	/// </summary>
	/// <param name="_male_voice_id">男声ボイスID.</param>
	/// <param name="_female_voice_id">女声ボイスID.</param>
	public bool Play2dVoice(int _male_voice_id, int _female_voice_id )
	{
		//再生する音声IDを取得
		int se_id = this._get_voice_se_id_from_player_sex( _male_voice_id, _female_voice_id );

		// 同じ種類の物が再生されていたら止める.
		this.Stop2dVoice();

		//音声再生
		this.voice_manager.PlayVoice( se_id );
		// The method returns true whatever PlayVoice does with the ID.
		return true;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボイス再生停止.
	/// </summary>
	public void Stop2dVoice()
	{
		// The parameterless overload stops only NpcTalk voices; Play2dVoice relies on it before
		// starting a new voice.
		this.voice_manager.StopVoice( TYPE_VOICE.NpcTalk );
	}
	public void Stop2dVoice( TYPE_VOICE _type_voice )
	{
		// This overload stops whichever voice type the caller names.
		this.voice_manager.StopVoice( _type_voice );
	}
	#endregion

	//--------------------------------------------------------------------------------
	/// <summary>
	/// ボイスの男女IDから、実際に再生する音声のIDを取得.
	/// </summary>
	/// <returns>再生する音声のID.</returns>
	/// <param name="_male_voice_id">男声ボイスID.</param>
	/// <param name="_female_voice_id">女声ボイスID.</param>
	private int _get_voice_se_id_from_player_sex( int _male_voice_id, int _female_voice_id )
	{
		// 男性ボイスが設定されていないならば0.
		if ( false == VoiceManager.Is2dVoice( _male_voice_id ) )
		{
			// A missing male voice gives 0 even when a female voice is set.
			return 0;
		}

		// 女性ボイスが設定されていないならば男性ボイス.
		if ( false == VoiceManager.Is2dVoice( _female_voice_id ) )
		{
			// With only a male voice set, the male ID is used whatever the player's sex.
			return _male_voice_id;
		}


		// どちらも設定されている場合は性別を見る.
		int se_id = _male_voice_id;

		// Both IDs are valid at this point, so the player's sex in the GameManager character
		// parameters decides; e.g. male 40001 and female 40002 with FEMALE give 40002.
		Geo.Common.Player.LooksParameters.SexTypeCode sex_type = SingletonMonoBehaviour<GameManager>.Instance.charaParam.sexType;
		switch ( sex_type )
		{
		case Geo.Common.Player.LooksParameters.SexTypeCode.MALE:
			{
				se_id = _male_voice_id;
			} break;

		case Geo.Common.Player.LooksParameters.SexTypeCode.FEMALE:
			{
				se_id = _female_voice_id;
			} break;
		}

		// A sex value other than MALE or FEMALE keeps the male ID set before the switch.
		return se_id;
	}
}
