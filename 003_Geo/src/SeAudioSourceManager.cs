/*
 * Keeps a pool of AudioSource components, one per channel, each on its own child object under the
 * SoundManager's GameObject, and plays effect clips on whichever source is free. PlaySe gets the
 * clip from the AudioResourceManager passed to SetAudioResourceManager. It sets the free source up
 * for 2D or 3D output, starts it, and records a SePlayOperation under a new management ID. Callers
 * use that ID to query, pause, resume or stop the effect. Update must run every frame so that
 * ended one-shot effects are marked Finish and dropped from the operation list, after which their
 * IDs are no longer found.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// SE再生用のスピーカー(AudioSource)管理クラス.
/// </summary>
public class SeAudioSourceManager
{
	// SE再生用オブジェクト名
	private const string SE_PLAYER_OBJECT_NAME = "SEPlayer";

	// 保有しているSE再生用スピーカー(AudioSource)
	private AudioSource[] audio_sources;

	// SE再生オペレーション
	private List<SePlayOperation> list_se_play_operations;

	// SE再生管理ID カウンタ
	private int counter_management_id;

	// SE再生用リソース管理クラス
	private AudioResourceManager audio_resource_manager;

	// SE用マスター音量
	private float master_volume = 1f;

	// SE音量
	private float se_volume = 1f;

	//--------------------------------------------------------------------------------
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="_type_se">種別.</param>
	/// <param name="_number_of_channels">チャンネル数.</param>
	public SeAudioSourceManager(TYPE_SE _type_se, int _number_of_channels)
	{
		this.TypeSe = _type_se;

		// The array length is the number of effects that can sound at once; with zero channels no
		// source is created and PlaySe always returns null.
		this.audio_sources = new AudioSource[_number_of_channels];
		this.list_se_play_operations = new List<SePlayOperation>();
		// create_management_id increments before returning, so the first effect played gets ID 1.
		this.counter_management_id = 0;

		// SoundManager.Instance must already exist, because every speaker object created here is
		// parented under its GameObject.
		this.create_se_player_and_add_component_audio_sources();
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// 種別を取得. 
	/// </summary>
	public TYPE_SE TypeSe
	{
		get;
		private set;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生用オブジェクト作成とスピーカー(AudioSource)追加.
	/// </summary>
	private void create_se_player_and_add_component_audio_sources()
	{
		for ( int i = 0; i < this.audio_sources.Length; i++)
		{
			// Each channel gets its own GameObject, so a 3D effect can move its source's transform
			// without moving any other channel.
			GameObject obj_se_player = new GameObject( SE_PLAYER_OBJECT_NAME );
			obj_se_player.transform.SetParent( SoundManager.Instance.gameObject.transform );

			this.audio_sources[i] = obj_se_player.AddComponent<AudioSource>();
		}
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生中かを判定.
	/// </summary>
	/// <returns>SE再生中ならtrue.</returns>
	public bool IsPlaySe( int _management_id )
	{
		// The loop keeps the last operation whose ID matches rather than stopping at the first
		// match. An ID that was never issued gives false, as does one whose operation was removed
		// after finishing or stopping. A paused effect also gives false, because a paused
		// AudioSource reports isPlaying as false.
		SePlayOperation se_play_operation = null;
		foreach ( var operation in this.list_se_play_operations )
		{
			if ( operation.ManagementId != _management_id ) continue;

			se_play_operation = operation;
		}

		if ( se_play_operation == null ) return false;

		return se_play_operation.AudioSource.isPlaying;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生.
	/// </summary>
	/// <returns>SE再生オペレーション.</returns>
	public SePlayOperation
		PlaySe
		(
			int				_se_id					// 外部から参照されるSE ID.
		,	bool			_is_loop				// ループさせるか.
		,	Vector3			_position				// 音の鳴る場所.
		,	AudioRolloffMode _audio_rolloff_mode	// 音の減衰モード.
		,	float			_min_distance			// 3D 減衰最小距離.
		,	float			_max_distance			// 3D 減衰最大距離.
		)
	{
		// SEのAudioClip取得
		AudioClip audio_clip = this.get_audio_clip( _se_id );
		// With no clip, nothing is played and no management ID is used up. This happens when no
		// resource manager has been set or the ID is not held by it.
		if ( audio_clip == null ) return null;

		// 現在のSE再生状況から再生に利用可能なAudioSourceを取得する
		AudioSource audio_source = this.find_useable_audio_source();

		// When every source is playing or reserved by a paused effect, the request is dropped
		// rather than taking over a source that is already in use.
		if ( audio_source == null )
		{
			return null;
		}

		// Is3DSE decides by the effect ID alone, so the position and distance arguments have no
		// effect on 2D effects.
		if ( SeManager.Is3DSE( _se_id ) )
		{
			// 3DSE
			audio_source.transform.position = _position;
			audio_source.rolloffMode		= _audio_rolloff_mode;
			audio_source.minDistance		= _min_distance;
			audio_source.maxDistance		= _max_distance;

			// Doppler level 0 with spatial blend 1 gives fully positional sound with no pitch
			// shift from movement. These settings stay on the source until a later PlaySe changes
			// them.
			audio_source.dopplerLevel = 0.0f;
			audio_source.spatialBlend = 1.0f;
		}
		else
		{
			// 2DSE
			audio_source.spatialBlend = 0.0f;
		}

		audio_source.clip	= audio_clip;
		audio_source.loop	= _is_loop;
		// Volume is the product of the two levels, e.g. master 0.5 and SE 0.8 give 0.4.
		// apply_volume uses the same formula, so later volume changes stay consistent with this.
		audio_source.volume = this.master_volume * this.se_volume;

		// AudioSourceでSE再生.
		audio_source.Play();

		// The state records whether the clip loops. update_se_state only auto-finishes Playing
		// operations, so a Loop operation stays in the list until StopSe is called for it.
		STATE_SE_PLAY_OPERATION state_operation = _is_loop ? STATE_SE_PLAY_OPERATION.Loop : STATE_SE_PLAY_OPERATION.Playing;
		// The operation is created only after Play has been called, so a dropped request never
		// consumes an ID.
		SePlayOperation se_play_operation = new SePlayOperation( _se_id, this.create_management_id(), state_operation, audio_source );
		this.list_se_play_operations.Add( se_play_operation );

		return se_play_operation;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生用リソース管理クラスのセット.
	/// </summary>
	/// <param name="_audio_resource_manager">SE再生用リソース管理クラス.</param>
	public void SetAudioResourceManager( AudioResourceManager _audio_resource_manager )
	{
		// Until this is set, get_audio_clip returns null, so every PlaySe call returns null and
		// plays nothing.
		this.audio_resource_manager = _audio_resource_manager;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SEのAudioClip取得.
	/// </summary>
	/// <returns>SEのAudioClip</returns>
	/// <param name="_se_id">SEに割り当てられたID.</param>
	private AudioClip get_audio_clip( int _se_id ) 
	{
		// Each PlaySe call goes through this check, so a missing resource manager fails quietly
		// instead of throwing.
		if ( this.audio_resource_manager == null ) return null;

		// SE要求
		if ( false == this.audio_resource_manager.Contains( _se_id ) ) return null;

		return this.audio_resource_manager.GetAudioClip( _se_id );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// 使える(SEを再生していない)AudioSource取得.
	/// </summary>
	/// <returns>使えるAudioSource.</returns>
	private AudioSource find_useable_audio_source()
	{
		// SE再生用のAudioSource検索
		for ( int i = 0; i < this.audio_sources.Length; i++)
		{
			// Sources are scanned in array order, so the lowest-index free channel is reused
			// first.
			AudioSource audio_source = this.audio_sources[i];
			
			// SE再生中かどうかをチェック
			if( audio_source.isPlaying ) continue;

			// 一時停止中のSEが使っているスピーカーは使わない
			if( this.list_se_play_operations.Exists( _op => _op.AudioSource == audio_source && ( _op.State == STATE_SE_PLAY_OPERATION.PausePlaying || _op.State == STATE_SE_PLAY_OPERATION.PauseLoop ) ) ) continue;

			// A source counts as free only if it is silent and no paused operation owns it. A
			// paused source also reports isPlaying as false, so without the ownership check it
			// could be handed out and its paused effect lost.
			return audio_source;
		}

		// A null result tells PlaySe that every channel is taken.
		return null;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// 管理ID作成.
	/// int型最大値をオーバーしたら0に戻す.
	/// </summary>
	/// <returns>管理ID</returns>
	private int create_management_id()
	{
		// Example: the counter starts at 0, so the first call returns 1 and the second returns 2.
		this.counter_management_id++;

		if ( this.counter_management_id > int.MaxValue )
		{
			this.counter_management_id = 0;
		}

		return this.counter_management_id;
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生停止.
	/// </summary>
	/// <param name="_management_id">管理ID.</param>
	public void StopSe( int _management_id )
	{
		// 管理IDに該当するSE再生オペレーションを取得
		SePlayOperation se_play_operation = null;
		// The lookup matches IsPlaySe's. An unknown ID returns early, before any state change or
		// list cleanup.
		foreach ( var operation in this.list_se_play_operations )
		{
			if ( operation.ManagementId != _management_id ) continue;

			se_play_operation = operation;
		}

		if ( se_play_operation == null ) return;

		// タスク終了
		if ( se_play_operation.State == STATE_SE_PLAY_OPERATION.Playing || 
			 se_play_operation.State == STATE_SE_PLAY_OPERATION.Loop	 ||
			 se_play_operation.State == STATE_SE_PLAY_OPERATION.PausePlaying		||
			 se_play_operation.State == STATE_SE_PLAY_OPERATION.PauseLoop )
		{
			if ( se_play_operation.AudioSource.isPlaying ) se_play_operation.AudioSource.Stop();
			// Marking the operation Finish lets remove_se_finish drop it; after that the ID is no
			// longer found by IsPlaySe, PauseSe or ReplaySe.
			se_play_operation.State = STATE_SE_PLAY_OPERATION.Finish;
		}

		this.remove_se_finish();
	}

	//---------------------------------------------------------------------------------
	/// <summary>
	/// SE一時停止.
	/// </summary>
	/// <param name="_management_id">管理ID.</param>
	public void PauseSe( int _management_id )
	{
		// 管理IDに該当するSE再生オペレーションを取得
		SePlayOperation se_play_operation = null;
		foreach ( var operation in this.list_se_play_operations )
		{
			if ( operation.ManagementId != _management_id ) continue;

			se_play_operation = operation;
		}
		if ( se_play_operation == null ) return;

		// Only a Playing or Loop effect is paused. The paused state records which of the two it
		// was, so ReplaySe can restore it.
		if ( se_play_operation.State == STATE_SE_PLAY_OPERATION.Playing ||
			 se_play_operation.State == STATE_SE_PLAY_OPERATION.Loop)
		{
			// If the clip has already ended but Update has not yet marked it Finish, nothing is
			// paused and the state stays unchanged.
			if ( se_play_operation.AudioSource.isPlaying )
			{
				se_play_operation.AudioSource.Pause();
				se_play_operation.State = se_play_operation.State == STATE_SE_PLAY_OPERATION.Playing ? STATE_SE_PLAY_OPERATION.PausePlaying : STATE_SE_PLAY_OPERATION.PauseLoop;
			}
		}
	}

	//---------------------------------------------------------------------------------
	/// <summary>
	/// SE再開.
	/// </summary>
	/// <param name="_management_id">管理ID.</param>
	public void ReplaySe( int _management_id )
	{
		// 管理IDに該当するSE再生オペレーションを取得
		SePlayOperation se_play_operation = null;
		foreach ( var operation in this.list_se_play_operations )
		{
			if ( operation.ManagementId != _management_id ) continue;

			se_play_operation = operation;
		}
		if ( se_play_operation == null ) return;

		if ( se_play_operation.State == STATE_SE_PLAY_OPERATION.PausePlaying ||
			 se_play_operation.State == STATE_SE_PLAY_OPERATION.PauseLoop )
		{
			// A paused speaker is not handed to another effect, so UnPause resumes this effect.
			se_play_operation.AudioSource.UnPause();
			// This reverses the mapping used in PauseSe: PausePlaying goes back to Playing and
			// PauseLoop goes back to Loop.
			se_play_operation.State = se_play_operation.State == STATE_SE_PLAY_OPERATION.PausePlaying ? STATE_SE_PLAY_OPERATION.Playing : STATE_SE_PLAY_OPERATION.Loop;
		}
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE再生全停止.
	/// </summary>
	public void StopSe()
	{
		// Unlike the single-ID overload, this overload finishes only Playing and Loop operations.
		// PausePlaying and PauseLoop operations stay in the list and keep their sources reserved.
		foreach ( var operation in this.list_se_play_operations )
		{
			// タスク終了
			if ( operation.State == STATE_SE_PLAY_OPERATION.Playing || operation.State == STATE_SE_PLAY_OPERATION.Loop )
			{
				if ( operation.AudioSource.isPlaying ) operation.AudioSource.Stop();
				operation.State = STATE_SE_PLAY_OPERATION.Finish;
			}
		}

		this.remove_se_finish();
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE用マスター音量の設定.
	/// </summary>
	/// <param name="_master_volume">SE用マスター音量.</param>
	public void SetMasterVolume( float _master_volume )
	{
		// The new level is pushed to every source straight away, so effects that are already
		// sounding change volume at once.
		this.master_volume = _master_volume;
		this.apply_volume( this.master_volume, this.se_volume  );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// SE音量の設定.
	/// </summary>
	/// <param name="_se_volume">SE音量.</param>
	public void SetSeVolume( float _se_volume )
	{
		this.se_volume = _se_volume;
		this.apply_volume( this.master_volume, this.se_volume  );
	}

	//--------------------------------------------------------------------------------
	/// <summary>
	/// 音量を反映.
	/// </summary>
	/// <param name="_master_volume">SE用マスター音量.</param>
	/// <param name="_se_volume">SE音量.</param>
	private void apply_volume( float _master_volume, float _se_volume )
	{
		// Every pooled source gets the same product, including idle and paused ones; e.g. master
		// 1.0 and SE 0.3 set all sources to 0.3.
		for ( int i = 0; i < this.audio_sources.Length; i++)
		{
			AudioSource audio_source = this.audio_sources[i];
			
			audio_source.volume = _master_volume * _se_volume;
		}
	}

	//---------------------------------------------------------------------------------
	/// <summary>
	/// 更新処理.
	/// </summary>
	public void Update()
	{
		// SE再生オペレーションの状態を更新
		bool is_remove = this.update_se_state();

		// タスク終了のタスク削除
		if ( is_remove )
		{
			// Removal runs only when a state changed this frame, so frames where nothing ended
			// skip the RemoveAll pass.
			this.remove_se_finish();
		}
	}

	//---------------------------------------------------------------------------------
	/// <summary>
	/// SE再生オペレーションの状態を更新.
	/// ・AudioSourceの再生終了検知.
	/// </summary>
	private bool update_se_state()
	{
		bool is_remove = false;

		for ( int i = 0; i < this.list_se_play_operations.Count; i++ )
		{
			SePlayOperation se_play_operation = this.list_se_play_operations[i];

			// 再生中でない場合はチェック対象外
			if ( se_play_operation.State != STATE_SE_PLAY_OPERATION.Playing )
			{
				// Loop effects never end on their own, and paused ones report isPlaying as false.
				// Checking either would wrongly finish them, so only Playing operations are
				// examined.
				continue;
			}

			// SE再生が終了していればSE終了状態にする
			if ( false == se_play_operation.AudioSource.isPlaying )
			{
				se_play_operation.State = STATE_SE_PLAY_OPERATION.Finish;
				// The flag only signals that at least one operation reached Finish; removal is
				// left to the caller, so the index loop never sees the list shrink.
				is_remove = true;
			}
		}

		return is_remove;
	}

	//---------------------------------------------------------------------------------
	/// <summary>
	/// タスク終了のタスク削除.
	/// </summary>
	private void remove_se_finish()
	{
		// This removes every Finish operation in one pass, including ones marked by StopSe.
		this.list_se_play_operations.RemoveAll
		(
			( SePlayOperation _se_play_operation ) => 
			{
				// タスク終了
				return ( _se_play_operation.State == STATE_SE_PLAY_OPERATION.Finish );
			}
		);
	}
}
