/*
 * Drives an AI-controlled companion character that follows the local player, fights the enemy
 * reported by the player's own controller, and uses a recovery item when HP is low. Update runs
 * every frame: it broadcasts position and releases guard holds, then, unless the character is
 * damaged, dead or starting a link aid, it runs the AI. The AI re-evaluates its state about once a
 * second through check_state, then either follows a path with ApcNavigator in update_trace or
 * requests attacks. Attacks go through TryAction, which checks combo branch timing, and then
 * use_action, which applies the action locally and sends it through Field3DCommManager. Hit
 * callbacks emit effects and send collision data for hits the companion lands.
 */
using Geo.Client;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;
using UnityEngine;

/// <summary>
/// Builds the companion's per-frame logic on PlayerControllerOthersBase; the explicit interface
/// members at the end forward to base-class members.
/// </summary>
public class PlayerControllerApc : PlayerControllerOthersBase, IUniqueFunctions, IOthersPlayerBase, IApcPlayerOnly, IPlayerOperationUnit
{
	#region const定数
	/// <summary>
	/// Seconds between regular AI re-evaluations in check_state; TryAutoGuard also uses it as the
	/// length of its guard cycle.
	/// </summary>
	const float UPDATE_TIME_AI = 1.0f;
	/// <summary>
	/// Beyond this horizontal distance to the final path point, update_trace multiplies move speed
	/// by SPEED_ACCEL_MAG; for example, speed 500 at 1500 units away becomes 600.
	/// </summary>
	const float SPEED_ACCEL_DISTANCE = 1000.0f;
	const float SPEED_ACCEL_MAG = 1.2f;
	/// <summary>
	/// Item master ID used for recovery, how many times the AI may use it, and the cooldown in
	/// seconds between uses.
	/// </summary>
	const int USE_RECOVERY_ITEM_MASTER_ID = 13;
	const int USE_RECOVERY_ITEM_COUNT = 3;
	const float USE_RECOVERY_ITEM_TIME = 5f;
	/// <summary>
	/// Delay after a jump before AIR_COMBO_1 is tried; check_state also compares rateHP against
	/// this 0.3 value.
	/// </summary>
	const float AIR_ATTACK_TIME = 0.3f;
	#endregion

	#region プロパティ

	/// <summary>
	/// OwnerTrace, OwnerTrace20 and EnemyTrace follow a navigation path; the other states request
	/// actions each frame instead.
	/// </summary>
	public enum ApcAIAction
	{
		/// <summary>
		/// Owner trace with a 2000-unit stop distance, chosen when recovery is wanted but the item
		/// is not used from the current spot.
		/// </summary>
		OwnerTrace20,
		USE_RECOVERY_BALL,
		OwnerTrace,
		EnemyTrace,
		AIR_ATTACK,
		RANDOM_ATTACK,
	}

	public ApcAIAction ApcAIActionState { get; private set; }

	/// <summary>
	/// Refreshed from the owner's PlayerControllerOwn on each check_state and cleared to null once
	/// it is no longer valid.
	/// </summary>
	public Enemy TargetEnemy { get; private set; }
	ApcNavigator apc_navigator;
	/// <summary>
	/// Created lazily on first access.
	/// </summary>
	ApcNavigator ApcNavigator
	{
		get
		{
			if (apc_navigator == null)
			{
				apc_navigator = new ApcNavigator();
			}
			return apc_navigator;
		}
	}

	/// <summary>
	/// Time of the last check_state; the next regular re-evaluation comes UPDATE_TIME_AI seconds
	/// later.
	/// </summary>
	float update_time_ai;
	/// <summary>
	/// Earliest time send_move_req may send again.
	/// </summary>
	float next_send_time;

	/// <summary>
	/// Earliest time another recovery item may be used; it is 0 at start, so the first use has no
	/// wait.
	/// </summary>
	float use_recovery_item_time;
	/// <summary>
	/// Remaining recovery uses; can_use_recovery_ball refuses once this reaches 0.
	/// </summary>
	int use_recovery_item_count = USE_RECOVERY_ITEM_COUNT;

	PlayerController owner;
	/// <summary>
	/// Looked up from GameManager's playerController on first access; a null result is not cached,
	/// so it is looked up again next time.
	/// </summary>
	PlayerController Owner
	{
		get
		{
			if (owner == null)
			{
				owner = SingletonMonoBehaviour<GameManager>.Instance.playerController;
			}
			return owner;
		}
	}

	/// <summary>
	/// Both fall back to zero when PlayerController is null.
	/// </summary>
	public Vector3 Position{ get { return ( PlayerController != null ) ? PlayerController.gameObject.transform.position : Vector3.zero ; } }
	public float RotationY { get { return ( PlayerController != null ) ? PlayerController.transform.eulerAngles.y : 0.0f ; } }
	public Vector3 moveVectorDirection { get; private set; }

	public PlayerControlType ControlType { get { return PlayerControlType.Others; } }
	public OperationUnitType OperationUnitType { get { return OperationUnitType.UniqueOperation; } }
	public bool IsPublic { get { return true; } }

	/// <summary>
	/// False until on_activate_player completes; while it is false, change_dest_position activates
	/// the character at the destination instead of turning it.
	/// </summary>
	bool b_is_first_moving;

	/// <summary>
	/// Time of the last successful jump request, which air_attack uses to delay the aerial combo.
	/// </summary>
	float jumped_time;
	/// <summary>
	/// Index into the random action tables, reduced modulo the table length before each pick.
	/// </summary>
	int random_actions_num;

	static readonly ActionControl.ACTIONS[] random_actions_ground = new ActionControl.ACTIONS[]
	{
		ActionControl.ACTIONS.COMBO_1, ActionControl.ACTIONS.COMBO_2, ActionControl.ACTIONS.STRONG, ActionControl.ACTIONS.DEFAULT_JUMP
	};
	static readonly ActionControl.ACTIONS[] random_actions_aerial = new ActionControl.ACTIONS[]
	{
		ActionControl.ACTIONS.AIR_COMBO_1, ActionControl.ACTIONS.AIR_COMBO_2, ActionControl.ACTIONS.AIR_STRONG
	};

	/// <summary>
	/// Squared horizontal attack range per blade type: 300 for Hammer, 450 for Spear and 300 for
	/// any other type. It is squared so it can be compared with sqrMagnitude without a square root.
	/// </summary>
	static int get_sqrrange(BLADE_TYPE _blade_type)
	{
		switch (_blade_type)
		{
			case BLADE_TYPE.Hammer:
				return 300 * 300;

			case BLADE_TYPE.Spear:
				return 450 * 450;
		}
		return 300 * 300;
	}
	#endregion

	#region PlayerController_CSから

	#region コンストラクタ
	/// <summary>
	/// Starting in OwnerTrace builds a path to Owner.gameObject at once, so GameManager's
	/// playerController must already be set.
	/// </summary>
	public PlayerControllerApc(PlayerController _player_controller)
		: base(_player_controller)
	{
		// さあ、一緒に戦おう
		SetApcAIAction(ApcAIAction.OwnerTrace);
	}
	#endregion //コンストラクタ

	/// <summary>
	/// Places and shows the character through on_activate_player; if PlayerController's Start has
	/// not run yet, only the rotation is applied.
	/// </summary>
	public void InitPositionAndRotation(Vector3 _v_init_pos, float _roty_degree)
	{
		on_activate_player(ref _v_init_pos);
		PlayerController.transform.rotation = Quaternion.Euler(0, _roty_degree, 0);
	}

	/// <summary>
	/// Stores the new state and rebuilds the navigation path for tracing states: stop distance 200
	/// for the owner, 2000 for OwnerTrace20 and 0 for an enemy. Action states keep the current
	/// path. EnemyTrace reads TargetEnemy.enemyController, so callers check is_valid_target_enemy
	/// first.
	/// </summary>
	public void SetApcAIAction(ApcAIAction _new_state)
	{
		ApcAIActionState = _new_state;
		switch (_new_state)
		{
			case ApcAIAction.OwnerTrace:
				set_navigation_path(Owner.gameObject, 20 * 10);
				break;
			case ApcAIAction.OwnerTrace20:
				set_navigation_path(Owner.gameObject, 20 * 100);
				break;
			case ApcAIAction.EnemyTrace:
				set_navigation_path(TargetEnemy.enemyController.gameObject, 0);
				break;
			case ApcAIAction.USE_RECOVERY_BALL:
			case ApcAIAction.AIR_ATTACK:
			case ApcAIAction.RANDOM_ATTACK:
				break;
			default:
				// Unknown values fall back to OwnerTrace.
				SetApcAIAction(ApcAIAction.OwnerTrace);
				break;
		}
	}

	/// <summary>
	/// Movement is broadcast and guards are released before the damage and link-aid checks, so
	/// these two steps still run while the AI itself is paused.
	/// </summary>
	public void Update()
	{
		// 移動情報送信
		send_move_req();

		// 保持モーションからの解放
		release_hold_motion();

		if (DamageManager.isDamaged || DamageManager.isDead)
		{
			// ダメージ、死亡中は無視
			return;
		}
		if (PlayerController.isStartLinkAid)
		{
			// りんく動作開始中
			return;
		}

		// AI update
		if (update_time_ai + UPDATE_TIME_AI < Time.time)
		{
			// Regular re-evaluation, roughly once every UPDATE_TIME_AI seconds; check_state resets
			// the timer itself.
			check_state();
		}

		switch (ApcAIActionState)
		{
			case ApcAIAction.OwnerTrace20:
			case ApcAIAction.OwnerTrace:
			case ApcAIAction.EnemyTrace:
				update_trace();
				break;
			case ApcAIAction.USE_RECOVERY_BALL:
			case ApcAIAction.AIR_ATTACK:
			case ApcAIAction.RANDOM_ATTACK:
				// While an action plays, check_state runs every frame, so a combo branch can be
				// requested as soon as its timing opens.
				if (ActCtrlsManager.isActionRunning)
				{
					// アクションしてる時はスルー
					check_state();
				}
				else 
				{
					// When check_use_action finds no enemy in range, the state stays as it is
					// until the next regular check_state changes it.
					if (check_use_action(ApcAIActionState))
					{
						return;
					}
				}
				break;
			default:
				SetApcAIAction(ApcAIAction.OwnerTrace);
				break;
		}

	}
	/// <summary>
	/// Sends HOLD_RELEASE in any frame whose current action is GUARD or GUARD_AIR, so a guard
	/// started by TryAutoGuard ends on the next Update.
	/// </summary>
	void release_hold_motion()
	{
		if (ActCtrlsManager.Info.currAction == ActionControl.ACTIONS.GUARD
			|| ActCtrlsManager.Info.currAction == ActionControl.ACTIONS.GUARD_AIR)
		{
			// ひとりでに抜けてあげる(PlayerController_Update.csから)
			ActCtrlsManager.ActionSelectorOther(ActionControl.ACTIONS.HOLD_RELEASE, 0, 0, false);
		}
	}

	/// <summary>
	/// Works in priority order: recovery when HP is low, then refreshing the target from the owner,
	/// then attacking if the target is in range, then tracing the target or the owner.
	/// </summary>
	void check_state()
	{
		update_time_ai = Time.time;
		// Recovery applies when PlayerStatusManager's rateHP is below 0.3, uses are left and the
		// cooldown has passed. Within 4000 units of the owner (a squared compare), the item is
		// used. If the owner is farther away, or the use fails, the companion heads to the owner
		// with a 2000-unit stop distance.
		if (Owner != null  // さあ、一緒に戦おう
			&& SingletonMonoBehaviour<PlayerStatusManager>.IsEntity
			&& SingletonMonoBehaviour<PlayerStatusManager>.Instance.rateHP < AIR_ATTACK_TIME  // ピンチ！
			&& can_use_recovery_ball())  // AIでは連続使用不可とする（必要になったら復活アイテムテーブル用意する）
		{
			Vector3 ownertrace = Owner.gameObject.transform.position - Position;
			if (ownertrace.sqrMagnitude < (20 * 100 * 2) * (20 * 100 * 2) && use_recovery_ball())  // プレイヤーとの距離が2000cm未満ならリンク回復アイテム
			{
				SetApcAIAction(ApcAIAction.USE_RECOVERY_BALL);
				return;
			}
			else
			{
				SetApcAIAction(ApcAIAction.OwnerTrace20);
				return;
			}
		}
		if (Owner != null)
		{
			// TargetEnemy is only replaced when the owner has a PlayerControllerOwn unit;
			// otherwise the previous target is kept.
			PlayerControllerOwn own = Owner.GetOperationUnit<PlayerControllerOwn>(OperationUnitType.UniqueOperation);
			if (own != null)
			{
				TargetEnemy = own.GetApcTargetEnemy();
			}
		}

		// Passing the current state lets an ongoing AIR_ATTACK continue even after the enemy is no
		// longer 300 units higher.
		if (check_use_action(ApcAIActionState))
		{
			return;
		}

		if (is_valid_target_enemy(TargetEnemy))
		{
			SetApcAIAction(ApcAIAction.EnemyTrace);
		}
		else
		{
			TargetEnemy = null;
			SetApcAIAction(ApcAIAction.OwnerTrace);

		}
	}

	/// <summary>
	/// The character is turned toward the path only when the navigator builds a path and yields a
	/// first point; otherwise the old destination stays.
	/// </summary>
	void set_navigation_path(GameObject _target, float _distance)
	{
		Vector3 dest_position;
		if (ApcNavigator.SetPathList(PlayerController.gameObject, _target, _distance))
		{
			if (ApcNavigator.TryGetFirstDestPosition(out dest_position))
			{
				// 目標地点セット
				change_dest_position(dest_position);
			}
		}
	}

	/// <summary>
	/// Moves the character one frame along the path. It returns without moving while movement is
	/// disabled, while a motion or loop event plays, or when the path is empty.
	/// </summary>
	void update_trace()
	{
		if (ActCtrlsManager.isValid && !ActCtrlsManager.IsEnableMove())
		{
			return;
		}

		if (PlayerFieldAction.isMotion)
		{
			// モーション再生中はオートパスフォローなし
			return;
		}

		if (LoopMotionEvent.isRunLoopEvent)
		{
			// GimmickOperation中は、オートパスフォローなし
			return;
		}

		Vector3 dest_position;
		if (!ApcNavigator.TryGetFirstDestPosition(out dest_position))
		{
			return;
		}
		Vector3 dest_last;
		if (!ApcNavigator.TryGetLastDestPosition(out dest_last))
		{
			return;
		}

		// Horizontal distance to the final point, used for both the speed boost and the arrival
		// test.
		Vector3 error_vector = dest_last - Position;
		error_vector.y = 0;

		// 再生中のアクション使用の都合で、こちらから向き変更。ApplyRotateYはPlayerController_Update.csでも呼ばれてるが、適用後に向きを変更していたため、ここで適用
		ActCtrlsManager.ApplyRotateY_OtherPart();

		// 移動速度を計算
		float move_speed = PlayerController.playerMoveSpeed;
		if (SPEED_ACCEL_DISTANCE * SPEED_ACCEL_DISTANCE < error_vector.sqrMagnitude)
		{
			move_speed *= SPEED_ACCEL_MAG;
		}

		// Arrival needs fewer than 3 points left and a position within the navigator's squared
		// stop distance. The path is then cleared, and set_next_dest_position makes the character
		// stand when no point is left.
		if (ApcNavigator.GetPathCount() < 3 && error_vector.sqrMagnitude < ApcNavigator.SqrDistance)
		{
			// 経路があと2つ以下で、目標地点から一定距離以内のとき、移動を完了とする
			moveVectorDirection = Vector3.zero;
			ApcNavigator.PathClear();
			set_next_dest_position();
			return;
		}

		// 動かす
		Vector3 error = dest_position - Position;
		error.y = 0;
		// Squared distance covered this frame; for example, speed 600 at deltaTime 0.016 gives 9.6
		// units, which is compared as 92.16.
		float delta_sqrmag = move_speed * move_speed * Time.deltaTime * Time.deltaTime;
		if (error.sqrMagnitude < delta_sqrmag)
		{
			// フレーム毎の最大速度で比較して、目標地点に到達していたら
			PlayerMove.AddDeltaPosition(error);
			moveVectorDirection = Vector3.zero;
			set_next_dest_position();
			return;
		}
		else
		{
			// 目標位置に到達していない：その位置に移動
			moveVectorDirection = error.normalized;
			// Otherwise a full-speed move is requested along the horizontal direction, and
			// PlayerMove carries out the actual displacement.
			PlayerMove.RequestAddPosition(moveVectorDirection * move_speed);
		}

		// 待機モーション以上のモーションを許可するべき条件 && 了承状態かどうか
		bool mot_condition = (PlayerController.LocationState == PlayerLocationState.Grounded);
		if (mot_condition && ActCtrlsManager.IsEnableMove())
		{
			// MoveMotionSelectorをOwnerと共通にして同じ挙動にする
			PlayerController.MoveMotionSelector();
		}
	}

	/// <summary>
	/// Teleports the character and drops the path; used when there is no model data to animate.
	/// </summary>
	void other_player_move_instantry(Vector3 _destPos)
	{
		ApcNavigator.PathClear();
		// 動かす(仕方なくポジション弄る)
		PlayerController.gameObject.transform.position = _destPos;
	}

	/// <summary>
	/// Advances to the next path point and turns toward it. With no point left, motion is reset
	/// over 0.1 and the move state is set to Stand if it is not already.
	/// </summary>
	void set_next_dest_position()
	{
		ApcNavigator.NextPath();

		Vector3 dest_position;
		if (ApcNavigator.TryGetFirstDestPosition(out dest_position))
		{
			// 目標地点セット
			change_dest_position(dest_position);
		}
		else
		{
			// 次の経路がなければ待機
			PlayerController.ResetMotion(0.1f);
			if (PlayerController.moveState != PlayerController.MOVE_STATE.Stand)
			{
				PlayerController.ChangeMoveStateAndResetMovingTime(PlayerController.MOVE_STATE.Stand);
			}
		}
	}

	/// <summary>
	/// 移動先の変更
	/// </summary>
	public void change_dest_position(Vector3 _destPos)
	{
		// The first destination doubles as the spawn point: the character is activated there, and
		// no rotation is requested on this call.
		if (!b_is_first_moving)
		{
			on_activate_player(ref _destPos);
			return;
		}

		// The vertical part is dropped so the character only yaws; if the destination is straight
		// above or below, no rotation is requested.
		Vector3 dir = _destPos - PlayerController.gameObject.transform.position;
		Vector3 dir2 = new Vector3(dir.x, 0, dir.z);
		// 移動できるか？
		if (!PlayerController.hasModelData)
		{
			other_player_move_instantry(_destPos);
		}
		else if (dir2 != Vector3.zero)
		{
			// 方向の調整
			Quaternion req_rot = Quaternion.LookRotation(dir2);
			player_request_rotate(ref req_rot, req_rot.eulerAngles.y);
		}
	}

	/// <summary>
	/// ゲーム開始時、準備が整ったタイミングで見た目や状態を現在の体力に合わせるための設定（ゲーム開始1フレーム目も動いているので、１フレーム目のみにしない）
	/// </summary>
	/// <param name="_v_init_pos"></param>
	void on_activate_player(ref Vector3 _v_init_pos)
	{
		// Does nothing until PlayerController's Start has run, which leaves b_is_first_moving
		// false so a later call retries. Otherwise it shows and places the character, creates its
		// name label and minimap icon, and sets the default animation and arms. The icon uses the
		// party icon type when a party exists.
		if (!PlayerController.isCalledStart)
		{
			return;
		}

		PlayerController.gameObject.SetActive(true);
		PlayerController.transform.position = _v_init_pos;

		PlayerController.InitMovingReceiver();

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.CreateOtherPlayerName(PlayerController.gameObject.transform, PlayerController);
		if (SingletonMonoBehaviour<PartyManager>.Instance.isExist)
		{
			PlayerIconType icon_type = SingletonMonoBehaviour<PartyManager>.Instance.GetPlayerIconType(PlayerController.PlayerId);
			SingletonMonoBehaviour<UIBtlMinimap>.Instance.CreatePlayerIcon(PlayerController.FieldObjectId, icon_type);
		}
		else
		{
			SingletonMonoBehaviour<UIBtlMinimap>.Instance.CreatePlayerIcon(PlayerController.FieldObjectId, PlayerIconType.OtherPlayer);
		}

		// プレイヤーの見た目に関する初期設定
		PlayerController.SetDefaultAnimation();
		PlayerController.SetDefaultArmsState();

		b_is_first_moving = true;
	}

	/// <summary>
	/// プレイヤーによるキャラクターの回転要請。
	/// </summary>
	void player_request_rotate(ref Quaternion _req_rot, float _rot_y_degrees)
	{
		// 各プレイヤー共通
		// 要望を置いておく
		PlayerMove.RequestRotation(_req_rot);
		// 上記の情報を元に、スティックの移動方向指示を更新しておく
		PlayerMove.UpdateStickMoveRot();

		// ActCtrlsManager
		ActCtrlsManager.RequestRotation_OtherPart(ref _req_rot, _rot_y_degrees);
	}

	/// <summary>
	/// 移動情報をを送りだす
	/// </summary>
	void send_move_req()
	{
		// Throttled to one MoveReq every 0.1 seconds; muzzle and camera rotation are sent as 0,
		// and the position as an x, y, z array.
		if (next_send_time < Time.time)
		{
			MoveReq packet_to_send = new MoveReq();

			packet_to_send.ApcFieldObjectId = PlayerController.FieldObjectId;
			packet_to_send.Position = new float[]{ Position.x, Position.y, Position.z };
			packet_to_send.Rotation = PlayerController.gameObject.transform.eulerAngles.y;
			packet_to_send.MuzzleDirection = 0.0f;
			packet_to_send.CameraRotationY = 0.0f;

			Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.Send(packet_to_send, 0);
			next_send_time = Time.time + 0.1f;
		}
	}

	bool use_recovery_ball()
	{
		// Only a successful use_item spends a use and starts the 5-second cooldown.
		if (use_item(USE_RECOVERY_ITEM_MASTER_ID))
		{
			use_recovery_item_count--;
			use_recovery_item_time = Time.time + USE_RECOVERY_ITEM_TIME;
			return true;
		}
		return false;
	}

	bool can_use_recovery_ball()
	{
		// Also refused when there is no FieldManager or it reports a restore trap.
		if (0 < use_recovery_item_count
			&& use_recovery_item_time < Time.time
			&& SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance
			&& !SingletonDeletableMonoBehaviour<FieldManager>.Instance.IsExistRestoreTrap())
		{
			return true;
		}
		return false;
	}

	bool use_item(int _master_id)
	{
		IPlayerItemUse use_item = PlayerController.GetOperationUnit<IPlayerItemUse>(OperationUnitType.PlayerItemUse);
		ActionControl.ACTIONS item_action = use_item.UseItemMasterID(_master_id);
		// The item counts as used when the item unit maps it to an action other than NONE; that
		// action is then reserved for sending through PlayerController.
		if (item_action != ActionControl.ACTIONS.NONE)
		{
			PlayerController.ReserveSendPlayerAction(item_action, 0, false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// プレイヤー非操作状態の初期化
	/// </summary>
	public void InitNonControlablePlayer()
	{
	}

	/// <summary>
	/// 移動スティックの入力でキャラクターを動かす
	/// </summary>
	public void UpdateMoveRotateFromStickHolding()
	{
	}

	/// <summary>
	/// Left empty; no stick direction is applied to this character.
	/// </summary>
	protected override void set_stick_direction_OtherPart(float _euler_angle)
	{
		// ここには来ないはず
	}

	#endregion //PlayerController_CSから

	#region player_action_CSから

	/// <summary>
	/// Attacks when the valid target's origin is within blade range horizontally. For example, 400
	/// units is in range for Spear (160000 &lt; 202500) but not for Hammer (limit 90000). Returns
	/// true once an attack state is chosen, even if the action request itself is refused.
	/// </summary>
	bool check_use_action(ApcAIAction _now_state)
	{
		if (is_valid_target_enemy(TargetEnemy))
		{
			Vector3 trace_pos = TargetEnemy.enemyController.transform.position;// 追従は原点
			Vector3 target_pos = TargetEnemy.enemyController.GetCollisionPos();// 座標は重心
			Vector3 enemytrace = trace_pos - Position;
			enemytrace.y = 0;
			float sqENDistXZ = enemytrace.sqrMagnitude;
			if (sqENDistXZ < get_sqrrange(PlayerController.bladeType))
			{
				float target_rotation_y = Quaternion.LookRotation(enemytrace).eulerAngles.y;

				// An air attack is chosen when the state is already AIR_ATTACK or the enemy's
				// collision center is more than 300 units above the character.
				if (_now_state == ApcAIAction.AIR_ATTACK
					|| 300.0f < target_pos.y - Position.y)  // 3m以上上にいる
				{
					SetApcAIAction(ApcAIAction.AIR_ATTACK);
					air_attack(TargetEnemy.fieldObjectId, target_rotation_y);
					return true;

				}
				else
				{
					SetApcAIAction(ApcAIAction.RANDOM_ATTACK);
					random_attack(TargetEnemy.fieldObjectId, target_rotation_y);
					return true;
				}
			}
		}
		return false;
	}


	bool is_valid_target_enemy(Enemy _enemy)
	{
		// Valid means present, with a controller, and not dead by HP.
		if (_enemy != null
			&& _enemy.enemyController != null
			&& !_enemy.enemyController.isDeadByHp)
		{
			return true;
		}
		return false;
	}

	void air_attack(FieldObjectId _target_object_id, float _rotation_y)
	{
		// Grounded: jump and remember when. Aerial: try AIR_COMBO_1 once 0.3 seconds have passed
		// since the last jump. Other location states do nothing.
		switch (PlayerController.LocationState)
		{
			// 地上にいたら：ジャンプ
			case PlayerLocationState.Grounded:
				if (TryAction(ActionControl.ACTIONS.DEFAULT_JUMP, _target_object_id, _rotation_y))
				{
					jumped_time = Time.time;
				}
				break;

			// 空中にいたら：一定時間後に滑空
			case PlayerLocationState.Aerial:
				if (jumped_time + AIR_ATTACK_TIME < Time.time)
				{
					TryAction(ActionControl.ACTIONS.AIR_COMBO_1, _target_object_id, _rotation_y);
				}
				break;
			default:
				return;
		}
	}

	void random_attack(FieldObjectId _target_object_id, float _rotation_y)
	{
		ActionControl.ACTIONS next_action;
		// Picks from the ground or aerial table by location. After a successful request, the index
		// grows by the whole seconds of Time.time. For example, index 0 at Time.time 7.4 becomes
		// 7, so the next ground pick is 7 % 4 = 3, DEFAULT_JUMP.
		switch (PlayerController.LocationState)
		{
			case PlayerLocationState.Grounded:
				random_actions_num = random_actions_num % random_actions_ground.Length;
				next_action = random_actions_ground[random_actions_num];
				break;
			case PlayerLocationState.Aerial:
				random_actions_num = random_actions_num % random_actions_aerial.Length;
				next_action = random_actions_aerial[random_actions_num];
				break;
			default:
				return;
		}
		// 上記いずれも、アクション可能なら使用
		if (TryAction(next_action, _target_object_id, _rotation_y))
		{
			random_actions_num += (int)Time.time;
		}
	}

	public bool TryAutoGuard(int _rotation_y)
	{
		// Guards only in the first 75% of each 1-second cycle of Time.time; at 12.8 the remainder
		// 0.8 is not under 0.75, so no guard is made. GUARD_AIR is chosen in the air.
		if (Time.time % UPDATE_TIME_AI < UPDATE_TIME_AI * 0.75f)
		{
			ActionControl.ACTIONS guard_action = PlayerController.LocationState == PlayerLocationState.Aerial ? ActionControl.ACTIONS.GUARD_AIR : ActionControl.ACTIONS.GUARD;
			if (TryAction(guard_action, FieldObjectId.InvalidFieldObjectId, 0))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 該当アクションをリクエスト
	/// </summary>
	public bool TryAction(ActionControl.ACTIONS _next_action, FieldObjectId _target_object_id, float _rotation_y)
	{
		// コンボ成立するか？
		if (ActCtrlsManager.isActionRunning)
		{
			// アクション中
			float branch_time;
			// During an action, the next one is accepted only if a branch exists from the current
			// action at this combo count and its time has already passed; the combo count then
			// comes from the branch table.
			if (TryGetBranchTiming(PlayerController.bladeType, ActCtrlsManager.Info.currAction, _next_action, ActCtrlsManager.Info.comboCount, out branch_time)
				&& branch_time < ActCtrlsManager.Info.passedTime)
			{
				int combo_count = PlayerBasicActionDataManager.GetComboCount_Branch(PlayerController.bladeType, ActCtrlsManager.Info.currAction, _next_action, ActCtrlsManager.Info.comboCount);
				use_action(_next_action, combo_count, 0, false, _target_object_id, _rotation_y);
				return true;
			}
		}
		else
		{
			// 待機中
			int combo_count = PlayerBasicActionDataManager.GetComboCount_Start(PlayerController.bladeType, _next_action);
			// When idle, the action always starts, using the starting combo count for this blade.
			use_action(_next_action, combo_count, 0, false, _target_object_id, _rotation_y);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies the action locally through RequestAction, then sends it with the character's
	/// position and facing through Field3DCommManager.
	/// </summary>
	void use_action(ActionControl.ACTIONS _action, int _combo_count, int _action_parameter, bool _is_abyss_drive, FieldObjectId _target_object_id, float _rotation_y)
	{
		// MEMO: ここでRequestRotationするのは、
		// １フレーム後にアクション適用される事前提に自滑りされてた結果、
		// スティック位置によっては、自分は向きを変えた前提なのに、アクションは古い向きであるケースがあるため
		// アクション適用のタイミングを分けたくないから
		Quaternion req_rot = Quaternion.Euler(0, _rotation_y, 0);
		PlayerMove.RequestRotation(req_rot);
		PlayerMove.UpdateStickMoveRot();

		// ActCtrlsManagerから前後切り分け
		RequestAction(_action, _combo_count,0, false, _target_object_id, _rotation_y);

		ActionControl.ActionSendingData sending_data = new ActionControl.ActionSendingData(_action,
			_action_parameter, _target_object_id, _rotation_y,
			Position, RotationY);
		Field3DCommManager.SendApcAction(PlayerController.FieldObjectId, sending_data, _combo_count, _is_abyss_drive);
	}

	/// <summary>
	/// コンボ分岐の可否判定
	/// </summary>
	/// <returns></returns>
	public static bool TryGetBranchTiming(BLADE_TYPE _blade_type, ActionControl.ACTIONS _current_action, ActionControl.ACTIONS _next_action, int _data_index, out float _branch_time)
	{
		// 何もしてなかったらgetにはね返し
		if (_current_action == ActionControl.ACTIONS.NONE)
		{
			// No current action means no branch, and -1 is returned as the time.
			_branch_time = -1;
			return false;	// 失敗がデフォ
		}

		// 貫通薬
		switch (_next_action)
		{
			case ActionControl.ACTIONS.GUARD:
			case ActionControl.ACTIONS.GUARD_AIR:
				// Buster can branch into a guard from any non-guard action through the advanced
				// branch table, if that table lists a positive time.
				if (_blade_type == BLADE_TYPE.Buster
					&& _current_action != ActionControl.ACTIONS.GUARD
					&& _current_action != ActionControl.ACTIONS.GUARD_AIR)
				{
					_branch_time = Singleton<PlayerBasicActionDataManager>.Instance.GetAdvancedBranchTime(_blade_type, _current_action, _data_index);
					if (0 < _branch_time)
					{
						return true;
					}
				}
				break;
			case ActionControl.ACTIONS.STRONG:
			case ActionControl.ACTIONS.DEFAULT_JUMP:
			case ActionControl.ACTIONS.AIR_STRONG:
				// Short blades use the advanced table for strong, jump and air strong.
				if (_blade_type == BLADE_TYPE.Short)
				{
					_branch_time = Singleton<PlayerBasicActionDataManager>.Instance.GetAdvancedBranchTime(_blade_type, _current_action, _data_index);
					if (0 < _branch_time)
					{
						return true;
					}
				}
				break;
		}

		// Without an advanced entry, the regular per-pair branch table decides; zero or a negative
		// time means no branch.
		_branch_time = Singleton<PlayerBasicActionDataManager>.Instance.GetBranchTime(_blade_type, _current_action, _next_action, _data_index);

		return (0 < _branch_time);
	}
	#endregion //player_action_CSから

	#region Handle Hit From Other System

	/// <summary>
	/// Always emits the blade hit effect. Collision data is sent only when the attack's master data
	/// exists and the enemy is alive, or when the attack is an eat attack.
	/// </summary>
	public void OnHitMeleeAttack(Vector3 _hit_pos, AttackCollisionInfo _attack_info, HitVolumeInfo _hit_info, FieldObjectId _player_field_object_id, Vector3 _player_pos, BLADE_TYPE _blade_type, bool _is_abyss_drive)
	{
		// エフェクト発生できるか？
		EfficiencyType effect_efficiency = EfficiencyType.Noraml;

		PlayerController.HitEffectController.EmitBladeEffect(effect_efficiency, _hit_pos, _player_pos, _blade_type, _is_abyss_drive, _player_field_object_id);

		// やられ判定へのあたりを起こすか
		PlayerAttackParamMaster attack_param_data = MasterDataManager.attackParamData.GetPlayerAttack(_attack_info.attackParamId);
		if (attack_param_data == null)
		{
			return;
		}
		bool isDeadEnemy = SingletonDeletableMonoBehaviour<EnemyManager>.Instance.IsDead(_hit_info.Id);

		bool isSendAttackHitData = true;

		// 死亡した敵への攻撃は送信しない
		if (isDeadEnemy)
		{
			if (!attack_param_data.isEatAttack)
			{
				isSendAttackHitData = false;
			}
		}

		if (isSendAttackHitData)
		{
			// hitしたエネミーに、攻撃した印をつける
			// 当たり判定送信
			FieldObjectId fieldObjectId = PlayerController.FieldObjectId;
			FieldObjectCollided field_object_collide_data = PlayerControllerUtilities.CreatePlayerMeleeCollidedData(FieldObjectType.Apc, fieldObjectId, _hit_info.Id, _attack_info.attackParamId, _hit_info.partsId);
			if (field_object_collide_data != null)
			{
				SingletonDeletableMonoBehaviour<Field3DCommManager>.Instance.SendCollideHit(field_object_collide_data);
			}
		}
	}

	public void OnHitProjectile(Vector3 _hit_position, HitVolumeInfo _hit_info, bool _is_abyss_drive, short _unique_id, PlayerProjectileAttackDamageCalculator _attack_calculator, PlayerProjectileMaster _projectile_data, FieldObjectId _field_object_id)
	{
		//BLADEか
		bool is_blade = true;
		// Without a calculator, the hit is treated as a blade hit.
		if (_attack_calculator != null)
		{
			is_blade = (_attack_calculator.ownCalculateType == ProjectileType.Blade);
		}

		EfficiencyType effect_efficiency = EfficiencyType.Noraml;
		if (is_blade)
		{
			// メレー風
			Vector3 p_pos = PlayerController.transform.position;
			BLADE_TYPE blade_type = PlayerController.bladeType;
			PlayerController.HitEffectController.EmitBladeEffect(effect_efficiency, _hit_position, p_pos, blade_type, _is_abyss_drive, _field_object_id);
		}
		else
		{
			PlayerController.HitEffectController.EmitBulletEffect(effect_efficiency, _hit_position, _field_object_id);
		}

		// やられ判定へのあたり
		bool isDeadEnemy = SingletonDeletableMonoBehaviour<EnemyManager>.Instance.IsDead(_hit_info.Id);
		// Dead enemies get no collision data; a hit on a player is sent with target type Player.
		if (!isDeadEnemy)
		{
			FieldObjectType target_type = FieldObjectType.Enemy;
			if (_hit_info.isPlayer)
			{
				target_type = FieldObjectType.Player;
			}
			FieldObjectCollided field_object_collide_data = PlayerControllerUtilities.CreatePlayerProjectileCollidedData(FieldObjectType.Apc, _field_object_id, _unique_id, _projectile_data.ID, _hit_info.partsId, target_type, _hit_info.Id);
			SingletonDeletableMonoBehaviour<Field3DCommManager>.Instance.SendCollideHit(field_object_collide_data);
		}
	}
	#endregion

	#region クラス外へデリゲート

	/// <summary>
	/// Explicit interface members forward to the base-class implementations.
	/// </summary>
	void IOthersPlayerBase.SetEquip()
	{
		SetEquip();
	}

	void IOthersPlayerBase.SetRotationDirect(ref Quaternion _q_rot)
	{
		SetRotationDirect(ref _q_rot);
	}

	void IOthersPlayerBase.EnableDeadStart(float _link_aid_remain_sec)
	{
		EnableDeadStart(_link_aid_remain_sec);
	}

	void IPlayerOperationUnit.SetReferences()
	{
		SetReferences();
	}
	#endregion
}
