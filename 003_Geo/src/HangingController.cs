/*
 * Detects a ledge below a point ahead of and above the player, snaps the player onto it, and then
 * keeps the hands on that ledge each frame. CheckHanging raycasts and stores the hit object plus a
 * grab point in that object's local space. ExecHanging moves the player there and freezes gravity,
 * movement and stamina recovery, and the push event callback arms per-frame correction in
 * UpdateHangingOffset. PlayHangingAction leaves the hang by jumping or falling. SetReferences must
 * run before ExecHanging or UpdateHangingOffset, which use the move and stamina units it fetches.
 */
using UnityEngine;

/// <summary>
/// ぶら下がりコントローラ
/// </summary>
public class HangingController : IHangingController, IPlayerOperationUnit
{
	// ぶら下がり判定持続角度
	const float BORDER_HANGING_ANGLE = 60.0f;

	PlayerController player_controller;
	IPlayerMove player_move;
	IPlayerStamina player_stamina;

	/// <summary>
	/// Stays set after the player leaves the hang; only a new CheckHanging hit replaces it.
	/// </summary>
	Transform hanging_target;
	Collider hit_collider;
	/// <summary>
	/// Grab point in hanging_target's local space, so it follows the target if the target moves or
	/// turns.
	/// </summary>
	Vector3 hanging_raw_point;


	/// <summary>
	/// Hand offset in player local space; with no rotation and the player at the origin, the hand
	/// sits at (0, 190, 45).
	/// </summary>
	readonly Vector3 OFFSET_POS_HANG = new Vector3(0.0f, 190.0f, 45.0f);

	/// <summary>
	/// Ray origin in player local space, placed higher and further forward than the hand.
	/// </summary>
	readonly Vector3 OFFSET_RAYCAST = new Vector3(0.0f, 200.0f, 100.0f);


	public HangingController(PlayerController _player_controller)
	{
		player_controller = _player_controller;
	}

	public OperationUnitType OperationUnitType { get { return global::OperationUnitType.HangingController; } }

	public bool IsPublic { get { return true; } }

	public void SetReferences()
	{
		player_move = player_controller.GetOperationUnit<IPlayerMove>(global::OperationUnitType.PlayerMove);
		player_stamina = player_controller.GetOperationUnit<IPlayerStamina>(global::OperationUnitType.PlayerStamina);
	}

	public bool isMemirizingOffset { get; private set; }

	/// <summary>
	/// ぶら下がり地点
	/// </summary>
	Vector3 hanging_point
	{
		get
		{
			if (hanging_target == null) {
				return Vector3.zero;
			}
			// Rebuilds the world grab point from the stored local offset and the target's current
			// pose.
			return hanging_target.position + hanging_target.rotation * hanging_raw_point;
		}
	}

	/// <summary>
	/// 直立時のプレイヤー位置
	/// </summary>
	Vector3 player_base_position
	{
		get
		{
			if (player_controller == null) {
				return Vector3.zero;
			}
			return player_controller.transform.position;
		}
	}

	/// <summary>
	/// プレイヤー手首の現在地
	/// </summary>
	Vector3 player_hand_position
	{
		get
		{
			if (player_controller == null) {
				return Vector3.zero;
			}
			return player_controller.transform.position + player_controller.transform.rotation * OFFSET_POS_HANG;
		}
	}

	/// <summary>
	/// ぶら下がり判定演算用の原点位置を返します。
	/// </summary>
	Vector3 raycast_position
	{
		get
		{
			if (player_controller == null) {
				return Vector3.zero;
			}
			return player_controller.transform.position + player_controller.transform.rotation * OFFSET_RAYCAST;
		}
	}

	/// <summary>
	/// オフセットの結果付けを行う
	/// </summary>
	public void UpdateHangingOffset()
	{
		var is_add_offset = (player_controller.LocationState == PlayerLocationState.Hanging);

		// 判定対象が無ければ終了
		if (hanging_target == null) {
			return;
		}

		// ぶら下がり中以外は演出非対象
		if (!is_add_offset) {
			return;
		}

		// ぶら下がり判定中は以下演出は無し
		if(!isMemirizingOffset) {
			return;
		}

		// 腕の長さの辻褄を合わせるための移動量
		var arm_delta_position = hanging_point - player_hand_position;
		// Applied as a movement delta each frame, so the hand, rather than the player root, is
		// pulled onto the grab point.
		player_move.AddDeltaPosition(arm_delta_position);

		// キャラの向きを、ぶら下がる角度に向けて回転させる
		var hanging_direction = hanging_point - player_base_position;
		// The y component is dropped, so the player only yaws toward the grab point and never
		// pitches.
		var hanging_angle = Quaternion.LookRotation(new Vector3(hanging_direction.x, 0, hanging_direction.z), Vector3.up);
		player_controller.transform.rotation = hanging_angle;
	}

	/// <summary>
	/// ぶら下がりの判定
	/// </summary>
	public bool CheckHanging(float _distance)
	{
		var is_hanging = false;
		var ray = new Ray(raycast_position, Vector3.down);
		var layer_mask = Layer.MaskFromType(Layer.Type.Ground_Hanging);
		RaycastHit hit;
		// Casts straight down from raycast_position for _distance units, against the
		// Ground_Hanging layer only.
		is_hanging = Physics.Raycast(ray, out hit, _distance, layer_mask);
		if (!is_hanging) {
			return is_hanging;
		}

		hanging_target = hit.transform;
		hit_collider = hit.collider;
		// Takes the closest point on the collider's bounding box to the hand, not on its exact
		// surface.
		var closest_point = hit_collider.ClosestPointOnBounds(player_hand_position);
		hanging_raw_point = calcrate_local_offset(hanging_target, closest_point);

		// Clearing this stops UpdateHangingOffset until the push event registered by ExecHanging
		// fires.
		isMemirizingOffset = false;

		return is_hanging;
	}

	/// <summary>
	/// ぶら下がり開始
	/// </summary>
	public void ExecHanging()
	{
		if (hanging_target == null) { return; }

		// 向き調整
		player_controller.transform.rotation.SetLookRotation(hanging_point);

		var delta_position = hanging_point - player_base_position;
		// Moves the player's base, not the hand, onto the grab point; the per-frame offset later
		// corrects for arm length.
		player_move.AddDeltaPosition(delta_position);

		player_move.AddEventHangingPush(event_hanging_push_at_first);

		// Gravity, movement and stamina recovery are not restored in this class except for the
		// recovery unlock on the fall paths of PlayHangingAction.
		player_controller.SwitchGravityState(false);
		player_controller.SwitchEnableMove(false);

		player_stamina.LockRecovery();
	}

	/// <summary>
	/// ぶら下がり中でのアクション
	/// </summary>
	public void PlayHangingAction(ActionControl.MOVE_DIRECTION _direction)
	{
		var is_hanging = (player_controller.LocationState == PlayerLocationState.Hanging);

		if (!is_hanging) { return; }

		// If the ledge object has been destroyed, Unity's null check makes this true and the
		// player drops.
		if (null == hanging_target)
		{
			player_controller.StartFreefall();
			player_stamina.UnlockRecovery();
			return;
		}

		switch (_direction)
		{
			case ActionControl.MOVE_DIRECTION.Forward:
				{
					// This branch leaves stamina recovery locked; the Backward and lost-target
					// paths unlock it.
					player_controller.StartJump();
				}
				break;

			case ActionControl.MOVE_DIRECTION.Backward:
				{
					player_controller.StartFreefall();
					player_stamina.UnlockRecovery();
				}
				break;
		}
	}

	/// <summary>
	/// ぶら下がり直後のイベントハンドラ
	/// 次のフレームからオフセット演算を行う
	/// </summary>
	void event_hanging_push_at_first()
	{
		// Set once after the hang push, so per-frame offsets begin only after the initial snap.
		isMemirizingOffset = true;
	}

	/// <summary>
	/// ぶら下がり地点のローカルポジションを返します。
	/// </summary>
	Vector3 calcrate_local_offset(Transform _root, Vector3 _global_position)
	{
		// With the root at (10, 0, 0) and no rotation, the point (10, 5, 2) gives the local offset
		// (0, 5, 2); with a rotation, the inverse turns the delta into the root's axes.
		var delta_position = _global_position - _root.position;
		var local_rotation = Quaternion.Inverse(_root.rotation);

		return local_rotation * delta_position;
	}
}
