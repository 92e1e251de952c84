/*
 * Loads player action timelines from edit data files, converts them into ConvertedActionData
 * arrays and caches them per timeline id. GetWithLoad answers from the cache, or it queues the
 * caller's delegate for that id and starts an asynchronous read. callback_load converts the
 * result, caches it, and invokes and removes the queued delegates. At game start a fixed set of
 * default timelines (each blade type, each gun type and the city) is reloaded. Loading counts as
 * finished once callback_initialize_load has removed all of those ids from
 * list_default_timeline_id.
 */
using System;
using System.Collections.Generic;
using EnemyEditor;
using Geo.Common.Enemy;
using Geo.MasterData;

/// <summary>
/// プレイヤーアクションデータ用管理クラス
/// </summary>
public class PlayerActionDataManager : IMasterDataLoader, IReadyCheckable {

	public bool isReady {
		get {
			return IsLoadEndOnStartup && IsLoadEndOnGameStart;
		}
	}

	public bool IsLoadEndOnStartup { get { return true; } }
	public void RequestLoadOnStartup() {
	}

	/// <summary>
	/// This is true whenever the pending list is empty, so it is also true before the first
	/// RequestLoadOnGameStart.
	/// </summary>
	public bool IsLoadEndOnGameStart { get { return 0 == list_default_timeline_id.Count; } }
	public void RequestLoadOnGameStart() {

		dic_load_data.Clear();
		list_default_timeline_id.Clear();

		// 各ブレイドのタイムラインをロード
		list_default_timeline_id.Add( PlayerTimelineSelector.GetBladeDefaultID( BLADE_TYPE.Buster ) );
		list_default_timeline_id.Add( PlayerTimelineSelector.GetBladeDefaultID( BLADE_TYPE.Short ) );
		list_default_timeline_id.Add( PlayerTimelineSelector.GetBladeDefaultID( BLADE_TYPE.Long ) );
		list_default_timeline_id.Add( PlayerTimelineSelector.GetBladeDefaultID( BLADE_TYPE.Hammer ) );
		list_default_timeline_id.Add( PlayerTimelineSelector.GetBladeDefaultID( BLADE_TYPE.Spear ) );
		list_default_timeline_id.Add( PlayerTimelineSelector.GetBladeDefaultID( BLADE_TYPE.Scythe ) );
		// 各ガンのタイムラインをロード
		list_default_timeline_id.Add( PlayerTimelineSelector.GetGunDefaultID( GUN_TYPE.Sniper ) );
		list_default_timeline_id.Add( PlayerTimelineSelector.GetGunDefaultID( GUN_TYPE.Bluster ) );
		list_default_timeline_id.Add( PlayerTimelineSelector.GetGunDefaultID( GUN_TYPE.Assault ) );
		list_default_timeline_id.Add( PlayerTimelineSelector.GetGunDefaultID( GUN_TYPE.ShotGun ) );
		// シティで使うタイムラインのロード.
		list_default_timeline_id.Add( PlayerTimelineSelector.GetCityID() );

		// Requests go over a copy because callback_initialize_load removes ids from the list as
		// loads complete.
		int[] _timeline_id_array = list_default_timeline_id.ToArray();
		for ( int i = 0; i < _timeline_id_array.Length; i++ ) {
			// Passing true drops any cached entry, so each default timeline is read again.
			GetWithLoad( callback_initialize_load, _timeline_id_array[i], true );
		}
	}

	public void AttachOnStartup() {
		// none
	}

	public void AttachOnGameStart() {
		// none
	}

	#region //▼デフォルトデータのロード

	/// <summary>
	/// 初期化用ロード
	/// </summary>
	/// <param name="_load_data"></param>
	/// <param name="_kick_back_id"></param>
	private void callback_initialize_load( ConvertedActionData[] _load_data, int _kick_back_id ) {

		// ロードしたらID登録解除
		list_default_timeline_id.Remove( _kick_back_id );

		// nullならそもそもロードに失敗です。
		if ( _load_data == null ) {
			// The id is removed before this check, so a failed load still counts toward finishing.
			return;
		}        
	}

	#endregion

	#region //▼外部公開
	/// <summary>
	/// 対象のデータをロード
	/// </summary>
	/// <returns></returns>
	public void GetWithLoad( Action<ConvertedActionData[], int> _load_callback, int _timeline_id, bool _is_reflesh_load = false ) {
		if ( _load_callback == null ) {
			return;
		}

		ConvertedActionData[] _action_data = null;

		if ( dic_load_data.TryGetValue( _timeline_id, out _action_data ) ) {
			if ( _is_reflesh_load ) {
				// Removing the cached entry is what makes callback_load rebuild it, since
				// callback_load only converts when the id is not cached.
				dic_load_data.Remove( _timeline_id );
			} else {
				// On a cache hit the callback runs synchronously, before GetWithLoad returns.
				_load_callback( _action_data, _timeline_id );
				// すでにロード済みなのでそのまま戻る
				return;
			}
		}

		if ( !dic_load_callback.ContainsKey( _timeline_id ) ) {
			// Seeding with null lets the += below start the chain. Several requests for the same
			// id made before it loads all end up in one multicast delegate.
			dic_load_callback[_timeline_id] = null;
		}

		dic_load_callback[_timeline_id] += _load_callback;
		// 未ロード状態なのでロード処理へ
		string _file_path = "ActionData_Player" + _timeline_id;
		// Example: timeline id 12 reads "ActionData_Player12" under "Player/". The id is passed
		// through so that callback_load knows which entry the result is for.
		EnemyEditor.EditDataIO.ReadAsync( _file_path, "Player/", callback_load, _timeline_id );
	}

	/// <summary>
	/// 非同期ロード用コールバック
	/// </summary>
	/// <param name="_load_data"></param>
	/// <param name="_kick_back_timeline_id"></param>
	private void callback_load( ExportEditDataRoot _load_data, int _kick_back_timeline_id ) {

		Action<ConvertedActionData[],int>	_load_callback = null;
		// Delegates are taken out of the dictionary before they are invoked, so a callback that
		// asks again for the same id starts a new queue.
		if ( !dic_load_callback.TryGetValue( _kick_back_timeline_id, out _load_callback ) ) {
			_load_callback = null;
		} else {
			// この時点で辞書からは削除する.
			dic_load_callback.Remove( _kick_back_timeline_id );
		}

		if ( _load_data == null ) {
			if ( _load_callback != null ) {
				// On a failed read, every queued delegate receives null.
				_load_callback( null, _kick_back_timeline_id );
			}
			return;
		}

		ConvertedActionData[] _loaded_timeline;

		// 読み込み済みか
		if ( !dic_load_data.TryGetValue( _kick_back_timeline_id, out _loaded_timeline ) ) {
			// ロードして登録
			List<ConvertedActionData> _load_actions = new List<ConvertedActionData>();
			// Each action of the read file becomes one ConvertedActionData. An id that is already
			// cached keeps its cached array, and the new read is not converted.
			for ( int i = 0; i < _load_data.arrayAction.Length; i++ ) {
				_load_actions.Add( new ConvertedActionData( _load_data.arrayAction[i] ) );
			}
			// 出力対象に入れておく
			_loaded_timeline = _load_actions.ToArray();
			dic_load_data.Add( _kick_back_timeline_id, _loaded_timeline );
		}

		if ( _load_callback != null ) {
			_load_callback( _loaded_timeline, _kick_back_timeline_id );
		}
	}
	#endregion

	private Dictionary<int, ConvertedActionData[]> dic_load_data = new Dictionary<int, ConvertedActionData[]>();				// ロードして加工した攻撃データリストを入れておく辞書
	/// <summary>
	/// Holds the pending delegates per timeline id. An id's entry is removed as soon as a read for
	/// that id completes.
	/// </summary>
	private Dictionary<int, Action<ConvertedActionData[], int>> dic_load_callback = new Dictionary<int, Action<ConvertedActionData[], int>>();	// ロード後に呼んでもらいたいコールバック群

	// 初期化ロード完了までラグがあるので、その間は初期化用のコールバックを呼んでもらう
	private List<int> list_default_timeline_id = new List<int>();				// ロードすべきデフォルトのタイムラインID
}

/// <summary>
/// 変換をかけた後のアクションデータ
/// </summary>
public class ConvertedActionData {
	public ActionControl.ACTIONS actionId {
		get;
		private set;
	}

	public ConvertedActionPartData[] arrayPartData {
		get;
		private set;
	}

	public ConvertedActionData( ExportEditDataAction _edit_action ) {
		// With a null record the properties keep their defaults, so arrayPartData stays null.
		if ( _edit_action == null ) {
			return;
		}

		// This is a plain C# enum cast, so any stored integer passes through unchanged.
		actionId = ( ActionControl.ACTIONS )_edit_action.actionID;

		List<ConvertedActionPartData> list_action_part = new List<ConvertedActionPartData>();

		// アクションパーツデータを入れていく
		for ( int i = 0; i < _edit_action.arrayPart.Length; i++ ) {
			ExportEditDataPart _edit_action_part = _edit_action.arrayPart[i];
			EffectParameter[] _out_effect_param = PlayerControllerUtilities.ConvertToEffectParameters( _edit_action_part.arrayEffect );

			list_action_part.Add( new ConvertedActionPartData(
										_edit_action_part.partID
									,	_edit_action_part.partType
									,	_out_effect_param
									,	_edit_action_part.arrayCollisionData
									,	_edit_action_part.disablePushBack
									,	_edit_action_part.animation ) );
		}

		arrayPartData = list_action_part.ToArray();
	}
}

/// <summary>
/// 出力用のアクションパーツデータ
/// </summary>
public class ConvertedActionPartData {
	public int partId {
		get;
		private set;
	}
	public EnemyActionPartType partType {
		get;
		private set;
	}

	public EffectParameter[] arrayEffectParam {
		get;
		private set;
	}

	public CollisionTimeLineMaster[] arrayCollisionParam {
		get;
		private set;
	}

	public bool isDisablePushBack {
		get;
		private set;
	}

	public string animationName {
		get;
		private set;
	}

	public ConvertedActionPartData( int _part_id, EnemyActionPartType _part_type, EffectParameter[] _array_effect_param,
			CollisionTimeLineExportData[] _array_collision_param, bool _disable_push_buck, string _animation_name ) {
		partId = _part_id;
		partType = _part_type;
		isDisablePushBack = _disable_push_buck;
		animationName = _animation_name;

		// A null collision array leaves arrayCollisionParam null. Otherwise each entry is wrapped
		// in a new CollisionTimeLineMaster at the same index.
		if ( _array_collision_param != null ) {
			arrayCollisionParam = new CollisionTimeLineMaster[_array_collision_param.Length];
			for ( int i = 0; i < _array_collision_param.Length; i++ ) {
				arrayCollisionParam[i] = new CollisionTimeLineMaster( _array_collision_param[i] );
			}
		}

		// The effect array is stored as given, so it is the same array the caller holds.
		arrayEffectParam = _array_effect_param;
	}
}
