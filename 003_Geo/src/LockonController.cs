/*
 * Chooses a lock-on candidate of one FieldObjectType, moves the on-screen marker to it, and while
 * locked steers the camera yaw toward it. Update stores camera and player positions; when not
 * locked and the lockon UI is not in its visible state, it scores targets from
 * LockonTargetManager, sorts them, and takes the first of the top three that a raycast shows
 * unobstructed. EnableLockon switches to the locked state, after which UpdateIsLockon turns the
 * yaw and releases on distance or invisibility, using the player position that Update stored.
 * ReleaseLockon and DisableLockonImmediate return to the unlocked state.
 */
using Geo.Common;
using System.Collections.Generic;
using UnityEngine;

public class LockonController
{
	/// <summary>
	/// ロックオフとなる距離.
	/// </summary>
	public const float LOCKOFF_DISTANCE = 10000.0f;

	// 2乗距離にキャッシュ.
	private const float LOCKOFF_DISTANCE_SQR = LOCKOFF_DISTANCE * LOCKOFF_DISTANCE;

	// ロックオン中のポイント加算値.
	private const float MAX_LOCKON_POINT = 17.0f;

	// 画面中央にいるオブジェクトのポイント加算値.
	private const float MAX_CENTER_POINT = 20.0f;

	// 保留条件オフセット値 ( 指定してないと全部保留に入る ).
	private const float NOT_LOCKON_OFFSET_VALUE = 50.0f;

	// 画面の中央から90px以内のオブジェクトをロックオン対象とする.
	private readonly float CENTER_DISTANCE = 90.0f * 10.0f;

	// 画面の中央かどうかの判断値 2乗距離にキャッシュ.
	private readonly float CENTER_DISTANCE_SQR;

	// ロックオンする距離制限.
	private const float LOCKON_ENABLE_DISTANCE_RANGE = 500.0f;

	// ロックオン中のLerp係数.
	private const float LOCKON_DAMPING = 5.0f;

	// Clampするロックオンとプレイヤーとの距離 ( この値以下のときはそのままLerp ).
	private const float INTERPOLATE_RATE_DISTANCE_SQR = 90000.0f;

	// 最小のy方向の補間係数.
	private const float MIN_INTEROPOLATE_RATE = 0.2f;

	// UIロックオン位置Lerp係数.
	private const float UI_DAMPING = 15.0f;

	// UIロックオン位置Lerp終了距離直.
	private const float UI_INTERPOLATION_FINISH = 100.0f;

	// カメラの位置.
	private Vector3 camera_pos;
	// カメラの進行方向.
	private Vector3 camera_forward_dir;
	// プレイヤーの位置.
	private Vector3 player_pos;

	// ロックオン対象の情報.
	private List<LockonCameraParameter> list_target = new List<LockonCameraParameter>();
	// 選択されている対象.
	private LockonCameraParameter lockon_target;
	// ロック対象の種類.
	private FieldObjectType lockon_object_type;
	// 最後に見ていたいた座標
	Vector3 lockon_current_pos;
	// UIの補間座標が有効かどうか.
	bool is_interpolation_ui;

	/// <summary>
	/// CENTER_DISTANCE starts at 900 and is scaled by RelativeUIScale here; at scale 1 the squared
	/// value is 810000.
	/// </summary>
	public LockonController(FieldObjectType _lockon_object_type)
	{
		// 基準サイズ補正.
		CENTER_DISTANCE *= UIManager.RelativeUIScale;
		CENTER_DISTANCE_SQR = CENTER_DISTANCE * CENTER_DISTANCE;

		lockon_object_type	= _lockon_object_type;

		// 現在見ている対象は無いので無効なパラメータを保持させる.
		lockon_target	= LockonCameraParameter.InvalidParameter;
	}

	/// <summary>
	/// 現在ロックオン対象としているターゲットを取得する.
	/// </summary>
	public LockonCameraParameter currentTarget
	{
		// Holds InvalidParameter when nothing is targeted, so callers read isValid.
		get { return lockon_target; }
	}

	/// <summary>
	/// ターゲットに対するオブジェクトIDを取得する.
	/// </summary>
	public FieldObjectId lockonTargetObjectId
	{
		get { return lockon_target.fieldObjectId; }
	}

	/// <summary>
	/// ロックオン対象の種類を取得する.
	/// </summary>
	public FieldObjectType objectType
	{
		get { return lockon_object_type; }
	}

	/// <summary>
	/// ロックオンしてるかどうか.
	/// </summary>
	public bool isLockon	{ get; private set; }

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initalize()
	{
		isLockon			= false;
		is_interpolation_ui	= false;
		lockon_target		= LockonCameraParameter.InvalidParameter;
	}

	/// <summary>
	/// ロックオン座標の原点を作る ( カメラの先に作成 ).
	/// </summary>
	private void initalize_lockon_position()
	{
		// Places the marker origin 1000 units ahead of the camera, so an enemy marker slides in
		// from there to its first target.
		lockon_current_pos	= camera_pos + camera_forward_dir * 1000.0f;
	}

	/// <summary>
	/// 処理の更新
	/// </summary>
	public void Update(Transform _camera_transform, Vector3 _player_pos, bool _change_ui_target)
	{	
		// カメラ情報の更新.
		camera_pos			= _camera_transform.position;
		camera_forward_dir	= _camera_transform.forward;

		// プレイヤー情報の更新.
		player_pos	= _player_pos;

		// ロックオン中はUpdateIsLockon()で処理を実行する.
		if( true == isLockon )			{ return; }
		
		// ロックオン中でなければ処理を行なう.
		if( false == SingletonMonoBehaviour<UILockonTarget>.Instance.IsVisibleLockon( lockon_object_type ) )
		{
			// Candidates are searched only while the UI does not report the lockon as visible.
			update_not_lockon(_change_ui_target);
		}

		// 無効な対象なら何もしない.
		if( false == lockon_target.isValid )	{ return; }

		// タッチボタンの管理を変更
		if( SingletonMonoBehaviour<UILockonTarget>.Instance.IsShowState( lockon_object_type ) )
		{
			// The marker position is updated only when the UI is in a show state for this type.
			update_lockon_ui_pos();
		}
	}

	/// <summary>
	/// 処理の更新 ( ロックオン時のみ ).
	/// </summary>
	/// <param name="_rot_y_rad">回転値.</param>
	/// <param name="_camera_distance">カメラとプレイヤーの距離.</param>
	public void UpdateIsLockon(ref float _rot_y_rad, float _camera_distance)
	{
		// ロックオン中でなければ何もしない.
		if( false == isLockon )		{ return; }

		// May release the lockon, in which case the UI update below returns early on the invalid
		// target.
		update_is_lockon(ref _rot_y_rad, _camera_distance);		

		if( SingletonMonoBehaviour<UILockonTarget>.Instance.IsShowState( lockon_object_type ) )
		{
			update_lockon_ui_pos();
		}
	}

	/// <summary>
	/// ロックオンしていない時の処理.
	/// </summary>
	/// <param name="_change_ui_target">ターゲット表示情報.</param>
	private void update_not_lockon(bool _change_ui_target)
	{
		// Remembers the old target so set_target can tell whether it changed.
		FieldObjectId current_target_object_id = FieldObjectId.InvalidFieldObjectId;

		// 現在のターゲットの情報を保持する.
		if( true == lockon_target.isValid )
		{
			current_target_object_id = lockon_target.fieldObjectId;
		}

		// 現在見ている座標からターゲットをサーチする.
		bool is_search = search_target();

		if( false == is_search )
		{
			// ターゲットが見つからなければUIのターゲットを消して処理を抜ける.
			ReleaseLockon(true);
			// No scored candidates clears the target and resets the UI.
			return;
		}

		// 3体のみチェック.
		int count = 0;

		// ロックオン対象を求める.
		for( int i = 0; i < list_target.Count; ++i )
		{
			LockonCameraParameter target = list_target[i];

			Vector3 enemy_pos = target.lockonPosition;

			// レイキャストしてカメラの視点から見えるかどうか判断する.
			Vector3 dir = camera_pos - enemy_pos;

			// The ray goes from the target toward the camera and checks camera and bullet
			// collision layers up to LOCKOFF_DISTANCE.
			Ray ray = new Ray( enemy_pos, dir.normalized );

			RaycastHit hitInfo;

			// レイキャストが何にも当たらない場合は見えているターゲット.
			if( false == Physics.Raycast( ray, out hitInfo, LOCKOFF_DISTANCE, Layer.MaskFromType( Layer.Type.CameraAndBulletCollision ) ) )
			{
				// ターゲットを設定.
				set_target( current_target_object_id, target, _change_ui_target );
				return;
			}

			// ターゲットを見れない場合はポイント無しに近づく.
			float sqr_target_distance = (hitInfo.distance * hitInfo.distance) + NOT_LOCKON_OFFSET_VALUE;

            // A hit at or past the camera counts as visible. Example: camera 100 away (10000); a
            // hit at 99.8 gives 9960 + 50 > 10000, visible; a hit at 50 gives 2550, blocked.
            if( sqr_target_distance > dir.sqrMagnitude)
			{
                // ターゲットを設定.
                set_target(current_target_object_id, target, _change_ui_target );
				return;
			}

			// ループ数を加算.
			++count;

			// Only the three highest-scoring candidates are tried; if all are blocked, the target
			// is released.
			if( count >= 3 )
			{
				break;
			}
		}

		// ターゲットを見れない場合は抜ける.
		ReleaseLockon(true);
	}

	/// <summary>
	/// ロックオン対象を検索する.
	/// </summary>
	private bool search_target()
	{
		bool is_search				= false;

		// 中央用のオフセット値を求める.
		Vector2 anchor_right_top	= (Vector2)UIManager.AnchorPositionLaw( AnchorHoriz.Right, AnchorVert.Top );
        
		// カメラの進行方向を取得する.
		Vector3	camera_dir = camera_forward_dir;

		camera_dir.y = 0.0f;
		camera_dir.Normalize();

		LockonTarget target	= null;
		// ターゲットリストを取得
		List<LockonTarget>.Enumerator target_it = SingletonDeletable<LockonTargetManager>.Instance.GetTargetList( lockon_object_type );

		// ターゲットを優先度付けする.
		int list_count = 0;
		// Existing list entries are rewritten with SetParameter, and new ones are added only when
		// the list grows.
		while( target_it.MoveNext() )
		{
			target = target_it.Current;
			// ロックオン非表示なら処理を飛ばす.
			if( target.lockOnMode == LockonTarget.LockOnMode.Invisible )
			{
				// Targets in Invisible mode are never candidates.
				continue;
			}
			// ロックオン対象の座標を求める.
			Vector3 enemy_pos = target.transform.position;

			// 優先度を求める.
			float point = calc_lockon_point( enemy_pos, anchor_right_top, camera_dir );

			// ターゲットが後ろにいるなら無効.
			if( point <= 0.0f )		{ continue; }

			if (list_target.Count <= list_count)
			{
				list_target.Add(new LockonCameraParameter(point, target));
			}
			else
			{
				list_target[list_count].SetParameter(point, target);
			}

			++list_count;
		}

		// リストのあまりを削除
		if (list_target.Count > list_count)
		{
			// Drops entries left over from an earlier, longer search.
			list_target.RemoveRange(list_count, list_target.Count - list_count);
		}

		// リストのソート.
		if( null != list_target && list_target.Count > 0 )
		{
			list_target.Sort( ( LockonCameraParameter a, LockonCameraParameter b ) =>
							 {
								 // Descending by Point, the integer score times 100.
								 return b.Point - a.Point;
							 } );

			is_search = true;
		}

		return is_search;
	}

	/// <summary>
	/// ロックオンポイントを求める.
	/// </summary>
	private float calc_lockon_point( Vector3 _enemy_position, Vector2 _anchor_right_top, Vector3 _camera_dir )
	{
		// Positive z means in front of the camera; behind scores 0 and is skipped by the caller.
		Vector3 position = SingletonMonoBehaviour<GameManager>.Instance.playerCamera.WorldToScreenPoint( _enemy_position );

		// カメラの背後だったら判定しない.
		if( position.z < 0.0f ) { return 0.0f; }

		// アンカーの右上とターゲットの座標を求めて、中心距離を求める.
		float distance_sqr = ( ( Vector2 )position - _anchor_right_top ).sqrMagnitude;

		// 距離の補正を求める.
		float distance_rate = CENTER_DISTANCE_SQR - distance_sqr;
		// Screen score: 20 at the point from AnchorPositionLaw(Right, Top), falling to 0 at
		// CENTER_DISTANCE. Example at 450 px with 900: (810000 - 202500) / 810000 * 20 = 15.
		distance_rate		= Mathf.Clamp( distance_rate, 0.0f, CENTER_DISTANCE_SQR ) / CENTER_DISTANCE_SQR * MAX_CENTER_POINT;
	
		// 敵オブジェクトとの距離を算出.
		float distance_sqrMagnitude = ( _enemy_position - camera_pos ).sqrMagnitude;

		// 距離ポイント.
		float distance_point = LOCKOFF_DISTANCE_SQR - distance_sqrMagnitude;
		// Range score: 17 at the camera, 0 at 10000 units. Example at 5000: 0.75 * 17 = 12.75.
		distance_point = Mathf.Clamp( distance_point, 0.0f, LOCKOFF_DISTANCE_SQR ) / LOCKOFF_DISTANCE_SQR * MAX_LOCKON_POINT;

		// The product is at most 340; with 15 and 12.75 it is 191.25, stored as Point 19125. A
		// zero in either factor removes the target.
		return distance_point * distance_rate;
	}

	/// <summary>
	/// ターゲットの追加.
	/// </summary>
	/// <param name="_current_target_object_id">現在のターゲットのオブジェクトID.</param>
	/// <param name="_next_target">次にターゲットとなるパラメータ.</param>
	/// <param name="_change_ui_target">ターゲット表示情報を変更するかどうか.</param>
	private void set_target( FieldObjectId _current_target_object_id, LockonCameraParameter _next_target, bool _change_ui_target )
	{
		// 見ていた対象を保持する.
		lockon_target = _next_target;

		// 見ている座標が変わってなければ処理を飛ばす.
		if( _current_target_object_id.Value == lockon_target.fieldObjectId.Value ) { return; }

		// 初めての座標なら、原点を移動して補間は行わない.
		if( _current_target_object_id.Value == FieldObjectId.InvalidFieldObjectId.Value )
		{
			// 座標を初期化して、補間しないようにする.
			initalize_lockon_position();
		}

		// 敵の時は補間してターゲットの場所に移動する.
		if( lockon_object_type == FieldObjectType.Enemy )
		{
			// Only enemy markers glide to a new target; other types jump.
			is_interpolation_ui = true;
		}
		
		// UIのターゲットを変更.
		if( true == _change_ui_target )
		{
			// The UI state changes only when the caller asks for it.
			SingletonMonoBehaviour<UILockonTarget>.Instance.ChangeLockon( lockon_object_type, CameraLockonState.Target );
		}
	}

	/// <summary>
	/// ロックオン処理. ( ロックオン中の処理 ).
	/// </summary>
	/// <param name="_rot_y_rad"> 回転値.</param>
	/// <param name="_camera_distance">カメラとプレイヤーとの距離.</param>
	private void update_is_lockon( ref float _rot_y_rad, float _camera_distance )
	{
		// 対象が無ければロックオン解除.
		if( false == lockon_target.isValid
		||	lockon_target.targetMode == LockonTarget.LockOnMode.Invisible )
		{
			// An invalid or Invisible target ends the lockon.
			ReleaseLockon( true );
			return ;
		}

		// プレイヤーの位置を取得する.
		Vector3 player_pos = this.player_pos;

		// ロックオン対象の座標を求める.
		Vector3 target_pos = lockon_target.lockonPosition;

		// 一定以上の距離ならロックオン解除.
		float distance_sqr = (player_pos - target_pos).sqrMagnitude;

		// Measured from the player, not the camera; beyond 10000 units the lockon ends.
		if( distance_sqr > LOCKOFF_DISTANCE_SQR )
		{
			ReleaseLockon( true );
			return;
		}

		// プレイヤーとカメラの向きを無視する.
		player_pos.y	= 0.0f;
		// Dropping y keeps the yaw calculation horizontal.
		target_pos.y	= 0.0f;

		// 対象方向のベクトルを求める.
		Vector3 direction = ( target_pos - player_pos ).normalized;

		// 「pos」方向のベクトルと正面ベクトルとの角度を求める.
		float forward_angle = Vector3.Angle( Vector3.forward, direction );
		// 「pos」方向のベクトルと右ベクトルとの角度を求める.
		float right_angle	= Vector3.Angle( Vector3.right,   direction );

		// Converts the 0 to 180 angle into 0 to 360 yaw clockwise from +Z; e.g. a target along -X
		// gives forward 90 and right 180, so 360 - 90 = 270.
		float angle = 0.0f;

		// 回転値を求める.
		if( right_angle < 90.0f )
		{
			angle = forward_angle;
		}
		else
		{
			angle = 360.0f - forward_angle;
		}

		// カメラとのターゲットまでの距離で補間を変更する.
		float interpolate_rate = Mathf.Clamp( distance_sqr, 0.0f, INTERPOLATE_RATE_DISTANCE_SQR );
		// Targets 300 units or more away turn at full speed; at 100 units, 10000/90000 is about
		// 0.11, clamped to 0.2, so near targets turn slower.
		interpolate_rate = interpolate_rate / INTERPOLATE_RATE_DISTANCE_SQR;

		interpolate_rate = Mathf.Clamp( interpolate_rate, MIN_INTEROPOLATE_RATE, 1.0f );

		// 角度を限界まで回転させる ( ロックオン時限定 ).
		_rot_y_rad = Mathf.LerpAngle( _rot_y_rad * Mathf.Rad2Deg, angle, Time.deltaTime * LOCKON_DAMPING * interpolate_rate ) * Mathf.Deg2Rad;
	}

	/// <summary>
	/// ロックオンの解除.
	/// </summary>
	/// <param name="_init_target">ターゲットの初期化.</param>
	public void ReleaseLockon(bool _init_target)
	{
		// UILockonTargetの設定 ( 進行方向のみの表示では何もしない ).
		if( SingletonMonoBehaviour<UILockonTarget>.Instance.IsShowState( lockon_object_type ) )
		{
			SingletonMonoBehaviour<UILockonTarget>.Instance.ChangeLockon( lockon_object_type, CameraLockonState.None );
		}

		// ターゲットを初期化しない場合は処理を飛ばす.
		if( true == _init_target
		&&  true == lockon_target.isValid )
		{
			// With _init_target false the current target is kept.
			lockon_target	= LockonCameraParameter.InvalidParameter;
		}

		if( true == isLockon )
		{
			// The lock-off sound plays only on a real change from locked to unlocked.
			isLockon = false;

			// SE再生
			PlayerCommonSEList.PlaySE( PlayerCommonSEType.LOCK_OFF, player_pos );
		}
	}

	/// <summary>
	/// ロックオン機構無効.
	/// </summary>
	public void DisableLockonImmediate()
	{
		if( true == lockon_target.isValid )
		{
			// With no valid target Initalize is skipped, so isLockon keeps its value.
			Initalize();
		}
		// UILockonTargetの設定 ( 進行方向のみの表示では何もしない ).
		if( SingletonMonoBehaviour<UILockonTarget>.Instance.IsShowState( lockon_object_type ) )
		{
			// Only a show state gets the UI Disable call.
			SingletonMonoBehaviour<UILockonTarget>.Instance.Disable( lockon_object_type );
		}
	}

	/// <summary>
	/// ロックオンの開始
	/// </summary>
	/// <param name="_target">ターゲット</param>
	public void EnableLockon(LockonCameraParameter _target)
	{
		// Locking again onto the same object ID does nothing; a different ID switches without a
		// release.
		if( true == isLockon )
		{
			// ターゲットの座標が変わってなければ処理を飛ばす.
			if( lockon_target.fieldObjectId.Value == _target.fieldObjectId.Value ) { return ; }
		}

		// ロックオン.
		isLockon = true;

		// Turns off marker gliding so the marker jumps straight to the locked target.
		is_interpolation_ui = false;

		// UILockonTargetの設定.
		SingletonMonoBehaviour<UILockonTarget>.Instance.ChangeLockon( lockon_object_type, CameraLockonState.Lockon );

		// ターゲットを保持.
		lockon_target = _target;

		// SE再生
		PlayerCommonSEList.PlaySE( PlayerCommonSEType.LOCK_ON, player_pos );
	}

	/// <summary>
	/// ロックオンUIの表示を更新.
	/// </summary>
	private void update_lockon_ui_pos()
	{
		// 対象がいない場合は何もしない
		if( !lockon_target.isValid )
		{
			// No valid target leaves the marker where it is.
			return;
		}

		// ターゲットとなる座標が変わったら補間してから表示.
		if( true == is_interpolation_ui )
		{
			// 滑らかな移動にする.
			lockon_current_pos = Vector3.Lerp( lockon_current_pos, lockon_target.lockonPosition, Time.deltaTime * UI_DAMPING );

			// The limit of 100 is a squared distance, so gliding stops within 10 units.
			float sqr_distance = ( lockon_current_pos - lockon_target.lockonPosition ).sqrMagnitude;

			if( sqr_distance < UI_INTERPOLATION_FINISH )
			{
				is_interpolation_ui = false;
			}
		}
		else
		{
			// 目標地点に到達していた場合は、変数に代入だけしておく.
			lockon_current_pos = lockon_target.lockonPosition;
		}

		// 画面の位置に反映.
		Vector3 screen_pos = SingletonMonoBehaviour<GameManager>.Instance.playerCamera.WorldToScreenPoint( lockon_current_pos );
		// The marker is placed at the camera's screen projection of the smoothed point.
		SingletonMonoBehaviour<UILockonTarget>.Instance.SetNodePos( lockon_object_type, screen_pos );
	}
}
