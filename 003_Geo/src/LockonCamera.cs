/*
 * Runs lock-on targeting for the player camera through two controllers, one for enemies and one
 * for players, driven by touch input. A tap-down raycasts the screen point and stores a reserved
 * target. The lock callback then locks onto that target, or releases the current lock when the tap
 * hit nothing; a long tap may open another player's info panel. Each Update refreshes both
 * controllers with whether their target UI may show, feeds the locked controller the camera yaw,
 * and keeps one displayed target by releasing the other controller. InitField3D registers touch
 * events and resets state before Update, ReleaseField3D unregisters them, and blade/gun changes
 * store and restore a lock that gun mode forbids.
 */
using UnityEngine;
using System;
using Geo.Common;
using Geo.Assets.Scripts.Comm;

/// <summary>
/// ロックオンシステム統合クラス.
/// </summary>
public class LockonCamera
{
	private Transform	target_player;			//!< ターゲットプレイヤー
	private Transform	main_camera_transform;	//!< カメラ

	private LockonInput	lockon_input		= null;	//!< ロックオン入力
	/// <summary>
	/// Null whenever nothing is locked; otherwise it points at the enemy or the player controller,
	/// and isLockon reads through it.
	/// </summary>
	private LockonController	current_lockon_controller	= null;	//!< 現在のロックオン対象コントローラー
	private LockonController	enemy_lockon_controller		= null;	//!< エネミーロックオンコントローラー
	private LockonController	player_lockon_controller	= null;	//!< プレイヤーロックオンコントローラー
	/// <summary>
	/// Set by update_target to the displayed controller's target. It is null only until InitField3D
	/// first runs.
	/// </summary>
	private LockonCameraParameter	current_target		= null;	//!< 現在注視ターゲット
	/// <summary>
	/// Rewritten on every tap-down, and becomes InvalidParameter when the tap hits no lock-on
	/// target; on_lockon and the long-tap handler read it.
	/// </summary>
	private LockonCameraParameter	reserve_lockon_target	= null;	//!< ロックオン予約対象
	private bool	enable_lockon			= true;	//!< 有効なロックオンか？
	/// <summary>
	/// Holds a lock taken away by switching to a gun that forbids enemy locks, so switching back to
	/// the blade can restore it; otherwise InvalidParameter.
	/// </summary>
	private LockonCameraParameter	blade_last_lockon_parameter	= null;	//!< 「剣」から「銃」になった時の最終ロックオン情報を記憶する.

	/**
	  * 初期化.
	  * @param _camera			対象とするカメラ
	  */
	public LockonCamera( Camera _camera, ICameraSuppression _camera_suppression )
	{
		target_player			= null;
		main_camera_transform	= _camera.transform;
		enable_lockon			= true;

		enemy_lockon_controller		= new LockonController( FieldObjectType.ENEMY );
		player_lockon_controller	= new LockonController( FieldObjectType.PLAYER );
		lockon_input			= new LockonInput( _camera_suppression );

		// Tap-down always fires before the lock callback for the same touch, so the reserved
		// target must already be written when on_lockon reads it.
		lockon_input.RegisterLockonCallback( on_lockon );
		lockon_input.RegisterTapDownCallback( on_reserve_lockon_target );
		lockon_input.RegisterLongTapCallback( on_show_detail_other_player_target );

		blade_last_lockon_parameter = LockonCameraParameter.InvalidParameter;
	}

	/**
	  * プレイヤーのオブジェクトIDを取得する.
	  */
	public FieldObjectId LockonTargetObjectId( FieldObjectType _type )
	{
		LockonController controller = find_controller( _type );
		// Types other than ENEMY, PLAYER and SEARCH have no controller, so callers get the invalid
		// id instead of a null dereference.
		if( controller == null ) return FieldObjectId.InvalidFieldObjectId;
		return controller.lockonTargetObjectId;
	}

	/**
	  * プレイヤーのロックオンパラメーター情報を取得する.
	  */
	public LockonCameraParameter LockonTargetParameter( FieldObjectType _type )
	{
		LockonController controller = find_controller( _type );
		if( controller == null ) return LockonCameraParameter.InvalidParameter;
		return controller.currentTarget;
	}

	/**
	  * 現在ロックオン管理されている型を取得する(なくても返します)
	  */
	public FieldObjectType CurrentTargetType()
	{
		// BASE stands for "no target" both before InitField3D and whenever no target has been
		// chosen.
		if( current_target == null )
		{
			return FieldObjectType.BASE;
		}
		return current_target.fieldObjectId.objectType;
	}

	/**
	  * ロックオン中か？
	  */
	public bool isLockon
	{
		get
		{
			if( current_lockon_controller == null ) return false;
			return current_lockon_controller.isLockon;
		}
	}

	/**
	  * プレイヤーのアタッチ.
	  * @param _pleter			プレイヤーのトランスフォーム
	  */
	public void AttachPlayer( Transform _player )
	{
		target_player = _player;
	}

	/**
	  * フィールド初期化.
	  */
	public void InitField3D()
	{
		// 前フィールドのロックオンを解除.
		current_lockon_controller = null;
		// Both controllers and the displayed target are reset so nothing from the previous field
		// stays locked or shown.
		enemy_lockon_controller.Initalize();
		player_lockon_controller.Initalize();

		current_target = LockonCameraParameter.InvalidParameter;

		// UI初期化.
		SingletonMonoBehaviour<UILockonTarget>.Instance.SceneInitalize();

		// Pairs with ReleaseTouchEvent in ReleaseField3D; without it the tap and long-tap
		// callbacks never fire.
		lockon_input.RegisterTouchEvent();
	}

	/**
	  * フィールドリリース.
	  */
	public void ReleaseField3D()
	{
		lockon_input.ReleaseTouchEvent();
	}

	/**
	  * ロックオン表示ON/OFF.
	  */
	public void SetVisibleLockOn( bool _is_visible )
	{
		// While false, Update stops after polling input and on_lockon ignores taps. Both
		// controllers are released here either way.
		enable_lockon = _is_visible;

		// 前フィールドのロックオンを解除.
		current_lockon_controller = null;
		enemy_lockon_controller.ReleaseLockon( true );
		player_lockon_controller.ReleaseLockon( true );
	}

	/**
	  * ロックオン中で、選択中のコントローラーではない.の
	  */
	private bool is_other_lockon( LockonController _controller )
	{
		// True only when some controller holds a lock and it is not the given one, so the
		// non-locked side's target UI is suppressed during a lock.
		if( isLockon == false ) return false;

		if( current_lockon_controller == _controller ) return false;
		return true;
	}

	/**
	  * 更新.
	  * @param _rot_y_rad		現在の回転Y値(radian)
	  * @param _camera_distance	カメラの距離
	  */
	public void Update( ref float _rot_y_rad, float _camera_distance )
	{
		// Input is polled before the early returns, so touch events are still processed while no
		// player is attached or lock-on is off.
		lockon_input.Update();

		if( null == target_player ) return;
		// Both managers must exist, because the controllers and the enemy checks below depend on
		// them.
		if( SingletonDeletableMonoBehaviour<EnemyManager>.IsEntityInstance == false || SingletonDeletableMonoBehaviour<FieldPlayerManager>.IsEntityInstance == false ) return;
		if( enable_lockon == false ) return;

		bool scuccess;

		//! TargetMarkerの表示を更新。ロックオンしていないものように、Boundsチェック
		scuccess = can_show_target_ui( enemy_lockon_controller );
		enemy_lockon_controller.Update( main_camera_transform, target_player.position, scuccess );

		// ロックオンターゲットであれば、UIは自動的に消えることはないので、解除する.
		if( !scuccess )
		{
			// The enemy UI was barred this frame by gun mode or a player lock. If its marker is
			// still shown, it is released here.
			if( SingletonMonoBehaviour<UILockonTarget>.Instance.IsShowState( FieldObjectType.ENEMY ) )
			{
				enemy_lockon_controller.ReleaseLockon( false );
			}
		}

		scuccess = can_show_target_ui( player_lockon_controller );
		player_lockon_controller.Update( main_camera_transform, target_player.position, scuccess );

		// _rot_y_rad is passed by ref, so whatever the locked controller writes reaches the
		// caller's camera yaw.
		if( isLockon )
		{
			// ロックオンの更新.
			current_lockon_controller.UpdateIsLockon( ref _rot_y_rad, _camera_distance );

			// 対象が敵である時、銃に切り替えたらロックオンを解除
			if( current_lockon_controller.objectType == FieldObjectType.ENEMY )
			{
				if( lockon_enemy_enable_arms_check() == false )
				{
					current_lockon_controller.ReleaseLockon( false );
				}
			}
		}

		// LockonCameraの更新実行.
		update_target();
	}

	/**
	  * ターゲットに値する対象か？
	  */
	private bool can_show_target_ui( LockonController _controller )
	{
		// Enemies need an arms mode that allows enemy locks and no player lock in place; players
		// need only the latter. Any other type never shows.
		switch( _controller.objectType )
		{
		case FieldObjectType.ENEMY:
			return lockon_enemy_enable_arms_check() && is_other_lockon( _controller ) == false;
		case FieldObjectType.PLAYER:
			return is_other_lockon( _controller ) == false;
		default:
			return false;
		}
	}
	//! エネミーがロックオン可能か.
	private bool lockon_enemy_enable_arms_check()
	{
		// Blade mode always allows enemy locks. In gun mode only Assault and ShotGun allow them;
		// Sniper, Bluster and any other gun type return false.
		if( SingletonMonoBehaviour<GameManager>.Instance.playerController.armsMode == GameParameter.ArmsModeType.GUN )
		{
			switch( SingletonMonoBehaviour<GameManager>.Instance.playerController.gunType )
			{
			case	GUN_TYPE.Assault:
			case	GUN_TYPE.ShotGun:
				{
					break;
				}
			case	GUN_TYPE.Sniper:
			case	GUN_TYPE.Bluster:
				{
					return false;
				}
			default:
				{
					return false;
				}
			}
		}
		return true;
	}

	/**
	  * コントローラーの検索.
	  */
	private LockonController find_controller( FieldObjectType _type )
	{
		switch( _type )
		{
		case FieldObjectType.ENEMY:		return enemy_lockon_controller;
		case FieldObjectType.PLAYER:	return player_lockon_controller;
		// SEARCH targets share the player controller.
		case FieldObjectType.SEARCH:	return player_lockon_controller;
		default:	break;
		}
		return null;
	}

	/**
	  * ロックオン解除スワイプの更新
	  */
	public bool UpdateSwipeLockoff( float _tapmove_x )
	{
		if( isLockon == false ) return false;
		// The swipe must move at least LOCKOFF_MOVE_X horizontally in either direction. For
		// example, -250 releases the lock, 150 does not, and exactly 200 releases it.
		if( LOCKOFF_MOVE_X > Mathf.Abs( _tapmove_x ) ) return false;

		release_lockon();

		return true;
	}

	//! ロックオン解除スワイプをクリップする値.
	private const float	LOCKOFF_MOVE_X	= 200f;

	/**
	  * ターゲットを更新する.
	  */
	private void update_target()
	{
		// 各コントローラーから情報を取得し、ターゲットを更新する
		LockonCameraParameter enemy_target	= can_show_target_ui( enemy_lockon_controller ) ? enemy_lockon_controller.currentTarget : LockonCameraParameter.InvalidParameter;
		// A side whose UI is barred contributes InvalidParameter, so it cannot win the choice
		// below.
		LockonCameraParameter player_target	= can_show_target_ui( player_lockon_controller ) ? player_lockon_controller.currentTarget : LockonCameraParameter.InvalidParameter;

		// どちらでもない
		if( enemy_target.isValid == false && player_target.isValid == false )
		{
			// The null guard covers calls before InitField3D. A valid target is then cleared so
			// nothing stays displayed.
			if( current_target == null ) current_target = LockonCameraParameter.InvalidParameter;
			if( current_target.isValid ) current_target = LockonCameraParameter.InvalidParameter;
			return;
		}

		FieldObjectType	type;
		// While locked, the locked controller's side always wins. Otherwise the higher Point wins
		// and ties go to ENEMY: with 5 against 5, 5 < 5 is false, so ENEMY.
		if( isLockon )
		{
			type	= current_lockon_controller.objectType;
		}
		else
		{
			type = enemy_target.Point < player_target.Point ? FieldObjectType.PLAYER : FieldObjectType.ENEMY;
		}

		// どちからを表示させる
		if( type == FieldObjectType.PLAYER )
		{
			chenge_one_target( player_lockon_controller, enemy_lockon_controller );
		}
		else
		{
			chenge_one_target( enemy_lockon_controller, player_lockon_controller );
		}
	}

	/**
	  * ターゲットを1つに選択する.
	  * @param _show_target		表示対象コントローラー
	  * @param _hide_target		非表示対象コントローラー
	  */
	private void chenge_one_target( LockonController _show_controller, LockonController _hide_controller )
	{
		// The UI switches only when that type is not already shown, so repeated frames do not
		// re-trigger the change. The other controller is released every call.
		current_target	= _show_controller.currentTarget;
		if( current_target.isValid )
		{
			if( SingletonMonoBehaviour<UILockonTarget>.Instance.IsShowState( current_target.fieldObjectId.objectType ) == false )
			{
				// UI更新.
				SingletonMonoBehaviour<UILockonTarget>.Instance.ChangeLockon( current_target.fieldObjectId.objectType, CameraLockonState.Target );
			}
		}
		_hide_controller.ReleaseLockon( false );
	}

	/**
	  * ロックオン予約の処理.
	  */
	private void on_reserve_lockon_target( Vector2 _screen_position )
	{
		// The out target is set to InvalidParameter before any check, so a miss leaves the
		// reservation invalid.
		try_create_lockon_target( _screen_position, out reserve_lockon_target );
	}


	/**
	  * ロックオン予約対象があるのならロックオン、ないのならロックオン解除をする.
	  */
	private void on_lockon()
	{
		// ロックオン禁止
		if( enable_lockon == false ) return;
		
		// A valid reservation moves the lock to its controller. The previous controller is then
		// released by update_target on the next frame. An invalid reservation during a lock
		// releases it, so tapping empty space unlocks.
		if( reserve_lockon_target.isValid )
		{
			// プレイヤーの場合は存在確認を行う.
			if( reserve_lockon_target.fieldObjectId.isPlayerId )
			{
				// A player who is no longer alive is skipped without changing any lock.
				if( SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.IsAlive( reserve_lockon_target.fieldObjectId ) == false ) return;	// 存在していない
				lockon_tell_setting( reserve_lockon_target.fieldObjectId );
			}

			current_lockon_controller = find_controller( reserve_lockon_target.fieldObjectId.objectType );
			current_lockon_controller.EnableLockon( reserve_lockon_target );
		}
		else if( isLockon )
		{
			release_lockon();
		}
	}


	/// <summary>
	/// Opens another player's info panel on a long tap only when the reserved target is a living
	/// player id other than the controlled player and the field allows it.
	/// </summary>
	private void on_show_detail_other_player_target()
	{
		// ターゲットが他プレイヤーでなければ何もしません.
		if( reserve_lockon_target.isValid == false ) return;
		if( reserve_lockon_target.fieldObjectId.objectType != FieldObjectType.PLAYER ) return;

		// フィールドを持っていなければ何もしません.
		if( SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance == false ) return;

		// バトルフィールドで銃の時は何もしません.
		if( SingletonDeletableMonoBehaviour<FieldManager>.Instance.IsBattleField() == true )
		{
			if( SingletonMonoBehaviour<GameManager>.Instance.playerController.armsMode == GameParameter.ArmsModeType.GUN ) return;
		}

		// プレイヤーIdじゃない場合は動作しない.
		if( reserve_lockon_target.fieldObjectId.isPlayerId == false )
		{
			return;
		}

		// The player's own character never opens the panel.
		if( reserve_lockon_target.fieldObjectId.toPlayerId == SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId )
		{
			return;
		}

		SingletonDeletable<UIOtherPlayerInfoManager>.Instance.SetActiveUIWithSendRequest( reserve_lockon_target.fieldObjectId.toPlayerId, UIOtherPlayerStatus.MenuType.Default, null );
	}

	/**
	  * ロックオン対象が存在しているかを確認.
	  */
	private bool try_create_lockon_target( Vector2 _screen_position, out LockonCameraParameter _target )
	{
		// 手前にあるもの.
		_target = LockonCameraParameter.InvalidParameter;

		// The first raycast finds the nearest camera/bullet collision and caps the distance at
		// 10000. The lock-on raycast then only hits targets in front of that obstacle; for
		// example, a wall at 30 limits the second ray to 30.
		RaycastHit	hit;
		float hit_length = 10000f;
		int cast_layer_mask = Layer.MaskFromType( Layer.Type.CameraAndBulletCollision );
		if( SingletonMonoBehaviour<GameManager>.Instance.playerCamera.RaycastScreenPoint( _screen_position, cast_layer_mask, hit_length, out hit ) == true )
		{
			hit_length = hit.distance;
		}

		cast_layer_mask = Layer.MaskFromType( Layer.Type.EnemyLockonTarget ) | Layer.MaskFromType( Layer.Type.PlayerLockonTarget );
		if( SingletonMonoBehaviour<GameManager>.Instance.playerCamera.RaycastScreenPoint( _screen_position, cast_layer_mask, hit_length, out hit ) == false ) return false;

		LockonTarget	target = hit.transform.GetComponent<LockonTarget>();
		if( null == target ) return false;

		// Hit objects not registered with LockonTargetManager are not lockable.
		bool is_exist = LockonTargetManager.IsExistTarget( target );
		if( is_exist == false ) return false;

		switch( target.objectId.objectType )
		{
		case FieldObjectType.ENEMY:
			// 生きているか確認.
			int instance_id = target.objectId.Value;

			// Enemies also need an arms mode that allows them and a collision parameter that is
			// found and not dead.
			if( lockon_enemy_enable_arms_check() == false ) return false;

			EnemyCollisionParameter collision_parameter;
			if( SingletonDeletableMonoBehaviour<EnemyManager>.Instance.GetEnemyCollisionParameter( instance_id, out collision_parameter ) == false ) return false;
			if( collision_parameter.isDead ) return false;
			break;
		case FieldObjectType.PLAYER:
		case FieldObjectType.SEARCH:
			// Player and Search
			break;
		default:
			// その他は対象外
			return false;
		}

		_target = new LockonCameraParameter( 0f, target );
		return true;
	}

	/**
	  * ロックオン解除.
	  */
	private void release_lockon()
	{
		// Clearing the controller makes isLockon false right away.
		if( current_lockon_controller == null ) return;
		current_lockon_controller.ReleaseLockon( true );
		current_lockon_controller = null;
	}

	/**
	  * ターゲットが外れた
	  * @param _delete_field_object_id	削除対象フィールドオブジェクトID
	  */
	public void OnExitTarget( FieldObjectId _dead_object_id)
	{
		// ロック中じゃない場合
		if( isLockon == false ) return;

		// ロックオン中かつ対象が倒されている
		if( current_lockon_controller.isLockon == true && current_lockon_controller.lockonTargetObjectId == _dead_object_id)
		{
			// Only the currently locked target's exit releases the lock; other objects leaving are
			// ignored.
			release_lockon();
		}
	}

	/**
	  * ロックオン時の呼び出し.
	  * @param _field_object_id		フィールドオブジェクトID
	  */
	private void lockon_tell_setting( FieldObjectId _field_object_id)
	{
		/* トークモードが"Tell"の場合、ロックオン処理が入るとTellのテキストに変更される */
		if( Singleton<ChatCommManager>.Instance.SpeechChatType != GameParameter.ChatType.TELL ) return;
		// Runs only in TELL chat mode, and only players whose name is found are added to the tell
		// history.
		string name = SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OtherPlayerName( _field_object_id );
		if( name != null )
		{
			SingletonMonoBehaviour<UICommonChatWindow>.Instance.AddTellHistory( _field_object_id.toPlayerId, name, true );
		}
	}

	/**
	  * 剣銃の切り替え.
	  * @param _type		武器の形態
	  */
	public void OnChangeArmsType( GameParameter.ArmsModeType _type )
	{
		// Arms types other than BLADE and GUN leave the lock state unchanged.
		switch( _type )
		{
		case GameParameter.ArmsModeType.BLADE:
			restitute_blade_lockon();
			break;
		case GameParameter.ArmsModeType.GUN:
			hold_blade_last_lockon_parameter();
			break;
		}
	}

	/**
	  * 「銃」になったのに対象が敵のロックオンになった時に、最終ロックオン情報を記憶する.
	  */
	private void hold_blade_last_lockon_parameter()
	{
		// Each switch to gun starts from invalid. A lock is stored only when the new gun forbids
		// enemy locks and a lock is active.
		blade_last_lockon_parameter = LockonCameraParameter.InvalidParameter;

		// 銃になっていても、剣の対象であれば消さない.
		if( lockon_enemy_enable_arms_check() ) return;

		// 現在ロックオンしてない場合も消す.
		if( current_lockon_controller == null || current_lockon_controller.isLockon == false ) return;

		blade_last_lockon_parameter = current_lockon_controller.currentTarget;
	}

	/**
	  * 「剣」になって、銃の時に記憶された対象だったらロックオンを戻す.
	  */
	private void restitute_blade_lockon()
	{
		if( blade_last_lockon_parameter.isValid == false ) return;

		// 対象がいなければ何もしない.
		LockonTarget target = LockonTargetManager.FindTarget( blade_last_lockon_parameter.fieldObjectId );
		// The stored value is copied and cleared first, so a restore is tried once, and the stored
		// value is dropped even when the target no longer exists.
		LockonCameraParameter prev_lockon_parameter = blade_last_lockon_parameter;
		blade_last_lockon_parameter = LockonCameraParameter.InvalidParameter;
		if( null == target ) return;

		// ロックオン対象を戻す.
		current_lockon_controller = find_controller( prev_lockon_parameter.fieldObjectId.objectType );
		if( current_lockon_controller == null ) return;
		
		current_lockon_controller.EnableLockon( prev_lockon_parameter );
	}
}
