/*
 * Control unit for the own player. Update turns the virtual stick into raw, unit and
 * camera-relative move vectors while input is enabled, and SelectAction forwards button choices to
 * the action controller. The hit handlers choose an effect strength, emit the hit effect and send
 * collision data through Field3DCommManager. SetReferences fetches sibling operation units from
 * PlayerController and must run before they are used; until then they stay null, and the methods
 * that need them skip that work.
 */
using UnityEngine;
using Geo.Common;
using Geo.Common.GameParameter;
using Geo.Common.Packet;

/// <summary>
/// 自プレイヤー固有の処理. 仮想スティックの入力を移動方向にし、選んだ行動をアクション制御へ渡し、
/// 自分の攻撃の当たりでは共通ライブラリの計算機で効果の度合いを求めて演出と当たり判定送信を行う.
/// </summary>
public class PlayerControllerOwn : IUniqueFunctions, IOwnPlayerOnly, IPlayerOperationUnit
{
	private readonly PlayerController player_controller;
	private readonly MotionNamesBase motion_names_base;

	private ActionControl.IActCtrlsManager act_ctrls_manager;
	private IPlayerTargetController target_controller;
	private IPuppeteer puppeteer;

	/// <summary>
	/// 入力を受け付けているか(InitInputEventHandler から ReleaseInputEventHandler まで).
	/// </summary>
	private bool is_input_enabled = false;

	public PlayerControllerOwn( PlayerController _player_controller, MotionNamesBase _motion_names_base )
	{
		player_controller = _player_controller;
		motion_names_base = _motion_names_base;
		// Starts with no finger recorded. Update keeps the last valid finger id even after the
		// stick is released, until InitTouchID resets it.
		lastTouchID = UIVirtualStick.INVALID_FINGER_ID;
	}

	#region IPlayerOperationUnit

	public OperationUnitType OperationUnitType { get { return OperationUnitType.UniqueOperation; } }

	public bool IsPublic { get { return true; } }

	public void SetReferences()
	{
		// Each unit is fetched by its OperationUnitType, and the methods below null-check these
		// fields before use.
		act_ctrls_manager = player_controller.GetOperationUnit<ActionControl.IActCtrlsManager>( OperationUnitType.ActCtrlsManager );
		target_controller = player_controller.GetOperationUnit<IPlayerTargetController>( OperationUnitType.TargetController );
		puppeteer = player_controller.GetOperationUnit<IPuppeteer>( OperationUnitType.Puppeteer );
	}

	#endregion

	#region IOwnPlayerOnly

	/// <summary>
	/// カメラの向きを反映した水平の移動方向(入力が無ければ zero).
	/// </summary>
	public Vector3 inputMoveDir { get; private set; }

	/// <summary>
	/// スティックの入力そのもの(x:右, z:上).
	/// </summary>
	public Vector3 inputRawDir { get; private set; }

	/// <summary>
	/// スティックの入力の向き(長さ1).
	/// </summary>
	public Vector3 stickDir { get; private set; }

	public int lastTouchID { get; private set; }

	public void InitTouchID()
	{
		lastTouchID = UIVirtualStick.INVALID_FINGER_ID;
	}

	public void InitInputEventHandler()
	{
		is_input_enabled = true;
	}

	public void ReleaseInputEventHandler()
	{
		is_input_enabled = false;
		clear_input();
	}

	/// <summary>
	/// ボタン入力で選ばれた行動をアクション制御へ渡す.
	/// </summary>
	public void SelectAction( ActionControl.ACTIONS _action )
	{
		if( act_ctrls_manager == null ) {
			return;
		}
		act_ctrls_manager.ActionSelector( _action );
	}

	#endregion

	#region IUniqueFunctions

	public PlayerControlType ControlType { get { return PlayerControlType.Own; } }

	/// <summary>
	/// スティックの入力を読む.
	/// </summary>
	public void Update()
	{
		// Disabled input or a missing stick zeroes all three vectors every frame, so no stale
		// direction lingers.
		if( !is_input_enabled || !UIVirtualStick.IsEntity ) {
			clear_input();
			return;
		}

		UIVirtualStick stick = SingletonMonoBehaviour<UIVirtualStick>.Instance;
		Vector2 stick_vector = stick.stickVector;
		if( stick.curFingerId != UIVirtualStick.INVALID_FINGER_ID ) {
			lastTouchID = stick.curFingerId;
		}

		inputRawDir = new Vector3( stick_vector.x, 0.0f, stick_vector.y );
		if( inputRawDir == Vector3.zero ) {
			stickDir = Vector3.zero;
			inputMoveDir = Vector3.zero;
			return;
		}

		stickDir = inputRawDir.normalized;
		// Rotating by the camera yaw keeps the stick length. Example: stick (0.3, 0.4) gives
		// stickDir (0.6, 0, 0.8), and with yaw 90 a straight-up stick (0, 0, 1) becomes move
		// direction (1, 0, 0).
		Quaternion camera_yaw = Quaternion.Euler( 0.0f, player_controller.CameraRotationY, 0.0f );
		inputMoveDir = camera_yaw * inputRawDir;
	}

	/// <summary>
	/// 自分の近接攻撃が当たった. 敵なら計算機で効果の度合いを求めて演出し、ヒットストップを掛け、
	/// 当たり判定を送る(ダメージはサーバーが計算する).
	/// </summary>
	public void OnHitMeleeAttack( Vector3 _hit_pos, AttackCollisionInfo _attack_info, HitVolumeInfo _hit_info, FieldObjectId _field_object_id, Vector3 _player_pos, BLADE_TYPE _blade_type, bool _is_abyss_drive )
	{
		PlayerAttackParamMaster attack_param_data = MasterDataManager.attackParamData.GetPlayerAttack( _attack_info.attackParamId );

		// Stays at this default when the attack has no master entry, hits a player, or the enemy
		// part has no resistance data.
		EfficiencyType effect_efficiency = EfficiencyType.Noraml;
		if( attack_param_data != null && !_hit_info.isPlayer ) {
			EnemyResistanceStatus resistance = SingletonDeletableMonoBehaviour<EnemyManager>.Instance.GetPartsResistance( _hit_info.Id, _hit_info.partsId );
			if( resistance != null ) {
				PlayerAttackStatus attack_status = player_controller.GetPlayerAttackStatus();
				// The motion multiplier of this attack is written into the status before the
				// calculator is built, so the result reflects the attack used.
				attack_status.MotionMagnification = attack_param_data.motionMagnification;
				PlayerMeleeAttackDamageCalculator calculator = new PlayerMeleeAttackDamageCalculator( attack_status, resistance );
				calculator.Calculate();
				effect_efficiency = calculator.DamageEfficiencyType;
			}
		}

		// The effect plays even when the attack has no master entry; only hit stop and sending are
		// skipped then.
		player_controller.HitEffectController.EmitBladeEffect( effect_efficiency, _hit_pos, _player_pos, _blade_type, _is_abyss_drive, _field_object_id );

		if( attack_param_data == null ) {
			return;
		}

		if( puppeteer != null ) {
			puppeteer.StartHitStop( attack_param_data.hitStopLevel );
		}

		// 死亡した敵への攻撃は捕食攻撃のみ送信する
		bool is_dead_enemy = SingletonDeletableMonoBehaviour<EnemyManager>.Instance.IsDead( _hit_info.Id );
		// A hit on an enemy the manager reports dead is dropped unless the master marks it as an
		// eat attack.
		if( is_dead_enemy && !attack_param_data.isEatAttack ) {
			return;
		}

		FieldObjectCollided collided = PlayerControllerUtilities.CreatePlayerMeleeCollidedData( _field_object_id.objectType, _field_object_id, _hit_info.Id, _attack_info.attackParamId, _hit_info.partsId );
		SingletonDeletableMonoBehaviour<Field3DCommManager>.Instance.SendCollideHit( collided );
	}

	/// <summary>
	/// 自分の射撃が当たった. 計算機があれば効果の度合いを求めて演出し、当たり判定を送る.
	/// </summary>
	public void OnHitProjectile( Vector3 _hit_position, HitVolumeInfo _hit_info, bool _is_abyss_drive, short _unique_id, PlayerProjectileAttackDamageCalculator _attack_calculator, PlayerProjectileMaster _projectile_data, FieldObjectId _field_object_id )
	{
		// Without a calculator, the hit counts as a blade hit with normal strength.
		bool is_blade = true;
		EfficiencyType effect_efficiency = EfficiencyType.Noraml;
		if( _attack_calculator != null ) {
			is_blade = ( _attack_calculator.ownCalculateType == ProjectileType.Blade );
			if( !_hit_info.isPlayer && _projectile_data != null ) {
				EnemyResistanceStatus resistance = SingletonDeletableMonoBehaviour<EnemyManager>.Instance.GetPartsResistance( _hit_info.Id, _hit_info.partsId );
				if( resistance != null ) {
					// The calculator receives the enemy part's resistance and the projectile data
					// before it calculates.
					_attack_calculator.SetCaluculateStatus( resistance, _projectile_data );
					_attack_calculator.Calculate();
					effect_efficiency = _attack_calculator.DamageEfficiencyType;
				}
			}
		}

		if( is_blade ) {
			player_controller.HitEffectController.EmitBladeEffect( effect_efficiency, _hit_position, player_controller.transform.position, player_controller.bladeType, _is_abyss_drive, _field_object_id );
		} else {
			player_controller.HitEffectController.EmitBulletEffect( effect_efficiency, _hit_position, _field_object_id );
		}

		if( _projectile_data == null ) {
			return;
		}
		// Unlike melee, no attack kind is exempt: every projectile hit on a dead enemy is dropped,
		// while hits on players are sent.
		if( !_hit_info.isPlayer && SingletonDeletableMonoBehaviour<EnemyManager>.Instance.IsDead( _hit_info.Id ) ) {
			return;
		}

		// The target type follows the hit volume: player hits are reported as Player and all
		// others as Enemy.
		FieldObjectType target_type = _hit_info.isPlayer ? FieldObjectType.Player : FieldObjectType.Enemy;
		FieldObjectCollided collided = PlayerControllerUtilities.CreatePlayerProjectileCollidedData( _field_object_id.objectType, _field_object_id, _unique_id, _projectile_data.ID, _hit_info.partsId, target_type, _hit_info.Id );
		SingletonDeletableMonoBehaviour<Field3DCommManager>.Instance.SendCollideHit( collided );
	}

	/// <summary>
	/// 自プレイヤーは自動でガードしない(ガードはボタン入力).
	/// </summary>
	public bool TryAutoGuard( int _rotation_y )
	{
		return false;
	}

	#endregion

	/// <summary>
	/// 同行する APC が狙う敵(自分のターゲット).
	/// </summary>
	public Enemy GetApcTargetEnemy()
	{
		// Returns null when there is no target controller, no EnemyManager instance or no valid
		// target id; otherwise it returns the manager's lookup result.
		if( target_controller == null || !SingletonDeletableMonoBehaviour<EnemyManager>.IsEntityInstance ) {
			return null;
		}
		FieldObjectId target_id = target_controller.targetEnemyObjectId;
		if( target_id == FieldObjectId.InvalidFieldObjectId ) {
			return null;
		}
		return SingletonDeletableMonoBehaviour<EnemyManager>.Instance.FindEnemy( target_id.Value );
	}

	private void clear_input()
	{
		inputRawDir = Vector3.zero;
		stickDir = Vector3.zero;
		inputMoveDir = Vector3.zero;
	}
}
